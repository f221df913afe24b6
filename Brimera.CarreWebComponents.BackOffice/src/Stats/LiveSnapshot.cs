using System;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
    /// <summary>
    /// The live headline figures of the current session: total, collected and still to
    /// collect, tickets and guests with their closed share, and the vigilance band.
    /// </summary>
    public sealed record LiveSnapshot(
        string? Establishment,
        string? Report,
        decimal Total,
        decimal Collected,
        int Tickets,
        int ClosedTickets,
        int Guests,
        int GoneGuests,
        DateTime ReadAt,
        LiveVigilance? Vigilance = null,
        double? Items = null)
    {
        /// <summary>
        /// Projects the live figures read from the server into a snapshot taken at
        /// <paramref name="readAt"/>. Blank titles and report numbers become null.
        /// </summary>
        public static LiveSnapshot Of(RealTimeData data, DateTime readAt) => new(
            string.IsNullOrWhiteSpace(data.Title) ? null : data.Title,
            string.IsNullOrWhiteSpace(data.ReportNumber) ? null : data.ReportNumber,
            data.SessionSalesOrdersTotalDue,
            data.ClosedSalesOrdersTotalDue,
            data.SessionSalesOrderCount,
            data.ClosedSalesOrderCount,
            data.SessionGuestCount,
            data.ClosedGuestCount,
            readAt,
            new LiveVigilance(
                data.LongOpenSalesOrderCount,
                data.LongOpenMinutes,
                data.CancelledSalesOrderCount,
                data.CancelledSalesOrdersTotalDue,
                data.ServiceStartDate,
                data.LastReportDate),
            data.SessionItemCount);

        /// <summary>What is still to be collected.</summary>
        public decimal ToCollect => Total - Collected;

        /// <summary>
        /// Items per ticket, rounded to one decimal away from zero (2.25 reads 2.3).
        /// Null without an item count or without at least one ticket.
        /// </summary>
        public decimal? ItemsPerTicket =>
            Items is { } n && Tickets > 0
                ? Math.Round((decimal)n / Tickets, 1, MidpointRounding.AwayFromZero)
                : null;

        /// <summary>Tickets of the session not yet closed.</summary>
        public int OpenTickets => Tickets - ClosedTickets;

        /// <summary>Session guests less the guests on closed tickets.</summary>
        public int PresentGuests => Guests - GoneGuests;

        /// <summary>
        /// True when the service started longer than <see cref="LiveVigilance.ServiceAlertAfter"/>
        /// before the read time; false without a service start.
        /// </summary>
        public bool ServiceTooLong =>
            Vigilance?.ServiceStart is { } start && ReadAt - start > LiveVigilance.ServiceAlertAfter;
    }

    /// <summary>
    /// The vigilance figures: long-open and cancelled tickets, service start and last report.
    /// </summary>
    public sealed record LiveVigilance(
        int? LongOpenTickets,
        int? LongOpenMinutes,
        int? CancelledTickets,
        decimal? CancelledTotal,
        DateTime? ServiceStart,
        DateTime? LastReport)
    {
        /// <summary>How long a service may run before it is flagged.</summary>
        public static readonly TimeSpan ServiceAlertAfter = TimeSpan.FromHours(24);
    }
}
