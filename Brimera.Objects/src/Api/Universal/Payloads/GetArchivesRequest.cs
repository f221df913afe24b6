/*
 * Filter for listing fiscal archives: an archive type, an optional date range and an optional
 * machine index. Each nullable bound may be left unset.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class GetArchivesRequest
    {
        [DataMember]
        public FiscalArchiveType Type { get; set; }
        [DataMember]
        public DateTime? BeginDate { get; set; }
        [DataMember]
        public DateTime? EndDate { get; set; }
        [DataMember]
        public int? PosMachineIndex { get; set; }
    }
}
