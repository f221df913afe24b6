namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>One e-Reporting CSV file: its content and its file name.</summary>
public sealed record EReportingCsvDownload(byte[] Content, string FileName);
