/*
 * Backs the kiosk configuration dialog. It loads the kiosk application config and the per-mode
 * appearances config from the blob service and exposes the appearance of the launch mode for
 * editing. Both configs are saved through two auto-save handlers that are attached once the view
 * loads and detached around bulk replacements such as factory reset, package import and close.
 * Tab, option and choice commands set observable properties that the view binds to. Image, text,
 * border and palette editors change config objects in place, and uploaded images get keys prefixed
 * with the appearance mode. Further paths export and import a single appearance as JSON, whole
 * packages with images, ready-made templates and a local web site that is published per mode.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views;
using SelvoLio.Views.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MudBlazor;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.ViewModels;

public partial class KioskConfigDialogModel : BaseBusinessDialogViewModel
{
    #region Auto-save handlers

    /// <summary>
    /// Auto-save for the application config, with SaveKioskAppConfigAsync as its save delegate.
    /// LoadedAsync attaches it, factory reset and package import detach and re-attach it, and Close
    /// detaches it before reading HasChanges to decide on one last explicit save.
    /// </summary>
    private readonly ConfigAutoSaveHandler<KioskAppConfig> _AppConfigAutoSave;
    /// <summary>
    /// Auto-save for the appearances container, with SaveKioskAppearancesConfigAsync as its save
    /// delegate. It follows the same attach and detach cycle as the application config handler, and
    /// Close checks it separately.
    /// </summary>
    private readonly ConfigAutoSaveHandler<KioskAppearancesConfig> _AppearancesConfigAutoSave;

    #endregion

    #region Properties

    /// <summary>
    /// Invoked with true at the very end of Close, after the dialog has been closed. When it is
    /// null, nothing is notified.
    /// </summary>
    public Func<bool?, Task>? Callback { get; set; }

    /// <summary>
    /// Initial kiosk state context (required, never null).
    /// </summary>
    [ObservableProperty]
    private KioskLaunchContext _KioskLaunchContext;

    /// <summary>
    /// Starts as a default instance so bindings have an object before Initialize runs. Initialize
    /// and package import merge server values into this same instance through OverrideWith. Factory
    /// reset is the only place that assigns a new instance, and it re-attaches auto-save to that
    /// instance afterwards.
    /// </summary>
    [ObservableProperty]
    private KioskAppConfig _KioskAppConfig = KioskAppConfig.CreateDefault();

    /// <summary>
    /// Holds one appearance per mode (Layout1, Layout2 and Layout3 are read in
    /// AdaptAppearanceToScreen). It is changed in place through OverrideWith and SetAppearance, and
    /// replacing it re-resolves KioskAppearanceConfig.
    /// </summary>
    [ObservableProperty]
    private KioskAppearancesConfig _KioskAppearancesConfig = KioskAppearancesConfig.CreateDefault();

    /// <summary>
    /// The appearance edited by the dialog. UpdateKioskAppearanceConfig resolves it from the
    /// container for KioskLaunchContext.AppearanceMode. Until that runs, it holds a Layout1
    /// default.
    /// </summary>
    [ObservableProperty]
    private KioskAppearanceConfig _KioskAppearanceConfig = KioskAppearanceConfig.CreateDefault(EKioskAppearanceMode.Layout1);

    /// <summary>
    /// True when item upsell or checkout upsell is enabled in KioskAppConfig. It is recomputed when
    /// the edited appearance changes and through RefreshIsAnyUpSellEnabled. The KioskAppConfig
    /// change handler does not recompute it.
    /// </summary>
    [ObservableProperty]
    private bool _IsAnyUpSellEnabled;

    /// <summary>
    /// Set only in Initialize. It stays false when the license call fails or returns no data.
    /// </summary>
    [ObservableProperty]
    private bool _IsLittleBillLicensed;

    /// <summary>
    /// Set by the SelectAppearanceMode command. The load, save, publish and import paths all read
    /// KioskLaunchContext.AppearanceMode, not this value.
    /// </summary>
    [ObservableProperty]
    private EKioskAppearanceMode _SelectedAppearanceMode;

    [ObservableProperty]
    private bool _IsAppearanceSelectorVisible = true;

    /// <summary>
    /// Flipped by ShowOptions and cleared once the factory reset confirmation call returns.
    /// </summary>
    [ObservableProperty]
    private bool _OptionsVisible;

    // Maximum file size allowed for UI images: 20 MB (consistent with blob PUT limit)
    private const long MaxUIImageSizeBytes = 20L * 1024 * 1024;

    #endregion

    #region Construction

    /// <summary>
    /// GetRequiredService throws when no IDispatcher is registered, so construction fails without
    /// one. Both handlers get the same dispatcher and 2000 as their third argument. The save
    /// delegates are only stored here and are not called.
    /// </summary>
    public KioskConfigDialogModel(ViewModelService viewModelService, KioskLaunchContext kioskLaunchContext, Func<bool?, Task>? callback) : base(viewModelService)
    {
        Callback = callback;
        _KioskLaunchContext = kioskLaunchContext;
        var dispatcher = viewModelService.ServiceProvider.GetRequiredService<IDispatcher>();
        _AppConfigAutoSave = new ConfigAutoSaveHandler<KioskAppConfig>(dispatcher, SaveKioskAppConfigAsync, 2000);
        _AppearancesConfigAutoSave = new ConfigAutoSaveHandler<KioskAppearancesConfig>(dispatcher, SaveKioskAppearancesConfigAsync, 2000);
    }

    #endregion

    #region Commands and methods

    /// <summary>
    /// Because of the null-conditional comparisons, a null KioskAppConfig counts as false. For
    /// example, item upsell off and checkout upsell on gives true.
    /// </summary>
    private void UpdateIsAnyUpSellEnabled()
    {
        IsAnyUpSellEnabled = KioskAppConfig?.IsItemUpsellEnabled == true || KioskAppConfig?.IsCheckoutUpsellEnabled == true;
    }

    /// <summary>
    /// Re-evalue l'etat combine des upsells apres une mutation de type toggle
    /// (les TwoWayBindableSwitch sur KioskAppConfig ne passent pas par
    /// OnKioskAppConfigChanged et ne peuvent pas recalculer le flag eux-memes).
    /// </summary>
    public void RefreshIsAnyUpSellEnabled()
    {
        UpdateIsAnyUpSellEnabled();
    }

    /// <summary>
    /// A new context may carry a different AppearanceMode, so the edited appearance is resolved
    /// again.
    /// </summary>
    partial void OnKioskLaunchContextChanged(KioskLaunchContext value)
    {
        UpdateKioskAppearanceConfig();
    }

    partial void OnKioskAppConfigChanged(KioskAppConfig value)
    {
    }

    /// <summary>
    /// A replaced container must supply the edited appearance again, or the editors would keep
    /// pointing at the old one.
    /// </summary>
    partial void OnKioskAppearancesConfigChanged(KioskAppearancesConfig value)
    {
        UpdateKioskAppearanceConfig();
    }

    /// <summary>
    /// Recomputes the upsell flag whenever the edited appearance is swapped, even though the flag
    /// reads only KioskAppConfig.
    /// </summary>
    partial void OnKioskAppearanceConfigChanged(KioskAppearanceConfig value)
    {
        UpdateIsAnyUpSellEnabled();
    }

    /// <summary>
    /// Does nothing while either the context or the container is null. The generated setter
    /// notifies only when GetAppearance returns an object different from the current one. For that
    /// reason the reset and import paths also raise OnPropertyChanged for KioskAppearanceConfig
    /// themselves.
    /// </summary>
    public void UpdateKioskAppearanceConfig()
    {
        if (KioskLaunchContext != null && KioskAppearancesConfig != null)
        {
            KioskAppearanceConfig = KioskAppearancesConfig.GetAppearance(KioskLaunchContext.AppearanceMode);
        }
    }

    #region Tabs

    /// <summary>
    /// SelectTab parses these member names from strings, so renaming a member stops every view
    /// caller that still passes the old name. Adding a member also needs an Is...Selected property
    /// and a NotifyPropertyChangedFor attribute on _SelectedTab.
    /// </summary>
    public enum TabSelection
    {
        App,
        GeneralAppearance,
        Welcome,
        OrderModeSelection,
        ProductPage,
        ProductItem,
        Order,
        ItemUpSellAppearance,
        CheckoutUpSellAppearance,
        ToastAppearance,
        CancelConfirmation,
        PaymentModeSelection,
        InactivityDialog,
        IntroductionPopup,
        Cart,
        Payment,
        OrderCompleted,
        ProductDescription,
        ProductModifier,
        ProductSet,
        ProductAdjective
    }

    /// <summary>
    /// Each NotifyPropertyChangedFor attribute refreshes one computed flag. A flag without an
    /// attribute would keep its stale value in the view after a tab switch. The dialog opens on
    /// GeneralAppearance.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsAppTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsGeneralAppearanceTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsWelcomeTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsOrderModeSelectionTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsProductPageSelected))]
    [NotifyPropertyChangedFor(nameof(IsProductItemTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsOrderTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsItemUpSellAppearanceTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsCheckoutUpSellAppearanceTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsToastAppearanceTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsPaymentModeSelectionTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsInactivityDialogTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsIntroductionPopupTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsCartTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsCancelConfirmationTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsPaymentTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsOrderCompletedTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsProductDescriptionTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsProductModifierTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsProductSetTabSelected))]
    [NotifyPropertyChangedFor(nameof(IsProductAdjectiveTabSelected))]
    private TabSelection _SelectedTab = TabSelection.GeneralAppearance;

    /// <summary>
    /// Enum.TryParse is case-sensitive here. Null, empty or unknown names leave the current tab
    /// unchanged. A numeric string is read as the member value, so "3" selects OrderModeSelection.
    /// </summary>
    [RelayCommand]
    public void SelectTab(string name)
    {
        if (Enum.TryParse<TabSelection>(name, out var selectedTab))
        {
            SelectedTab = selectedTab;
        }
    }

    /// <summary>
    /// Uses the same parsing rules as SelectTab. An unparsable name keeps the previous mode.
    /// </summary>
    [RelayCommand]
    public void SelectAppearanceMode(string modeName)
    {
        if (Enum.TryParse<EKioskAppearanceMode>(modeName, out var appearanceMode))
        {
            SelectedAppearanceMode = appearanceMode;
        }
    }

    [ObservableProperty]
    private bool _IsTabsExpanded = true;

    /// <summary>
    /// -1 leaves the MAUI height request unset, so the layout sizes the tab strip itself. When
    /// collapsed, the strip is fixed at 52.
    /// </summary>
    public double TabsHeightRequest => IsTabsExpanded ? -1 : 52;

    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    /// <summary>
    /// TabsHeightRequest has no backing field, so its change notification has to be raised whenever
    /// IsTabsExpanded changes.
    /// </summary>
    partial void OnIsTabsExpandedChanged(bool value)
    {
        OnPropertyChanged(nameof(TabsHeightRequest));
    }

    [RelayCommand]
    private void ToggleTabsExpanded()
    {
        IsTabsExpanded = !IsTabsExpanded;
    }

    #endregion

    #region Lifecycle and save

    /// <summary>
    /// Returns without waiting. LoadedAsync contains no await, so base.Loaded and both Attach calls
    /// have already run when FireAndForget receives the task.
    /// </summary>
    public override void Loaded()
    {
        FireAndForget.Forget(LoadedAsync(), "Loaded");
    }

    private async Task LoadedAsync()
    {
        base.Loaded();
        // Attaches to the instances present at load time. Initialize merges into these instances
        // instead of replacing them, so the attachment stays on the edited objects.
        _AppConfigAutoSave.Attach(KioskAppConfig);
        _AppearancesConfigAutoSave.Attach(KioskAppearancesConfig);
    }

    /// <summary>
    /// Labels are fetched only when they are not loaded yet. Server configs are merged into the
    /// existing instances with false as the argument, where the package import passes true after
    /// clearing the cache. The edited appearance is re-resolved once the container holds the server
    /// data.
    /// </summary>
    public async Task Initialize()
    {
        if (!ViewModelService.LabelService.IsLabelsLoaded)
        {
            await ViewModelService.LabelService.LoadLabelsApiAsync();
        }

        KioskAppConfig.OverrideWith(await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync(false));
        KioskAppearancesConfig.OverrideWith(await ViewModelService.KioskConfigBlobService.GetKioskAppearancesConfigAsync(false));
        UpdateKioskAppearanceConfig();

        var littleBillConfig = await ViewModelService.LittleBillService.GetKioskConfigAsync();
        // Licensed only when the call succeeded and Data reports IsLicensed. A success with null
        // Data counts as not licensed.
        IsLittleBillLicensed = littleBillConfig.IsSuccess && (littleBillConfig.Data?.IsLicensed ?? false);
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    /// <summary>
    /// Saves the appearances first, then the application config, then publishes the local web site
    /// of the launch mode. Each save is awaited before the next step starts.
    /// </summary>
    public async Task SaveFromBlazorAsync()
    {
        await SaveKioskAppearancesConfigAsync();
        await SaveKioskAppConfigAsync();
        await KioskWebPublishLocalStore.PublishAsync(ViewModelService.KioskConfigBlobService, KioskLaunchContext.AppearanceMode);
    }

    /// <summary>
    /// The lambda reads KioskAppConfig when CallApiAsync invokes it, so the current state is sent.
    /// The success callback does nothing. On error, a confirmed retry calls this method again and
    /// sends the state of that moment; a declined or null answer stops.
    /// </summary>
    private async Task SaveKioskAppConfigAsync()
    {
        await CallApiAsync<BlobData>(
            () => ViewModelService.KioskConfigBlobService.SaveKioskAppConfigAsync(KioskAppConfig),
            nameof(SaveKioskAppConfigAsync),
            (blobData) => { },
            (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error,
                    false,
                    async (result) =>
                    {
                        if (result.GetValueOrDefault())
                        {
                            await SaveKioskAppConfigAsync();
                        }
                    });
            },
            false);
    }

    /// <summary>
    /// Works the same way as SaveKioskAppConfigAsync, but for the appearances container. A
    /// confirmed retry re-sends the container as it stands at that time.
    /// </summary>
    private async Task SaveKioskAppearancesConfigAsync()
    {
        await CallApiAsync<BlobData>(
            () => ViewModelService.KioskConfigBlobService.SaveKioskAppearancesConfigAsync(KioskAppearancesConfig),
            nameof(SaveKioskAppearancesConfigAsync),
            (blobData) => { },
            (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error,
                    false,
                    async (result) =>
                    {
                        if (result.GetValueOrDefault())
                        {
                            await SaveKioskAppearancesConfigAsync();
                        }
                    });
            },
            false);
    }

    #endregion

    #region Button

    /// <summary>
    /// The handlers are detached first, so no auto-save can start while the dialog closes.
    /// HasChanges then decides which of the two configs gets an explicit save. The dialog closes
    /// only after those saves and any pending save of the state service have completed.
    /// </summary>
    [RelayCommand]
    private async Task Close()
    {
        _AppConfigAutoSave.Detach();
        _AppearancesConfigAutoSave.Detach();

        if (_AppConfigAutoSave.HasChanges || _AppearancesConfigAutoSave.HasChanges)
        {
            // The busy overlay is shown and cleared only when at least one explicit save runs.
            IsBusy = true;
            BusyMessage = AppRes.Processing;
            if (_AppConfigAutoSave.HasChanges)
                await SaveKioskAppConfigAsync();
            if (_AppearancesConfigAutoSave.HasChanges)
                await SaveKioskAppearancesConfigAsync();
            IsBusy = false;
        }

        // Wait for a pending save of the kiosk configuration before closing.
        var pendingPublish = Microsoft.Maui.IPlatformApplication.Current?.Services.GetService<Brimera.CarreWebComponents.KioskManager.Services.KioskConfigStateService>()?.PendingSaveTask;
        // Resolves to null when there is no platform application, when the state service is not
        // registered or when no save is pending. In each of those cases the dialog closes straight
        // away.
        if (pendingPublish != null) await pendingPublish;

        await ViewModelService.CloseDialogAsync();

        // The callback always receives true from this path.
        if (Callback != null)
            await Callback(true);
    }

    #endregion

    /// <summary>
    /// Performs factory reset: reloads kiosk appearance and application config from server defaults.
    /// Same operation as the "Réinitialisation d'usine" button in the overflow menu.
    /// Called from Blazor via kiosk-action: factory-reset.
    /// </summary>
    public async Task PerformFactoryResetAsync()
    {
        // Detach auto-save and discard all pending changes
        _AppConfigAutoSave.Detach();
        // Both handlers stay detached for the whole reset. Otherwise the server reload and the new
        // default app config could be picked up as edits partway through.
        _AppearancesConfigAutoSave.Detach();

        IsBusy = true;
        BusyMessage = "Réinitialisation en cours...";

        // Capture current screen dimensions to reset into the theme
        var screenSize = KioskScreenSizeHelper.GetLogicalScreenSize();
        // When the screen size cannot be read, null is passed, and the reset theme carries no
        // screen dimensions.
        KioskThemeConfig? currentTheme = screenSize.HasValue
            ? new KioskThemeConfig { ScreenWidth = screenSize.Value.Item1, ScreenHeight = screenSize.Value.Item2 }
            : null;

        // Reset the current appearance mode to server defaults
        await ViewModelService.KioskConfigBlobService.ResetAppearanceForModeAsync(KioskLaunchContext.AppearanceMode, currentTheme);

        // A factory reset supersedes local content and must not restore imported web pages.
        KioskWebPublishLocalStore.DeleteSite(KioskLaunchContext.AppearanceMode);

        // Reload appearance config from server (overrides in-memory state)
        KioskAppearancesConfig.OverrideWith(await ViewModelService.KioskConfigBlobService.GetKioskAppearancesConfigAsync(false));
        // Points the editors at the reset appearance of the launch mode.
        UpdateKioskAppearanceConfig();

        // Reset application config to defaults
        KioskAppConfig = KioskAppConfig.CreateDefault();
        // This instance is new and not yet attached to auto-save, so it is saved explicitly.
        await SaveKioskAppConfigAsync();

        IsBusy = false;

        // Re-attach auto-save
        _AppearancesConfigAutoSave.Attach(KioskAppearancesConfig);
        // Re-attaches to the current instances, including the new KioskAppConfig created above.
        _AppConfigAutoSave.Attach(KioskAppConfig);

        // The appearance object may be the same instance as before, so explicit notifications make
        // bindings re-read both properties.
        UpdateKioskAppearanceConfig();
        OnPropertyChanged(nameof(KioskAppearanceConfig));
        OnPropertyChanged(nameof(KioskAppConfig));
    }

    [RelayCommand]
    private async Task FactoryReset()
    {
        // The reset runs only when the result is true; a false or null result cancels. The info
        // dialog appears only after PerformFactoryResetAsync has completed.
        await ViewModelService.ShowConfirmDialog(
            "Réinitialisation d'usine",
            "Cette action réinitialisera toutes les configurations aux valeurs par défaut. Êtes-vous sûr de vouloir continuer?",
            null,
            "Annuler",
            "Continuer",
            async result =>
            {
                if (!result.GetValueOrDefault())
                    return;

                await PerformFactoryResetAsync();

                await ViewModelService.ShowInfoDialog("Réinitialisation terminée", "Toutes les configurations ont été réinitialisées aux valeurs par défaut.", "OK", null);
            });

        // Hides the options menu once ShowConfirmDialog returns.
        OptionsVisible = false;
    }

    // Conditional TabItem Visibility Helpers
    public bool IsProductDescriptionTabSelected => SelectedTab == TabSelection.ProductDescription;
    /// <summary>
    /// Each flag compares SelectedTab with a different member, so at most one of them is true at a
    /// time.
    /// </summary>
    public bool IsProductModifierTabSelected => SelectedTab == TabSelection.ProductModifier;
    public bool IsProductSetTabSelected => SelectedTab == TabSelection.ProductSet;
    public bool IsProductAdjectiveTabSelected => SelectedTab == TabSelection.ProductAdjective;
    public bool IsOrderCompletedTabSelected => SelectedTab == TabSelection.OrderCompleted;
    public bool IsCancelConfirmationTabSelected => SelectedTab == TabSelection.CancelConfirmation;
    public bool IsPaymentTabSelected => SelectedTab == TabSelection.Payment;
    public bool IsCartTabSelected => SelectedTab == TabSelection.Cart;
    public bool IsAppTabSelected => SelectedTab == TabSelection.App;
    public bool IsGeneralAppearanceTabSelected => SelectedTab == TabSelection.GeneralAppearance;
    public bool IsWelcomeTabSelected => SelectedTab == TabSelection.Welcome;
    public bool IsOrderModeSelectionTabSelected => SelectedTab == TabSelection.OrderModeSelection;
    public bool IsProductPageSelected => SelectedTab == TabSelection.ProductPage;
    public bool IsProductItemTabSelected => SelectedTab == TabSelection.ProductItem;
    public bool IsOrderTabSelected => SelectedTab == TabSelection.Order;
    public bool IsItemUpSellAppearanceTabSelected => SelectedTab == TabSelection.ItemUpSellAppearance;
    public bool IsCheckoutUpSellAppearanceTabSelected => SelectedTab == TabSelection.CheckoutUpSellAppearance;
    public bool IsToastAppearanceTabSelected => SelectedTab == TabSelection.ToastAppearance;
    public bool IsPaymentModeSelectionTabSelected => SelectedTab == TabSelection.PaymentModeSelection;
    public bool IsInactivityDialogTabSelected => SelectedTab == TabSelection.InactivityDialog;
    public bool IsIntroductionPopupTabSelected => SelectedTab == TabSelection.IntroductionPopup;

    #endregion

    #region Select Checkout UpSell ProductPage's name

    [RelayCommand]
    public async Task SelectCheckoutUpSellProductPageName()
    {
        // Only side-dish product pages are offered as choices.
        var sideDishProductPages = ViewModelService.ProductPageService.GetSideDishProductPages();

        var choices = new List<ChoiceItem>();
        foreach (var sideDishProductPage in sideDishProductPages)
        {
            var choiceItem = new ChoiceItem()
            {
                Name = sideDishProductPage.Name,
                Value = sideDishProductPage.ProductPageId.ToString()
            };
            // The page id is stored in Value, but the config keeps the Name.
            choices.Add(choiceItem);
        }
        // The empty choice goes first so the user can pick no page. The dialog's initial value is
        // the stored name.
        choices.Insert(0, ChoiceItem.EmptyChoice);

        await ViewModelService.ShowChoiceDialog(
            "Sélectionner la page produit",
            null,
            KioskAppConfig.CheckoutUpSellProductPageName,
            choices,
            1,
            (dialogResult, choice) =>
            {
                // A cancelled dialog, a null choice or a choice with a null Name leaves the
                // setting unchanged. Otherwise the page name is stored in KioskAppConfig.
                if (dialogResult.GetValueOrDefault() && choice != null && choice.Name != null)
                {
                    KioskAppConfig.CheckoutUpSellProductPageName = choice.Name;
                }
            });
    }

    #endregion

    #region Product Columns Selection

    [RelayCommand]
    public async Task SelectProductColumnsItemUpSell()
    {
        // A null ProductColumns is shown as 1 in the dialog. The setter lambda writes back into
        // the currently edited appearance.
        await SelectProductColumnsAsync((c) => KioskAppearanceConfig.ItemUpSell.ProductColumns = c, KioskAppearanceConfig.ItemUpSell.ProductColumns ?? 1);
    }

    [RelayCommand]
    public async Task SelectProductColumnsCheckoutUpSell()
    {
        // Same as the item upsell, but for the checkout upsell column count.
        await SelectProductColumnsAsync((c) => KioskAppearanceConfig.CheckoutUpSell.ProductColumns = c, KioskAppearanceConfig.CheckoutUpSell.ProductColumns ?? 1);
    }

    private async Task SelectProductColumnsAsync(Action<int> updateAction, int currentValue)
    {
        // Offers 1 to 5 columns, with Name and Value both holding the number text.
        var choices = Enumerable.Range(1, 5)
            .Select(i => new ChoiceItem { Name = i.ToString(), Value = i.ToString() })
            .ToList();

        await ViewModelService.ShowChoiceDialog(
            "Sélectionner le nombre de colonnes",
            null,
            currentValue.ToString(),
            choices,
            1,
            (dialogResult, choice) =>
            {
                // The selection is parsed from Name. Picking "3" passes 3 to updateAction, and a
                // cancel or unparsable name makes no change.
                if (dialogResult.GetValueOrDefault() && choice != null && int.TryParse(choice.Name, out int selectedValue))
                {
                    updateAction(selectedValue);
                }
            });
    }

    #endregion

    #region UI Image commands

    [RelayCommand]
    private async Task ResetUIImage(UIImageConfig imageConfig)
    {
        // A null config does nothing.
        if (imageConfig != null)
        {
            // Clear the local reference; the server-side image will be overridden on next save
            var previousCode = imageConfig.Source;
            // The reference is cleared before the server delete, so the config loses the image
            // even if the delete does not go through. The delete's result is not checked.
            imageConfig.Source = null;

            // Attempt to delete the orphaned image from the server (best-effort)
            if (!string.IsNullOrEmpty(previousCode))
            {
                await ViewModelService.KioskConfigBlobService.DeleteKioskImageAsync(previousCode);
            }
        }
    }

    [RelayCommand]
    private async Task ResetUIText(UITextConfig textConfig)
    {
        // Reset only this UIText element to null, so its resources will be not be included in save to .json file
        textConfig.Text = null;
    }

    [RelayCommand]
    private async Task SelectUIImage(UIImageConfig imageConfig)
    {
        // PickAsync returns null when the user cancels, and that case does nothing.
        var file = await FilePicker.PickAsync(new PickOptions
        {
            PickerTitle = imageConfig.ConfigName,
            FileTypes = FilePickerFileType.Images
        });

        if (file != null)
        {
            // Check file size before reading into memory
            var fileInfo = new FileInfo(file.FullPath);
            // 20 × 1024 × 1024 = 20,971,520 bytes. A file of exactly that size is accepted because
            // the check is strictly greater.
            if (fileInfo.Length > MaxUIImageSizeBytes)
            {
                await ViewModelService.ShowInfoDialog(
                    "Fichier trop volumineux",
                    "L'image sélectionnée dépasse la taille maximale autorisée (20 Mo).",
                    "OK",
                    null);
                return;
            }

            // The busy flag covers both the read and the upload. SaveUIImageAsync handles upload
            // errors through its retry dialog.
            IsBusy = true;
            var data = await File.ReadAllBytesAsync(file.FullPath);
            await SaveUIImageAsync(file.FileName, data, imageConfig);
            IsBusy = false;
        }
    }

    // As KioskConfigBlazorModel: each editor opens on the Blazor dialog host and edits the config in
    // place; the auto-save attached to KioskAppearancesConfig persists the change.
    [RelayCommand]
    private Task OpenUIBorderConfiguration(UIBorderConfig borderConfig)
    {
        // Without a config or a dialog service the command does nothing. The dialog is shown
        // without being awaited, so the task is already completed when it is returned.
        if (borderConfig == null || BlazorDialogs == null) return Task.CompletedTask;
        // Scans the current appearance for the colors in use. The dialog receives both the color
        // keys and the full map of paths.
        var usedColors = Brimera.CarreWebComponents.KioskManager.Services.KioskAppearanceConfigColorScanner.CollectUsedColorPaths(KioskAppearanceConfig);
        BlazorDialogs.ShowDialog(new Brimera.CarreWebComponents.Models.UIBorderDialogModel(BlazorDialogs, borderConfig.ConfigName, borderConfig, false,
            KioskAppearanceConfig.Palette, usedColors: usedColors.Keys.ToList(), usedColorPaths: usedColors));
        return Task.CompletedTask;
    }

    [RelayCommand]
    private Task OpenUITextConfiguration(UITextConfig textConfig)
    {
        if (textConfig == null || BlazorDialogs == null) return Task.CompletedTask;
        var usedColors = Brimera.CarreWebComponents.KioskManager.Services.KioskAppearanceConfigColorScanner.CollectUsedColorPaths(KioskAppearanceConfig);
        BlazorDialogs.ShowDialog(new Brimera.CarreWebComponents.KioskManager.Models.UITextDialogModel(BlazorDialogs, textConfig.ConfigName, textConfig,
            KioskAppearanceConfig.Palette, usedColors: usedColors.Keys.ToList(), usedColorPaths: usedColors));
        return Task.CompletedTask;
    }

    [RelayCommand]
    private Task OpenUIImageConfiguration(UIImageConfig imageConfig)
    {
        // The state service may be null when it is not registered, and it is passed to the image
        // dialog as it is.
        if (imageConfig == null || BlazorDialogs == null) return Task.CompletedTask;
        var configService = Microsoft.Maui.IPlatformApplication.Current?.Services.GetService<Brimera.CarreWebComponents.KioskManager.Services.KioskConfigStateService>();
        BlazorDialogs.ShowDialog(new Brimera.CarreWebComponents.KioskManager.Models.UIImageDialogModel(BlazorDialogs, imageConfig.ConfigName, imageConfig, configService));
        return Task.CompletedTask;
    }

    [RelayCommand]
    private async Task OpenColorPaletteConfiguration()
    {
        // The dialog edits a clone; the appearance takes it only when the dialog is confirmed.
        ColorPalette palette = KioskAppearanceConfig.Palette.Clone();
        // Only a true result applies the palette; false or null leaves the appearance untouched.
        await ViewModelService.ShowUIColorPaletteDialog("Palette de couleurs", palette, dialogResult =>
        {
            if (dialogResult != true) return;
            KioskAppearanceConfig.ApplyPalette(palette);
            // When a Theme exists, it takes a Clone of the applied palette and its name. Without a
            // Theme, only the appearance palette changes.
            if (KioskAppearanceConfig.Theme != null)
            {
                KioskAppearanceConfig.Theme.Palette = KioskAppearanceConfig.Palette?.Clone();
                KioskAppearanceConfig.Theme.PaletteName = KioskAppearanceConfig.Palette?.Name;
            }
        });
    }

    #endregion

    #region UI Image management for Blazor JSInterop

    /// <summary>
    /// Saves an image and returns its blob code on the server.
    /// Called from Blazor via JSInterop when the user picks a file (text-insert, welcome-screenshot).
    /// </summary>
    public async Task<string> SaveKioskImageForBlazorAsync(UIImageKey imageKey, byte[] data, string fileName)
    {
        // Every failure path returns an empty string: an exception, a null result, an unsuccessful
        // call or a missing code. Callers must treat an empty string as failure.
        try
        {
            // Qualify the key with the kiosk's current mode so the image is stored as
            // "Layout1/2e5f9e2c..." and not collapsed into "Kiosk/2e5f9e2c...".
            var qualifiedKey = QualifyKeyWithMode(imageKey, KioskLaunchContext.AppearanceMode);

            var result = await ViewModelService.KioskConfigBlobService.SaveKioskImageAsync(qualifiedKey, data, fileName);

            if (result?.IsSuccess == true)
            {
                // Return the code of the uploaded image
                return result.Data?.Code ?? string.Empty;
            }

            return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Imports a downloaded web site archive picked by the user into local storage,
    /// then publishes it.
    /// Returns a short status message.
    /// </summary>
    public async Task<string?> ImportWebSiteAsync()
    {
        try
        {
            var filePath = await KioskWebPublishLocalStore.PickSiteAsync();
            // A null path means the picker was cancelled, and the method returns null without a
            // message.
            if (filePath == null) return null;

            // The archive is first imported into the local folder of the launch mode, then
            // published. A failed publish still leaves the imported local site in place.
            var (files, bytes) = await KioskWebPublishLocalStore.ImportAsync(KioskLaunchContext.AppearanceMode, filePath);
            var result = await KioskWebPublishLocalStore.PublishAsync(ViewModelService.KioskConfigBlobService,
                KioskLaunchContext.AppearanceMode);
            // Sizes are shown in Ko using integer division with a floor of 1. For example, 300
            // bytes shows 1 and 5,000 bytes shows 4.
            return result?.IsSuccess == true
                ? $"Site importé et synchronisé : {files} fichier(s), {Math.Max(1L, bytes / 1024)} Ko."
                : $"Site importé sur cette borne ({files} fichier(s), {Math.Max(1L, bytes / 1024)} Ko), mais pas envoyé à la caisse : {result?.ErrorMessage}. Publiez-le à nouveau pour les autres bornes.";
        }
        catch (InvalidDataException e)
        {
            // An InvalidDataException from the import is reported as a refused site. Any other
            // exception is reported as an import failure.
            return $"Site refusé : {e.Message}";
        }
        catch (Exception e)
        {
            return $"Import impossible : {e.Message}";
        }
    }

    /// <summary>
    /// Publishes the locally imported web site to the central, synchronised blob.
    /// </summary>
    public async Task<string?> PublishWebSiteAsync()
    {
        try
        {
            // A null result means there is no local site for this mode.
            var result = await KioskWebPublishLocalStore.PublishAsync(
                ViewModelService.KioskConfigBlobService,
                KioskLaunchContext.AppearanceMode);

            return result == null
                ? "Aucun site local à publier."
                : result.IsSuccess
                    ? "Site publié sur la caisse et synchronisé avec les autres bornes."
                    : $"Échec de publication : {result.ErrorMessage}";
        }
        catch (Exception e)
        {
            return $"Échec de publication : {e.Message}";
        }
    }

    /// <summary>
    /// Le dossier local existe sur desktop (Windows) et sur mobile.
    /// </summary>
    public static bool CanOpenWebSiteFolder => true;

    /// <summary>
    /// Ouvre le dossier de données de ce mode dans l'explorateur de fichiers.
    /// Sous Windows, Process.Start accepte un chemin de dossier et l'ouvre directement.
    /// </summary>
    public async Task OpenWebSiteFolderAsync()
    {
        try
        {
            var folder = KioskWebPublishLocalStore.GetFolder(KioskLaunchContext.AppearanceMode)
                         ?? throw new InvalidOperationException("Dossier de données de la borne inconnu.");
            // The folder is created first, so the shell can open it even before any site has been
            // imported.
            Directory.CreateDirectory(folder);
            // UseShellExecute is needed to open a folder path through the shell. Disposing the
            // Process object does not close the window it opened.
            using var process = System.Diagnostics.Process.Start(
                new System.Diagnostics.ProcessStartInfo(folder) { UseShellExecute = true });
        }
        catch (Exception e)
        {
            await ViewModelService.DisplayInformationAsync($"Ouverture du dossier impossible : {e.Message}");
        }
    }

    private async Task SaveUIImageAsync(string fileName, byte[] data, UIImageConfig imageConfig)
    {
        // Uses the same mode prefix as SaveKioskImageForBlazorAsync.
        var qualifiedKey = QualifyKeyWithMode(imageConfig.ImageKey, KioskLaunchContext.AppearanceMode);

        await CallApiAsync<BlobData>(
            () => ViewModelService.KioskConfigBlobService.SaveKioskImageAsync(qualifiedKey, data, fileName),
            nameof(SaveUIImageAsync),
            (blobData) =>
            {
                // On success, the image config points at the code of the uploaded blob.
                imageConfig.Source = blobData.Code;
            },
            (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error,
                    false,
                    async (result) =>
                    {
                        if (result.GetValueOrDefault())
                        {
                            // A confirmed retry uploads the same bytes and file name again.
                            await SaveUIImageAsync(fileName, data, imageConfig);
                        }
                    });
            },
            false);
    }

    /// <summary>
    /// Qualifies an image key with the kiosk appearance mode folder.
    /// If the key is null, returns null. Keeps the BlobCategory unchanged.
    /// </summary>
    private UIImageKey? QualifyKeyWithMode(UIImageKey? key, EKioskAppearanceMode mode)
    {
        if (key == null)
            return null;
        // Enum ToString gives the member name, so mode Layout1 with key "abc" becomes
        // "Layout1/abc" in the same BlobCategory.
        return new UIImageKey(key.BlobCategory, $"{mode.ToString()}/{key.Key}");
    }

    #endregion

    #region Export and Upload Config

    [RelayCommand]
    private async Task ExportConfig()
    {
        try
        {
            IsBusy = true;
            BusyMessage = "Export en cours...";

            // Serialize only the current appearance mode config
            var jsonContent = System.Text.Json.JsonSerializer.Serialize(KioskAppearancesConfig.GetAppearance(KioskLaunchContext.AppearanceMode), new System.Text.Json.JsonSerializerOptions
            {
                WriteIndented = true,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            });

            // Generate filename with timestamp including mode
            var fileName = $"kioskAppearance_{KioskLaunchContext.AppearanceMode}_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.json";

            // The busy overlay is cleared before the file is written and the folder or share
            // dialog is shown. Errors after this point are still caught below.
            IsBusy = false;

            // Détection de la plateforme pour utiliser la méthode appropriée
            if (DeviceInfo.Platform == DevicePlatform.WinUI || DeviceInfo.Platform == DevicePlatform.MacCatalyst)
            {
                // Sur desktop, sauvegarder dans le dossier Downloads de l'utilisateur
                var downloadsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

                // Fallback vers Documents si Downloads n'existe pas
                if (!Directory.Exists(downloadsPath))
                {
                    // Falls back to Documents when there is no Downloads folder. A file with the
                    // same name is overwritten by WriteAllTextAsync.
                    downloadsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                }

                var filePath = Path.Combine(downloadsPath, fileName);
                await File.WriteAllTextAsync(filePath, jsonContent);

                await Launcher.Default.OpenAsync(new Uri("file:///" + downloadsPath.Replace("\\", "/")));
            }
            else
            {
                // Fallback original pour autres plateformes
                var filePath = Path.Combine(FileSystem.CacheDirectory, fileName);
                // On other platforms the file is written to the cache directory and handed to the
                // share sheet.
                await File.WriteAllTextAsync(filePath, jsonContent);

                await Share.RequestAsync(new ShareFileRequest
                {
                    Title = $"Config kiosk {KioskLaunchContext.AppearanceMode}",
                    File = new ShareFile(filePath)
                });
            }
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await ViewModelService.DisplayInformationAsync($"Erreur lors de l'export: {ex.Message}");
        }
    }

    [RelayCommand]
    private async Task UploadConfig()
    {
        try
        {
            // Proposer le choix du mode d'import (fichier ou copier/coller)
            var choices = new List<ChoiceItem>
            {
                new ChoiceItem { Name = "Importer un fichier", Value = "file", Tag = "file" },
                new ChoiceItem { Name = "Copier/Coller JSON", Value = "paste", Tag = "paste" }
            };

            // The callback only records the choice. It is acted on after ShowChoiceDialog returns,
            // and a cancelled or empty answer leaves it null so nothing is imported.
            string? chosenMethod = null;
            await ViewModelService.ShowChoiceDialog(
                "Mode d'import",
                "Choisissez comment vous souhaitez importer la configuration",
                "file",
                choices,
                1,
                (dialogResult, choice) =>
                {
                    if (dialogResult.GetValueOrDefault() && choice != null)
                    {
                        chosenMethod = choice.Value;
                    }
                });

            if (chosenMethod == "file")
            {
                // Both import routes end in ProcessConfigJson, which replaces the appearance of
                // the launch mode.
                await ImportConfigFromFile();
            }
            else if (chosenMethod == "paste")
            {
                await ImportConfigFromPasteNative();
            }
        }
        catch (Exception ex)
        {
            await ViewModelService.DisplayInformationAsync($"Erreur: {ex.Message}");
        }
    }

    /// <summary>
    /// Import d'un fichier JSON d'apparence, choisi par l'utilisateur.
    /// Appelé depuis Blazor via JSInterop.
    /// </summary>
    public Task ImportFileFromPickerAsync()
    {
        // L'import opère sur l'UI (FilePicker, boîtes de dialogue) et appelle 
        // des BindableObject : il faut le forcer sur le thread UI.
        return MainThread.InvokeOnMainThreadAsync(async () => await ImportConfigFromFile());
    }

    /// <summary>
    /// Import direct d'un JSON d'apparence fourni en brut (collé par l'utilisateur).
    /// Appelé depuis Blazor via JSInterop.
    /// </summary>
    public Task ProcessImportJsonAsync(string json)
    {
        // ProcessConfigJson assigne des propriétés bindées (IsBusy, BusyMessage…) :
        // il faut marshaller explicitement sur le thread principal.
        return MainThread.InvokeOnMainThreadAsync(async () => await ProcessConfigJson(json));
    }

    private async Task ImportConfigFromFile()
    {
        try
        {
            var fileResult = await FilePicker.PickAsync(new PickOptions
            {
                PickerTitle = "Choisir un fichier de configuration d'apparence borne (JSON)"
            });

            if (fileResult != null)
            {
                // The whole file is read as text and handed to ProcessConfigJson unchanged.
                var fileContent = await File.ReadAllTextAsync(fileResult.FullPath);
                await ProcessConfigJson(fileContent);
            }
        }
        catch (Exception ex)
        {
            await ViewModelService.DisplayInformationAsync($"Erreur lors de l'import du fichier: {ex.Message}");
        }
    }

    private async Task ImportConfigFromPasteNative()
    {
        try
        {
            await ViewModelService.ShowEditorInputDialog(
                "Copier/Coller la configuration JSON",
                "Collez ici le contenu JSON de la configuration",
                string.Empty,
                ESystemKeyboardType.Text,
                (dialogResult, json) =>
                {
                    if (dialogResult.GetValueOrDefault() && !string.IsNullOrWhiteSpace(json))
                    {
                        // The processing task is discarded rather than awaited. ProcessConfigJson
                        // catches and displays its own errors.
                        _ = MainThread.InvokeOnMainThreadAsync(async () => await ProcessConfigJson(json));
                    }
                });
        }
        catch (Exception ex)
        {
            await ViewModelService.DisplayInformationAsync($"Erreur: {ex.Message}");
        }
    }

    private async Task ProcessConfigJson(string json)
    {
        try
        {
            IsBusy = true;
            BusyMessage = "Import en cours...";

            // Uses default System.Text.Json options. Malformed JSON throws and is caught below,
            // while the literal null yields null and gets the invalid-input message.
            var importedConfig = System.Text.Json.JsonSerializer.Deserialize<KioskAppearanceConfig>(json);
            if (importedConfig != null)
            {
                // The imported appearance replaces only the launch mode's entry. The editor is
                // then re-pointed at it and the container is saved explicitly.
                KioskAppearancesConfig.SetAppearance(importedConfig, KioskLaunchContext.AppearanceMode);
                UpdateKioskAppearanceConfig();
                await SaveKioskAppearancesConfigAsync();

                // The busy flag is cleared before the success dialog so the overlay does not cover
                // it.
                IsBusy = false;

                await ViewModelService.ShowInfoDialog("Import réussi", "Configuration importée avec succès.", "OK", null);
            }
            else
            {
                IsBusy = false;
                await ViewModelService.DisplayInformationAsync("Le JSON fourni est invalide ou vide.");
            }
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await ViewModelService.DisplayInformationAsync($"Erreur lors de l'import: {ex.Message}");
        }
    }

    #endregion

    #region Preview inactivity dialog

    [RelayCommand]
    private async Task PreviewInactivityDialog()
    {
        // Config mode: the preview runs no countdown, so it never closes on timeout.
        var previewModel = new InactivityTimeoutDialogModel(
            KioskAppearanceConfig.InactivityDialog,
            isConfigMode: true);
        // The preview reads the inactivity dialog settings of the currently edited appearance.
        await previewModel.ShowAsync();
    }

    #endregion

    #region Package export/import

    /// <summary>
    /// Each access creates a new service, so ReadManifest and ImportAsync run on separate
    /// instances.
    /// </summary>
    private KioskPackageService PackageService => new(ViewModelService.BlobDataService, ViewModelService.Logger);

    /// <summary>The Blazor dialog service.</summary>
    private static Brimera.CarreWebComponents.Services.BlazorDialogService? BlazorDialogs
        => Microsoft.Maui.IPlatformApplication.Current?.Services.GetService(typeof(Brimera.CarreWebComponents.Services.BlazorDialogService))
            as Brimera.CarreWebComponents.Services.BlazorDialogService;

    /// <summary>Shows or clears the busy overlay of the current page, with its message.</summary>
    private static void SetBusy(string? message)
    {
        // Passing null clears the busy state. Nothing happens when the state service cannot be
        // resolved.
        Microsoft.Maui.IPlatformApplication.Current?.Services
            .GetService<Brimera.CarreWebComponents.KioskManager.Services.KioskConfigStateService>()?
            .SetPackageBusy(message);
    }

    /// <summary>Information message dialog.</summary>
    private static Task ShowMessageAsync(string title, string message)
        => Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(() =>
        {
            // Runs on the main thread and shows a dialog with a single OK button.
            BlazorDialogs?.ShowDialog(new Brimera.CarreWebComponents.Models.MessageDialogModel(
                title, message, null, null, "OK", null, false));
        });

    /// <summary>Packages the kiosk configuration and images into a file, then opens the platform save dialog.</summary>
    public async Task ExportPackageAsync()
    {
        // The path is recorded as soon as the build returns, so the finally block deletes the
        // staging file on every later exit.
        string? packagePath = null;
        try
        {
            SetBusy("Export en cours...");
            var progress = new BusyProgress(message => SetBusy($"Export : {message}"));
            var result = await PackageService.BuildAsync(progress);
            packagePath = result.FilePath;

            SetBusy(null);
            // When nothing was packaged, the collected errors are shown instead of the save
            // dialog.
            if (result.Done == 0 || result.FilePath is null)
            {
                await ShowMessageAsync("Information", "Aucun fichier à exporter. " + Summarize(result.Errors));
                return;
            }

            // Save the package right away, like any downloaded file: pick the destination in a
            // native dialog and fill it from the temporary staging file left in the cache.
            var saveResult = await Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(
                () => KioskPackageService.SaveToUserLocationAsync(result.FilePath));
            if (!saveResult.IsSuccessful)
            {
                // A cancelled save dialog ends silently; any other exception is reported.
                if (saveResult.Exception is not null and not OperationCanceledException)
                    await ShowMessageAsync("Information", "Paquet prêt mais non enregistré : " + saveResult.Exception.Message);
                return;
            }

            // For example, 12 files with 2 errors reads as 12 files in the chosen path, 2 missing,
            // followed by the summary.
            await ShowMessageAsync("Information",
                result.Errors.Count == 0
                    ? $"Export terminé : {result.Done} fichier(s) dans {saveResult.FilePath}."
                    : $"Export terminé : {result.Done} fichier(s) dans {saveResult.FilePath}, {result.Errors.Count} manquant(s). {Summarize(result.Errors)}");
        }
        catch (Exception e)
        {
            SetBusy(null);
            await ShowMessageAsync("Information", $"Erreur lors de l'export: {e.Message}");
        }
        finally
        {
            if (packagePath != null)
                DeleteCachedPackage(packagePath);
        }
    }

    /// <summary>Removes a temporary package file from the cache (best-effort).</summary>
    private void DeleteCachedPackage(string path)
    {
        // Only I/O and access errors are caught and logged. Any other exception propagates out of
        // the calling finally block.
        try
        {
            File.Delete(path);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException)
        {
            ViewModelService.Logger.LogWarning(e, "[KioskConfigDialogModel.DeleteCachedPackage] Paquet du cache non supprimé : {Path}", path);
        }
    }

    /// <summary>Lets the user pick a package, asks for confirmation, then imports it.</summary>
    public async Task ImportPackageAsync()
    {
        try
        {
            // The picker runs on the main thread. A null path means the user cancelled.
            var path = await Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync<string?>(KioskPackageService.PickPackageAsync);
            if (path == null)
                return;

            // A null manifest means the file is not a recognised package.
            var manifest = PackageService.ReadManifest(path);
            if (manifest == null)
            {
                await ShowMessageAsync("Information", "Ce fichier n'est pas un paquet de borne reconnu.");
                return;
            }

            // The confirmation shows the total of all per-category counts and the creation time
            // converted to local time.
            var fileCount = manifest.Counts.Values.Sum();
            BlazorDialogs?.ShowDialog(new Brimera.CarreWebComponents.Models.MessageDialogModel(
                "Importer une borne",
                $"Le paquet du {manifest.CreatedUtc.ToLocalTime():dd/MM/yyyy HH:mm} contient {fileCount} fichier(s). Ils remplacent ceux de la borne qui portent le même nom. Pensez à exporter la borne actuelle avant de continuer.",
                null,
                "Annuler",
                "Importer",
                result =>
                {
                    // The import starts on the main thread without being awaited, so
                    // ImportPackageAsync returns before the import ends. RunImportAsync reports
                    // its own errors.
                    if (result.GetValueOrDefault())
                        _ = Microsoft.Maui.ApplicationModel.MainThread.InvokeOnMainThreadAsync(() => RunImportAsync(path));
                },
                true));
        }
        catch (Exception e)
        {
            await ShowMessageAsync("Information", $"Erreur lors de l'import: {e.Message}");
        }
    }

    /// <summary>Applies one of the bundled ready-made templates to this appearance mode.</summary>
    public async Task ApplyTemplateAsync(string id)
    {
        string? packagePath = null;
        try
        {
            SetBusy("Préparation du modèle...");
            var mode = KioskLaunchContext.AppearanceMode;
            // The current appearances are serialized and passed along with the template id and the
            // launch mode.
            packagePath = await KioskTemplateService.ExtractPackageAsync(id, mode,
                Brimera.Objects.ObjectHelper.SerializeObject(KioskAppearancesConfig));
            // Restricting the import to the launch mode keeps the other modes' web sites and
            // resolutions untouched. For example, mode Layout2 gives the title suffix "format 2".
            await RunImportAsync(packagePath, $"Modèle « {id} » appliqué au format {mode.ToString().Replace("Layout", "")}", mode);
        }
        catch (Exception e)
        {
            SetBusy(null);
            await ShowMessageAsync("Information", $"Erreur lors de l'application du modèle : {e.Message}");
        }
        finally
        {
            // The extracted package is deleted after the awaited import, whether it succeeded or
            // failed.
            if (packagePath != null)
                DeleteCachedPackage(packagePath);
        }
    }

    private async Task RunImportAsync(string path,
        string successTitle = "Import réussi",
        EKioskAppearanceMode? onlyMode = null)
    {
        // The package already applies its configuration. Keep auto-save disabled
        // while it completes and while changed objects notify the bound editors.
        _AppConfigAutoSave.Detach();
        // Both handlers stay detached until the finally block, so reloading imported data does not
        // trigger auto-save.
        _AppearancesConfigAutoSave.Detach();
        try
        {
            SetBusy("Import en cours...");
            var progress = new BusyProgress(message => SetBusy($"Import : {message}"));
            var result = await PackageService.ImportAsync(path, progress);

            // Reload the freshly imported configuration into the two models this dialog
            // reads, then refresh the editor and publish to the cash register.
            var blobService = ViewModelService.KioskConfigBlobService;
            // The cache is cleared before reading with true, so the reload returns the imported
            // data.
            blobService.ClearCache();
            KioskAppConfig.OverrideWith(await blobService.GetKioskAppConfigAsync(true));
            KioskAppearancesConfig.OverrideWith(await blobService.GetKioskAppearancesConfigAsync(true));
            UpdateKioskAppearanceConfig();
            // Publish the website of the requested mode only, or of every mode when none is given.
            foreach (var mode in onlyMode != null ? [onlyMode.Value] : Enum.GetValues<EKioskAppearanceMode>())
            {
                await KioskWebPublishLocalStore.PublishAsync(blobService, mode);
            }
            // The container is saved only when the adaptation changed at least one appearance.
            if (AdaptAppearanceToScreen(onlyMode))
            {
                SetBusy("Adaptation à l'écran...");
                await SaveKioskAppearancesConfigAsync();
            }
            // Syncs the package's local categories with false as the second argument.
            await ViewModelService.BlobDataService.SyncCategories(KioskPackageService.LocalSyncCategories.ToList(), false);

            SetBusy(null);
            await ShowMessageAsync(result.Errors.Count == 0 ? successTitle : "Import terminé avec des erreurs",
                $"{result.Done} fichier(s) importé(s). " + Summarize(result.Errors));
        }
        catch (Exception e)
        {
            SetBusy(null);
            await ShowMessageAsync("Information", $"Erreur lors de l'import: {e.Message}");
        }
        finally
        {
            // Runs after success and failure alike, so auto-save is always re-attached and the
            // editors re-read both configs.
            _AppearancesConfigAutoSave.Attach(KioskAppearancesConfig);
            _AppConfigAutoSave.Attach(KioskAppConfig);
            OnPropertyChanged(nameof(KioskAppearanceConfig));
            OnPropertyChanged(nameof(KioskAppConfig));
        }
    }

    /// <summary>The options' "Scale appearance": fits the edited mode's appearance to this screen, as an import does, and saves it.</summary>
    [RelayCommand]
    private async Task ScaleAppearance()
    {
        // Saves only when the launch mode's appearance was actually rescaled.
        if (AdaptAppearanceToScreen(KioskLaunchContext.AppearanceMode))
            await SaveKioskAppearancesConfigAsync();
    }

    /// <summary>
    /// Adapts the imported appearance(s) to the actual screen size when they were designed
    /// for another screen: font sizes and element dimensions are rescaled so the layout fits,
    /// proportions and photos kept. Applied after import so the user sees the result.
    /// `onlyMode` restricts it to the mode being applied (e.g. a template) so the other
    /// modes keep their own resolution.
    /// </summary>
    private bool AdaptAppearanceToScreen(EKioskAppearanceMode? onlyMode = null)
    {
        // Returns false without changes when the logical screen size is unknown.
        if (KioskScreenSizeHelper.GetLogicalScreenSize() is not (int width, int height)) return false;

        var changed = false;
        var configs = onlyMode != null
            ? [KioskAppearancesConfig.GetAppearance(onlyMode.Value)]
            : new[] { KioskAppearancesConfig.Layout1Appearance, KioskAppearancesConfig.Layout2Appearance, KioskAppearancesConfig.Layout3Appearance };
        foreach (var config in configs)
        {
            var theme = config?.Theme;
            // Skips a null theme, a theme without a positive width and one that already matches.
            // For example, a 1080×1920 theme on a 1080×1920 screen is skipped, and on 768×1366 it
            // is rescaled.
            if (theme == null || theme.ScreenWidth <= 0 || (theme.ScreenWidth == width && theme.ScreenHeight == height)) continue;

            // The new theme takes the screen size plus the old base font size, palette name,
            // button shape and margin scale. FontFamily and Palette are passed as null and
            // ProductColumns as 0.
            config!.ApplyTheme(new KioskThemeConfig
            {
                ScreenWidth = width,
                ScreenHeight = height,
                // Preserve the configured base size, palette name, button shape and margins.
                BaseFontSize = theme.BaseFontSize,
                FontFamily = null,
                Palette = null,
                PaletteName = theme.PaletteName,
                ProductColumns = 0,
                ButtonShape = theme.ButtonShape,
                MarginScale = theme.MarginScale,
            });
            // Restore the font and palette that were set before the theme was applied.
            config.Theme!.FontFamily = theme.FontFamily;
            // The original theme object held in theme supplies the values written back after
            // ApplyTheme.
            config.Theme.Palette = theme.Palette;
            changed = true;
        }
        return changed;
    }

    /// <summary>
    /// At most three errors are listed, and the rest are counted. For example, five errors a to e
    /// give "a ; b ; c (+2)", and no errors give an empty string.
    /// </summary>
    private static string Summarize(List<string> errors)
        => errors.Count == 0 ? string.Empty : string.Join(" ; ", errors.Take(3)) + (errors.Count > 3 ? $" (+{errors.Count - 3})" : string.Empty);

    /// <summary>Progress reporter marshalled through the provided action.</summary>
    private sealed class BusyProgress(Action<string> report) : IProgress<string>
    {
        public void Report(string value) => report(value);
    }

    #endregion
}
