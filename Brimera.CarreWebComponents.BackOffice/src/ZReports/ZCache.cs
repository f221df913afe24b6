namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>Dernier rapport courant chargé, avec son code de caisse et sa date de chargement.</summary>
public sealed class ZCurrentCache
{
    /// <summary>
    /// A cached report older than this is treated as stale.
    /// </summary>
    public static readonly TimeSpan Lifetime = TimeSpan.FromSeconds(45);
    /// <summary>
    /// Only one entry is kept, so loading another drawer code replaces it.
    /// </summary>
    internal (string Code, DateTime Loaded, ZCurrentLoad Load)? Last { get; set; }
}

/// <summary>Résultat du chargement d'un rapport de caisse courant.</summary>
internal sealed record ZCurrentLoad(string CashDrawerCode, Brimera.Objects.CashDrawerReportResult? Report, string Error);

/// <summary>Dernière clé de filtre de la liste affichée.</summary>
public sealed class ZReportListState
{
    /// <summary>
    /// Null until a list has been filtered; holds the last range, till, country and status used.
    /// </summary>
    internal (int Start, int End, string Pos, string Country, string Status)? Last { get; set; }
}
