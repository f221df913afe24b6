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

    /// <summary>
    /// The bill made for one customer account (Created, with its number and order), or the reason
    /// it was refused.
    /// </summary>
    [DataContract]
    public class MonthlyBillGroupResult
    {
        [DataMember] public System.Guid CustomerId { get; set; }
        [DataMember] public string Login { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public bool Created { get; set; }
        [DataMember] public System.Guid? SalesOrderId { get; set; }
        [DataMember] public string BillNumber { get; set; }
        [DataMember] public string Refusal { get; set; }
        [DataMember] public decimal TotalDue { get; set; }
    }
}
