/*
 * Decides whether a sales order may be cancelled, returning a refusal text or null.
 */
namespace Brimera.Objects
{
    public static class CancelSalesOrderRules
    {
        public const string TransformedIntoReceipt = "LA SAISIE A ETE TRANSFORMEE EN TICKET. VEUILLEZ ENCAISSER ET CREER UN TICKET NEGATIF.";

        // Refusal message for the cancellation, or null if allowed.
        public static string? GetRefusal(SalesOrder salesOrder)
        {
             // Customer account transactions are never refused here; other orders are refused once
             // paid or closed, relying on enum declaration order.
             if (!salesOrder.IsCustomerAccountTransaction && (salesOrder.CashInStatus >= ECashInStatus.Paid || salesOrder.Status >= ESalesStatus.Closed))
                    return TransformedIntoReceipt;
            return null;
        }
    }
}
