/*
 * Shows the active sales orders for the POS and opens one, or creates a new one, in the sale
 * screen. Orders are loaded from the sales order service, or taken from a task started earlier by
 * PreloadActiveSalesOrders. Quotations and orders rejected by the dialog config filter are
 * dropped, and orders held in the local sales queue are merged in when that queue is on. The
 * number-pad text, the Me toggle, name ordering and the group each re-run RefreshFilteredItems,
 * which rebuilds FilteredItems and relabels the OK button. OkAsync opens an existing order after
 * the lock and edit checks, or falls through to FinalizeFromValueAsync and
 * CreateAndOpenNewOrderAsync to create one, and every open ends in OpenPosOrderAsync. _Refresh and
 * _LastRefreshAt keep appearing and config changes from starting duplicate loads.
 */
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.PosHost;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.ViewModels;

[QueryProperty(nameof(Config), "Config")]
public partial class PendingSalesOrdersViewModel : BasePosPageViewModel
{
    /// <summary>
    /// Opens the sale in the attached pad host when it can, and supplies the home screen and the
    /// saved return route when the list is cancelled.
    /// </summary>
    private readonly BlazorHostSession _BlazorHostSession;

    /// <summary>
    /// Query parameter; assigning it runs OnConfigChanged, which seeds Items, the New and map
    /// flags, the sales type and the prompt letters.
    /// </summary>
    [ObservableProperty]
    private PendingSalesOrdersDialogConfig? _Config = null;

    /// <summary>
    /// Orders left after quotation and config filtering; null means not loaded, and
    /// RefreshFilteredItems then returns early without touching FilteredItems.
    /// </summary>
    [ObservableProperty]
    private SalesOrder[]? _Items = null;

    /// <summary>
    /// Set when a load fails or throws; it hides both the list and the grid through
    /// IsListViewVisible and IsGridViewVisible.
    /// </summary>
    [ObservableProperty]
    private bool _IsOfflineMode = false;

    [ObservableProperty]
    private bool _IsMapEnabled = false;

    [ObservableProperty]
    private string? _ErrorInfo = null;

    [ObservableProperty]
    private string? _Title = "COMMANDES EN COURS";

    [ObservableProperty]
    private string? _OKText = "OK";

    [ObservableProperty]
    private bool _IsNumberPanVisible = true;

    /// <summary>
    /// When true, GetFilteredItems keeps only orders created by the current user login.
    /// </summary>
    [ObservableProperty]
    private bool _Me = false;

    [ObservableProperty]
    private bool _IsOrderedByName = false;

    [ObservableProperty]
    private bool _IsGridMode = false;

    [ObservableProperty]
    private int _ItemsCount = 0;

    [ObservableProperty]
    private int _FilteredCount = 0;

    [ObservableProperty]
    private ObservableCollection<PendingSalesOrderItemModel> _FilteredItems = new ObservableCollection<PendingSalesOrderItemModel>();

    [ObservableProperty]
    private bool _IsNewEnabled = false;

    private PendingSalesOrderItemModel? _SelectedItem;
    /// <summary>
    /// A completed refresh younger than this makes OnAppearing skip reloading.
    /// </summary>
    private static readonly TimeSpan S_FreshRefresh = TimeSpan.FromSeconds(2);
    /// <summary>
    /// Maximum age of a preload that RefreshCoreAsync will still use: a preload started 5 seconds
    /// earlier is awaited, while one started 9 seconds earlier is dropped and a live call is made.
    /// </summary>
    private static readonly TimeSpan S_PreloadMaxAge = TimeSpan.FromSeconds(8);
    private SalesOrder? _SelectedSalesOrder;

    [ObservableProperty]
    private SalesOrder? _OkSalesOrder;

    /// <summary>
    /// Holds the refresh task only while it is pending, so concurrent callers share one load.
    /// </summary>
    private Task? _Refresh;
    /// <summary>
    /// Stopwatch timestamp of the last finished refresh; 0 means no refresh has finished yet.
    /// </summary>
    private long _LastRefreshAt;

    /// <summary>
    /// Static, so a preload started before this view model exists can be consumed by it;
    /// TakePreload hands it out at most once.
    /// </summary>
    private static Task<ApiResult<List<SalesOrder>>>? S_Preload;
    private static long S_PreloadAt;

