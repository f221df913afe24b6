
namespace Brimera.Objects
{
    /// <summary>
    /// The validity rules of the payments entered on the mobile tablets, shared by the tablets
    /// and by the smartphone point of sale, in Brimera.Objects for the same reason as
    /// <see cref="ExcessAllocation"/>: a pure function, no database and no UI, so it can run
    /// under a plain unit test project. They guard the payment lines sent to the server.
    /// </summary>
    public static class MobilePaymentRules
    {
        /// <summary>
        /// The surplus of a payment line must be positive and no more than the value of the
        /// payment: a money back of more than what is paid is inconsistent.
        /// </summary>
        public static bool IsExcessValid(decimal? excess, int qty, decimal value)
        {
            // A null or zero surplus is always valid. Otherwise it must lie in (0, qty × value],
            // e.g. for 2 × 10 the surplus must be above 0 and at most 20.
            if (excess == null || excess.Value == 0m)
            {
                return true;
            }

            // A zero or negative qty makes every non-zero surplus invalid.
            return excess.Value > 0m && excess.Value <= qty * value;
        }

        /// <summary>
        /// A tip line must be negative and, added to the excess, must not be more than what
        /// the payment provides.
        /// </summary>
        public static bool IsTipValid(decimal? tip, decimal? excess, int qty, decimal value)
        {
            if (tip == null || tip.Value == 0m)
            {
                return true;
            }

            // A tip is stored as a negative amount. E.g. with 2 × 10, a tip of -5 and an excess of
            // 12 gives 17 ≤ 20, which is valid; a null excess counts as 0.
            return tip.Value < 0m && (-tip.Value + excess.GetValueOrDefault()) <= qty * value;
        }

        /// <summary>
        /// An emitted credit note must be a positive amount, no more than the total kept
        /// payments minus the total due.
        /// </summary>
        public static bool IsCreditNoteEmissionValid(decimal emitted, decimal totalDue, decimal totalKept)
        {
            // E.g. 30 due and 50 kept allows an emission above 0 and up to 20. When nothing is
            // kept above the due amount, no emission is valid.
            return emitted > 0m && emitted <= totalKept - totalDue;
        }

        /// <summary>
        /// The amount still to pay on the order, from the total due, the total received and the
        /// total excess, which is taken off the total received.
        /// </summary>
        public static decimal BalancingAmount(decimal totalDue, decimal totalReceived, decimal totalExcess)
        {
            // The excess is not part of the payment. E.g. 30 due, 50 received and 20 excess gives
            // 0 still to pay.
            return totalDue - (totalReceived - totalExcess);
        }
    }
}
