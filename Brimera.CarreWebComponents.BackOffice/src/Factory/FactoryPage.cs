/*
 * Shows which stores' factory orders for one chosen day have been read, with an order count per
 * site. On each load it fetches the store list once, re-reads the MilaNorServer configuration to
 * learn which POS ids to target, and finds the factory as the store whose POS id matches the
 * current context. It then reads orders from every target site in parallel and updates each site's
 * row as its result arrives. A fresh cancellation source is created per load, and callbacks check
 * it before touching shared state, so results from a superseded load are dropped. From the page,
 * users can change the target sites (saved back to configuration), navigate to a production view,
 * or export order details to CSV.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Factory.Resources;
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stores;
using Brimera.CarreWebComponents.BackOffice.ZReports;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Factory;

[Authorize]
[Route("/factory")]
public partial class FactoryPage : ComponentBase, IDisposable
{
    [Inject]
    private IFileDelivery FileDelivery { get; set; } = default!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;

    [Inject]
    private BackOfficeChanges Changes { get; set; } = default!;

    /// <summary>
    /// Used both to read the MilaNorServer configuration on every load and to save site choices in
    /// SaveSitesAsync.
    /// </summary>
    [Inject]
    private SystemConfigurationStateApiService ConfigApi { get; set; } = default!;

    [Inject]
    private IPosContext PosContext { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private NavigationOrchestratorService Navigation { get; set; } = default!;

    [Inject]
    private IServiceProvider Services { get; set; } = default!;

    [Inject]
    private IStringLocalizer<FactoryText> L { get; set; } = default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    private List<UserStore> _Stores = new();
    private IReadOnlyDictionary<string, string> _Names = new Dictionary<string, string>();
    private IReadOnlyList<FactorySiteRead> _Sites = Array.Empty<FactorySiteRead>();
    /// <summary>
    /// Local time at which each POS id's read last reached Done, keyed by POS id; a later load
    /// overwrites the entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, DateTime> _ReadAt = new();
    private IBackOfficeStores? _Host;
    private IBackOfficeStoreApi? _StoreApi;
    private MilaNorServerSystemConfigurationStateManager? _Manager;
    private DateTime _Day = DateTime.Today;
    private bool _Loading;
    private bool _Exporting;
    private bool _ChoosingDate;
    private string? _Error;
    private CancellationTokenSource? _Cancel;

    /// <summary>
    /// Null when no loaded store has the current context's POS id; LoadAsync reports NoWorkshop in
    /// that case before any code dereferences it.
    /// </summary>
    private UserStore? Factory => _Stores.FirstOrDefault(store => string.Equals(store.PosId, PosContext.PosId, StringComparison.OrdinalIgnoreCase));
    /// <summary>
    /// Empty before the configuration is loaded, and an empty list means every store is targeted.
    /// </summary>
    private IReadOnlyList<string> PosIds => _Manager?.ServerConfig.PosIds ?? Array.Empty<string>();
    /// <summary>
    /// Counts documents in the half-open day window from _Day up to the next midnight, summed over
    /// all sites.
    /// </summary>
    private int OrderCount => _Sites.Sum(site => FactoryOrders.DocumentsOf(site, _Day, _Day.AddDays(1)).Count());
    /// <summary>
    /// Picks the plural key only when count is above 1, so 0 and 1 both use the singular; for
    /// example 3 with "OrderShort" looks up "OrderShorts" with 3 as the argument.
    /// </summary>
    private string Plural(int count, string key) => L[count > 1 ? key + "s" : key, count];

    /// <summary>
    /// Shows an ellipsis while a site is pending, its localized order count once Done, and "N/A"
    /// for any other state.
    /// </summary>
    private string Count(FactorySiteRead site) => site.State switch
    {
        FactorySiteState.Waiting or FactorySiteState.Loading => "…",
        FactorySiteState.Done => Plural(FactoryOrders.DocumentsOf(site, _Day, _Day.AddDays(1)).Count(), "OrderShort"),
        _ => "N/A"
    };

    protected override async Task OnInitializedAsync()
    {
        // Resolved optionally rather than injected, so a host without these services gets the
        // NoHost message instead of a failure when the component is constructed.
        _Host = Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores;
        _StoreApi = Services.GetService(typeof(IBackOfficeStoreApi)) as IBackOfficeStoreApi;
        if (_Host is null || _StoreApi is null)
        {
            _Error = L["NoHost"];
            return;
        }
        await LoadAsync();
    }

    private Task SelectDayAsync(DateTime day)
    {
        _ChoosingDate = false;
        _Day = day.Date;
        return LoadAsync();
    }

    private async Task LoadAsync()
    {
        // Cancels the previous load; that load's callback and checks hold their own source, so
        // they see the cancellation and stop writing.
        _Cancel?.Cancel();
        _Cancel?.Dispose();
        CancellationTokenSource cancel = _Cancel = new();
        _Loading = true;
        _Error = null;
        // Renders the loading state before the first await.
        StateHasChanged();
        try
        {
            // Stores are fetched only once per page instance; later loads reuse them, and a failed
            // fetch is retried on the next load.
            if (_Stores.Count == 0)
            {
                BoundedLoadResult<ApiResult<UserStore[]>> result = await BoundedLoad.RunAsync(_Host!.GetStoresAsync);
                // A newer load has taken over, so this result is discarded without setting an
                // error.
                if (cancel.IsCancellationRequested)
                    return;
                if (result.TimedOut || result.Error is not null || result.Value is not { IsSuccess: true })
                    _Error = L["StoresError"];
                else
                {
                    _Stores = (result.Value.Data ?? Array.Empty<UserStore>()).ToList();
                    _Names = StoreNames.Distinctive(_Stores);
                }
            }
            // The configuration is re-read on every load so that a site change saved by
            // ChooseSitesAsync takes effect.
            if (_Error is null)
            {
                ApiResult<SystemConfigurationState> state = await ConfigApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.MilaNorServer.Code);
                if (cancel.IsCancellationRequested)
                    return;
                if (state is not { IsSuccess: true, Data: { } data })
                    _Error = L["ConfigError", ApiMessages.ForDisplay(state.ErrorMessage) ?? string.Empty];
                else
                    _Manager = new MilaNorServerSystemConfigurationStateManager(data);
            }
            if (_Error is null && Factory is null)
                _Error = L["NoWorkshop"];
            // Cleared before the error check so that rows from a previous day never stay on screen
            // alongside an error.
            _Sites = Array.Empty<FactorySiteRead>();
            if (_Error is null)
            {
                // Sorted by display name, then by name, so rows keep a stable order while results
                // stream in.
                List<UserStore> targets = _Stores
                    .Where(store => PosIds.Count == 0 || PosIds.Contains(store.PosId))
                    .OrderBy(store => store.Info?.DisplayName, StringComparer.CurrentCulture)
                    .ThenBy(store => store.Info?.Name, StringComparer.CurrentCulture)
                    .ToList();
                // Every row starts as Waiting; the callback below replaces entries in this same
                // array.
                FactorySiteRead[] sites = targets
                    .Select(store => new FactorySiteRead(store, FactorySiteState.Waiting))
                    .ToArray();
                _Sites = sites;
                DateTime end = _Day;
                // The callback swaps in each site's latest read at that store's position in
                // targets, matched by POS id, and stamps _ReadAt once the read is Done.
                await new MultiSiteFactoryOrderReader(_StoreApi!).RunAsync(targets, end, end.AddDays(1), Factory!.Info?.Name, (FactorySiteRead read) =>
                {
                    if (cancel.IsCancellationRequested)
                        return;
                    sites[targets.FindIndex(store => store.PosId == read.PosId)] = read;
                    if (read.State == FactorySiteState.Done)
                        _ReadAt[read.PosId] = DateTime.Now;
                    // Re-renders through InvokeAsync because the reader may invoke the callback
                    // off the renderer's context; the task is not awaited.
                    _ = InvokeAsync(StateHasChanged);
                }, cancel.Token);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            // Only the latest load clears the loading flag, so a superseded load finishing late
            // cannot hide the spinner of the current one.
            if (ReferenceEquals(_Cancel, cancel))
                _Loading = false;
        }
    }

    private async Task ChooseSitesAsync()
    {
        // Preselects the configured POS ids that still match loaded stores; a null answer means
        // the dialog was dismissed.
        IReadOnlyList<string>? posIds = await FactorySitesDialog.AskAsync(DialogService, L["ChooseSites"], _Stores, ReportSelection.Prune(_Stores, PosIds));
        if (posIds is null)
            return;
        string? error = await SaveSitesAsync(ConfigApi, posIds);
        if (error is not null)
        {
            Snackbar.Add(L["SaveError", ApiMessages.ForDisplay(error) ?? string.Empty], Severity.Warning);
            return;
        }
        // Flags the MilaNorServer configuration as changed, then reloads so the new targets are
        // read.
        Changes.Mark(ETransferConfigDataFlag.MilaNorServerSystemConfigurationState);
        await LoadAsync();
    }

    /// <summary>
    /// Reads the current configuration, replaces only its POS ids, synchronizes and saves it.
    /// Returns null on success, otherwise the API message or an empty string, so callers must treat
    /// any non-null value as failure.
    /// </summary>
    public static async Task<string?> SaveSitesAsync(SystemConfigurationStateApiService configApi, IReadOnlyList<string> posIds)
    {
        ApiResult<SystemConfigurationState> state = await configApi.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.MilaNorServer.Code);
        if (state is not { IsSuccess: true, Data: { } data })
            return state.ErrorMessage ?? string.Empty;
        MilaNorServerSystemConfigurationStateManager manager = new(data);
        manager.ServerConfig.PosIds = posIds.ToArray();
        manager.Synchronize();
        ApiResult<SystemConfigurationState> result = await configApi.SaveSystemConfigurationStateApiAsync(manager.SystemConfigurationState);
        return result.IsSuccess ? null : result.ErrorMessage ?? string.Empty;
    }

    private async Task ShowPeriodAsync()
    {
        // The period defaults to _Day through three days later; the URL carries begin and end
        // instead of a single day.
        if (await DateRangeDialog.AskAsync(DialogService, L["ChoosePeriod"], (_Day, _Day.AddDays(3)), true) is { } period)
            NavigationManager.NavigateTo(ProductionUrl(Factory!.PosId, _Sites.Select(site => site.PosId), period.From, period.To));
    }

    private async Task ExportAsync()
    {
        // Starts as a single-day export of _Day for the configured sites.
        FactoryExportChoice? choice = new(_Day, _Day, ReportSelection.Prune(_Stores, PosIds));
        // Loops so that declining the preview reopens the export dialog with the last choices
        // kept.
        while (true)
        {
            FactoryExportChoice? drop = await FactoryExportDialog.AskAsync(DialogService, L["ExportOrderDetails"], _Stores, choice);
            if (drop is null)
                return;
            choice = drop;
            _Exporting = true;
            StateHasChanged();
            IReadOnlyList<FactorySiteRead> reads;
            try
            {
                List<UserStore> targets = ReportSelection.Effective(_Stores, drop.Sites)
                    .OrderBy(store => store.Info?.Name, StringComparer.CurrentCultureIgnoreCase)
                    .ToList();
                IReadOnlyDictionary<string, string> names = StoreNames.Distinctive(_Stores, FactorySiteRead.CaisseName);
                // Names each site by a name that is distinctive among all stores; no progress
                // callback is needed because nothing is rendered until all reads finish.
                reads = await new MultiSiteFactoryOrderReader(_StoreApi!, 3, null, store => names[store.PosId])
                    .RunAsync(targets, drop.Begin, drop.End.AddDays(1), Factory!.Info?.Name, _ => { });
            }
            finally
            {
                // Resets the flag even if reading throws; the exception then leaves the method.
                _Exporting = false;
            }
            List<string[]> rows = FactoryOrderDetailCsv.GetLines(FactoryOrderExport.Rows(reads, FactoryOrderExport.SiteNames(_Stores)));
            List<string> pending = new();
            // Sites whose read did not reach Done are listed as unread in the empty-result message
            // and in the preview.
            pending.AddRange(reads.Where(read => read.State != FactorySiteState.Done).Select(read => read.Name));
            List<string> unread = new(pending);
            if (rows.Count == 0)
            {
                await DialogService.ShowMessageBoxAsync(L["ExportOrderDetails"], unread.Count == 0 ? L["ExportEmpty"] : $"{L["ExportEmpty"]} {L["ExportUnread", string.Join(", ", unread)]}", "OK");
                return;
            }
            // Dates use dd/MM/yyyy with the invariant culture, and a range is shown only when
            // begin and end differ.
            string heading = drop.Begin == drop.End
                ? L["ExportOn", drop.Begin.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)]
                : L["ExportFromTo", drop.Begin.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), drop.End.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture)];
            if (!await FactoryExportPreviewDialog.AskAsync(DialogService, L["ExportOrderDetails"], $"{heading} · {Plural(rows.Count, "ExportLine")}", rows, unread))
                continue;
            // Delivered only after the preview is confirmed; the file name is built from the
            // current time.
            await FileDelivery.DeliverAsync(FactoryOrderExport.FileName(DateTime.Now), FactoryOrderExport.File(rows), "text/csv");
            return;
        }
    }

    private void OpenProduction(IEnumerable<FactorySiteRead> sites) =>
        NavigationManager.NavigateTo(ProductionUrl(Factory!.PosId, sites.Select(site => site.PosId), _Day));

    /// <summary>
    /// For example, factory "F 1" with sites S1 and S2 and no end gives
    /// "stores/factory-orders?factory=F%201&amp;sites=S1&amp;sites=S2&amp;day=" followed by the
    /// yyyy-MM-dd day. Each value is escaped separately, and sites repeat as one parameter per POS
    /// id.
    /// </summary>
    public static string ProductionUrl(string factoryPosId, IEnumerable<string> posIds, DateTime begin, DateTime? end = null) =>
        "stores/factory-orders?factory=" + Uri.EscapeDataString(factoryPosId)
        + string.Concat(posIds.Select(posId => "&sites=" + Uri.EscapeDataString(posId)))
        + (end is null ? "&day=" + Date(begin) : "&begin=" + Date(begin) + "&end=" + Date(end.Value));

    private static string Date(DateTime date) => date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Cancels any load still in flight so that its pending callbacks stop updating this disposed
    /// component.
    /// </summary>
    public void Dispose()
    {
        _Cancel?.Cancel();
        _Cancel?.Dispose();
    }
}
