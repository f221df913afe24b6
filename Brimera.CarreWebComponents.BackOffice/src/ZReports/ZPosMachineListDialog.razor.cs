/*
 * Loads every per-machine report filed under one consolidated report number when the dialog
 * starts, sorted by Position, and opens one machine's current report when a row is picked. The
 * fields _Reports, _Current, _Error and _Loading hold the state that the markup reads between
 * calls. Both loaders set _Loading before awaiting the API and clear it afterwards. A failed call
 * empties the data it was loading and stores a display message built by ApiMessages.ForDisplay.
 */
namespace Brimera.CarreWebComponents.BackOffice.ZReports;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Blazor.Core;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

/// <summary>
/// Per-machine (pos machine) view of a consolidated Z report: one row per
/// cash drawer/machine of the period.
/// Clicking a row shows that machine's own report (totals and tenders) inside
/// this dialog; the back button returns to the list.
/// </summary>
[Authorize]
public partial class ZPosMachineListDialog : ComponentBase
{
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; }

    [Parameter, EditorRequired]
    public string CommonReportNumber { get; set; } = string.Empty;

    [Parameter, EditorRequired]
    public string CashDrawerCode { get; set; } = string.Empty;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;

    [Inject]
    private ZReportApiService ZReportApi { get; set; } = default!;

    [Inject]
    private IStringLocalizer<ZReportsText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// Starts empty and is reset to an empty array on failure or null data, so the list never has
    /// to handle null.
    /// </summary>
    private CashDrawerReport[] _Reports = Array.Empty<CashDrawerReport>();
    private bool _Loading = true;
    private CashDrawerReportResult? _Current;
    private string? _Error;

    /// <summary>Shows the dialog.</summary>
    public static async Task ShowAsync(IDialogService dialogService, string commonReportNumber, string cashDrawerCode) =>
        await (await dialogService.ShowAsync<ZPosMachineListDialog>(string.Empty,
            new DialogParameters<ZPosMachineListDialog> { { _ => _.CommonReportNumber, commonReportNumber }, { _ => _.CashDrawerCode, cashDrawerCode } },
            new DialogOptions { MaxWidth = MaxWidth.Medium, FullWidth = true, CloseOnEscapeKey = true })).Result;

    protected override Task OnInitializedAsync() => LoadAsync();

    private async Task LoadAsync()
    {
        _Loading = true;
        var response = await ZReportApi.GetPosMachineReportsAsync(new PosMachineReportsRequest { CommonReportNumber = CommonReportNumber });
        // Rows are sorted by ascending Position; an unsuccessful response leaves the list empty.
        _Reports = response.IsSuccess ? (response.Data ?? Array.Empty<CashDrawerReport>()).OrderBy(r => r.Position).ToArray() : Array.Empty<CashDrawerReport>();
        _Error = response.IsSuccess ? null : ApiMessages.ForDisplay(response.ErrorMessage);
        _Loading = false;
    }

    private async Task OpenAsync(CashDrawerReport report)
    {
        // A row with a null or empty code falls back to the dialog's own CashDrawerCode parameter.
        var cashDrawerCode = string.IsNullOrEmpty(report.CashDrawerCode) ? CashDrawerCode : report.CashDrawerCode;
        _Loading = true;
        var response = await ZReportApi.GetCurrentPosMachineReportAsync(new PosMachineReportRequest { ReportNumber = report.ReportNumber, CashDrawerCode = cashDrawerCode });
        // A null response is treated as a failure, and its message is then built from null.
        if (response is null || !response.IsSuccess || response.Data is null)
        {
            _Current = null;
            _Error = ApiMessages.ForDisplay(response?.ErrorMessage);
        }
        else
        {
            _Current = response.Data;
            _Error = null;
        }

        _Loading = false;
    }

    /// <summary>
    /// Uses the machine name unless it is blank or whitespace, then the cash drawer code, then an
    /// empty string.
    /// </summary>
    private static string MachineOf(CashDrawerReport? report) => !string.IsNullOrWhiteSpace(report?.PosMachineName)
        ? report.PosMachineName!
        : (report?.CashDrawerCode ?? string.Empty);

    /// <summary>
    /// Returns null for a null value; in this pattern "/" and ":" are replaced by the current
    /// culture's separators.
    /// </summary>
    private static string? Date(DateTime? value) => value?.ToString("yyyy/MM/dd HH:mm:ss");
}
