/*
 * Lists the archive month dates to split, with the requesting user login and POS machine name.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SplitMonthsRequest
    {
        [DataMember]
        public DateTime[] ArchiveMonthDates { get; set; }

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string PosMachineName { get; set; }
    }
}
