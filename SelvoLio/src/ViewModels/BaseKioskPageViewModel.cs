using Brimera.Objects.Kiosk;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using System.ComponentModel;

namespace SelvoLio.ViewModels;

public abstract partial class BaseKioskPageViewModel : BaseBusinessPageViewModel
{
    [ObservableProperty]
    private KioskContext? _KioskContext;

    /// <summary>
    /// Contexte actuellement abonné au <see cref="INotifyPropertyChanged"/> pour la bascule
    /// d'accessibilité. Évite les abonnements multiples si <see cref="KioskContext"/> change en
    /// cours de vie.
    /// </summary>
    private KioskContext? _AccessibilitySubscribedContext;

    partial void OnKioskContextChanged(KioskContext? value)
    {
        // Drop the handler from the previous context first. Otherwise the old context would keep
        // this view model alive and keep firing layout notifications.
        UnsubscribeAccessibilityContext();
        if (value is not null)
        {
            _AccessibilitySubscribedContext = value;
            value.PropertyChanged += OnKioskContextPropertyChangedForAccessibility;
        }
        // The rows depend on the context's flag, so they are recomputed at once when the context
        // is swapped or set to null.
        NotifyAccessibilityLayoutChanged();
        InternalOnKioskContextChanged(value);
    }

    [ObservableProperty]
    private KioskAppearanceConfig _KioskAppearanceConfig;

    partial void OnKioskAppearanceConfigChanged(KioskAppearanceConfig? value)
    {
        // A null config or a config with no General section passes null, which is the same value
        // used for the reset in OnDisappearing.
        AppPalette.Set(value?.General?.Palette);
    }

    [ObservableProperty]
    private KioskAppConfig _KioskAppConfig;

    partial void OnKioskAppConfigChanged(KioskAppConfig? value)
    {
        InternalOnKioskAppConfigChanged(value);
    }

    /// <summary>
    /// Registry of live kiosk view models. Every access locks the set itself. It is the only source
    /// for the global timer toggle and for the "last page hidden" palette reset.
    /// </summary>
    private static readonly HashSet<BaseKioskPageViewModel> S_ActiveViewModels = [];

    protected Microsoft.Maui.Dispatching.IDispatcher Dispatcher { get; init; }

    protected ConfigChangeTracker ConfigChangeTracker { get; init; }

    protected Microsoft.Maui.Dispatching.IDispatcherTimer? ConfigChangeTrackerTimer { get; set; }

    private static bool S_IsConfigChangeTrackerEnabled = true;

    public static bool IsConfigChangeTrackerEnabled => S_IsConfigChangeTrackerEnabled;

    public static int ActiveViewModelCount
    {
        get
        {
            lock (S_ActiveViewModels)
            {
                return S_ActiveViewModels.Count;
            }
        }
    }

    public static void SetConfigChangeTrackerEnabled(bool enabled)
    {
        S_IsConfigChangeTrackerEnabled = enabled;

        lock (S_ActiveViewModels)
        {
            // Iterate over a snapshot, so that changes to the set during the loop cannot break the
            // enumeration.
            foreach (BaseKioskPageViewModel viewModel in S_ActiveViewModels.ToArray())
            {
                if (enabled)
                {
                    viewModel.InitializeConfigChangeTrackerTimer();
                }
                else
                {
                    viewModel.ReleaseConfigChangeTrackerTimer();
                }
            }
        }
    }

    /// <summary>
    /// The finalizer removes the instance, but the set holds a strong reference until
    /// OnDisappearing. In practice the finalizer only matters for instances that were never
    /// removed.
    /// </summary>
    ~BaseKioskPageViewModel()
    {
        lock (S_ActiveViewModels)
        {
            S_ActiveViewModels.Remove(this);
        }
    }

