/*
 * Snapshot of treasury figures as counts and amounts per kind, with static helpers that fix the
 * credit-note rules: the validity limit, the expiry test and the earliest issue date worth
 * reading.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Encaissements, avoirs clients, réservations et cartes cadeaux —
    /// l'état de la caisse, par opposition aux ventes du jour.
    /// </summary>
    [DataContract]
    public sealed class TreasuryDashboard
    {
        [DataMember]
        public DateTime Today { get; set; }

        [DataMember]
        public CustomerAccountDashboard Accounts { get; set; }

        [DataMember]
        public GiftCardDashboard GiftCards { get; set; }

        [DataMember]
        public decimal? CashBookBalance { get; set; }

        [DataMember]
        public int CreditNoteValidCount { get; set; }
        [DataMember]
        public decimal CreditNoteValidAmount { get; set; }
        [DataMember]
        public int CreditNoteExpiredCount { get; set; }
        [DataMember]
        public decimal CreditNoteExpiredAmount { get; set; }

        [DataMember]
        public int AdvanceCount { get; set; }
        [DataMember]
        public decimal AdvanceAmount { get; set; }

        [DataMember]
        public int DepositCount { get; set; }
        [DataMember]
        public decimal DepositAmount { get; set; }

        /// <summary>
        /// The limit is the issue day at midnight plus the validity, so the time of issue is
        /// dropped: notes issued at 08:00 and at 19:00 on the same day share one limit.
        /// </summary>
        public static DateTime CreditNoteValidUntil(DateTime issueDate, int validityInDays)
            => issueDate.Date.AddDays(validityInDays);

        /// <summary>
        /// The comparison is strictly later, so a note with 30 days of validity issued on day D is
        /// still valid on D+30 and expired from D+31.
        /// </summary>
        public static bool IsCreditNoteExpired(DateTime issueDate, int validityInDays, DateTime today)
            => today.Date > CreditNoteValidUntil(issueDate, validityInDays);

        /// <summary>
        /// Steps back by the validity and then by twelve months: with 30 days this gives today
        /// minus 30 days minus 12 months, so a note issued then reached its limit about twelve
        /// months ago.
        /// </summary>
        public static DateTime CreditNoteReadFrom(DateTime today, int validityInDays)
            => today.Date.AddDays(-validityInDays).AddMonths(-ExpiredCreditNoteMonths);

        public const int ExpiredCreditNoteMonths = 12;
    }
}
