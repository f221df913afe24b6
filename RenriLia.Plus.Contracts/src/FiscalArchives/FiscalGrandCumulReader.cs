/*
 * Turns the rows of two named sections of a parsed fiscal archive into typed, sorted records.
 * Transactions and Payments read columns by name and share the helpers that parse the day,
 * integers, cent amounts and the VAT breakdown. They then order lines by parsed date, raw day
 * text, machine (then category for transactions) and sequence. Money and Percent format the
 * results in the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>Reads official grand cumul sections by header name.</summary>
public static class FiscalGrandCumulReader
{
    public const string TransactionSection = "Grand_cumul_transaction";
    public const string PaymentSection = "Grand_cumul_paiement";

    /// <summary>Returns transaction totals without inventing VAT-base amounts.</summary>
    public static IReadOnlyList<FiscalGrandCumulTransaction> Transactions(ParsedFiscalArchive archive)
    {
        // A row whose day fails to parse gets a null date, which maps to DateTime.MinValue, so it
        // sorts before all dated rows. Ties then fall back to the raw day text, compared
        // ordinally.
        return [.. archive.Rows(TransactionSection).Select(row =>
        {
            // Each breakdown entry has three integer parts in hundredths. For example,
            // "2000:150000:30000" gives rate 20, 1500 excluding tax and 300 tax.
            var vat = ParseBreakdown(row.GetValueOrDefault("VentilationTVA"), 3,
                parts => new FiscalGrandCumulRate(parts[0] / 100m, parts[1] / 100m, parts[2] / 100m),
                out var readable);
            // The trimmed raw day is kept next to the parsed date, so a malformed day is still
            // shown instead of being lost.
            var day = row.GetValueOrDefault("Jour")?.Trim() ?? "";
            return new FiscalGrandCumulTransaction(day, ParseDay(day), Text(row, "Machine"), Text(row, "Devise"),
                Text(row, "Categorie"), Text(row, "Type"), ParseInt(row, "Sequence"),
                ParseCents(row, "TotalHT"), ParseCents(row, "TotalTVA"), ParseInt(row, "NbTransactions"),
                vat, row.GetValueOrDefault("VentilationTVA") ?? "", readable);
        }).OrderBy(line => line.DayDate ?? DateTime.MinValue).ThenBy(line => line.Day, global::System.StringComparer.Ordinal)
        .ThenBy(line => line.Machine, global::System.StringComparer.Ordinal)
        .ThenBy(line => line.Category, global::System.StringComparer.Ordinal)
        .ThenBy(line => line.Sequence)];
    }

    /// <summary>Returns payment totals from the official payment section.</summary>
    public static IReadOnlyList<FiscalGrandCumulPayment> Payments(ParsedFiscalArchive archive)
    {
        return [.. archive.Rows(PaymentSection).Select(row =>
        {
            // Payment entries have two parts, a rate and an amount, each divided by 100. For
            // example, "550:1234" gives 5.5 and 12.34.
            var rates = ParseBreakdown(row.GetValueOrDefault("VentilationTVA"), 2,
                v => new FiscalGrandCumulPaymentRate(v[0] / 100m, v[1] / 100m), out var readable);
            var day = row.GetValueOrDefault("Jour")?.Trim() ?? "";
            return new FiscalGrandCumulPayment(day, ParseDay(day), Text(row, "Machine"),
                Text(row, "Devise"), Text(row, "Type"), ParseInt(row, "Sequence"),
                rates, row.GetValueOrDefault("VentilationTVA") ?? "", readable);
        }).OrderBy(line => line.DayDate ?? DateTime.MinValue).ThenBy(line => line.Day, global::System.StringComparer.Ordinal)
        .ThenBy(line => line.Machine, global::System.StringComparer.Ordinal)
        .ThenBy(line => line.Sequence)];
    }

    /// <summary>Formats a grand cumul amount with its currency.</summary>
    public static string Money(decimal amount, string currency)
        => amount.ToString("N2", CultureInfo.CurrentCulture) + (currency.Length == 0 ? "" : " " + currency);

    /// <summary>Formats an observed tax rate without over-precision.</summary>
    public static string Percent(decimal rate) => rate.ToString("0.##", CurrentCulture) + " %";

    private static CultureInfo CurrentCulture => CultureInfo.CurrentCulture;
    private static string Text(Dictionary<string, string> row, string column)
        => row.GetValueOrDefault(column)?.Trim() ?? "";
    /// <summary>
    /// Needs exactly the yyyyMMdd form under the invariant culture; anything else, including an
    /// empty string, yields null.
    /// </summary>
    private static DateTime? ParseDay(string value)
        => DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day : null;
    private static int? ParseInt(Dictionary<string, string> row, string column)
        => int.TryParse(row.GetValueOrDefault(column)?.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var value) ? value : null;
    /// <summary>
    /// Parses a signed whole number of cents, so "12345" becomes 123.45. Text with a decimal point,
    /// such as "123.45", fails and gives null.
    /// </summary>
    private static decimal? ParseCents(Dictionary<string, string> row, string column)
        => long.TryParse(row.GetValueOrDefault(column)?.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var value) ? value / 100m : null;
    /// <summary>
    /// Splits entries on ';', dropping empty ones, and splits parts on ':'. Null or empty input
    /// returns an empty list with readable left true. One bad entry sets readable to false and
    /// returns an empty list, discarding any entries already built.
    /// </summary>
    private static List<T> ParseBreakdown<T>(string value, int partCount, global::System.Func<long[], T> build, out bool readable)
    {
        var lines = new List<T>(); readable = true;
        foreach (var line in (value ?? "").Split(';', global::System.StringSplitOptions.RemoveEmptyEntries)) {
            var parts = line.Split(':'); var numbers = new long[parts.Length];
            // The indexed Where writes each parsed value into numbers as it runs. Any stops at the
            // first failure, and numbers is then never used.
            if (parts.Length != partCount || parts.Where((part, index) => !long.TryParse(part, NumberStyles.AllowLeadingSign,
                CultureInfo.InvariantCulture, out numbers[index])).Any()) { readable = false; return []; }
            lines.Add(build(numbers));
        }
        return lines;
    }
}

/// <summary>
/// When the breakdown is unreadable, Rates is empty and RawBreakdown keeps the source text for
/// display.
/// </summary>
public sealed record FiscalGrandCumulTransaction(
    string Day,
    DateTime? DayDate,
    string Machine,
    string Currency,
    string Category,
    string Type,
    int? Sequence,
    decimal? TotalExcludingTax,
    decimal? TotalTax,
    int? TransactionCount,
    IReadOnlyList<FiscalGrandCumulRate> Rates,
    string RawBreakdown,
    bool IsTaxBreakdownReadable);

/// <summary>
/// Rate and amounts here are already converted from hundredths.
/// </summary>
public sealed record FiscalGrandCumulRate(
    decimal Rate,
    decimal AmountExcludingTax,
    decimal TaxAmount);

public sealed record FiscalGrandCumulPaymentRate(
    decimal Rate,
    decimal Amount);
