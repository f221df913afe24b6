namespace Brimera.Dtos
{
    /// <summary>
    /// Warning: Do not change the CRITERIA_DATE_xxx
    /// The VSD is part of the french regulation, and the file export 
    /// is using these keys to format "Periode" key value.
    /// VSD regulation expect "VSD.J|VS.D|VSD.Q" keys for this period.
    /// </summary>
    public static class SalesTimeCriteria
    {
        /// <summary>
        /// Critère de sous-groupe temporel: jour
        /// Format "2025-07-01|2025-07-01"
        /// </summary>
        public const string CRITERIA_DAY = "day";

        /// <summary>
        /// Critère de sous-groupe temporel: heure
        /// Format "2025-07-01|2025-07-01:09"
        /// </summary>
        public const string CRITERIA_HOUR = "hour";

        /// <summary>
        /// Critère de sous-groupe temporel: demi-heure
        /// Format "2025-07-01|2025-07-01:01H30-02H00"
        /// </summary>
        public const string CRITERIA_HALF = "half";

        /// <summary>
        /// Critère de sous-groupe temporel: quart-heure
        /// Format "2025-07-01|2025-07-01:01H45-02H00"
        /// </summary>
        public const string CRITERIA_QUARTER = "quarter";
    }
}
