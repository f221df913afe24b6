/*
 * Builds the printer settings page's controls in code with the toolkit's fluent markup, binding
 * each control by property name to members of PrintersSettingsViewModel through the page's binding
 * context. The three tab buttons call one shared tab command and differ only by the string they
 * pass as its parameter. The same view model flags that tint the tab buttons also show or hide the
 * IP and USB panels, so exactly what the view model marks as selected is displayed.
 */
namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Markup;
using RenriLia.Kiosk.Services;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;
using Microsoft.Maui.Controls.Shapes;
using Plugin.Maui.Biometric;


public partial class PrintersSettingsView : ContentPage
{
    /// <summary>
    /// Static, so one converter instance is shared by every tab button on every page instance; a
    /// true flag gives LightGray, false gives Transparent.
    /// </summary>
    static readonly BoolToObjectConverter selectedTabConverter = new()
    {
        TrueObject = Colors.LightGray,
        FalseObject = Colors.Transparent
    };

    ToolbarItem BuildValidToolbarItem() => new ToolbarItem { Text = "OK" }
        .Bind(MenuItem.CommandProperty, nameof(PrintersSettingsViewModel.ValidCommand));

    /// <summary>
    /// The name label appears only while IsViewModelNameVisible is true, but the "?" button stays
    /// visible regardless.
    /// </summary>
    View BuildViewModelNameHeader() => new VerticalStackLayout
    {
        Children =
        {
            new Label()
                .Bind(IsVisibleProperty, nameof(PrintersSettingsViewModel.IsViewModelNameVisible))
                .Bind(Label.TextProperty, nameof(PrintersSettingsViewModel.ViewModelName)),

            new Button { Text = "?" }
                .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.DisplayViewModelNameCommand))
        }
    };

    View BuildEscPosPrinterNameButton() => new Button { Text = "ESC/POS" }
        .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.SelectEscPosPrinterNameCommand));

    /// <summary>
    /// The parameters "Ip", "Usb" and "Bluetooth" are plain strings, so they must match what
    /// SelectTabCommand expects. The Bluetooth tab is hidden when IsBluetoothAvailable is false.
    /// </summary>
    View BuildTabs() => new HorizontalStackLayout
    {
        Children =
        {
            new Button { Text = "IP", CommandParameter = "Ip" }
                .Bind(BackgroundColorProperty, nameof(PrintersSettingsViewModel.IsIpSettingsTabSelected), converter: selectedTabConverter)
                .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.SelectTabCommand)),

            new Button { Text = "USB", CommandParameter = "Usb" }
                .Bind(BackgroundColorProperty, nameof(PrintersSettingsViewModel.IsUsbSettingsTabSelected), converter: selectedTabConverter)
                .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.SelectTabCommand)),

            new Button { Text = "Bluetooth", CommandParameter = "Bluetooth" }
                .Bind(BackgroundColorProperty, nameof(PrintersSettingsViewModel.IsBluetoothSettingsTabSelected), converter: selectedTabConverter)
                .Bind(IsVisibleProperty, nameof(PrintersSettingsViewModel.IsBluetoothAvailable))
                .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.SelectTabCommand))
        }
    };

    /// <summary>
    /// The entries bind two-way, so typed text writes back to MainPrinterIp and MainPrinterPort.
    /// The numeric keyboard only changes the on-screen keys and does not restrict the text.
    /// </summary>
    View BuildIpSettings() => new VerticalStackLayout
    {
        Children =
        {
            new Button { Text = "IP" }
                .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.SelectMainPrinterIPCommand)),

            new Entry()
                .Bind(Entry.TextProperty, nameof(PrintersSettingsViewModel.MainPrinterIp), BindingMode.TwoWay),

            new Button { Text = "Port" }
                .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.SelectMainPrinterIPPortCommand)),

            new Entry { Keyboard = Keyboard.Numeric }
                .Bind(Entry.TextProperty, nameof(PrintersSettingsViewModel.MainPrinterPort), BindingMode.TwoWay),

            new Button { Text = "Test" }
                .Bind(Button.CommandProperty, nameof(PrintersSettingsViewModel.TestMainPrinterCommand))
        }
    }
    .Bind(IsVisibleProperty, nameof(PrintersSettingsViewModel.IsIpSettingsTabSelected));

    /// <summary>
    /// The USB panel has no children here; only its visibility is bound.
    /// </summary>
    VerticalStackLayout BuildUsbSettings() => new VerticalStackLayout()
        .Bind(IsVisibleProperty, nameof(PrintersSettingsViewModel.IsUsbSettingsTabSelected));
}
