/*
 * Decides whether a sales order's customer may be changed. It returns the first refusal message
 * that applies, or null when the change is allowed. Checks run in a fixed order, so when several
 * conditions hold, the earlier check's message wins. An order whose status is below
 * PaymentReceived is judged only on its customer-account payments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public static class ChangeCustomerRules
    {
        public static string GetRefusal(SalesOrder salesOrder, IEnumerable<SalesOrderPayment> payments, bool customerIsEnterprise)
        {
            // A null payments sequence is treated as empty. Building the list once also lets the
            // two Any calls below reuse it.
            List<SalesOrderPayment> paymentList = payments == null ? new List<SalesOrderPayment>() : payments.ToList();
            // Only payments typed exactly "CL" or "A FACTURER" count as customer-account payments.
            // The string match is case-sensitive.
            bool hasCustomerAccountPayments = paymentList.Any(p => p.Type == "CL" || p.Type == "A FACTURER");

            // Before payment is received, customer-account payments are the only blocker and every
            // later check is skipped. The message here asks to remove the payment, whereas later
            // refusals ask for a negative ticket.
            if (salesOrder.Status < ESalesStatus.PaymentReceived)
            {
                if (!hasCustomerAccountPayments)
                {
                    return null;
                }

                return "IMPOSSIBLE CAR CONTIENT UN RÈGLEMENT EN COMPTE CLIENT\nRETIREZ D'ABORD CE RÈGLEMENT";
            }

            // A fidelity operation is detected either from the order's flags or from any payment
            // typed "BON FID".
            bool hasFidelityOperation = SalesOrderFlagsHelper.IsFidProcessed((ESalesOrderFlags)salesOrder.xFlags) || paymentList.Any(p => p.Type == "BON FID");

            if (hasCustomerAccountPayments)
            {
                return "IMPOSSIBLE CAR CONTIENT DES OPERATIONS DE COMPTE-CLIENT\nFAIRE UN TICKET NEGATIF";
            }

            // A fidelity operation blocks the change only when the order also carries a non-empty
            // customer login.
            if (hasFidelityOperation && !string.IsNullOrEmpty(salesOrder.CustomerLogin))
            {
                return "IMPOSSIBLE CAR CONTIENT UNE OPERATION DE FIDELITE\nFAIRE UN TICKET NEGATIF";
            }

            // Either a transmission channel of 2 or a non-empty SIREN gives the
            // professional-customer refusal.
            if (salesOrder.TransmissionChannel == 2 || !string.IsNullOrEmpty(salesOrder.CustomerSiren))
            {
                return "IMPOSSIBLE CAR CLIENT PROFESSIONNEL\nFAIRE UN TICKET NEGATIF";
            }

            // Either the cancelled flag or a cancellation date alone is enough to refuse.
            if (salesOrder.IsCancelled || salesOrder.CanceledDate.HasValue)
            {
                return "IMPOSSIBLE CAR TICKET ANNULE";
            }

            if (salesOrder.SalesOrderType == "Compte")
            {
                return "IMPOSSIBLE CAR TICKET OPERATION COMPTE CLIENT";
            }

            if (salesOrder.IsLost)
            {
                return "IMPOSSIBLE CAR TICKET PERTE";
            }

            if (salesOrder.IsBillPrinted || salesOrder.HasBill)
            {
                return "IMPOSSIBLE CAR TRANSFORME EN FACTURE";
            }

            if (salesOrder.IsNegativeSalesOrderCreated)
            {
                return "IMPOSSIBLE CAR TICKET NEGATIF CREE";
            }

            if (salesOrder.IsNegativeSalesOrder)
            {
                return "IMPOSSIBLE CAR C'EST UN TICKET NEGATIF";
            }

            if (salesOrder.IsCustomerAccountTransaction)
            {
                return "IMPOSSIBLE CAR C'EST UNE OPERATION COMPTE CLIENT";
            }

            // customerIsEnterprise is consulted only when the order has a customer id, and only
            // after every order-level check has passed.
            if (salesOrder.CustomerId != null && customerIsEnterprise)
            {
                return "IMPOSSIBLE CAR CLIENT PROFESSIONNEL\nFAIRE UN TICKET NEGATIF";
            }

            // Null means no rule refused the change.
            return null;
        }
    }
}
