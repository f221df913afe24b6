namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>One tax rate compared between the recalculation and the sales archives.</summary>
public sealed record FiscalGcrDifference(decimal Rate, decimal GcrTtc, decimal ArchiveTtc);
