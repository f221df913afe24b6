/*
 * Chooses from a sequence of payments one that matches a type and unit value and is neither
 * cancelled nor marked by OperationCode or TransactionReceiptCmds.
 */
using System.Collections.Generic;

namespace Brimera.Objects
{
    public static class SalesOrderPaymentRemoval
    {
        /// <summary>
        /// A payment counts as terminal-validated when either OperationCode or
        /// TransactionReceiptCmds is non-empty.
        /// </summary>
        public static bool IsValidatedByTerminal(SalesOrderPayment payment)
        {
            return !string.IsNullOrEmpty(payment.OperationCode)
                || !string.IsNullOrEmpty(payment.TransactionReceiptCmds);
        }

        /// <summary>
        /// Returns the first uncancelled match without either marker. onlyTerminalValidated is true
        /// when matches existed but all were marked, and false when none matched: one marked match
        /// gives null and true, no match gives null and false.
        /// </summary>
        public static SalesOrderPayment PickRemovable(IEnumerable<SalesOrderPayment> payments, string type, decimal value, out bool onlyTerminalValidated)
        {
            onlyTerminalValidated = false;

            foreach (var payment in payments)
            {
                if (payment.Value != value || payment.Type != type || payment.IsCancelled) continue;

                if (!IsValidatedByTerminal(payment))
                {
                    onlyTerminalValidated = false;
                    return payment;
                }

                onlyTerminalValidated = true;
            }

            return null;
        }
    }
}
