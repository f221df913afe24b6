/*
 * Holds period totals for a site, a sales type or a payment type. SiteTotals can be added field by
 * field with +, and Empty serves as a zero starting value. Its averages return zero instead of
 * dividing by zero.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>Sales, tickets and guests totals over one period.</summary>
public sealed record SiteTotals(
    decimal Ttc,
    decimal Ht,
    decimal Vat,
    int Tickets,
    int Guests,
    decimal Discount)
{
    public static SiteTotals Empty { get; } = new(0m, 0m, 0m, 0, 0, 0m);

    /// <summary>
    /// For example, Ttc 150 over 4 tickets gives 37.5, while 0 tickets gives 0.
    /// </summary>
    public decimal AverageTicket => Tickets == 0 ? 0m : Ttc / Tickets;
    public decimal AverageGuest => Guests == 0 ? 0m : Ttc / Guests;

    public static SiteTotals operator +(SiteTotals left, SiteTotals right)
        => new(left.Ttc + right.Ttc, left.Ht + right.Ht, left.Vat + right.Vat,
            left.Tickets + right.Tickets, left.Guests + right.Guests, left.Discount + right.Discount);
}

public sealed record SalesTypeAmount(string Key, string Label, decimal Ttc, int Tickets);
public sealed record PaymentAmount(string Code, string Label, decimal Collected, int Count);
