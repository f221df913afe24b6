namespace RenriLia.Plus.Contracts.EReporting;

/// <summary>Parameters of a correction declaration.</summary>
public sealed record EReportingCorrectionDto(
    string Reason,
    string Details,
    string Author,
    DateTime At,
    bool NeedsReview,
    decimal TtcDelta);
