using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Accounting;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Accounting.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Accounting;

/// <summary>
/// The outcome of the accounting export preview: balance and totals, the anomalies,
/// the day-by-day per-VAT-category reconciliation between exported and declared
/// bases, then the FEC lines.
/// </summary>
[Authorize]
public partial class AccountingPreviewResult : ComponentBase
{
    [Parameter, EditorRequired] public PreviewAccountingExportResult Result { get; set; } = null!;

    /// <summary>
    /// Columns of the FEC line (`AccountingFileWriter.FecColumns`), by index,
    /// shown right-aligned.
    /// </summary>
    private static readonly HashSet<int> AmountColumns = [2, 11, 12];

    /// <summary>
    /// Amount columns are aligned right, and no cell wraps, so each FEC line keeps to one table
    /// row.
    /// </summary>
    private static string CellStyle(int column)
        => AmountColumns.Contains(column) ? "text-align: right; white-space: nowrap;" : "white-space: nowrap;";

    /// <summary>
    /// The FEC row the anomaly points at; `null` when its entry index is outside the rows.
    /// </summary>
    public static string[]? RowOf(PreviewAccountingExportResult result, AccountingPreviewAnomaly anomaly)
        => anomaly.EntryIndex >= 0 && anomaly.EntryIndex < result.FecRows.Count
            ? result.FecRows[anomaly.EntryIndex.Value]
            : null;

    private MudTable<string[]>? _Table;
    private string[]? _Selected;

    /// <summary>
    /// Selects an anomaly's row and scrolls the table to it.
    /// </summary>
    private async Task SelectAsync(string[] row)
    {
        // Set before scrolling so the row is already selected when the table reaches it; with no
        // table rendered (no FEC rows), only the selection changes.
        _Selected = row;
        if (_Table is not null)
            await _Table.ScrollToItemAsync(row);
    }

    #region Reconciliation view (by category of VAT between the export and the declared bases)

    /// <summary>
    /// By default the reconciliation shows only the days that differ;
    /// the switch shows all of them.
    /// </summary>
    private bool _ShowAll;

    /// <summary>
    /// Hides days that match unless the switch is on; the list is rebuilt on every render, so
    /// toggling _ShowAll needs no further refresh.
    /// </summary>
    private List<AccountingPreviewReconciliation> ShownRows => Result.Reconciliation.Where(r => _ShowAll || r.Differs).ToList();

    private int GapCount => Result.Reconciliation.Count(r => r.Gap);

    /// <summary>
    /// Example: 3 gap days and 2 justified days give the gaps text followed by " · " and the
    /// justified text; the justified part is left out when none are justified.
    /// </summary>
    private string Verdict => (GapCount == 0 ? L["PreviewVerdictOk"].Value : L["PreviewVerdictGaps", GapCount].Value)
        + (Result.Reconciliation.Count(r => r.Justified) is var justified && justified != 0
            ? " · " + L["PreviewVerdictJustified", justified].Value
            : string.Empty);

    [Inject] private IStringLocalizer<AccountingText> L { get; set; } = default!;

    [Inject] EstablishmentCurrency Currency { get; set; } = null!;

    #endregion
}
