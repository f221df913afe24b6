/*
 * Extension methods that test a sales order against optional filter flags; a null flag matches
 * every order.
 */
namespace Brimera.Objects
{
    public static class SalesOrderCheckRules
    {
        /// <summary>
        /// When true, an order matches if it was modified more than 30 seconds after closing. When
        /// false, it matches if it was modified less than 30 seconds after closing or before it. At
        /// exactly 30 seconds, neither value matches.
        /// </summary>
        public static bool MatchesCorrectedAfterCashIn(this SalesOrder salesOrder, bool? corrected)
        {
            if (corrected.HasValue)
            {
                if (!corrected.Value)
                {
                    return salesOrder.xModifiedDate.AddSeconds(-30) < salesOrder.ClosedDate;
                }
                else
                {
                    return salesOrder.xModifiedDate.AddSeconds(-30) > salesOrder.ClosedDate;
                }
            }
            else
            {
                return true;
            }
        }

        public static bool MatchesUnbalanced(this SalesOrder salesOrder, bool? unbalanced)
        {
            return (!unbalanced.HasValue || unbalanced.Value == (salesOrder.TotalDue != salesOrder.TotalPaymentReceived));
        }
    }
}
