/*
 * Bundles a customer list query: filters, ordering and optional paging values. It converts to and
 * from JSON the same way CustomerFilters does, returning null for null or empty text.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerLineRequest
    {
        public static CustomerLineRequest? Deserialize(string json) => string.IsNullOrEmpty(json) ? null : ObjectHelper.DeserializeObject<CustomerLineRequest>(json, true);

        public static string Serialize(CustomerLineRequest obj) => ObjectHelper.SerializeObject(obj, true);

        [DataMember]
        public CustomerFilters? CustomerFilters { get; set; }

        [DataMember]
        public CustomerOrderby? CustomerOrderby { get; set; }

        [DataMember]
        public int? PageSize { get; set; }

        [DataMember]
        public int? SkipRows { get; set; }
    }
}
