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
        [EnumMember]
        Quote,
        // Names another version gives to these kinds; a grouping bill is the monthly bill of the
        // tickets it groups.
        Bill = Invoice,
        Deposit = DepositInvoice,
        CommercialCreditNote = DepositCreditNote,
        Monthly = MonthlyInvoice,
        Grouping = MonthlyInvoice,
    }
}
