/*
 * Checks whether a sales order may be transferred, returning the first refusal message that
 * applies, or null when none does.
 */
namespace Brimera.Objects
{
    public static class LimToTableRules
    {
        /// <summary>
        /// The checks run in this order: the sales type must be "LIM"; the order must not be
        /// cancelled by flag or by date; it must not be negative; it must not already be reversed
        /// by a negative order; and its status must be at least Closed.
        /// </summary>
        public static string GetRefusal(SalesOrder salesOrder)
        {
            if (salesOrder.SalesTypeCode != "LIM")
            {
                return "CE TICKET N'EST PAS UN TICKET DE COMPTOIR";
            }

            if (salesOrder.IsCancelled || salesOrder.CanceledDate.HasValue)
            {
                return "IMPOSSIBLE DE TRANSFERER UN TICKET ANNULE";
            }

            if (salesOrder.IsNegativeSalesOrder)
            {
                return "IMPOSSIBLE DE TRANSFERER UN TICKET NEGATIF";
            }

            if (salesOrder.IsNegativeSalesOrderCreated)
            {
                return "CE TICKET A DEJA ETE ANNULE PAR UN TICKET NEGATIF";
            }

            if (salesOrder.Status < ESalesStatus.Closed)
            {
                return "IMPOSSIBLE CAR CE TICKET EST EN COURS D'EDITION";
            }

            return null;
        }
    }
}
