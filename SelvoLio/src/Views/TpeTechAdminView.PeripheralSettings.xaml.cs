/*
 * Builds the peripheral-selection part of the page in code rather than XAML, as a vertical stack
 * of a header followed by one tappable row per peripheral mode and a COM settings block. Each row
 * pairs a check image, whose source comes from a view-model boolean passed through
 * selectionConverter, with a label, and a tap recognizer bound to a view-model command. No
 * BindingContext is set here, so every binding resolves against the context the returned view
 * inherits, which must be a TpeTechAdminViewModel.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Page dedicated to administering the Carre card reader configuration (TCP/IP, COM, Belorder, Nepting).
/// </summary>
public partial class TpeTechAdminView : ContentPage
{

    /// <summary>
    /// Builds the header and the peripheral selection area bound to the <see cref="TpeTechAdminViewModel"/>.
    /// </summary>
    internal View CreatePeripheralSettingsContent(IValueConverter selectionConverter, IValueConverter kioskConverter)
    {
        // Header: back button and view-model name
        var backButton = new Button { Text = "<" };
        // Bound by property name, so the command is only found once the view inherits a
        // BindingContext exposing GoBackwardCommand; a mismatched name fails silently rather than
        // throwing.
        backButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.GoBackwardCommand));

        var viewModelNameLabel = new Label();
        // Visibility uses a string-path Binding while the text below uses a typed lambda binding;
        // both read from the same inherited context.
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(TpeTechAdminViewModel.IsViewModelNameVisible)));
        viewModelNameLabel.SetBinding(Label.TextProperty, static (TpeTechAdminViewModel vm) => vm.ViewModelName);

        var header = new HorizontalStackLayout { backButton, viewModelNameLabel };
        // The recognizer sits on the whole header stack, so tapping the label area runs
        // DisplayViewModelNameCommand, while the back button keeps its own command.
        var headerTap = new TapGestureRecognizer();
        headerTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TpeTechAdminViewModel.DisplayViewModelNameCommand));
        header.GestureRecognizers.Add(headerTap);

        // TCP/IP peripheral
        var tcpIpCheck = new Image();
        // The same selectionConverter is shared by all five check images, so every row shows the
        // same selected and unselected pictures for true and false.
        tcpIpCheck.SetBinding(Image.SourceProperty, static (TpeTechAdminViewModel vm) => vm.IsTcpIpPeripheric, converter: selectionConverter);
        var tcpIpLabel = new Label { Text = "TCP/IP" };
        // Only the label is hidden while IsCarreTab is false; the check image and the row's tap
        // recognizer stay active.
        tcpIpLabel.SetBinding(VisualElement.IsVisibleProperty, static (TpeTechAdminViewModel vm) => vm.IsCarreTab);
        var tcpIpRow = new HorizontalStackLayout { tcpIpCheck, tcpIpLabel };
        var tcpIpTap = new TapGestureRecognizer();
        tcpIpTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TpeTechAdminViewModel.TcpIpPeriphericCommand));
        // Attaching the tap to the row rather than the image makes the label area select the
        // peripheral too.
        tcpIpRow.GestureRecognizers.Add(tcpIpTap);

        // COM peripheral
        var comCheck = new Image();
        comCheck.SetBinding(Image.SourceProperty, static (TpeTechAdminViewModel vm) => vm.IsComPeripheric, converter: selectionConverter);
        // This label has no visibility binding, so it is shown whatever the view-model state.
        var comRow = new HorizontalStackLayout { comCheck, new Label { Text = "COM" } };
        var comTap = new TapGestureRecognizer();
        comTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TpeTechAdminViewModel.ComPeriphericCommand));
        comRow.GestureRecognizers.Add(comTap);

        // Belorder peripheral
        var belorderCheck = new Image();
        belorderCheck.SetBinding(Image.SourceProperty, static (TpeTechAdminViewModel vm) => vm.IsBelorderPeripheric, converter: selectionConverter);
        var belorderRow = new HorizontalStackLayout { belorderCheck, new Label { Text = "Belorder" } };
        var belorderTap = new TapGestureRecognizer();
        belorderTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TpeTechAdminViewModel.BelorderPeriphericCommand));
        belorderRow.GestureRecognizers.Add(belorderTap);

        // Nepting peripheral
        var neptingCheck = new Image();
        neptingCheck.SetBinding(Image.SourceProperty, static (TpeTechAdminViewModel vm) => vm.IsNeptingPeripheric, converter: selectionConverter);
        var neptingRow = new HorizontalStackLayout { neptingCheck, new Label { Text = "Nepting" } };
        var neptingTap = new TapGestureRecognizer();
        neptingTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TpeTechAdminViewModel.NeptingPeriphericCommand));
        neptingRow.GestureRecognizers.Add(neptingTap);

        // Nepting app-to-app
        var neptingAppToAppCheck = new Image();
        neptingAppToAppCheck.SetBinding(Image.SourceProperty, static (TpeTechAdminViewModel vm) => vm.IsNeptingAppToApp, converter: selectionConverter);
        var neptingAppToAppLabel = new Label { Text = "Nepting App to App" };
        // Visibility goes through kioskConverter instead of using IsCarreKiosk directly, so that
        // converter decides which kiosk values show the label.
        neptingAppToAppLabel.SetBinding(VisualElement.IsVisibleProperty, static (TpeTechAdminViewModel vm) => vm.IsCarreKiosk, converter: kioskConverter);
        var neptingAppToAppRow = new HorizontalStackLayout { neptingAppToAppCheck, neptingAppToAppLabel };
        var neptingAppToAppTap = new TapGestureRecognizer();
        neptingAppToAppTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(TpeTechAdminViewModel.NeptingAppToAppCommand));
        neptingAppToAppRow.GestureRecognizers.Add(neptingAppToAppTap);

        // COM settings
        var portNameButton = new Button { Text = "Port" };
        portNameButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.SelectPortNameCommand));
        var baudrateButton = new Button { Text = "Baudrate" };
        baudrateButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.SelectBaudrateCommand));
        var comSettings = new VerticalStackLayout { portNameButton, baudrateButton };
        // Driven by the same IsComPeripheric flag as the COM check image, so the Port and Baudrate
        // buttons appear exactly when COM is selected.
        comSettings.SetBinding(VisualElement.IsVisibleProperty, static (TpeTechAdminViewModel vm) => vm.IsComPeripheric);

        // Children are stacked top to bottom in the listed order.
        return new VerticalStackLayout
        {
            header,
            tcpIpRow,
            comRow,
            belorderRow,
            neptingRow,
            neptingAppToAppRow,
            comSettings,
        };
    }
}