    public BaseKioskPageViewModel(ViewModelService viewModelService, ConfigChangeTracker configChangeTracker, Microsoft.Maui.Dispatching.IDispatcher dispatcher)
        : base(viewModelService)
    {
        Dispatcher = dispatcher;
        ConfigChangeTracker = configChangeTracker;

        // The constructor registers the instance as well as OnAppearing, so a view model is
        // counted before its page first appears. Adding twice to a HashSet is harmless.
        lock (S_ActiveViewModels)
        {
            S_ActiveViewModels.Add(this);
        }

        // Tenter de servir depuis le cache mémoire (synchrone).
        var blobService = viewModelService.KioskConfigBlobService;
        if (blobService.IsCacheLoaded)
        {
            _KioskAppConfig       = blobService.GetKioskAppConfig();
            _KioskAppearanceConfig = blobService.GetKioskAppearanceConfig(KioskLaunchContext.Instance.AppearanceMode);
        }
        else
        {
            // Cache pas encore chargé :
            // placeholder immédiat + hydratation async pour ne pas bloquer le thread UI.
            _KioskAppConfig       = KioskAppConfig.CreateDefault();
            _KioskAppearanceConfig = KioskAppearanceConfig.CreateDefault(KioskLaunchContext.Instance.AppearanceMode);
            // The placeholders keep the bindings non-null until HydrateConfigAsync replaces them.
            // Any failure is logged rather than thrown.
            FireAndForget.Forget(HydrateConfigAsync());
        }
    }

    /// <summary>
    /// Hydratation asynchrone de la config kiosk (non-bloquant).
    /// Appelée uniquement si le cache était vide au premier accès synchrone.
    /// </summary>
    private async Task HydrateConfigAsync()
    {
        try
        {
            // Yield so the rest of the method runs after the constructor returns, and the config
            // property setters do not fire while the object is still being built.
            await Task.Yield();  // Relâche le thread UI.
            var blob = _ViewModelService.KioskConfigBlobService;
            KioskAppConfig        = await blob.GetKioskAppConfigAsync();
            KioskAppearanceConfig = await blob.GetKioskAppearanceConfigAsync(KioskLaunchContext.Instance.AppearanceMode);
            NotifyAppearanceReloaded();
        }
        catch (Exception ex)
        {
            _ViewModelService.Logger.LogError(ex, "[HydrateConfigAsync] Échec du chargement de la config kiosk");
        }
    }

    public KioskLaunchContext KioskLaunchContext => KioskLaunchContext.Instance;

    /// <summary>
    /// Bascule le mode accessibilité (PMR) en inversant
    /// <see cref="KioskContext.IsAccessibilityMode"/>.
    /// </summary>
    [RelayCommand]
    private void ToggleAccessibilityMode()
    {
        // This command assumes a context has already been set. If KioskContext is null it throws.
        KioskContext!.IsAccessibilityMode = !KioskContext.IsAccessibilityMode;
    }

    /// <summary>Expose l'état courant pour binding XAML (filler / content rows).</summary>
    public bool IsAccessibilityMode => KioskContext?.IsAccessibilityMode ?? false;

    // ── Liage des rows du Grid root de la page (PmrFiller* / KioskContent*) ─────
    // En mode normal :       filler 0 + content fill.
    // En mode accessibilité : filler '*' + content X% — la page occupe la zone restreinte
    // en bas, le filler couvre la zone haute.
    //
    // Les deux hauteurs viennent de la même source : KioskOverlayLayout.

    /// <summary>
    /// Hauteur de la row 'PmrFiller' : 0 hors accessibilité, 100 - P% étoiles sinon.
    /// </summary>
    public GridLength PmrFillerRowHeight => IsAccessibilityMode
        ? new GridLength(100 - AccessibilityHeightPercent, GridUnitType.Star)
        : new GridLength(0);

    /// <summary>
    /// Hauteur de la row <c>KioskContent</c> : Star hors accessibilité (occupe tout l'écran),
    /// <c>AccessibilityHeightPercent</c> étoiles en mode accessibilité.
    /// </summary>
    public GridLength KioskContentRowHeight => IsAccessibilityMode
        ? new GridLength(AccessibilityHeightPercent, GridUnitType.Star)
        : GridLength.Star;

    /// <summary>
    /// Pour les pages construites sans ces rows : hauteur du contenu (-1 = tout l'écran) et
    /// placement, en bas de l'écran en mode accessibilité.
    /// </summary>
    public double KioskHeight => IsAccessibilityMode && KioskScreenSizeHelper.GetLogicalScreenSize() is { } screenSize
        ? screenSize.height * AccessibilityHeightPercent / 100
        : -1;

    public LayoutOptions MainInnerGridVerticalOptions => IsAccessibilityMode ? LayoutOptions.End : LayoutOptions.Fill;

