/*
 * One page of ProductHistoryItem rows, with a TotalCount alongside for paging.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductHistoryListResponse
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public ProductHistoryItem[] Items { get; set; }
    }
}
