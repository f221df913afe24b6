/*
 * String codes for the billing document kinds: advance, group and final invoices, credit notes and
 * advance credit notes.
 */
namespace Brimera.Objects
{
    public static class BillingDocumentKinds
    {
        public const string AdvanceInvoice = "AdvanceInvoice";
        public const string GroupInvoice = "GroupInvoice";
        public const string FinalInvoice = "FinalInvoice";
        public const string CreditNote = "CreditNote";
        public const string AdvanceCreditNote = "AdvanceCreditNote";
    }
}
