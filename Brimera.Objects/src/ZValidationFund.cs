/*
 * Computes cash drawer amounts for closing from a set of totals, with withdrawals held as negative
 * numbers. DrawerCash sums the counted figures, while ClosingDrawerCash uses Theoretical in place
 * of Counted when nothing was counted; the withdrawal limits and the refusal check build on these
 * two sums.
 */
using System;

namespace Brimera.Objects
{
    public class ZValidationFund
    {
        public decimal Initial { get; set; }
        public decimal Counted { get; set; }
        public decimal In { get; set; }
        public decimal Out { get; set; }
        public decimal Kept { get; set; }

        public decimal Theoretical { get; set; }

        public bool IsCounted { get; set; }
        /// <summary>
        /// For Initial 100, Counted 250, In 50 and Out -100 this gives 300.
        /// </summary>
        public decimal DrawerCash => Initial + Counted + In + Out;
        public decimal ClosingDrawerCash => Initial + (IsCounted ? Counted : Theoretical) + In + Out;
        /// <summary>
        /// MontAuto = MIN(0;-(FondClose-Garder))
        /// </summary>
        public decimal AutomaticWithdrawal => Math.Min(decimal.Zero, -(ClosingDrawerCash - Kept));
        /// <summary>
        /// PrélèvMax
        /// </summary>
        public decimal ClosingMaxWithdrawal => IsWithdrawalAutomatic ? -ClosingDrawerCash : MaxWithdrawal;
        /// <summary>
        /// PrélèvMaxLocale
        /// </summary>
        public decimal MaxWithdrawal => -DrawerCash;
        /// <summary>
        /// pPrélèvementAdvise
        /// </summary>
        public decimal AdvisedWithdrawal => Math.Min(decimal.Zero, -(Counted + Out));
        public bool IsWithdrawalAutomatic { get; set; }

        /// <summary>
        /// Theoretical, IsCounted and IsWithdrawalAutomatic are left at zero and false and must be
        /// set afterwards when needed.
        /// </summary>
        public static ZValidationFund From(decimal initial, decimal counted, decimal inValue, decimal outValue, decimal kept)
        {
            return new()
            {
                Initial = initial,
                Counted = counted,
                In = inValue,
                Out = outValue,
                Kept = kept
            };
        }

        public string GetWithdrawalRefusal(decimal withdrawal)
        {
            // Returns null when the withdrawal is accepted and a refusal message otherwise; zero
            // always passes.
            if (withdrawal > decimal.Zero)
                return "LE MONTANT DU PRELEVEMENT DOIT ETRE NEGATIF";
            // Checked against DrawerCash, not ClosingDrawerCash: with 300 in the drawer, -350
            // leaves -50 and is refused.
            if (this.DrawerCash + withdrawal < decimal.Zero && withdrawal != decimal.Zero)
                return "MONTANT PRELEVEMENT TROP ELEVE";
            return null;
        }
    }
}
