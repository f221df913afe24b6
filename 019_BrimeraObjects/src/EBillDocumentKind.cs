using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public enum EBillDocumentKind
    {
        /// <summary>
        /// Serialised by name; renaming breaks exchanged data.
        /// </summary>
        [EnumMember]
        Invoice,
        [EnumMember]
        DepositInvoice,
        [EnumMember]
        CreditNote,
        [EnumMember]
        DepositCreditNote,
        [EnumMember]
        MonthlyInvoice,
    }
}
