/*
 * Route constants for billing endpoints, each "/Billing/" plus the constant's own name, e.g.
 * BillPdf is "/Billing/BillPdf".
 */
namespace Brimera.Objects.Api.Universal.Routes
{
    public class ApiBillingRoutes
    {
        /// <summary>
        /// Every one of the eleven paths is built from this prefix, so editing it relocates the
        /// whole set.
        /// </summary>
        public const string Scope = "/Billing/";
        public const string MarkBilled = Scope + "MarkBilled";
        public const string InvoicePayments = Scope + "InvoicePayments";
        public const string AllocatedAmounts = Scope + "AllocatedAmounts";
        public const string OrdersWithAdvance = Scope + "OrdersWithAdvance";
        public const string AdvanceInvoices = Scope + "AdvanceInvoices";
        public const string BillDocuments = Scope + "BillDocuments";
        public const string BillDashboard = Scope + "BillDashboard";
        public const string BillPdf = Scope + "BillPdf";
        public const string BillContent = Scope + "BillContent";
        public const string BillOutput = Scope + "BillOutput";
        public const string InvoiceReminder = Scope + "InvoiceReminder";
    }
}
