/*
 * Decides whether the payments of a sales order may be corrected, returning a refusal message or
 * null to allow it. GetRefusal judges the order and its existing payments. GetRequestRefusal
 * judges the requested cancellations and additions against those payments. Each stops at the first
 * failing rule, so the order of the checks decides which message is returned.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public static class FixPaymentRules
    {
        public const string AccountOperationRefusal = "IMPOSSIBLE CAR C'EST UNE OPERATION COMPTE CLIENT";

        public static string? GetRefusal(SalesOrder salesOrder, IEnumerable<SalesOrderPayment> payments)
        {
            if (payments.Any(payment => payment.Type == "CL"))
            {
                return "IMPOSSIBLE CAR CONTIENT DES OPERATIONS DE COMPTE-CLIENT";
            }

            if (salesOrder.IsLost)
            {
                return "IMPOSSIBLE CAR TICKET PERTE";
            }

            // A negative order of type "Annulation" returns here, so it escapes the account
            // refusal below even when IsCustomerAccountTransaction is true. The customer-account
            // payment check and the lost check above still apply to it.
            if (IsNegativeCancellation(salesOrder))
            {
                return null;
            }

            if (salesOrder.SalesOrderType == "Compte" || salesOrder.IsCustomerAccountTransaction)
            {
                return AccountOperationRefusal;
            }

            return null;
        }

        public static bool IsNegativeCancellation(SalesOrder salesOrder)
        {
            return salesOrder.IsNegativeSalesOrder && salesOrder.SalesOrderType == "Annulation";
        }

        public static string? GetRequestRefusal(IEnumerable<SalesOrderPayment> payments, FixSalesOrderPaymentsRequest request)
        {
            // Null arrays count as empty, so a request with both arrays null is refused as having
            // nothing to correct.
            var cancelledIds = request.CancelledPaymentIds ?? System.Array.Empty<System.Guid>();
            var addedPayments = request.AddedPayments ?? System.Array.Empty<FixedPayment>();

            if (cancelledIds.Length == 0 && addedPayments.Length == 0)
            {
                return "RIEN A CORRIGER";
            }

            if (cancelledIds.Distinct().Count() != cancelledIds.Length)
            {
                return "UN REGLEMENT EST ANNULE DEUX FOIS";
            }

            var cancelledPayments = payments.Where(payment => cancelledIds.Contains(payment.SalesOrderPaymentId)).ToList();

            // Duplicate ids are already excluded at this point, so fewer matches than ids means at
            // least one id is not among this order's payments.
            if (cancelledPayments.Count != cancelledIds.Length || cancelledPayments.Any(payment => payment.IsCancelled))
            {
                return "REGLEMENT INTROUVABLE OU DEJA ANNULE";
            }

            if (cancelledPayments.Any(payment => RequiresPosMachine(payment.Type)) ||
                addedPayments.Any(payment => RequiresPosMachine(payment.Type)))
            {
                return "AVOIR, CARTE CADEAU ET COMPTE CLIENT SE CORRIGENT A LA CAISSE";
            }

            // A null type got past the previous check because it matches none of the three codes,
            // and it is refused here. Negative values are accepted; only zero is refused.
            if (addedPayments.Any(payment => string.IsNullOrWhiteSpace(payment.Type) || payment.Value == decimal.Zero))
            {
                return "MODE OU MONTANT MANQUANT";
            }

            // The decimals are compared exactly. Cancelling one payment with TotalValue 30 and
            // adding 20 and 10 passes, while adding 20 and 9.99 is refused.
            if (cancelledPayments.Sum(payment => payment.TotalValue) != addedPayments.Sum(payment => payment.Value))
            {
                return "LE TOTAL DES REGLEMENTS DOIT RESTER LE MEME";
            }

            return null;
        }

        private static bool RequiresPosMachine(string type)
        {
            return type == "CL" ||
                   type == "AVOIR" ||
                   type == "CARTE KDO";
        }
    }
}
