using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>The manager inputs the KPIs rely on.</summary>
public static class ManagerInputKeys
{
    /// <summary>Monthly payroll (€).</summary>
    public const string Payroll = "payroll";

    /// <summary>Monthly overheads (€).</summary>
    public const string FixedCosts = "fixed-costs";

    /// <summary>The monthly revenue target (€).</summary>
    public const string RevenueTarget = "revenue-target";

    /// <summary>The raw materials share of the branded sales.</summary>
    public const string MaterialCostRate = "material-cost-rate";

    /// <summary>The area, in square meters (coworking spaces).</summary>
    public const string Surface = "surface";

    /// <summary>The number of seats.</summary>
    public const string Seats = "seats";

    /// <summary>True when a value is monthly (one per month) rather than still in force.</summary>
    public static bool IsMonthly(string key)
    {
        // Only the revenue target is per month; every other key, commissions included, stays in
        // force until a later entry replaces it.
        return key == RevenueTarget;
    }

    /// <summary>The commission rate on a payment family.</summary>
    public static string CommissionRate(string paymentType)
    {
        return "commission-rate:" + paymentType;
    }

    /// <summary>The fixed commission of a payment family.</summary>
    public static string CommissionFixed(string paymentType)
    {
        return "commission-fixed:" + paymentType;
    }

    /// <summary>True when a key is a per-payment-family commission.</summary>
    public static bool IsCommission(string key)
    {
        // Passing an empty payment type yields the bare prefix, so any suffix matches, including
        // an empty one.
        return key.StartsWith(CommissionRate(""), StringComparison.Ordinal)
            || key.StartsWith(CommissionFixed(""), StringComparison.Ordinal);
    }
}

/// <summary>One recorded change of a manager input.</summary>
/// <param name="Key">The input.</param>
/// <param name="Month">The month it applies to.</param>
/// <param name="Value">The new value (null = erased).</param>
/// <param name="Previous">The value it was replacing.</param>
/// <param name="Login">Who changed it.</param>
/// <param name="At">When.</param>
public sealed record ManagerInputEntry(
    string Key, string Month, decimal? Value, decimal? Previous, string Login, DateTime At);

/// <summary>
/// Every recorded change of the manager inputs — an append-only history.
/// Nothing is ever erased: quarter N's target report sums the monthly targets
/// *as they were* in quarter N, and the in-force value of a key at any date is its
/// latest entry — determined by the date, not by whether someone remembered to save.
/// </summary>
public sealed record ManagerInputs(int Version, IReadOnlyList<ManagerInputEntry> Entries)
{
    /// <summary>The only version understood — a stored document with another one is ignored.</summary>
    public const int CurrentVersion = 1;

    /// <summary>No input yet.</summary>
    public static ManagerInputs Empty { get; } = new(CurrentVersion, Array.Empty<ManagerInputEntry>());

    /// <summary>The month (yyyy-MM) a date belongs to.</summary>
    public static string MonthOf(DateTime day)
    {
        // Invariant culture keeps the month text "yyyy-MM" regardless of the user's culture, so
        // ordinal string comparison orders months by date: "2024-09" < "2024-10".
        return day.ToString("yyyy-MM", CultureInfo.InvariantCulture);
    }

    /// <summary>The entry in force for a key as of a month.</summary>
    /// <remarks>A monthly value (the target) belongs to its month; a rate or a headcount stays
    /// in force until changed, so the latest entry at or before the month applies.</remarks>
    public ManagerInputEntry? InForce(string key, string month)
    {
        var monthly = ManagerInputKeys.IsMonthly(key);
        // For a standing value, the latest month at or before the asked one wins, and within that
        // month the latest save wins. Asking for 2024-05 with entries for 2024-03 and 2024-06
        // returns the 2024-03 entry.
        return Entries
            .Where(entry => entry.Key == key && (monthly ? entry.Month == month : string.CompareOrdinal(entry.Month, month) <= 0))
            .OrderByDescending(entry => entry.Month, StringComparer.Ordinal)
            .ThenByDescending(entry => entry.At)
            .FirstOrDefault();
    }

    /// <summary>The value in force for a key as of a month (null = none recorded).</summary>
    public decimal? ValueFor(string key, string month)
    {
        return InForce(key, month)?.Value;
    }

    /// <summary>The new inputs after a save — only the inputs whose value actually changed are recorded.</summary>
    public ManagerInputs Save(IEnumerable<(string Key, string Month, decimal? Value)> changes, string login, DateTime at)
    {
        var recorded = new List<ManagerInputEntry>();

        foreach (var (key, month, value) in changes)
        {
            // The comparison is against the value in force, not the last entry for that month, so
            // re-entering an inherited rate records nothing. Null counts as a value here: erasing
            // a recorded value is logged, erasing nothing is not.
            var previous = ValueFor(key, month);
            if (previous != value)
            {
                recorded.Add(new ManagerInputEntry(key, month, value, previous, login, at));
            }
        }

        // Returning the same instance when nothing changed lets a caller detect a no-op save by
        // reference and skip the remote write. Entries are only ever appended, never replaced.
        return recorded.Count == 0 ? this : this with { Entries = [..Entries, ..CollectionsMarshal.AsSpan(recorded)] };
    }

    /// <summary>Every recorded change, newest first — who changed what, and when.</summary>
    public IEnumerable<ManagerInputEntry> History =>
        Entries.OrderByDescending(entry => entry.At).ThenByDescending(entry => entry.Month, StringComparer.Ordinal);
}
