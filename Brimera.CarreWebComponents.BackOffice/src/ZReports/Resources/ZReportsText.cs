namespace Brimera.CarreWebComponents.BackOffice.ZReports.Resources;

/// <summary>
/// Marker type only: IStringLocalizer&lt;ZReportsText&gt; resolves the report resource strings
/// through it.
/// </summary>
public sealed class ZReportsText {
    // Keys the pages name through nameof.
    public const string LoadFailed = nameof(LoadFailed);
    public const string ZReport = nameof(ZReport);
}
