/*
 * Drives the kiosk page where the customer picks an order mode and a display language. When the
 * page loads outside config mode, it can show an information popup first. Choosing a mode looks up
 * the sales type by code and runs a new-order workflow. On success it stores the created order in
 * the shared kiosk context and navigates to the vertical or horizontal order page, passing both
 * contexts along. The language menu parses the chosen name, writes it to the global business
 * context, closes the menu and makes the page's configured texts refresh.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using System.Collections.Generic;

namespace SelvoLio.ViewModels;

public partial class KioskOrderModeSelectionViewModel : BaseKioskPageViewModel
{
    /// <summary>
    /// The toolkit generates IsLanguageMenuVisible from this field. OpenLanguageMenu toggles it,
    /// and a successful language selection hides it.
    /// </summary>
    [ObservableProperty]
    private bool _IsLanguageMenuVisible;

    protected override KioskConfigDialogModel.TabSelection GetInitialConfigTab()
        => KioskConfigDialogModel.TabSelection.OrderModeSelection;

    public KioskOrderModeSelectionViewModel(
        ViewModelService viewModelService,
        ConfigChangeTracker configChangeTracker,
        Microsoft.Maui.Dispatching.IDispatcher dispatcher)
        : base(viewModelService, configChangeTracker, dispatcher)
    {
    }

    public override async void Loaded()
    {
        base.Loaded();

        // The popup is skipped in config mode or when there is no kiosk context. A missing
        // appearance config or section counts as popup off.
        if (IsConfigMode || KioskContext == null)
            return;

        var IsPopupInformationActive = KioskAppearanceConfig?.OrderModeSelection?.IsPopupInformationActive ?? false;

        if (IsPopupInformationActive)
        {
            await ViewModelService.ShowKioskMessagePopupOverlayAsync(
                KioskContext,
                KioskAppearanceConfig);
        }
    }

    [RelayCommand]
    async private Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    async private Task GoToOrder(string salesTypeCode)
    {
        var SalesType = ViewModelService.SalesTypeService.GetSalesTypeByCode(salesTypeCode);

        var vm = new KioskNewSalesOrderWorkflow(SalesType, this);
        vm.Run(
            async result =>
            {
                // The page stays put unless the workflow reports true and has produced an order.
                if (result == true && vm.OpSalesOrder != null)
                {
                    KioskContext.OpSalesOrder = vm.OpSalesOrder;
                    // Because of `?? true`, a missing appearance or General section selects the
                    // vertical layout. Only an explicit false on IsOrderLayoutVertical selects the
                    // horizontal page.
                    var page = KioskAppearanceConfig?.General?.IsOrderLayoutVertical ?? true ? "KioskOrderMainVerticalView" : "KioskOrderMainHorizontalView";
                    await ViewModelService.GotoAsync(page, new Dictionary<string, object>
                        {
                            {"KioskContext",KioskContext},
                            {"KioskLaunchContext",KioskLaunchContext }
                        }, true);
                }
            });
    }

    [RelayCommand]
    private void OpenLanguageMenu()
    {
        IsLanguageMenuVisible = !IsLanguageMenuVisible;
    }

    public EAppLanguage CurrentLanguage
    {
        get => BusinessContext.Current.CurrentLanguage;
        // SetProperty runs the callback only when the value differs from the stored language. The
        // four Is*Selected flags are computed from it, so each needs its own change notification.
        set => SetProperty(BusinessContext.Current.CurrentLanguage, value, v =>
        {
            BusinessContext.Current.CurrentLanguage = v;
            OnPropertyChanged(nameof(IsFrenchSelected));
            OnPropertyChanged(nameof(IsEnglishSelected));
            OnPropertyChanged(nameof(IsSpanishSelected));
            OnPropertyChanged(nameof(IsDeutschSelected));
        });
    }

    public bool IsFrenchSelected => CurrentLanguage == EAppLanguage.French;
    public bool IsEnglishSelected => CurrentLanguage == EAppLanguage.English;
    public bool IsSpanishSelected => CurrentLanguage == EAppLanguage.Spanish;
    public bool IsDeutschSelected => CurrentLanguage == EAppLanguage.Deutsch;

    [RelayCommand]
    private void SelectLanguage(string language)
    {
        // Enum.TryParse is case-sensitive here. "English" succeeds, but "english" returns early,
        // leaving the menu open and the texts unrefreshed.
        if (Enum.TryParse<EAppLanguage>(language, out var lang))
            CurrentLanguage = lang;
        else
            return;

        IsLanguageMenuVisible = false;
        NotifyUITextConfigsLanguageChanged();
    }

    /// <summary>
    /// Asks each of the five order-mode elements to re-raise its text change, so bound labels show
    /// the new language. Any element that is absent is skipped.
    /// </summary>
    private void NotifyUITextConfigsLanguageChanged()
    {
        // A missing appearance config or order mode section leaves nothing to refresh.
        if (KioskAppearanceConfig?.OrderModeSelection == null)
            return;

        KioskAppearanceConfig.OrderModeSelection.EatInButton?.NotifyTextChanged();
        KioskAppearanceConfig.OrderModeSelection.TakeAwayButton?.NotifyTextChanged();
        KioskAppearanceConfig.OrderModeSelection.Title?.NotifyTextChanged();
        KioskAppearanceConfig.OrderModeSelection.Message?.NotifyTextChanged();
        KioskAppearanceConfig.OrderModeSelection.BackButton?.NotifyTextChanged();
    }
}
