/*
 * Query for a customer's options by login, an optional customer id and a status range. Unset
 * status bounds default to the enum's zero value.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerOptionsByLoginRequest
    {
        [DataMember]
        public string? CustomerLogin { get; set; }

        [DataMember]
        public Guid? OptionForCustomerId { get; set; }

        [DataMember]
        public ECustomerOptionStatus MinStatus { get; set; }

        [DataMember]
        public ECustomerOptionStatus MaxStatus { get; set; }
    }
}
