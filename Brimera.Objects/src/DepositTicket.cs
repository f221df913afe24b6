/*
 * Gathers the rules for customer deposits on sales: fixed identifiers and labels for the system
 * deposit product and category, bit flags stored in the xFlags of orders and of order lines, line
 * names that carry the deposit receipt number, and checks used while a deposit is paid. A received
 * deposit is a non-cancelled line with the deduction flag set. GetAmounts and HasReceivedDeposit
 * both rely on that test. GetAmounts adds the received deposits back to the net due to obtain the
 * gross amount.
 */
namespace Brimera.Objects
{
    using Brimera.ApplicationObjects;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Immutable result of GetAmounts, where Gross equals Net plus Deposits.
    /// </summary>
    public sealed class DepositAmounts
    {
        public DepositAmounts(decimal gross, decimal deposits, decimal net)
        {
            Gross = gross;
            Deposits = deposits;
            Net = net;
        }

        public decimal Gross { get; }

        public decimal Deposits { get; }

        public decimal Net { get; }
    }

    public static class DepositTicket
    {
        /// <summary>
        /// Order flags and line flags reuse the same two bits; they do not interfere because order
        /// flags and line flags are kept in separate integers.
        /// </summary>
        private const int DepositTicketFlag = 0x400000;
        private const int ArrhesFlag = 0x800000;
        private const int DepositLineFlag = 0x400000;
        private const int DepositDeductionFlag = 0x800000;

        /// <summary>
        /// Fixed identifiers of the system-created deposit records; IsSystemProduct compares
        /// product ids against the two product ids.
        /// </summary>
        public static readonly Guid ProductId = new Guid("00000000-0000-0000-0000-000000000A07");
        public static readonly Guid DeductionProductId = new Guid("00000000-0000-0000-0000-000000000A08");
        public static readonly Guid CategoryId = new Guid("00000000-0000-0000-0000-000000000A10");
        public static readonly Guid DepositSubCategoryId = new Guid("00000000-0000-0000-0000-000000000A11");
        public static readonly Guid DeductionSubCategoryId = new Guid("00000000-0000-0000-0000-000000000A12");

        public const string ProductName = "ACOMPTE";
        public const string ProductCode = "ACOMPTE";
        public const string DeductionProductName = "ACOMPTE DÉDUCTION";
        public const string CategoryName = "ACOMPTE";
        public const string DepositSubCategoryName = "VERSEMENT";
        public const string DeductionSubCategoryName = "DÉDUCTION";
        /// <summary>
        /// The deposit prefix itself begins with the deduction prefix "Acompte ", so
        /// TryGetDepositReceiptNumber has to test the longer prefix first.
        /// </summary>
        public const string DepositLineNamePrefix = "Acompte cde ";
        public const string DeductionLineNamePrefix = "Acompte ";
        public const string CustomerKeptMessage = "UN ACOMPTE A ÉTÉ ENCAISSÉ : LE CLIENT EST CONSERVÉ\nA DEPOSIT WAS RECEIVED: THE CUSTOMER IS KEPT";
        public const string CustomerKeptScreenMessage = "UN ACOMPTE A ÉTÉ ENCAISSÉ : LE CLIENT EST CONSERVÉ";
        public const string NotRecordedMessage = "ACOMPTE NON ENREGISTRÉ, RENDRE L'ARGENT";
        public const string NotCancelledMessage = "ACOMPTE NON ENREGISTRÉ, RÈGLEMENT NON ANNULÉ : SUPPRIMEZ L'ACOMPTE SAISI PUIS RENDEZ L'ARGENT";
        public const string ForbiddenPaymentMessage = "ACOMPTE : RÈGLEMENT EN ARGENT RÉEL UNIQUEMENT (NI COMPTE CLIENT, NI À FACTURER, NI CARTE CADEAU, NI AVANCE)";
        public const string ExceedsRemainingMessage = "ACOMPTE SUPERIEUR AU RESTE DU";
        public const string TipRefusedMessage = "ACOMPTE : PAS DE POURBOIRE, RENDRE TOUT LE SURPLUS";
        public const string OnAccountBalanceMessage = "COMMANDE AVEC ACOMPTE : RÉGLER LE SOLDE";

        /// <summary>
        /// Example: ("12", "R5") gives "Acompte cde 12 (R5)", while ("12", null) or ("12", "")
        /// gives "Acompte cde 12".
        /// </summary>
        public static string GetDepositLineName(string orderName, string depositReceiptNumber = null)
        {
            return DepositLineNamePrefix + orderName + (string.IsNullOrEmpty(depositReceiptNumber) ? string.Empty : " (" + depositReceiptNumber + ")");
        }

        /// <summary>
        /// Deduction lines use the deposit-line format, so TryGetDepositReceiptNumber can read the
        /// receipt number back from either kind of line.
        /// </summary>
        public static string GetDeductionLineName(string orderName, string depositReceiptNumber)
        {
            return GetDepositLineName(orderName, depositReceiptNumber);
        }

        /// <summary>
        /// Older deduction format, the prefix followed directly by the receipt number; it is still
        /// parsed by TryGetDepositReceiptNumber.
        /// </summary>
        public static string GetLegacyDeductionLineName(string depositReceiptNumber)
        {
            return DeductionLineNamePrefix + depositReceiptNumber;
        }

