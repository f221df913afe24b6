/*
 * Nested statistics DTOs for Brimera codes: items with store details form a day, days form a
 * month, and period counts form a history. The day and month constructors derive Count and Total
 * from the lists they receive. The parameterless constructors start with empty lists.
 */
using System;
using System.Collections.Generic;

namespace RenriLia.Hub.Objects.Contracts;

public sealed class BrimeraCodeItemDto
{
    public string Code { get; set; }
    public string StoreName { get; set; }
    public string StoreCommercialName { get; set; }
    public string StoreCity { get; set; }
    public int StoreCount { get; set; }

    public BrimeraCodeItemDto()
    {
        Code = string.Empty;
        StoreName = string.Empty;
        StoreCommercialName = string.Empty;
        StoreCity = string.Empty;
    }

    /// <summary>
    /// A null argument becomes an empty string, so the text properties start non-null with either
    /// constructor.
    /// </summary>
    public BrimeraCodeItemDto(
        string? code,
        string? storeName,
        string? storeCommercialName,
        string? storeCity,
        int storeCount)
    {
        Code = code ?? string.Empty;
        StoreName = storeName ?? string.Empty;
        StoreCommercialName = storeCommercialName ?? string.Empty;
        StoreCity = storeCity ?? string.Empty;
        StoreCount = storeCount;
    }
}

public sealed class BrimeraCodeDailyStatDto
{
    public DateTime Date { get; set; }
    public int Count { get; set; }
    public List<BrimeraCodeItemDto> Items { get; set; }

    public BrimeraCodeDailyStatDto()
    {
        Items = new List<BrimeraCodeItemDto>();
    }

    /// <summary>
    /// Count is read after the null fallback: a null list gives an empty list and Count 0, and
    /// three items give 3. Later edits to Items leave Count unchanged.
    /// </summary>
    public BrimeraCodeDailyStatDto(DateTime date, List<BrimeraCodeItemDto>? items)
    {
        Date = date;
        Items = items ?? new List<BrimeraCodeItemDto>();
        Count = Items.Count;
    }
}

public sealed class BrimeraCodePeriodStatDto
{
    public DateTime Start { get; set; }
    public int Count { get; set; }

    public BrimeraCodePeriodStatDto()
    {
    }

    public BrimeraCodePeriodStatDto(DateTime start, int count)
    {
        Start = start;
        Count = count;
    }
}

public sealed class BrimeraCodeHistoryDto
{
    public string Granularity { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public int Total { get; set; }
    public List<BrimeraCodePeriodStatDto> Periods { get; set; }

    public BrimeraCodeHistoryDto()
    {
        // Granularity defaults to "month", and Total is not derived from Periods.
        Granularity = "month";
        Periods = new List<BrimeraCodePeriodStatDto>();
    }
}

public sealed class BrimeraCodeMonthlyStatsDto
{
    public int Year { get; set; }
    public int Month { get; set; }
    public int Total { get; set; }
    public List<BrimeraCodeDailyStatDto> Days { get; set; }

    public BrimeraCodeMonthlyStatsDto()
    {
        Days = new List<BrimeraCodeDailyStatDto>();
    }

    public BrimeraCodeMonthlyStatsDto(
        int year,
        int month,
        List<BrimeraCodeDailyStatDto>? days)
    {
        Year = year;
        Month = month;
        Days = days ?? new List<BrimeraCodeDailyStatDto>();

        // Total sums each day's Count: days holding 3 and 5 items give 8, and a null list gives 0.
        var total = 0;
        foreach (var day in Days)
        {
            total += day.Count;
        }

        Total = total;
    }
}
