/*
 * Loads open customer orders from the sales order service, then filters, counts, sorts and totals
 * them in memory, and loads the lines of one selected order on demand. LoadAsync fills _Orders and
 * hands off to ApplyFilterAsync, which derives _Filtered, _Counts and the three totals on a
 * background task. OpenDetailAsync loads the lines of _Selected. Each of these three async paths
 * owns a CancellationTokenSource field: starting a run cancels the previous one, and only the
 * latest run clears its field and busy flag. Changing the month, or moving into or out of the
 * Cancelled tab, reloads from the service; other tab, sort and search changes only refilter.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost.Components.Orders;

/// <summary>
/// Suivi des commandes en cours.
/// </summary>
public partial class PadOrdersModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Each tab except Cancelled is turned into a string by Code and tested by
    /// OpenCustomerOrderTabs.Matches; Cancelled also switches the service query to cancelled orders
    /// for one month.
    /// </summary>
    enum ETab { All, Today, Past, ToPrepare, Ready, ToSettle, Old, Deposit, Cancelled }
    enum ESort { Created, Due, Age }
    [Parameter, EditorRequired] public PosOrderViewModel Vm { get; set; } = default!;
    /// <summary>Retour à l'ardoise, porté par la barre commune.</summary>
    [Parameter] public EventCallback OnBack { get; set; }

    /// <summary>Ouvre l'historique de la commande sélectionnée.</summary>
    void OpenTimeline()
    {
        // With no selected order, nothing happens; otherwise only the id is stored for the history
        // panel.
        if (_Selected is { } order) _TimelineOrderId = order.SalesOrderId;
    }

    /// <summary>
    /// The tab order here is the order in which ApplyFilterAsync fills the counts.
    /// </summary>
    static readonly (ETab Tab, string Caption)[] S_Tabs =
    [
        (ETab.All, "TOUTES"), (ETab.Today, "AUJOURD'HUI"), (ETab.Past, "PASSÉES"),
        (ETab.ToPrepare, "À PRÉPARER"), (ETab.Ready, "PRÊTES"), (ETab.ToSettle, "À SOLDER"),
        (ETab.Old, "ANCIENNES"), (ETab.Deposit, "AVEC ACOMPTE"), (ETab.Cancelled, "ANNULÉES")
    ];
    static readonly (ESort Sort, string Caption)[] S_Sorts =
    [
        (ESort.Created, "RÉCENTES"), (ESort.Due, "ÉCHÉANCE"), (ESort.Age, "ANCIENNETÉ")
    ];
    ETab _Tab = ETab.All;
    ESort _Sort = ESort.Created;
    bool _SortMenu;
    /// <summary>Nombre de commandes de chaque onglet pour le filtre courant.</summary>
    readonly Dictionary<ETab, int> _Counts = [];
    /// <summary>Onglet libellé de son effectif (« AUJOURD'HUI (3) »).</summary>
    string TabCaption(ETab tab, string caption)
        => _Counts.TryGetValue(tab, out var count) ? $"{caption} ({count})" : caption;
    bool IsCancelled => _Tab == ETab.Cancelled;
    /// <summary>
    /// First throws if _Sort has no entry, so every ESort value must stay listed in S_Sorts.
    /// </summary>
    string SortCaption => "TRI : " + S_Sorts.First(item => item.Sort == _Sort).Caption;

    /// <summary>
    /// First day of the current month; it is read only when the Cancelled tab builds its filter.
    /// </summary>
    DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
    string _Query = string.Empty;
    /// <summary>
    /// Ids can remain checked after they leave _Filtered; Targets keeps only those still shown.
    /// </summary>
    readonly HashSet<Guid> _Checked = [];
    List<OpenCustomerOrderListItem> _Orders = [];
    List<OpenCustomerOrderListItem> _Filtered = [];
    List<SalesOrderDetail> _Details = [];
    bool _IsBusy, _DetailBusy, _Disposed;
    string? _Error, _DetailError;
    bool _Selecting, _BatchBusy, _OpenBusy;
    OpenCustomerOrderListItem? _Selected;

    /// <summary>Fiche de l'historique de la commande sélectionnée.</summary>
    Guid? _TimelineOrderId;
    [Inject] PendingSalesOrdersViewModel Pending { get; set; } = default!;
    [Inject] ILogger<PadOrdersModal> Logger { get; set; } = default!;
    CancellationTokenSource? _LoadCts, _FilterCts, _DetailCts;
    /// <summary>
    /// Sums over _Filtered only, not over the whole loaded list.
    /// </summary>
    decimal _Gross, _Deposits, _Net;

    protected override Task OnInitializedAsync() => LoadAsync();

    OpenCustomerOrderFilter BuildFilter()
    {
        var filter = new OpenCustomerOrderFilter { Cancelled = IsCancelled };
        // Le catalogue sert d'inventaire historique : il relit les annulations sur le mois choisi.
        if (IsCancelled)
        {
            // Only the cancelled query is bounded by month; open orders are fetched without dates.
            CustomerSaleRules.MonthBounds(_Month, out var begin, out var end);
            filter.BeginDate = begin;
            filter.EndDate = end;
        }
        return filter;
    }

    async Task LoadAsync()
    {
        _LoadCts?.Cancel();
        // A pending refilter works on the old list, which is about to be replaced, so it is
        // cancelled as well.
        _FilterCts?.Cancel();
        using var cts = new CancellationTokenSource();
        _LoadCts = cts;
        var token = cts.Token;
        _IsBusy = true;
        _Error = null;
        _Orders = [];
        _Filtered = [];
        // The totals are reset so values from the previous period are not shown during the load.
        _Gross = _Deposits = _Net = decimal.Zero;
        CloseDetail();

        try
        {
            // The service call takes no token, so WaitAsync only stops waiting when this load is
            // superseded; the request continues and its result is discarded.
            var result = await Vm.ViewModelService.SalesOrderService
                .GetOpenCustomerOrdersAsync(BuildFilter()).WaitAsync(token);
            token.ThrowIfCancellationRequested();
            if (result.IsSuccess && result.Data is not null)
            {
                _Orders = [.. result.Data];
                await ApplyFilterAsync();
            }
            else
            {
                _Error = result.ErrorMessage ?? "Impossible de charger les commandes. Vérifiez la connexion à la caisse.";
                Logger.LogWarning("[PadOrdersModal] {Error}", _Error);
            }
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            // Un changement de période ou un rechargement manuel a remplacé cette requête.
        }
        catch (Exception ex)
        {
            // Failures from a superseded load or a disposed component are dropped so they do not
            // overwrite newer state.
            if (!token.IsCancellationRequested && !_Disposed)
            {
                _Error = ex.Message;
                Logger.LogError(ex, "[PadOrdersModal] chargement des commandes");
            }
        }
        finally
        {
            // A superseded run leaves _IsBusy alone, because the newer load still owns it.
            if (ReferenceEquals(_LoadCts, cts))
            {
                _LoadCts = null;
                _IsBusy = false;
            }
        }
    }

    async Task SelectTabAsync(ETab tab)
    {
        if (_Tab == tab) return;
        var wasCancelled = IsCancelled;
        _Tab = tab;
        CloseDetail();
        // Checks are cleared when entering Cancelled; leaving it keeps the (already empty) set.
        if (IsCancelled)
        {
            // Les cases des autres onglets ne veulent plus rien dire une fois les annulées
            // affichées : on les repose avant de charger.
            _Selecting = false;
            _Checked.Clear();
        }
        // Vers ou hors des annulées, le mode source du catalogue change : il faut relire.
        if (wasCancelled != IsCancelled) await LoadAsync();
        else await ApplyFilterAsync();
    }

    async Task SelectMonthAsync((DateTime Begin, DateTime End) range)
    {
        // Only Begin is used; a range starting on the 15th of a month becomes the 1st of that
        // month, so the same month twice is a no-op.
        var month = new DateTime(range.Begin.Year, range.Begin.Month, 1);
        // While a load runs, a month change is ignored instead of superseding it.
        if (_IsBusy || month == _Month) return;
        _Month = month;
        await LoadAsync();
    }

    /// <summary>Choix dans le menu TRI : replie le menu puis applique le tri.</summary>
    Task SelectSortAsync(ESort sort)
    {
        _SortMenu = false;
        _Sort = sort;
        return ApplyFilterAsync();
    }

    Task SearchAsync(string query)
    {
        _Query = query;
        // Search is debounced; sort and tab changes refilter at once.
        return ApplyFilterAsync(debounce: true);
    }

    /// <summary>
    /// All and any unmatched value map to "ALL".
    /// </summary>
    static string Code(ETab tab) => tab switch
    {
        ETab.Today => "TODAY",
        ETab.Past => "PAST",
        ETab.ToPrepare => "TOPREPARE",
        ETab.Ready => "READY",
        ETab.ToSettle => "TOSETTLE",
        ETab.Old => "OLD",
        ETab.Deposit => "DEPOSIT",
        ETab.Cancelled => "CANCELLED",
        _ => "ALL"
    };

    static bool Matches(OpenCustomerOrderListItem item, ETab tab, DateTime today)
        => OpenCustomerOrderTabs.Matches(item, Code(tab), today);

    /// <summary>
    /// The caller passes the query already trimmed; an empty query matches everything, and a null
    /// field never matches.
    /// </summary>
    static bool MatchesQuery(OpenCustomerOrderListItem item, string query)
        => query.Length == 0
            || item.OrderName?.Contains(query, StringComparison.CurrentCultureIgnoreCase) == true
            || item.CustomerName?.Contains(query, StringComparison.CurrentCultureIgnoreCase) == true
            || item.CustomerLogin?.Contains(query, StringComparison.CurrentCultureIgnoreCase) == true;

    async Task ApplyFilterAsync(bool debounce = false)
    {
        _FilterCts?.Cancel();
        using var cts = new CancellationTokenSource();
        _FilterCts = cts;
        var token = cts.Token;
        // Fields are copied to locals so the background task does not read state that the UI can
        // change under it.
        var source = _Orders;
        var query = _Query.Trim();
        var tab = _Tab;
        var sort = _Sort;
        var today = DateTime.Today;
        try
        {
            // Each keystroke cancels the previous delay, so filtering runs only after 250 ms
            // without typing; the cancelled delay throws and is caught below.
            if (debounce) await Task.Delay(250, token);
            var computed = await Task.Run(() =>
            {
                // Les compteurs indiquent le périmètre de la requête, avant l'onglet courant.
                var queried = source.Where(item => MatchesQuery(item, query)).ToList();
                var counts = new Dictionary<ETab, int>();
                // The Cancelled load holds only cancelled orders, so only its count is computed;
                // otherwise each of the other eight tabs is counted, e.g. a query that leaves 5
                // orders, 2 due today, gives "AUJOURD'HUI (2)".
                if (tab == ETab.Cancelled) counts[ETab.Cancelled] = queried.Count;
                else foreach (var (each, _) in S_Tabs) if (each != ETab.Cancelled)
                    counts[each] = queried.Count(item => Matches(item, each, today));
                token.ThrowIfCancellationRequested();

                var filtered = queried
                    .Where(item => Matches(item, tab, today));
                IOrderedEnumerable<OpenCustomerOrderListItem> ordered;
                // Cancelled orders always sort by cancel date, newest first, whatever _Sort says.
                if (tab == ETab.Cancelled) ordered = filtered.OrderByDescending(item => item.CanceledDate);
                else ordered = sort switch
                {
                    ESort.Due => filtered.OrderBy(item => item.PlanificationDate is null ? 1 : 0)
                        .ThenBy(item => item.PlanificationDate).ThenByDescending(item => item.CreateDate),
                    ESort.Age => filtered.OrderBy(item => item.CreateDate),
                    _ => filtered.OrderByDescending(item => item.CreateDate)
                };
                var list = ordered.ToList();
                return (List: list, Counts: counts,
                    Gross: list.Sum(item => item.Gross),
                    Deposits: list.Sum(item => item.Deposits),
                    Net: list.Sum(item => item.Net));
            }, token);
            // Covers a cancellation that arrived while the background task was finishing.
            token.ThrowIfCancellationRequested();
            if (_Disposed) return;

            _Filtered = computed.List;
            // Counts are merged rather than replaced, so tabs not recomputed keep their last
            // values; a Cancelled count survives a switch back.
            foreach (var (tab_, count) in computed.Counts) _Counts[tab_] = count;
            _Gross = computed.Gross;
            _Deposits = computed.Deposits;
            _Net = computed.Net;
            var selected = _Selected;
            // The detail is closed when the selected order no longer passes the filter.
            if (selected is not null && !_Filtered.Any(item => item.SalesOrderId == selected.SalesOrderId))
                CloseDetail();
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested) { }
        finally { if (ReferenceEquals(_FilterCts, cts)) _FilterCts = null; }
    }

    async Task OpenDetailAsync(OpenCustomerOrderListItem order)
    {
        _DetailCts?.Cancel();
        using var cts = new CancellationTokenSource();
        _DetailCts = cts;
        var token = cts.Token;
        _Selected = order;
        _Details = [];
        _DetailError = null;
        _DetailBusy = true;

        try
        {
            var result = await Vm.ViewModelService.SalesOrderDetailService
                .GetSalesOrderDetailsAsync(order.SalesOrderId, token);
            token.ThrowIfCancellationRequested();
            if (result.IsSuccess && result.Data is not null)
                _Details = [.. result.Data.Where(line => !line.IsCancelled)];
            else
            {
                _DetailError = result.ErrorMessage ?? "Détail de la commande indisponible.";
                Logger.LogWarning("[PadOrdersModal] {Error}", _DetailError);
            }
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested) { }
        catch (Exception ex)
        {
            if (!token.IsCancellationRequested && !_Disposed)
            {
                _DetailError = ex.Message;
                Logger.LogError(ex, "[PadOrdersModal] détail de la commande");
            }
        }
        finally
        {
            if (ReferenceEquals(_DetailCts, cts))
            {
                _DetailCts = null;
                _DetailBusy = false;
            }
        }
    }

    void CloseDetail()
    {
        // The cancelled run then finds its own source still in _DetailCts, clears it and resets
        // the busy flag again.
        _DetailCts?.Cancel();
        _Selected = null;
        _Details = [];
        _DetailError = null;
        _DetailBusy = false;
    }

    List<OpenCustomerOrderListItem> Targets
        => _Filtered.Where(item => _Checked.Contains(item.SalesOrderId)).ToList();
    /// <summary>
    /// For example "1 COCHÉE SUR 12" or "3 COCHÉES SUR 12".
    /// </summary>
    string CheckedCaption => $"{Targets.Count} {(Targets.Count > 1 ? "COCHÉES" : "COCHÉE")} SUR {_Filtered.Count}";

    /// <summary>Bascule <b>SÉLECTION</b> : la liste passe en cases à cocher, vidées à chaque bascule.</summary>
    void ToggleSelection()
    {
        _Selecting = !_Selecting;
        _Checked.Clear();
        CloseDetail();
    }

    /// <summary>Hors sélection, affiche le détail ; en sélection, coche ou décoche la commande.</summary>
    Task OnRowClickAsync(OpenCustomerOrderListItem order)
    {
        if (!_Selecting) return OpenDetailAsync(order);
        // Remove returns false when the id was not checked, in which case it is added, so one
        // click toggles it.
        if (!_Checked.Remove(order.SalesOrderId)) _Checked.Add(order.SalesOrderId);
        return Task.CompletedTask;
    }

    /// <summary>Coche tout ce qui est affiché, ou tout décoche s'il l'est déjà.</summary>
    void CheckAll()
    {
        // An empty list gives false, and the loop then adds nothing, so the set ends empty.
        var all = _Filtered.Count > 0 && _Filtered.All(item => _Checked.Contains(item.SalesOrderId));
        _Checked.Clear();
        if (!all) foreach (var item in _Filtered) _Checked.Add(item.SalesOrderId);
    }

    /// <summary>Action de masse sur les commandes cochées. Les commandes traitées
    /// sont ôtées de la sélection puis la liste est relue pour tenir compte de l'action.</summary>
    async Task RunBatchAsync(string action)
    {
        _BatchBusy = true;
        try
        {
            var done = await Vm.RunOpenOrderBatchAsync(action, Targets);
            // A null result leaves the checks and the list as they are; otherwise the returned ids
            // are unchecked and the list is reloaded.
            if (done is not null)
            {
                _Checked.ExceptWith(done);
                await LoadAsync();
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "[PadOrdersModal] action de masse {Action}", action);
            _Error = ex.Message;
        }
        finally
        {
            _BatchBusy = false;
        }
    }

    /// <summary>
    /// Charge la commande complète puis la confie à la validation commune des commandes en attente.
    /// </summary>
    async Task OpenOrderAsync()
    {
        if (_Selected is not { } order) return;
        _OpenBusy = true;
        try
        {
            var result = await Vm.ViewModelService.SalesOrderService
                .GetSalesOrderApiAsync(order.SalesOrderId);
            if (!result.IsSuccess || result.Data is null)
            {
                _Error = result.ErrorMessage ?? "Commande indisponible.";
                return;
            }
            // The order must be stored on Pending before OkAsync runs, which works on it.
            Pending.OkSalesOrder = result.Data;
            await Pending.OkAsync();
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "[PadOrdersModal] ouverture de la commande");
            _Error = ex.Message;
        }
        finally
        {
            _OpenBusy = false;
        }
    }

    /// <summary>
    /// Blank or whitespace values are shown as "N/A".
    /// </summary>
    static string Or(string? value) => string.IsNullOrWhiteSpace(value) ? "N/A" : value;
    static string? DateClass(OpenCustomerOrderListItem order) =>
        order.PlanificationDate is null || order.IsOld(DateTime.Today) ? "pco-old"
        : order.IsPast(DateTime.Today) ? "pco-past" : order.IsToday(DateTime.Today) ? "pco-today" : null;

    public void Dispose()
    {
        // The flag is set first so that continuations resumed by the cancellations below skip
        // error reporting and result updates; each source is disposed by its own method.
        _Disposed = true;
        _LoadCts?.Cancel();
        _FilterCts?.Cancel();
        _DetailCts?.Cancel();
    }
}
