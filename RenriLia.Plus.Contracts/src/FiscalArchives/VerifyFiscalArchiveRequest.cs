namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>One fiscal archive submitted for verification, optionally with the previous archive's data.</summary>
public sealed record VerifyFiscalArchiveRequest(string Data, string? PreviousData = null);
