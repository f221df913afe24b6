using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Decides whether a negative ticket is allowed and splits the ticket total into a part to
    /// refund and a part to reverse.
    /// </summary>
    [DataContract]
    public class CancellationPlan
    {
        /// <summary>
        /// Refusal message if the operation cannot proceed at all; null otherwise.
        /// </summary>
        [DataMember]
        public string? Refusal { get; set; }

        /// <summary>
        /// True if the ticket cannot be refunded and must be reversed only.
        /// </summary>
        [DataMember]
        public bool ReverseOnly { get; set; }

        /// <summary>
        /// Informational message (may be set even without Refusal).
        /// </summary>
        [DataMember]
        public string? InfoMessage { get; set; }

        [DataMember]
        public bool HasHotelTransfer { get; set; }

        [DataMember]
        public decimal RefundAmount { get; set; }

        [DataMember]
        public decimal ReversedAmount { get; set; }

        [DataMember]
        public bool IsMixed { get; set; }

        // Account payment
        [DataMember]
        public bool CanRefundOnAccount { get; set; }

        [DataMember]
        public string? AccountModeMessage { get; set; }

        [DataMember]
        public List<SalesOrderPayment> ReversedPayments { get; set; } = new List<SalesOrderPayment>();

        /// <summary>
        /// Refusal message for a negative ticket, or null if a negative ticket can be created.
        /// </summary>
        public static string? GetRefusal(SalesOrder salesOrder)
        {
            // Checked in this order, so the first matching reason wins; an order that is both
            // cancelled and negative reports the cancelled message.
            if (salesOrder.IsCancelled || salesOrder.CanceledDate != null)
                return "IMPOSSIBLE DE CREER UN TICKET NEGATIF SUR UN TICKET ANNULE";

            if (salesOrder.IsNegativeSalesOrderCreated)
                return "UN TICKET NEGATIF A DEJA ETE CREE POUR CE TICKET";

            if (salesOrder.SalesOrderType == "Compte" || salesOrder.IsCustomerAccountTransaction)
                return "IMPOSSIBLE CAR C'EST UNE OPERATION COMPTE CLIENT";

            if (salesOrder.IsLost)
                return "IMPOSSIBLE DE CREER UN TICKET NEGATIF SUR UN TICKET PERTE";

            if (salesOrder.IsNegativeSalesOrder)
                return "IMPOSSIBLE DE CREER UN TICKET NEGATIF SUR UN TICKET NEGATIF";

            // Relies on the enum ordering: any status below cashed counts as still being edited.
            if ((int)salesOrder.Status < (int)ESalesStatus.PaymentReceived)
                return "IMPOSSIBLE CAR CE TICKET EST EN COURS D'EDITION";

            if (salesOrder.IsAdvanceSalesOrder)
                return "IMPOSSIBLE CAR C'EST UNE AVANCE. SUPPRESSION POSSIBLE DEPUIS LA GESTION DES COMMANDES";

            return null;
        }

        /// <summary>
        /// Computes the cancellation plan from the sales order, its payments and the
        /// account-payment state (whether there is a customer and whether it is active).
        /// </summary>
        public static CancellationPlan Build(SalesOrder salesOrder, IEnumerable<SalesOrderPayment> payments, bool hasCustomer, bool customerIsActive)
        {
            // Refusal is recorded but the amounts are still computed, so callers must check
            // Refusal before using them.
            CancellationPlan plan = new CancellationPlan
            {
                Refusal = GetRefusal(salesOrder)
            };

            // A null payment list is treated as empty, giving a refund of the full TotalDue.
            List<SalesOrderPayment> payment = payments == null ? new List<SalesOrderPayment>() : payments.ToList<SalesOrderPayment>();

            plan.HasHotelTransfer = payment.Any(p => p.Type == "TF HOTEL");

            plan.CanRefundOnAccount = hasCustomer && customerIsActive;
            // AccountModeMessage stays null only when the customer exists and is active.
            plan.AccountModeMessage = hasCustomer ? null : CancellationMessages.AccountModeNoCustomer;
            if (hasCustomer && !customerIsActive) plan.AccountModeMessage = CancellationMessages.AccountModeInactiveCustomer;

            // "On account" and "To bill" parts can never be refunded: they are to be reversed
            plan.ReversedPayments = payment.Where(p => !p.IsCancelled && (p.Type == "CL" || p.Type == "A FACTURER")).ToList<SalesOrderPayment>();
            // Cancelled payments are excluded, so a cancelled to-bill line is neither reversed nor
            // deducted from the refund.
            plan.ReversedAmount = plan.ReversedPayments.Sum(p => p.TotalValue);
            // Example: total 100 with 30 on account gives RefundAmount 70; if reversals exceed the
            // total this goes negative.
            plan.RefundAmount = salesOrder.TotalDue - plan.ReversedAmount;

            bool hasOnAccount = plan.ReversedPayments.Any(p => p.Type == "CL");
            bool hasToBill = plan.ReversedPayments.Any(p => p.Type == "A FACTURER");

            // Advance and sale-on-account tickets are reverse-only whatever their payments, and
            // take precedence over the other checks.
            if (salesOrder.ContainsAdvanceSalesOrders || salesOrder.IsSaleOnAccountWithoutPayment)
            {
                plan.ReverseOnly = true;
                plan.InfoMessage = salesOrder.ContainsAdvanceSalesOrders ? CancellationMessages.AdvanceOrder : CancellationMessages.SaleOnAccount;
            }
            else if (!plan.HasHotelTransfer && plan.ReversedPayments.Count > 0 && plan.ReversedAmount >= salesOrder.TotalDue)
            {
                plan.ReverseOnly = true;
                plan.InfoMessage = CancellationMessages.NotRefundable(hasOnAccount, hasToBill);
            }
            else if (!plan.HasHotelTransfer && plan.ReversedPayments.Count > 0)
            {
                // Mixed: reversals exist but cover less than the total, so a positive remainder is
                // refunded.
                plan.IsMixed = true;
            }

            return plan;
        }

        /// <summary>
        /// Message to present to the user for the mixed case (part refunded / part reversed).
        /// </summary>
        public string GetMixedMessage(Func<decimal, string> format)
        {
            // Null outside the mixed case, so callers should not display it unconditionally.
            if (!IsMixed) return null;
            return CancellationMessages.MixedTicket(
                format(RefundAmount),
                format(ReversedAmount),
                ReversedPayments.Any(p => p.Type == "CL"),
                ReversedPayments.Any(p => p.Type == "A FACTURER"));
        }

        /// <summary>
        /// True if the payment type corresponds to a refund mode.
        /// </summary>
        public static bool IsRefundMode(string paymentType, bool canRefundOnAccount)
        {
            // On-account refunds depend on the customer check made in Build; every other type is
            // allowed unless excluded by the list below.
            if (paymentType == "CL") return canRefundOnAccount;
            return paymentType != "AN" && paymentType != "A FACTURER" &&
                   paymentType != "AVOIR" && paymentType != "DIVERS" &&
                   paymentType != "TF HOTEL" && paymentType != "SOS HOTEL" &&
                   paymentType != "UBER EATS" && paymentType != "DELIVEROO" &&
                   paymentType != "PAYDESK";
        }

        /// <summary>
        /// Creates a refund payment for the given payment type.
        /// </summary>
        public static SalesOrderPayment NewPayment(decimal value, string type, string userLogin)
        {
            SalesOrderPayment p = new SalesOrderPayment
            {
                Type = type,
                Qty = 1,
                Value = value,
                CreateDate = DateTime.Now,
                SalesOrderPaymentId = Guid.NewGuid(),
                CreateUserLogin = userLogin
            };

            // A positive amount of AVOIR or CL is tagged one way and a negative amount another;
            // zero falls through to the negative-payment tag.
            if (value > decimal.Zero && p.Type == "AVOIR")
                p.AdditionalInfo = SalesOrderPayment.OperationTypeEmitCreditNote;
            else if (value < decimal.Zero && p.Type == "AVOIR")
                p.AdditionalInfo = SalesOrderPayment.OperationTypeAcceptCreditNoteForce;
            else if (value > decimal.Zero && p.Type == "CL")
            {
                // Only the positive on-account case also sets OperationType; the others leave it
                // at its default.
                p.AdditionalInfo = SalesOrderPayment.OperationTypeInAccount;
                p.OperationType = SalesOrderPayment.OperationTypeInAccount;
            }
            else if (value < decimal.Zero && p.Type == "CL")
                p.AdditionalInfo = SalesOrderPayment.OperationTypeInAccount;
            else
                p.AdditionalInfo = SalesOrderPayment.OperationTypeNegativePayment;

            return p;
        }

        /// <summary>
        /// Builds the payments to attach to the negative ticket: reversed payments
        /// (always put back) plus the refund part in the requested mode (if non-zero).
        /// Returns null if the mode is not allowed.
        /// </summary>
        /// <param name="refusal">Message if the refund cannot be done; null otherwise.</param>
        public SalesOrderPayment[] RefundPayments(string paymentType, string userLogin, out string refusal)
        {
            refusal = null;

            // A null type becomes empty, which passes the mode check since it is not in the
            // exclusion list.
            if (!IsRefundMode(paymentType ?? "", CanRefundOnAccount))
            {
                // A to-bill request gets the to-bill message and an on-account request gets the
                // customer reason; all others share a generic refusal.
                refusal = paymentType == "CL" ? AccountModeMessage : paymentType == "A FACTURER" ? CancellationMessages.ToBill : "MODE DE REMBOURSEMENT NON ADMIS";
                return null;
            }

            // Reversed payments are always carried over as they are, even when no money is
            // refunded.
            List<SalesOrderPayment> result = new List<SalesOrderPayment>(ReversedPayments);

            // A zero remainder adds no payment; a negative remainder still adds one.
            if (RefundAmount != decimal.Zero)
            {
                result.Add(NewPayment(RefundAmount, paymentType, userLogin));
            }

            return result.ToArray();
        }
    }
}