    /// <summary>
    /// Hauteur accessible courante, en pourcentage, résolue depuis l'apparence générale.
    /// </summary>
    private double AccessibilityHeightPercent
        => KioskOverlayLayout.ResolveAccessibleHeightPercent(KioskAppearanceConfig.General);

    /// <summary>
    /// True quand le lanceur a demandé le dialog de configuration kiosk au démarrage.
    /// </summary>
    public bool IsConfigMode => KioskLaunchContext.Instance.LaunchMode == Brimera.Objects.Kiosk.EKioskLaunchMode.OpenConfigDialog;

    private void ResubscribeAccessibilityContext()
    {
        // S'abonner seulement si aucun contexte n'est déjà abonné — pas d'abonnement en double.
        if (_AccessibilitySubscribedContext is not null || KioskContext is null)
        {
            return;
        }

        _AccessibilitySubscribedContext = KioskContext;
        KioskContext.PropertyChanged += OnKioskContextPropertyChangedForAccessibility;

        // Notification initiale pour que les rows reflètent l'état courant.
        NotifyAccessibilityLayoutChanged();
    }

    private void UnsubscribeAccessibilityContext()
    {
        if (_AccessibilitySubscribedContext is null)
        {
            return;
        }
        _AccessibilitySubscribedContext.PropertyChanged -= OnKioskContextPropertyChangedForAccessibility;
        _AccessibilitySubscribedContext = null;
    }

