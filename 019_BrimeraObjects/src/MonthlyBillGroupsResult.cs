using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Serialized outcome of a bill group run: one result per group plus created and refused
    /// totals.
    /// </summary>
    [DataContract]
    public class MonthlyBillGroupsResult
    {
        [DataMember]
        public MonthlyBillGroupResult[] Results { get; set; }
        [DataMember]
        public int CreatedCount { get; set; }
        [DataMember]
        public int RefusedCount { get; set; }
    }
}
