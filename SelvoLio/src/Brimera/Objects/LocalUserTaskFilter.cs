/*
 * Declares a data-contract serializable subtype of UserTaskFilter that adds no members.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class LocalUserTaskFilter : UserTaskFilter
{
    /// <summary>
    /// Explicit public parameterless constructor allows creating instances without arguments.
    /// </summary>
    public LocalUserTaskFilter() { }
}
