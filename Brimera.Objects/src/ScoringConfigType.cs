namespace Brimera.Objects
{
    /// <summary>
    /// Scoring configuration: defines the bucketing strategy for sales history
    /// </summary>
    public enum ScoringConfigType
    {
        /// <summary>1 year = 1 bucket</summary>
        OneYear = 0,

        /// <summary>12 months = 12 buckets</summary>
        TwelveMonths = 1,

        /// <summary>7 weekdays = 7 buckets</summary>
        SevenWeekdays = 2,

        /// <summary>52 weeks = 52 buckets</summary>
        FiftyTwoWeeks = 3
    }
}
