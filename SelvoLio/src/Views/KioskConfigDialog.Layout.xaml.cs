/*
 * Builds the kiosk configuration page in code: an expander header, a grid stacking one content
 * host per tab, an options area and a busy overlay, all bound by property name to
 * KioskConfigDialogModel. Each tab host shows only while its selection flag is true, and the
 * overlay, added last and spanning all three rows, covers the rest while IsBusy holds.
 */
using System.Collections.Generic;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskConfigDialog : ContentPage
{
    /// <summary>
    /// These hosts are assigned inside InitializeComponent and stay null until it runs, so the
    /// constructor must call it before anything reads them.
    /// </summary>
    private ContentView AppTabContent;
    private ContentView GeneralAppearanceTabContent;
    private ContentView WelcomeTabContent;
    private ContentView OrderModeSelectionTabContent;
    private ContentView IntroductionPopupTabContent;
    private ContentView OrderTabContent;
    private ContentView ItemUpSellAppearanceTabContent;
    private ContentView CheckoutUpSellAppearanceTabContent;
    private ContentView ToastAppearanceTabContent;
    private ContentView ProductDescriptionTabContent;
    private ContentView ProductModifierTabContent;
    private ContentView ProductAdjectiveTabContent;
    private ContentView ProductSetTabContent;
    private ContentView CartTabContent;
    private ContentView PaymentModeSelectionTabContent;
    private ContentView PaymentTabContent;
    private ContentView OrderCompletedTabContent;
    private ContentView InactivityDialogTabContent;
    private ContentView CancelConfirmationTabContent;

    public KioskConfigDialog() {
        InitializeComponent();
        this.Unloaded += OnPageUnloaded;
    }

    /// <summary>
    /// When the page leaves the visual tree it stops following its view-model, as OnDisappearing does.
    /// </summary>
    private void OnPageUnloaded(object? sender, EventArgs e)
    {
        // The pattern test skips detaching when the binding context is null or of another type.
        if (BindingContext is KioskConfigDialogModel viewModel)
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
    }

    /// <summary>
    /// Every binding uses a path relative to the page's BindingContext, so it resolves against
    /// whatever view-model is set on the page.
    /// </summary>
    private void InitializeComponent() {
        var toggleTabsButton = new Button { Text = "Tabs" };
        toggleTabsButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.ToggleTabsExpandedCommand));

        var tabsExpander = new Expander { Header = toggleTabsButton };
        tabsExpander.SetBinding(Expander.IsExpandedProperty, nameof(KioskConfigDialogModel.IsTabsExpanded), BindingMode.TwoWay);

        var tabsHost = new Grid();
        // One host per tab, named as the code-behind reads them (GetContentViewForTab); each tab's editor is put in it
        // on first selection.
        var tabHosts = new List<(string Path, ContentView Host)> {
            (nameof(KioskConfigDialogModel.IsAppTabSelected), AppTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsGeneralAppearanceTabSelected), GeneralAppearanceTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsWelcomeTabSelected), WelcomeTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsOrderModeSelectionTabSelected), OrderModeSelectionTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsIntroductionPopupTabSelected), IntroductionPopupTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsOrderTabSelected), OrderTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsItemUpSellAppearanceTabSelected), ItemUpSellAppearanceTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsCheckoutUpSellAppearanceTabSelected), CheckoutUpSellAppearanceTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsToastAppearanceTabSelected), ToastAppearanceTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsProductDescriptionTabSelected), ProductDescriptionTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsProductModifierTabSelected), ProductModifierTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsProductAdjectiveTabSelected), ProductAdjectiveTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsProductSetTabSelected), ProductSetTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsCartTabSelected), CartTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsPaymentModeSelectionTabSelected), PaymentModeSelectionTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsPaymentTabSelected), PaymentTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsOrderCompletedTabSelected), OrderCompletedTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsInactivityDialogTabSelected), InactivityDialogTabContent = new ContentView()),
            (nameof(KioskConfigDialogModel.IsCancelConfirmationTabSelected), CancelConfirmationTabContent = new ContentView()),
        };
        foreach (var (tabSelectionPath, tab) in tabHosts) {
            tab.SetBinding(IsVisibleProperty, tabSelectionPath);
            tabsHost.Children.Add(tab);
        }

        var optionsPanel = new VerticalStackLayout();
        optionsPanel.SetBinding(IsVisibleProperty, nameof(KioskConfigDialogModel.OptionsVisible), BindingMode.TwoWay);

        var showOptionsButton = new Button { Text = "Options" };
        showOptionsButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.ShowOptionsCommand));

        var optionCommands = new List<(string Text, string Path)> {
            ("Factory reset", nameof(KioskConfigDialogModel.FactoryResetCommand)),
            ("Export configuration", nameof(KioskConfigDialogModel.ExportConfigCommand)),
            ("Upload configuration", nameof(KioskConfigDialogModel.UploadConfigCommand)),
            ("Scale appearance", nameof(KioskConfigDialogModel.ScaleAppearanceCommand)),
        };
        foreach (var optionCommand in optionCommands) {
            var optionButton = new Button { Text = optionCommand.Text };
            optionButton.SetBinding(Button.CommandProperty, optionCommand.Path);
            optionsPanel.Children.Add(optionButton);
        }

        var optionsArea = new VerticalStackLayout();
        optionsArea.Children.Add(showOptionsButton);
        optionsArea.Children.Add(optionsPanel);

        var busyOverlay = new Grid();
        busyOverlay.SetBinding(IsVisibleProperty, nameof(KioskConfigDialogModel.IsBusy), BindingMode.TwoWay);

        var busyLabel = new Label();
        busyLabel.SetBinding(Label.TextProperty, nameof(KioskConfigDialogModel.BusyMessage), BindingMode.TwoWay);

        var busyIndicator = new ActivityIndicator();
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(KioskConfigDialogModel.IsBusy), BindingMode.TwoWay);
        busyIndicator.SetBinding(IsVisibleProperty, nameof(KioskConfigDialogModel.IsBusy), BindingMode.TwoWay);

        var busyContent = new VerticalStackLayout();
        busyContent.Children.Add(busyIndicator);
        busyContent.Children.Add(busyLabel);
        busyOverlay.Children.Add(busyContent);

        var layout = new Grid {
            RowDefinitions = {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
            }
        };
        layout.Add(tabsExpander, 0, 0);
        layout.Add(tabsHost, 0, 1);
        layout.Add(optionsArea, 0, 2);
        layout.Add(busyOverlay, 0, 0);
        Grid.SetRowSpan(busyOverlay, 3);

        Content = layout;
    }
}
