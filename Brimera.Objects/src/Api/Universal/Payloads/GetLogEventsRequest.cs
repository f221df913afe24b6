/*
 * Paged query for log events: a page size, a number of rows to skip, and filters.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class GetLogEventsRequest
    {
        [DataMember]
        public int PageSize { get; set; }
        [DataMember]
        public int SkipRows { get; set; }
        [DataMember]
        public LogFilters Filters { get; set; }
    }
}
