/*
 * Maps a stored integer tax regime onto one of four e-reporting regime strings, kept as constants
 * so callers compare against identical values.
 */
namespace Brimera.Objects
{
    /// <summary>
    /// Régimes d'e-reporting.
    /// </summary>
    public static class EReportingRegimes
    {
        public const string RealNormalMonthly = "RealNormalMonthly";
        public const string NormalQuarterly = "NormalQuarterly";
        public const string Simplified = "Simplified";
        public const string FranchiseBase = "FranchiseBase";

        /// <summary>
        /// Régime déduit du régime fiscal déjà saisi.
        /// </summary>
        public static string FromTaxRegime(int taxRegime)
        {
            if (taxRegime == 2) return NormalQuarterly;
            if (taxRegime == 3) return Simplified;
            if (taxRegime == 4) return FranchiseBase;
            // Any value other than 2, 3 or 4 falls back here, including zero or negatives; for
            // example, 1 and 7 both give RealNormalMonthly.
            return RealNormalMonthly;
        }
    }
}
