/*
 * Customer request processing states, numbered 0 to 3; with no Name given, the contract takes the
 * type's name.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public enum ECustomerRequestProcessingState
{
    [EnumMember]
    Queued,
    [EnumMember]
    Running,
    [EnumMember]
    Completed,
    [EnumMember]
    Failed
}