        /// <summary>
        /// Deduction lines are negated here. Example: totalDue 80 with one non-cancelled deduction
        /// line of TotalDue -20 gives Deposits 20, Gross 100 and Net 80. Null details or null lines
        /// add nothing, and cancelled lines are ignored.
        /// </summary>
        public static DepositAmounts GetAmounts(decimal totalDue, IEnumerable<SalesOrderDetail> details)
        {
            decimal deposits = details == null ? 0m : -details.Where(d => d != null && IsReceivedDeposit(d.IsCancelled, d.xFlags)).Sum(d => d.TotalDue);
            return new DepositAmounts(totalDue + deposits, deposits, totalDue);
        }

        public static bool IsDepositTicket(int salesOrderXFlags) { return (salesOrderXFlags & DepositTicketFlag) == DepositTicketFlag; }

        /// <summary>
        /// Setters return the changed value and leave the argument untouched, so callers must store
        /// the result back into xFlags.
        /// </summary>
        public static int SetDepositTicket(int salesOrderXFlags, bool value) { return value ? salesOrderXFlags | DepositTicketFlag : salesOrderXFlags & ~DepositTicketFlag; }

        public static bool IsArrhes(int salesOrderXFlags) { return (salesOrderXFlags & ArrhesFlag) == ArrhesFlag; }

        public static int SetArrhes(int salesOrderXFlags, bool value) { return value ? salesOrderXFlags | ArrhesFlag : salesOrderXFlags & ~ArrhesFlag; }

        /// <summary>
        /// Reads the current format first. For "Acompte cde 12 (R5)" the last " (" is found, and
        /// the substring after it minus the closing parenthesis gives "R5". Using the last
        /// occurrence keeps an order name that itself contains " (" intact. Empty parentheses give
        /// null.
        /// </summary>
        public static string TryGetDepositReceiptNumber(string deductionLineName)
        {
            if (!string.IsNullOrEmpty(deductionLineName) &&
                deductionLineName.StartsWith(DepositLineNamePrefix, StringComparison.Ordinal) &&
                deductionLineName.EndsWith(")", StringComparison.Ordinal))
            {
                int separator = deductionLineName.LastIndexOf(" (", StringComparison.Ordinal);
                if (separator > 0)
                {
                    var number = deductionLineName.Substring(separator + 2, deductionLineName.Length - separator - 3).Trim();
                    return number.Length > 0 ? number : null;
                }
            }
            // A name with the deposit prefix never reaches the legacy parsing, so "Acompte cde 12"
            // returns null rather than "cde 12".
            if (string.IsNullOrEmpty(deductionLineName) ||
                !deductionLineName.StartsWith(DeductionLineNamePrefix, StringComparison.Ordinal) ||
                deductionLineName.StartsWith(DepositLineNamePrefix, StringComparison.Ordinal))
            {
                return null;
            }

            // Legacy example: "Acompte R5" gives "R5", while "Acompte " alone gives null.
            var legacyNumber = deductionLineName.Substring(DeductionLineNamePrefix.Length).Trim();
            return legacyNumber.Length > 0 ? legacyNumber : null;
        }

        public static bool IsDepositLine(int detailXFlags) { return (detailXFlags & DepositLineFlag) == DepositLineFlag; }

        public static int SetDepositLine(int detailXFlags, bool value) { return value ? detailXFlags | DepositLineFlag : detailXFlags & ~DepositLineFlag; }

        /// <summary>
        /// True only for the deposit and deduction products, not for the category or subcategory
        /// ids.
        /// </summary>
        public static bool IsSystemProduct(Guid productId) { return productId == ProductId || productId == DeductionProductId; }

        /// <summary>A deposit-system line cannot be modified by users.</summary>
        public static bool IsLockedLine(int detailXFlags) { return IsDepositLine(detailXFlags) || IsDepositDeduction(detailXFlags); }

        /// <summary>
        /// Exact, case-sensitive comparison against four payment type codes; a match is reported to
        /// the user with ForbiddenPaymentMessage.
        /// </summary>
        public static bool IsForbiddenDepositPayment(string paymentType) { return paymentType == "CL" || paymentType == "A FACTURER" || paymentType == "CARTE KDO" || paymentType == "AVANCE"; }

        /// <summary>
        /// Example: a deposit of 50 with 100 due and 60 already received leaves 40, so the check is
        /// true; a deposit exactly equal to the remaining amount is accepted.
        /// </summary>
        public static bool ExceedsRemainingDue(decimal deposit, decimal totalDue, decimal receivedBefore) { return deposit > totalDue - receivedBefore; }

        /// <summary>
        /// A deposit counts as received through the deduction flag, not through the deposit-line
        /// flag.
        /// </summary>
        public static bool IsReceivedDeposit(bool isCancelled, int detailXFlags) { return !isCancelled && IsDepositDeduction(detailXFlags); }

        public static bool HasReceivedDeposit(IEnumerable<SalesOrderDetail> details) { return details != null && details.Any(d => d != null && IsReceivedDeposit(d.IsCancelled, d.xFlags)); }

        /// <summary>Decide whether a validated sale must keep its customer.</summary>
        public static bool KeepsCustomer(int salesOrderXFlags, decimal pendingDeposit, Func<bool> hasReceivedDeposit)
        {
            // The delegate runs only when the order is not a deposit ticket and no deposit is
            // pending, so a costly lookup can be skipped; a null delegate counts as no received
            // deposit.
            return IsDepositTicket(salesOrderXFlags) || pendingDeposit != 0m || (hasReceivedDeposit != null && hasReceivedDeposit());
        }

        public static bool IsDepositDeduction(int detailXFlags) { return (detailXFlags & DepositDeductionFlag) == DepositDeductionFlag; }

        public static int SetDepositDeduction(int detailXFlags, bool value) { return value ? detailXFlags | DepositDeductionFlag : detailXFlags & ~DepositDeductionFlag; }
    }
}
