/*
 * Names, by DbSplitId, the split to repair.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class RepairSplitRequest
    {
        [DataMember]
        public Guid DbSplitId { get; set; }
    }
}