    private void OnKioskContextPropertyChangedForAccessibility(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(KioskContext.IsAccessibilityMode))
        {
            NotifyAccessibilityLayoutChanged();
        }
    }

    /// <summary>
    /// Notifie le binding XAML (filler/content rows + IsAccessibilityMode).
    /// </summary>
    protected void NotifyAccessibilityLayoutChanged()
    {
        OnPropertyChanged(nameof(IsAccessibilityMode));
        OnPropertyChanged(nameof(PmrFillerRowHeight));
        OnPropertyChanged(nameof(KioskContentRowHeight));
        OnPropertyChanged(nameof(KioskHeight));
        OnPropertyChanged(nameof(MainInnerGridVerticalOptions));
    }

    protected virtual void InternalOnKioskContextChanged(KioskContext? value)
    {
    }

    protected virtual void InternalOnKioskAppConfigChanged(KioskAppConfig? value)
    {
    }

    /// <summary>
    /// Notifie les bindings XAML que la config kiosk/apparence vient d'être chargée ou rechargée.
    /// Appelé automatiquement à la fin de <see cref="HydrateConfigAsync"/> et de <see cref="RefreshUIAsync"/>.
    /// </summary>
    protected void NotifyAppearanceReloaded()
    {
        OnPropertyChanged(nameof(KioskAppConfig));
        OnPropertyChanged(nameof(KioskAppearanceConfig));
        NotifyAccessibilityLayoutChanged();
    }

    public override void Loaded()
    {
        FireAndForget.Forget(LoadedAsync());
    }

    private async Task LoadedAsync()
    {
        base.Loaded();
        // A refresh is only needed when the launch mode differs from the default. In that case the
        // synchronous cache may hold the appearance for the other mode.
        if (KioskLaunchContext.AppearanceMode != KioskAppConfig.DefaultAppearanceMode)
        {
            await RefreshUIAsync();
        }
    }

    /// <summary>
    /// busyMask only controls the IsBusy overlay, and IsBusy is reset in finally even when the
    /// refresh fails. Failures are logged, not rethrown.
    /// </summary>
    protected async Task ForceRefreshAsync(bool busyMask, bool syncData = true)
    {
        if (busyMask)
        {
            IsBusy = true;
        }

        try
        {
            // 1. Synchronisation des données serveur.
            if (syncData)
            {
                await ViewModelService.BlobDataService.SyncAll(false);
            }

            // 2. Invalidation explicite du cache kiosk avant reload — sans ce clear,
            //    la config n'est pas re-tirée de l'API même si elle a changé.
            _ViewModelService.KioskConfigBlobService.ClearCache();
            // forceReload runs the load again after the ClearCache just above.
            await _ViewModelService.KioskConfigBlobService.LoadAllConfigsAsync(forceReload: true);

            // 3. Forcer le rechargement des config objets depuis l'API pour
            //    bypasser le cache ObjectConfigStore.
            if (syncData)
            {
                await _ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync();
                await ViewModelService.LabelService.SyncApiAsync();
            }

            await RefreshUIAsync();
        }
        catch (Exception ex)
        {
            ViewModelService.Logger.LogError(ex, "[ForceRefreshAsync] Échec du refresh kiosk");
        }
        finally
        {
            if (busyMask)
            {
                IsBusy = false;
            }
        }
    }

    [RelayCommand]
    private Task ForceRefresh()
    {
        return ForceRefreshAsync(busyMask: true);
    }

    public override void OnAppearing()
    {
        base.OnAppearing();

        lock (S_ActiveViewModels)
        {
            S_ActiveViewModels.Add(this);
        }

        InitializeConfigChangeTrackerTimer();

        // Abonnement au changement du mode accessibilité (PMR). Le contexte kiosk peut
        // être null au premier OnAppearing.
        ResubscribeAccessibilityContext();
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();

        // L'apparence du produit est retirée quand plus aucun VM kiosk n'est visible.
        lock (S_ActiveViewModels)
        {
            S_ActiveViewModels.Remove(this);

            // The palette is cleared only when the last visible kiosk view model goes away, so
            // moving between two kiosk pages keeps the palette.
            if (S_ActiveViewModels.Count == 0)
            {
                SelvoLio.Services.AppPalette.Set(null);
            }
        }
        ReleaseConfigChangeTrackerTimer();

        // Désabonnement : assurer que le contexte ne pointe pas sur une VM cachée.
        UnsubscribeAccessibilityContext();
    }

    protected virtual bool IsConfigChangeTrackerTimerEnabled => true;

    private void InitializeConfigChangeTrackerTimer()
    {
        // Either switch can turn polling off: the global one set through
        // SetConfigChangeTrackerEnabled, or the per-page override. In both cases any timer still
        // running is released.
        if (!S_IsConfigChangeTrackerEnabled || !IsConfigChangeTrackerTimerEnabled)
        {
            ReleaseConfigChangeTrackerTimer();
            return;
        }

        // Reuse the existing timer. Creating a second one would attach the tick handler twice and
        // run each check twice.
        if (ConfigChangeTrackerTimer is not null)
        {
            if (!ConfigChangeTrackerTimer.IsRunning)
            {
                ConfigChangeTrackerTimer.Start();
            }

            return;
        }

        // This is a dispatcher timer, so ticks run on the dispatcher thread. At 500 ms it polls
        // the tracker about twice a second while the page is visible.
        ConfigChangeTrackerTimer = Dispatcher.CreateTimer();
        ConfigChangeTrackerTimer.Interval = TimeSpan.FromMilliseconds(500);
        ConfigChangeTrackerTimer.Tick += OnConfigChangeTrackerTimerTick;
        ConfigChangeTrackerTimer.Start();
    }

    /// <summary>
    /// The tick handler is async void, so the catch keeps an exception thrown by a check from
    /// leaving the handler. A tick can fire again while an earlier check is still awaiting, so
    /// checks may overlap.
    /// </summary>
    private async void OnConfigChangeTrackerTimerTick(object? sender, EventArgs e)
    {
        try
        {
            await CheckConfigChangesAsync();
        }
        catch (Exception)
        {

        }
    }

    private void ReleaseConfigChangeTrackerTimer()
    {
        if (ConfigChangeTrackerTimer is null)
        {
            return;
        }

        ConfigChangeTrackerTimer.Stop();
        ConfigChangeTrackerTimer.Tick -= OnConfigChangeTrackerTimerTick;
        ConfigChangeTrackerTimer = null;
    }

    public async Task<KioskAppearanceConfig> GetKioskAppearanceConfigAsync()
    {
        if (KioskLaunchContext is null)
        {
            return KioskAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout1);
        }

        return await ViewModelService.KioskConfigBlobService.GetKioskAppearanceConfigAsync(KioskLaunchContext.AppearanceMode);
    }

    public async Task<KioskAppConfig> GetKioskAppConfigAsync()
    {
        return await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync();
    }

    /// <summary>
    /// Onglet sur lequel la configuration s'ouvre depuis cette page.
    /// </summary>
    protected virtual KioskConfigDialogModel.TabSelection GetInitialConfigTab() => KioskConfigDialogModel.TabSelection.GeneralAppearance;

    [RelayCommand]
    private async Task OpenConfig()
    {
        var vm = new KioskConfigDialogModel(ViewModelService, KioskLaunchContext,
            (dialogResult) => {

                // Only a confirmed dialog triggers a refresh. syncData is false because only local
                // kiosk config changed. The refresh is queued on the dispatcher rather than
                // awaited inside the callback.
                if (dialogResult == true)
                {
                    Dispatcher.Dispatch(async () =>
                    {
                        await ForceRefreshAsync(busyMask: true, syncData: false);
                    });
                }

                return Task.CompletedTask;
            });

        vm.SelectedTab = GetInitialConfigTab();
        // If Initialize throws, IsBusy stays true.
        IsBusy = true;
        await vm.Initialize();
        IsBusy = false;

        await ViewModelService.OpenDialogAsync(new KioskConfigBlazorDialog(vm));
    }

    [RelayCommand]
    private async Task OpenDiagnostics()
    {
        await ViewModelService.GotoAsync("DeviceDiagnosticsView");
    }

    [RelayCommand]
    private async Task ResetConfig()
    {
        // Inclut les dimensions courantes dans le ResetConfig pour que l'écran miniature affiche le
        // bon format sans avoir besoin d'un ChangeScreenSize.
        var screenSize = SelvoLio.Views.KioskScreenSizeHelper.GetLogicalScreenSize();
        // When the screen size is unknown, null is passed and the reset uses its own defaults.
        var resetConfig = screenSize.HasValue
            ? new KioskThemeConfig { ScreenWidth = screenSize.Value.width, ScreenHeight = screenSize.Value.height }
            : null;

        // Reset the stored appearance first, then delete the local site, then refresh. The refresh
        // at the end syncs from the caisse, and the site file must already be gone by then.
        await ViewModelService.KioskConfigBlobService.ResetAppearanceForModeAsync(KioskLaunchContext.AppearanceMode, resetConfig);

        // Supprime aussi le fichier KioskWeb pour que SyncFromCaisseAsync ne le re-télécharge pas
        // au prochain refresh.
        SelvoLio.Services.Kiosk.KioskWebPublishLocalStore.DeleteSite(KioskLaunchContext.AppearanceMode);

        await ForceRefresh();
    }

    protected virtual async Task RefreshUIAsync()
    {
        try
        {
            // Apparence d'abord : synchronisation du KioskWeb local depuis la caisse.
            var appearanceMode = KioskLaunchContext?.AppearanceMode ?? Brimera.Objects.Kiosk.EKioskAppearanceMode.Layout1;
            // This must run before the config is read, because the appearance that is read next
            // depends on the local KioskWeb synced here.
            await SelvoLio.Services.Kiosk.KioskWebPublishLocalStore.SyncFromCaisseAsync(
                ViewModelService.KioskConfigBlobService,
                appearanceMode,
                ViewModelService.Logger);

            KioskAppConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync();
            KioskAppearanceConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppearanceConfigAsync(appearanceMode);
            NotifyAppearanceReloaded();
        }
        catch (Exception)
        {

        }
    }

    public Task ForceRefreshSilentAsync(bool syncData = true)
    {
        return ForceRefreshAsync(busyMask: false, syncData: syncData);
    }

    protected virtual async Task CheckConfigChangesAsync()
    {
        bool dataChange = false;

        // Each flag is tested and then cleared on its own with XOR, so other section flags stay
        // set for whoever reads them. XOR clears a flag only because the test just before it
        // proved that flag set.
        if ((ConfigChangeTracker.KioskConfigChanges & EKioskSection.Categories) == EKioskSection.Categories)
        {
            ConfigChangeTracker.KioskConfigChanges ^= EKioskSection.Categories;
            dataChange = true;
        }

        if ((ConfigChangeTracker.KioskConfigChanges & EKioskSection.Products) == EKioskSection.Products)
        {
            ConfigChangeTracker.KioskConfigChanges ^= EKioskSection.Products;
            dataChange = true;
        }

        // A data change wins over a plain pending reload: the full refresh already redraws the UI,
        // so both paths clear IsDataReloadPending and at most one refresh runs per tick.
        if (dataChange)
        {
            ConfigChangeTracker.IsDataReloadPending = false;
            await ForceRefreshAsync(busyMask: false, syncData: true);
        }
        else if (ConfigChangeTracker.IsDataReloadPending)
        {
            ConfigChangeTracker.IsDataReloadPending = false;
            await RefreshUIAsync();
        }
    }
}
