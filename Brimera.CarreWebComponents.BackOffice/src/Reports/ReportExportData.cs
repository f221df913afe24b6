
namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// Données d&apos;un export : période, bilans des sites, bilan consolidé,
/// sections chargées et date de génération.
/// </summary>
public sealed record ReportExportData(
    ReportPeriod Period,
    IReadOnlyList<SiteReport> Sites,
    ConsolidatedReport Consolidated,
    ReportSections Loaded,
    DateTimeOffset GeneratedAt);

/// <summary>Libellés partagés par la page et les exports.</summary>
public static class ReportLabels
{
    /// <summary>État de chargement d&apos;un site, sous forme de libellé.</summary>
    public static string State(SiteReport report, Func<string, string> text) => report.State switch
    {
        SiteState.Waiting => text("State_Waiting"),
        SiteState.Running => text("State_Running"),
        SiteState.Ok => text("State_Ok"),
        SiteState.Offline => text("Offline"),
        SiteState.Partial => text("State_Partial"),
        SiteState.Refused => text("State_Refused"),
        _ => text($"Failure_{report.Failure}"),
    };
}
