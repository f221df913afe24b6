/*
 * Serializable request holding a billing year and month, an array of customer ids, a user login
 * and a POS machine name.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class MonthlyBillGroupsRequest
    {
        [DataMember]
        public int Year { get; set; }
        [DataMember]
        public int Month { get; set; }
        [DataMember]
        public Guid[] CustomerIds { get; set; }
        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }
    }
}
