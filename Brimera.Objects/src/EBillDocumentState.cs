using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public enum EBillDocumentState
    {
        /// <summary>
        /// None is the default value, 0.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember]
        Paid,
        [EnumMember]
        Unpaid,
        [EnumMember]
        Overdue,
        [EnumMember]
        Refunded,
        [EnumMember]
        InMonthlyInvoice,
        // The name another version gives to a bill still to be cashed in.
        ToCash = Unpaid,
        /// <summary>Partly paid.</summary>
        [EnumMember]
        Partial = 6,
        Invoiced = Unpaid,
        Cancelled = Refunded,
    }
}
