using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Rules of the (virtual) point of sale handled on a customer account, with the physical
    /// till closed. Shared by the tablet customer account dialog and the SmartPhone till, no
    /// database and no UI so they run under a plain unit test project.
    /// </summary>
    public static class CustomerSaleRules
    {
        public const string MenuRemove = "REMOVE";
        public const string MenuChange = "CHANGE";
        public const string MenuAccount = "ACCOUNT";
        public const string MenuInformation = "INFORMATION";
        public const string MenuReward = "REWARD";

        // Account operations.
        public const string AccountOperationDeposit = "DEPOSIT";
        public const string AccountOperationWithdrawal = "WITHDRAWAL";
        // Card debt operations.
        public const string CardOperationPayInvoice = "PAYINVOICE";
        public const string CardOperationBill = "BILL";
        public const string CardOperationCancelSettlement = "CANCELSETTLEMENT";
        public const string AccountOperationCashInTickets = "CASHINTICKETS";

        // After the creation of an order related to a customer account.
        public const string AfterCreationComplete = "COMPLETE";
        public const string AfterCreationContinue = "CONTINUE";

        /// <summary>
        /// The popup menu entries, in the order of the menu.
        /// </summary>
        public static IReadOnlyList<string> MenuEntries(bool canUseReward)
        {
            // The order of this list is the order shown in the menu. The reward entry is always
            // last.
            List<string> entries = new List<string> { MenuRemove, MenuChange, MenuAccount, MenuInformation };
            if (canUseReward)
            {
                entries.Add(MenuReward);
            }

            return entries;
        }

        /// <summary>
        /// The label of a popup menu entry, in the language of the dialog.
        /// </summary>
        public static string MenuLabel(string entry, bool french)
        {
            switch (entry)
            {
                case MenuRemove:
                    return french ? "RETIRER DU COMPTE CLIENT" : "REMOVE FROM CUSTOMER ACCOUNT";
                case MenuChange:
                    return french ? "CHANGER DE COMPTE CLIENT" : "CHANGE CUSTOMER ACCOUNT";
                case MenuAccount:
                    return french ? "VOIR LE COMPTE CLIENT" : "VIEW CUSTOMER ACCOUNT";
                case MenuInformation:
                    return french ? "DEFINIR INFORMATION COMMANDE" : "SET ORDER INFORMATION";
                case MenuReward:
                    return french ? "UTILISER UNE RECOMPENSE" : "USE A REWARD";
                default:
                    // An unknown entry is shown as its own code, in either language.
                    return entry;
            }
        }

        /// <summary>
        /// The bounds of the month containing a day: the first day of that month and the first
        /// day of the next month, both with time 00:00.
        /// </summary>
        public static void MonthBounds(DateTime day, out DateTime begin, out DateTime end)
        {
            // The time of day is dropped. For 15 March 14:30, begin is 1 March 00:00 and end is 1
            // April 00:00, so end is exclusive.
            begin = new DateTime(day.Year, day.Month, 1);
            end = begin.AddMonths(1);
        }

        /// <summary>
        /// The ticket amount received on an order: the payments other than customer account
        /// ones (CL), plus the customer account payments whose operation is a payment.
        /// </summary>
        public static decimal TicketReceived(SalesOrder order)
        {
            if (order == null || order.SalesOrderPayments == null)
            {
                return 0m;
            }

            // Customer account payments ("CL") count only as payment operations; other CL
            // operations are left out. With no payment at all the sum is 0.
            return order.SalesOrderPayments
                .Where(payment => payment.Type != "CL" || payment.OperationType == SalesOrderPayment.OperationTypePayment)
                .Select(payment => payment.TotalPaymentValue)
                .DefaultIfEmpty(0m)
                .Sum();
        }

        /// <summary>
        /// The amount still to pay on an order.
        /// </summary>
        public static decimal TicketRemaining(SalesOrder order)
        {
            // A negative result means the order is overpaid, e.g. 20 due and 25 received gives -5.
            // A null order gives 0.
            return order == null ? 0m : order.TotalDue - TicketReceived(order);
        }

        /// <summary>
        /// The label of a payment operation row of a customer account:
        /// "&lt;payment type label&gt; &lt;operation type label&gt; &lt;information label&gt;".
        /// </summary>
        public static string OperationLabel(string receiptNumber, string operationType, string information)
        {
            // A "CL" or empty receipt number has no payment type label, so the label starts with
            // the operation.
            string paymentTypeLabel = string.IsNullOrEmpty(receiptNumber) || receiptNumber == "CL"
                ? string.Empty
                : PaymentType.GetPaymentTypeLabel(receiptNumber);

            string operationLabel;
            switch (operationType)
            {
                case "RM":
                    operationLabel = "RENDU MONNAIE";
                    break;
                case "PAY":
                    operationLabel = "REGLEMENT";
                    break;
                case "ICA":
                    operationLabel = "MISE EN COMPTE";
                    break;
                default:
                    // An unknown operation type is shown as it is; null gives an empty part.
                    operationLabel = operationType ?? string.Empty;
                    break;
            }

            string informationLabel = information == "RM"
                ? "RENDU MONNAIE"
                : information ?? string.Empty;

            // Empty parts leave double spaces, which are squeezed to one, and the ends are
            // trimmed. E.g. "CL", "PAY", null gives "REGLEMENT". Only one pass is made, so three
            // spaces in a row leave two.
            return string.Join(" ", new[] { paymentTypeLabel, operationLabel, informationLabel })
                .Replace("  ", " ")
                .Trim();
        }
    }
}
