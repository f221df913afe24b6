/*
 * String constants for commercial documents: the labels of edition and transformation channels,
 * the persisted status labels, and the bounds of the validity period in days.
 */
namespace Brimera.Objects
{
    /// <summary>Commercial document edition and transformation channels.</summary>
    public static class QuotationChannels
    {
        public const string Pdf = "PDF";
        public const string Mail = "MAIL";
        public const string Ticket = "TICKET";
        public const string ExpiredTransformation = "TRANSFORMATION APRES ECHEANCE";
        public const string Revision = "MODIFICATION";
        public const string Acceptance = "ACCEPTATION";
        public const string Duplication = "DUPLICATION";
    }

    /// <summary>Persisted commercial document status values.</summary>
    public static class QuotationStates
    {
        /// <summary>
        /// Some stored values contain accented capitals, so a value written without the accent is
        /// not equal to Accepted, Cancelled or Expired.
        /// </summary>
        public const string Open = "OUVERT";
        public const string Accepted = "ACCEPTÉ";
        public const string Completed = "ABOUTI";
        public const string Cancelled = "ANNULÉ";
        public const string Expired = "EXPIRÉ";
    }

    /// <summary>Quotation validity duration bounds, in days.</summary>
    public static class QuotationValidity
    {
        /// <summary>
        /// The 30-day default lies inside the range of 1 to 365 days set by MinDays and MaxDays.
        /// </summary>
        public const int DefaultDays = 30;
        public const int MinDays = 1;
        public const int MaxDays = 365;
    }
}
