using System.Collections.Generic;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskConfigDialog : ContentPage
{
    public KioskConfigDialog() {
        InitializeComponent();
        this.Unloaded += OnPageUnloaded;
    }

    /// <summary>
    /// Tabs share one cell and show by binding; the busy overlay is added last so it covers all
    /// rows.
    /// </summary>
    private void InitializeComponent() {
        var toggleTabsButton = new Button { Text = "Tabs" };
        toggleTabsButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.ToggleTabsExpandedCommand));

        var tabsExpander = new Expander { Header = toggleTabsButton };
        tabsExpander.SetBinding(Expander.IsExpandedProperty, nameof(KioskConfigDialogModel.IsTabsExpanded), BindingMode.TwoWay);

        var tabsHost = new Grid();
        var tabSelectionPaths = new List<string> {
            nameof(KioskConfigDialogModel.IsAppTabSelected),
            nameof(KioskConfigDialogModel.IsGeneralAppearanceTabSelected),
            nameof(KioskConfigDialogModel.IsWelcomeTabSelected),
            nameof(KioskConfigDialogModel.IsOrderModeSelectionTabSelected),
            nameof(KioskConfigDialogModel.IsIntroductionPopupTabSelected),
            nameof(KioskConfigDialogModel.IsOrderTabSelected),
            nameof(KioskConfigDialogModel.IsItemUpSellAppearanceTabSelected),
            nameof(KioskConfigDialogModel.IsCheckoutUpSellAppearanceTabSelected),
            nameof(KioskConfigDialogModel.IsToastAppearanceTabSelected),
            nameof(KioskConfigDialogModel.IsProductDescriptionTabSelected),
            nameof(KioskConfigDialogModel.IsProductModifierTabSelected),
            nameof(KioskConfigDialogModel.IsProductAdjectiveTabSelected),
            nameof(KioskConfigDialogModel.IsProductSetTabSelected),
            nameof(KioskConfigDialogModel.IsCartTabSelected),
            nameof(KioskConfigDialogModel.IsPaymentModeSelectionTabSelected),
            nameof(KioskConfigDialogModel.IsPaymentTabSelected),
            nameof(KioskConfigDialogModel.IsOrderCompletedTabSelected),
            nameof(KioskConfigDialogModel.IsInactivityDialogTabSelected),
            nameof(KioskConfigDialogModel.IsCancelConfirmationTabSelected),
        };
        foreach (var tabSelectionPath in tabSelectionPaths) {
            var tab = new ContentView();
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
