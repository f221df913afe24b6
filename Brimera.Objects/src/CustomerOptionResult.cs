/*
 * Returns an option together with a customer; either one may be null.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerOptionResult
    {
        [DataMember] public CustomerOption? CustomerOption { get; set; }
        [DataMember] public Customer? Customer { get; set; }
    }
}
