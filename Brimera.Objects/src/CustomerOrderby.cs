/*
 * Sort choice for customer lists, holding only a Login value. It uses the same JSON helpers as
 * CustomerFilters, so null or empty text deserializes to null.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerOrderby
    {
        public static CustomerOrderby? Deserialize(string customerOrderbyInJson) => string.IsNullOrEmpty(customerOrderbyInJson) ? null : ObjectHelper.DeserializeObject<CustomerOrderby>(customerOrderbyInJson, true);

        public static string Serialize(CustomerOrderby customerOrderby) => ObjectHelper.SerializeObject(customerOrderby, true);

        [DataMember]
        public string? Login { get; set; }
    }
}