    /// <summary>
    /// Letters comes from the sales type; OnConfigChanged splits it into Letter1 to Letter5 for the
    /// pad buttons.
    /// </summary>
    [ObservableProperty] private string _Letters = string.Empty;
    [ObservableProperty] private string _Letter1 = string.Empty;
    [ObservableProperty] private string _Letter2 = string.Empty;
    [ObservableProperty] private string _Letter3 = string.Empty;
    [ObservableProperty] private string _Letter4 = string.Empty;
    [ObservableProperty] private string _Letter5 = string.Empty;

    private ColorPalette? _ColorPalette;

    [ObservableProperty]
    private string _Group = string.Empty;

    /// <summary>
    /// Text typed on the number pad; it is a plain field because the Value setter must also re-run
    /// filtering.
    /// </summary>
    private string _Value = string.Empty;

    public PendingSalesOrdersViewModel(
        ViewModelService viewModelService,
        ConfigChangeTracker configChangeTracker,
        IDispatcher dispatcher,
        BlazorHostSession blazorHostSession) : base(viewModelService, configChangeTracker, dispatcher)
    {
        _BlazorHostSession = blazorHostSession;

        // Backing fields are assigned directly, so OnMeChanged and the other change handlers do
        // not run before Items or Config exist.
        _Me = viewModelService.SettingsService.ShowMySalesOrdersFirst;
        _IsNewEnabled = false;
        _IsNumberPanVisible = true;
        _OKText = "OK";
    }

    /// <summary>
    /// Computed from two observable flags, which is why OnIsOfflineModeChanged and
    /// OnIsGridModeChanged raise change notifications for both properties.
    /// </summary>
    public bool IsListViewVisible => !IsOfflineMode && !IsGridMode;
    public bool IsGridViewVisible => !IsOfflineMode && IsGridMode;

    partial void OnIsOfflineModeChanged(bool value)
    {
        OnPropertyChanged(nameof(IsListViewVisible));
        OnPropertyChanged(nameof(IsGridViewVisible));
    }

    /// <summary>
    /// Any change to Me, to name ordering or to the group re-runs the filter so the shown list
    /// matches the toggles.
    /// </summary>
    partial void OnMeChanged(bool value)
    {
        RefreshFilteredItems();
    }

    partial void OnIsOrderedByNameChanged(bool value)
    {
        RefreshFilteredItems();
    }
    
    partial void OnIsGridModeChanged(bool value)
    {
        OnPropertyChanged(nameof(IsListViewVisible));
        OnPropertyChanged(nameof(IsGridViewVisible));
    }
    
    partial void OnGroupChanged(string value)
    {
        RefreshFilteredItems();
    }

    [RelayCommand]
    public void ShowListMode()
    {
        IsGridMode = false;
    }

    [RelayCommand]
    public void ShowGridMode()
    {
        IsGridMode = true;
    }

    /// <summary>
    /// Choosing a non-null item forwards its order to SelectedSalesOrder; clearing the item leaves
    /// SelectedSalesOrder as it was.
    /// </summary>
    public PendingSalesOrderItemModel? SelectedItem
    {
        get => _SelectedItem;
        set
        {
            if (SetProperty(ref _SelectedItem, value) && value != null)
            {
                SelectedSalesOrder = value.SalesOrder;
            }
        }
    }

    public SalesOrder? SelectedSalesOrder
    {
        get => _SelectedSalesOrder;
        set
        {
            // SetProperty returns false when the same order is assigned again, so re-selecting the
            // current order does not trigger a second open.
            if (SetProperty(ref _SelectedSalesOrder, value))
            {
                if (value != null)
                {
                    OkSalesOrder = value;
                    // Mirrors data-grid click → :ok (a single click opens the order).
                    OkAsync();
                }
            }
        }
    }

    /// <summary>
    /// Sales type used when a new order is created; it comes from the config, from a matched
    /// location item, or from the default sales type.
    /// </summary>
    public SalesType? SalesType { get; set; }
    public SalesLocationItem? SalesLocationItem { get; set; }
    /// <summary>
    /// Table picked outside this list; FinalizeFromValueAsync prefers it over a name lookup when
    /// its Name equals Value, and its presence enables that lookup even with the map off.
    /// </summary>
    public SalesLocationItem? PickedTable { get; set; }

    public string Value
    {
        get => _Value;
        set
        {
            // Every real change rebuilds the filtered list and the OK label, so each pad key press
            // refreshes the screen.
            if (SetProperty(ref _Value, value))
            {
                RefreshFilteredItems();
            }
        }
    }

    public override void OnAppearing()
    {
        // The async work cannot be awaited from the override, so it runs through FireAndForget.
        FireAndForget.Forget(OnAppearingAsync(), nameof(OnAppearing));
    }

    private async Task OnAppearingAsync()
    {
        // Base appearing logic runs before the palette reload and the list refresh.
        base.OnAppearing();

        // Re-read the palette every time the screen appears (brightness changes while the app sits in the background).
        try
        {
            // A palette load failure is logged and does not stop the list refresh below.
            PosAppearanceConfig = ViewModelService.PosConfigBlobService.GetPosAppearanceConfig(PosLaunchContext.Instance.AppearanceMode, false);
            OnPropertyChanged(nameof(ColorPalette));
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, "Erreur lors du rafraîchissement auto de la palette.");
        }

        // Returning to the screen within two seconds of a finished refresh, or while one is still
        // running, skips the reload.
        if (!IsRefreshFresh)
        {
            // Rafraichit la liste.
            await RefreshSalesOrderAsync();
        }
    }

    /// <summary>
    /// True while a refresh is pending, or when the last one finished less than S_FreshRefresh ago.
    /// </summary>
    private bool IsRefreshFresh
    {
        get
        {
            // Another call is already in flight → don't fire a duplicate.
            if (_Refresh is { IsCompleted: false })
            {
                return true;
            }

            return _LastRefreshAt != 0 && Stopwatch.GetElapsedTime(_LastRefreshAt) < S_FreshRefresh;
        }
    }

    /// <summary>
    /// Starts loading the active sales orders in the background so the list opens them without the "Actualisation" step.
    /// </summary>
    public static void PreloadActiveSalesOrders(ViewModelService viewModelService)
    {
        // The call starts at once and is not awaited here; RefreshCoreAsync awaits it later if it
        // is still young enough.
        S_Preload = viewModelService.SalesOrderService.GetActiveSalesOrdersApiAsync();
        S_PreloadAt = Stopwatch.GetTimestamp();
        StartupTrace.Mark("Commandes : prechargement lance");
    }

    /// <summary>
    /// Clears the static slot before the age check, so a preload is consumed once, even when it is
    /// too old to be used.
    /// </summary>
    private static Task<ApiResult<List<SalesOrder>>>? TakePreload()
    {
        var preload = S_Preload;
        S_Preload = null;

        return preload != null && Stopwatch.GetElapsedTime(S_PreloadAt) < S_PreloadMaxAge ? preload : null;
    }

    /// <summary>The local sales queue when the pos-sales-queue switch is on; null otherwise, so every queue branch below is dormant.</summary>
    private static PosSalesQueue? LocalQueue =>
        PosSalesQueue.IsActive ? IPlatformApplication.Current?.Services.GetService<PosSalesQueue>() : null;

    [RelayCommand]
    public Task RefreshSalesOrderAsync()
    {
        // Callers that arrive during a load get the same pending task instead of starting another.
        var current = _Refresh;
        if (current != null && !current.IsCompleted)
        {
            return current;
        }

        var task = RefreshCoreAsync();
        // A task that completed synchronously is not stored, so _Refresh only ever holds pending
        // work.
        if (!task.IsCompleted)
        {
            _Refresh = task;
        }

        return task;
    }

    private async Task RefreshCoreAsync()
    {
        // Clearing the offline flag first shows the list views again while the new load runs.
        IsBusy = true;
        IsOfflineMode = false;
        try
        {
            // Empty the list right away, instead of keeping the list of the previous
            // appearing while the new one loads.
            Items = null;

            StartupTrace.Mark("Commandes : appel caisse debut");
            // With no usable preload, TakePreload returns null and a live call is made.
            var apiResult = await (TakePreload() ?? ViewModelService.SalesOrderService.GetActiveSalesOrdersApiAsync());
            // The trace records -1 as the count when the call failed.
            StartupTrace.Mark($"Commandes : appel caisse fin ({(apiResult.IsSuccess ? apiResult.Data.Count : -1)} commandes)");
            if (apiResult.IsSuccess)
            {
                // A null Config or Filter yields null, which is not false, so the order is kept;
                // only an explicit false from the filter drops it.
                Items = apiResult.Data
                    .Where(order => !QuotationRules.IsQuotation(order))
                    .Where(order => Config?.Filter?.Invoke(order) != false)
                    .ToArray();
                // Carnet des transferts en attente : sans accès à la caisse,
                // les verrous posés en local doivent rester visibles. Le filtre
                // métier s'applique aussi aux commandes détenues.
                var queue = LocalQueue;
                if (queue != null)
                {
                    // Held orders are passed through the same config predicate as the loaded ones.
                    Items = queue.MergeHeld(Items, order => Config?.Filter?.Invoke(order) != false);
                }
                // ItemsCount changes only on success; on failure Items stays null,
                // RefreshFilteredItems returns early, and the offline flag hides both views.
                ItemsCount = Items?.Length ?? 0;
            }
            else
            {
                IsOfflineMode = true;
                ErrorInfo = apiResult.ErrorMessage;
            }

            RefreshFilteredItems();
            StartupTrace.Mark("Commandes : liste filtree");
        }
        catch (Exception ex)
        {
            IsOfflineMode = true;
            ErrorInfo = ex.Message;
        }
        finally
        {
            // The timestamp is written even after a failure, so a failed load also counts as fresh
            // for S_FreshRefresh.
            _LastRefreshAt = Stopwatch.GetTimestamp();
            IsBusy = false;
        }
    }

    /// <summary>
    /// Replaces FilteredItems with a new collection instead of editing it, and gives each item the
    /// current palette.
    /// </summary>
    private void RefreshFilteredItems()
    {
        if (Items == null)
        {
            return;
        }

        var sales = GetFilteredItems()
            .Select(so => new PendingSalesOrderItemModel
            {
                SalesOrder = so,
                ColorPalette = ColorPalette
            });

        FilteredItems = new ObservableCollection<PendingSalesOrderItemModel>(sales);
        FilteredCount = FilteredItems.Count;

        // Picks the OK label from an exact name match across all Items, not just the filtered
        // ones. With Value "12", orders "12" and "120" give "Ouvrir"; with Value "13" and only
        // "130" present, the label is "Nouveau", even though "130" is shown.
        if (IsNumberPanVisible && !string.IsNullOrEmpty(Value))
        {
            var all = (Items ?? Array.Empty<SalesOrder>());
            if (all.All(it => it.Name != Value))
            {
                OKText = $"Nouveau\n{Value}";
            }
            else
            {
                OKText = $"Ouvrir\n{Value}";
            }
        }
        else
        {
            OKText = "OK";
        }
    }

    /// <summary>
    /// The filters are chained lazily and run when RefreshFilteredItems enumerates the result; the
    /// match uses string.Contains, which is ordinal and case-sensitive.
    /// </summary>
    private IEnumerable<SalesOrder> GetFilteredItems()
    {
        if (Items == null)
        {
            return Array.Empty<SalesOrder>();
        }

        IEnumerable<SalesOrder> filteredItems = Items;

        if (!string.IsNullOrWhiteSpace(Value))
        {
            filteredItems = filteredItems.Where(it => it.Name.Contains(Value));
        }

        if (Me)
        {
            var currentUserLogin = ViewModelService.UserService.GetCurrentUserLogin();
            filteredItems = filteredItems.Where(it => it.CreateUserLogin == currentUserLogin);
        }

        // With the pad hidden, the earlier Contains and this Equals combine, so only exact names
        // remain: Value "5" keeps "5" and drops "15".
        if (IsNumberPanVisible)
        {
            filteredItems = filteredItems.Where(it => string.IsNullOrEmpty(Value) || it.Name.Contains(Value));
        }
        else
        {
            filteredItems = filteredItems.Where(it => string.IsNullOrEmpty(Value) || it.Name.Equals(Value));
        }

        // The group narrows the list only when the map is enabled and a group is chosen.
        if (!string.IsNullOrEmpty(Group) && IsMapEnabled)
        {
            filteredItems = filteredItems.Where(it => it.Group == Group);
        }

        if (IsOrderedByName)
        {
            filteredItems = filteredItems.OrderBy(it => it.Name);
        }
        else
        {
            // Without name ordering, the newest orders come first.
            filteredItems = filteredItems.OrderByDescending(it => it.CreateDate);
        }

        return filteredItems;
    }

    [RelayCommand]
    public async Task OkAsync()
    {
        // Takes and clears the pending order, so a later OK press cannot reopen a stale selection.
        var targetSalesOrder = OkSalesOrder;
        OkSalesOrder = null;

        // With no selection, the typed name picks an order by exact match; an unmatched name
        // creates a new order instead.
        if (targetSalesOrder == null && IsNumberPanVisible && !string.IsNullOrEmpty(Value))
        {
            targetSalesOrder = Items?.FirstOrDefault(it => it.Name == Value);
            if (targetSalesOrder == null)
            {
                // Typed a name that matches no order → create it.
                await FinalizeFromValueAsync();
                return;
            }
        }

        if (targetSalesOrder != null)
        {
            var targetSalesType = ViewModelService.SalesTypeService.GetSalesType(targetSalesOrder.SalesTypeName);
            // In per-user cash-in mode, only the user who created the order may open it.
            if (targetSalesType != null && targetSalesType.CashInMode == CashInMode.PerUser && targetSalesOrder.CreateUserLogin != ViewModelService.UserService.GetCurrentUserLogin())
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ATTENTION", "Commande créée par " + targetSalesOrder.CreateUserLogin + ". Vous ne pouvez pas l'ouvrir", null, "OK", null, PosAppearanceConfig.General.Palette);
                return;
            }

            // An order held in the local queue opens from its queued copy, without a begin-edit
            // call; one already closed there is refused.
            var held = LocalQueue?.Find(targetSalesOrder.SalesOrderId);
            if (held != null)
            {
                if (held.CloseSalesOrder)
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ATTENTION", "Cette commande est encaissée, en attente d'envoi à la caisse.", null, "OK", null, PosAppearanceConfig.General.Palette);
                    return;
                }
                PosContext = new PosContext { OpSalesOrder = OpenHeldOrder(held) };
                await OpenPosOrderAsync();
                return;
            }

            // A fresh context is set before begin-edit, so an early return below never leaves the
            // previous order's context in place.
            PosContext = new PosContext();

            IsBusy = true;

            try
            {
                var editUser = ViewModelService.UserService.GetCurrentUserLogin();
                var editMachine = ViewModelService.PosMachineService.GetCurrentPosMachineName();

                // A lock by another machine refuses the open; an empty lock name or this machine's
                // own name lets it continue.
                if (!string.IsNullOrEmpty(targetSalesOrder.EditPosMachineName) && !string.Equals(targetSalesOrder.EditPosMachineName, editMachine))
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ATTENTION", "Commande en cours d'édition sur " + targetSalesOrder.EditPosMachineName, null, "OK", null, PosAppearanceConfig.General.Palette);
                    return;
                }

                // A modification in flight on another order still holds the edit.
                await PosOrderViewModel.WaitEditReleasedAsync();

                // Begin-edit in Merge mode; on success the pending operation order is read back by
                // its id and placed in the context.
                var result = await ViewModelService.SalesOrderService.BeginEditSalesOrderApiAsync(targetSalesOrder, EMergeMode.Merge, editUser, editMachine);
                if (result.IsSuccess && result.Data != null)
                {
                    var opSales = ViewModelService.SalesOrderService.GetPendingOpSalesOrder(targetSalesOrder.SalesOrderId, EMergeMode.Merge);
                    PosContext.OpSalesOrder = opSales;
                }
                else
                {
                    await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", result.ErrorMessage ?? "Impossible de charger les détails de la commande.", null, "OK", null, PosAppearanceConfig.General.Palette);
                    return;
                }
            }
            catch (Exception ex)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "ERREUR", ex.Message, null, "OK", null, PosAppearanceConfig.General.Palette);
                return;
            }
            finally
            {
                // Busy is cleared before navigation, and the early returns inside the try block
                // skip OpenPosOrderAsync.
                IsBusy = false;
            }

            await OpenPosOrderAsync();
        }
        else
        {
            // Reached when nothing was selected and nothing was typed: strict map mode warns, and
            // every other mode leaves the screen.
            switch (PosSaleSettings.MapStrictMode(ViewModelService))
            {
                case EMapStrictMode.Strict: await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ATTENTION", "Commande non sélectionnée", null, "OK", null, PosAppearanceConfig.General.Palette); break;
                default: await ViewModelService.GoBackwardAsync(); break;
            }
        }
    }

    [RelayCommand]
    public async Task CancelAsync()
    {
        // When the pad host is attached, cancelling first tries to reopen the sale the list came
        // from, then falls back to the saved return route or home; otherwise it just goes back.
        IsBusy = false;
        if (_BlazorHostSession.IsPadPosAttached)
        {
            // Reopen the sale the list was opened from.
            if (Config?.ReturnToPosContext is PosContext returnContext &&
                _BlazorHostSession.TryOpenPosOrder(returnContext))
            {
                return;
            }

            // Used for "Commandes en cours", which has no sale to reopen: back to the POS home.
            _BlazorHostSession.ShowHome();
            // The return route is taken, so it is used once; without one the app goes home.
            var returnRoute = _BlazorHostSession.TakeReturnRoute();
            if (returnRoute != null)
            {
                await ViewModelService.GotoAsync("//MainPage/" + returnRoute, false);
            }
            else
            {
                await ViewModelService.GotoHomeAsync();
            }
            return;
        }

        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    public void Char(string c)
    {
        // Each appended key runs the Value setter, which refilters and relabels OK.
        Value += c;
    }

    [RelayCommand]
    public void ResetChar()
    {
        Value = string.Empty;
    }

    [RelayCommand]
    public void DeleteChar()
    {
        // Does nothing on empty text, so the Substring call never gets a negative length.
        if (Value.Length > 0)
        {
            Value = Value.Substring(0, Value.Length - 1);
        }
    }

    [RelayCommand]
    public void ToggleIsNumberPanVisible()
    {
        // Switching the pad changes name matching between contains and exact, although the list is
        // not refiltered until another filter input changes.
        IsNumberPanVisible = !IsNumberPanVisible;
    }

    [RelayCommand]
    public async Task NewAsync()
    {
        // The refusal check here runs before FinalizeFromValueAsync, which can show location
        // prompts.
        IsBusy = false;
        OkSalesOrder = null;
        if (await IsNewSaleRefusedAsync())
        {
            return;
        }
        await FinalizeFromValueAsync();
    }

    private async Task FinalizeFromValueAsync()
    {
        // Clears the previous location and resets the sales type from the config before each
        // attempt, so values from an earlier attempt do not carry over.
        SalesLocationItem? salesLocationItem = null;
        SalesLocationItem = null;
        SalesType = Config?.SalesType;

        // The location lookup runs only when the map is enabled or a table was picked; otherwise
        // the typed text is used as a plain order name.
        if (IsMapEnabled || PickedTable != null)
        {
            if (!string.IsNullOrEmpty(Value))
            {
                // The picked plan item is preferred over a lookup by name.
                salesLocationItem = PickedTable is { } picked && picked.Name == Value
                    ? picked
                    : ViewModelService.SalesLocationItemService.GetSalesLocationItems().FirstOrDefault(it => it.Name == Value);
                if (salesLocationItem != null)
                {
                    // A matched location supplies its own sales type, replacing the config's.
                    SalesType = ViewModelService.SalesTypeService.GetSalesTypeId(salesLocationItem.SalesTypeId);
                    SalesLocationItem = salesLocationItem;
                    await CreateAndOpenNewOrderAsync();
                }
                else
                {
                    // An unknown name is refused in strict mode, needs a confirmation in
                    // not-strict mode, and is created without a location in any other mode.
                    switch (PosSaleSettings.MapStrictMode(ViewModelService))
                    {
                        case EMapStrictMode.Strict:
                            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ATTENTION", "Il n'est pas possible de créer une table non définie dans le plan de salle", null, "OK", null, PosAppearanceConfig.General.Palette);
                            break;
                        case EMapStrictMode.NotStrict:
                            {
                                bool? confirmation = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, "CONFIRMATION", "Table " + Value + " n'existe pas dans le plan de salle, confirmer la création?", null, "Confirmer", "Annuler", PosAppearanceConfig.General.Palette);
                                if (confirmation == true)
                                {
                                    await CreateAndOpenNewOrderAsync();
                                }
                            }
                            break;
                        default:
                            await CreateAndOpenNewOrderAsync();
                            break;
                    }
                }
            }
            else
            {
                await CreateAndOpenNewOrderAsync();
            }
        }
        else
        {
            await CreateAndOpenNewOrderAsync();
        }
    }

    private async Task<bool> IsNewSaleRefusedAsync()
    {
        // The lock service is optional; when it is not registered, or has no refusal text, new
        // sales are allowed.
        var refusal = ViewModelService.ServiceProvider.GetService<SalesLockService>()?.NewSaleRefusal;
        if (string.IsNullOrEmpty(refusal))
        {
            return false;
        }
        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "INFORMATION", refusal, confirmButtonText: "OK");
        return true;
    }

    private async Task CreateAndOpenNewOrderAsync()
    {
        // Falls back to the default sales type when neither the config nor a location supplied
        // one.
        if (SalesType == null)
        {
            SalesType = ViewModelService.SalesTypeService.GetDefaultSalesType();
        }

        var salesOrderName = Value;

        // An empty pad value gets a name computed from the sales type.
        if (string.IsNullOrEmpty(salesOrderName))
        {
            salesOrderName = ViewModelService.PosMachineService.ComputeDefaultSalesOrderName(SalesType);
        }
        // Checked again here because OkAsync reaches this method through FinalizeFromValueAsync
        // without passing through NewAsync.
        if (await IsNewSaleRefusedAsync())
        {
            return;
        }
        var createUserLogin = ViewModelService.UserService.GetCurrentUserLogin();

        var salesOrder = ViewModelService.SalesOrderService.NewSalesOrderOffline(SalesType, createUserLogin, 0, SalesLocationItem, salesOrderName);

        // New orders use Replace, while existing orders opened through begin-edit use Merge.
        var opSalesOrder = new OpSalesOrder(salesOrder)
        {
            MergeMode = EMergeMode.Replace
        };
        PosContext = new PosContext();
        PosContext.OpSalesOrder = opSalesOrder;

        await OpenPosOrderAsync();
    }

    /// <summary>
    /// Copies a queued order into an operation order and keeps its merge mode; ToDictionary throws
    /// if two details share a SalesOrderDetailId.
    /// </summary>
    private static OpSalesOrder OpenHeldOrder(SalesOrderMobileObject held)
    {
        var op = new OpSalesOrder(held.SalesOrder)
        {
            MergeMode = held.IsMergeMode ? EMergeMode.Merge : EMergeMode.Replace
        };
        if (held.SalesOrderDetails != null)
        {
            op.SalesOrderDetails = held.SalesOrderDetails.ToDictionary(it => it.SalesOrderDetailId);
        }
        if (held.SalesOrderPayments != null)
        {
            op.SalesOrderPayments = held.SalesOrderPayments.ToList();
        }
        if (held.EventLogs != null)
        {
            op.EventLogs = held.EventLogs;
        }
        if (held.PosMachineEvents != null)
        {
            op.PosMachineEvents = held.PosMachineEvents.ToList();
        }
        return op;
    }

    /// <summary>Opens a cart order in the sale; the return
    /// lands back on the phone cart.</summary>
    public Task OpenCartOrderAsync(SalesOrderMobileObject sale, CartRequestOrigin origin)
    {
        var op = new OpSalesOrder(sale.SalesOrder)
        {
            MergeMode = Brimera.Objects.EMergeMode.Replace
        };
        if (sale.SalesOrderDetails != null)
        {
            op.SalesOrderDetails = sale.SalesOrderDetails.ToDictionary(it => it.SalesOrderDetailId);
        }
        if (sale.SalesOrderPayments != null)
        {
            op.SalesOrderPayments = sale.SalesOrderPayments.ToList();
        }

        PosContext = new PosContext
        {
            OpSalesOrder = op,
            CartRequest = origin,
        };
        return OpenPosOrderAsync();
    }

    private async Task OpenPosOrderAsync()
    {
        // Nothing to open without a context.
        if (PosContext == null)
        {
            return;
        }

        // When the pad host opens the order itself, no navigation is needed.
        if (_BlazorHostSession.TryOpenPosOrder(PosContext))
        {
            return;
        }

        var parameters = new Dictionary<string, object>
        {
            ["PosContext"] = PosContext
        };

        // The sale will be open: the next "Retour" comes back here, not home.
        _BlazorHostSession.ShowSale();

        // The context reaches the host page as a navigation parameter.
        await ViewModelService.GotoAsync(AppHost.Route, parameters, true);
    }

    [RelayCommand]
    public async Task SelectGroupAsync()
    {
        // Builds one choice per distinct group, sorted, from all sales location items.
        var items = ViewModelService.SalesLocationItemService.GetSalesLocationItems()
            .Select(it => it.Group)
            .Distinct()
            .OrderBy(it => it)
            .ToList()
            .Select(it => new ChoiceItem { Value = it, Name = it })
            .ToList();

        await ViewModelService.ShowChoiceOverlayAsync(
            "CHOIX",
            "Choisir un carré",
            string.Empty,
            items,
            1,
            (dialogResult, choice) =>
            {
                if (dialogResult == true && choice != null)
                {
                    // A null choice value becomes empty, which turns the group filter off; the
                    // choice is also saved as the default group setting.
                    Group = choice.Value ?? string.Empty;
                    ViewModelService.SettingsService.DefaultGroup = Group;
                }
            });
    }

    [RelayCommand]
    public async Task MapAsync()
    {
        await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "INDISPONIBLE", "Le plan de salle n'est pas disponible sur ce terminal.", null, "OK", null, PosAppearanceConfig.General.Palette);
    }
    public ColorPalette ColorPalette
    {
        // An explicit palette wins, then the appearance config palette, then the default, so
        // assigning null falls back to the config.
        get => _ColorPalette ?? PosAppearanceConfig?.General?.Palette ?? ColorPalette.DefaultPalette;
        set
        {
            _ColorPalette = value;
            OnPropertyChanged();
        }
    }
    
    public bool UseNFC => false;

    protected override void RefreshUI()
    {
        // Runs the async config reload without blocking the caller.
        FireAndForget.Forget(RefreshUIAsync(), nameof(RefreshUI));
    }

    private async Task RefreshUIAsync()
    {
        try
        {
            IsBusy = true;
            PosAppConfig = await ViewModelService.PosConfigBlobService.GetPosAppConfigAsync(false);
            PosAppearanceConfig = await ViewModelService.PosConfigBlobService.GetPosAppearanceConfigAsync(PosLaunchContext.AppearanceMode, false);
            var palette = PosAppearanceConfig?.General?.Palette;
            // The palette read from the fresh appearance config is stored as the explicit palette.
            ColorPalette = palette;
            OnPropertyChanged(nameof(PosAppearanceConfig));
            OnPropertyChanged(nameof(ColorPalette));
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, "Erreur lors du rafraîchissement de l'UI");
        }
        finally
        {
            IsBusy = false;
        }
    }

    partial void OnConfigChanged(PendingSalesOrdersDialogConfig? value)
    {
        // A config that carries orders is filtered at once; one without orders triggers a load,
        // and a missing config enables New and loads.
        if (value != null)
        {
            Items = value.ActiveSalesOrders;
            IsNewEnabled = value.IsNewEnabled;
            IsMapEnabled = value.IsMapEnabled;
            SalesType = value.SalesType;

            if (Items == null)
            {
                RefreshSalesOrderAsync();
            }
            else
            {
                RefreshFilteredItems();
            }
        }
        else
        {
            IsNewEnabled = true;
            RefreshSalesOrderAsync();
        }

        // Ensures a sales type exists before the prompt letters are read from it.
        if (SalesType == null)
        {
            SalesType = ViewModelService.SalesTypeService.GetDefaultSalesType();
        }

        if (SalesType != null)
        {
            // Letters changes only when a sales type exists; otherwise it keeps its previous
            // value.
            Letters = SalesType.PromptSalesLocationItemName_Letters;
        }
        
        var list = Letters;
        // An empty letter list falls back to the built-in five letters.
        if (string.IsNullOrEmpty(list))
            list = "TABCE";
        // Each button gets one letter or stays empty: Letters "AB" gives Letter1 "A", Letter2 "B",
        // and empty Letter3 to Letter5.
        Letter1 = list.Length > 0 ? list[0].ToString() : string.Empty;
        Letter2 = list.Length > 1 ? list[1].ToString() : string.Empty;
        Letter3 = list.Length > 2 ? list[2].ToString() : string.Empty;
        Letter4 = list.Length > 3 ? list[3].ToString() : string.Empty;
        Letter5 = list.Length > 4 ? list[4].ToString() : string.Empty;
    }
}
