/*
 * Builds a device information page entirely in code and binds every control to the view model it
 * receives. Commands, busy flags, text values and visibility all come from view model properties,
 * named through nameof. The layout is a scrolling vertical stack: a header row, a grid of
 * captioned values, an update area, and connection panels. AddInfoRow fills the grid one row per
 * call, so its callers must supply row indices in order.
 */
using RenriLia.Plus.ApiClient;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace SelvoLio.Views;

public partial class DeviceInfoView : ContentPage
{
    public DeviceInfoView(DeviceInfoViewModel viewModel)
    {
        // The shell route builds the page through the services, which hand it its view model; the
        // device info itself arrives later as the view model's Info query parameter.
        BindingContext = viewModel;
        // Bindings built here have no explicit source, so they resolve against the BindingContext
        // that each control inherits once it joins the page's tree.
        BuildLayout();
    }

    private void BuildLayout()
    {
        var backButton = new Button { Text = "Back" };
        backButton.SetBinding(Button.CommandProperty, new Binding(nameof(DeviceInfoViewModel.GoBackwardCommand)));

        var refreshButton = new Button { Text = "Refresh" };
        refreshButton.SetBinding(Button.CommandProperty, new Binding(nameof(DeviceInfoViewModel.RefreshCommand)));

        var busyIndicator = new ActivityIndicator();
        // IsBusy drives both IsRunning and IsVisible, so the indicator takes up no space in the
        // header while idle.
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(DeviceInfoViewModel.IsBusy), BindingMode.OneWay));
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(DeviceInfoViewModel.IsBusy), BindingMode.OneWay));

        var header = new HorizontalStackLayout { Spacing = 10, Children = { backButton, refreshButton, busyIndicator } };

        // Captions size to their widest text through the Auto column, and values take the
        // remaining width through the Star column.
        var infoGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) },
            ColumnSpacing = 10,
            RowSpacing = 6
        };
        // Each call appends one Auto row, so these six calls create rows 0 to 5 and the indices
        // passed must follow that same sequence.
        AddInfoRow(infoGrid, 0, "Establishment", nameof(DeviceInfoViewModel.EstablishmentName));
        AddInfoRow(infoGrid, 1, "Terminal", nameof(DeviceInfoViewModel.TerminalName));
        AddInfoRow(infoGrid, 2, "Application", nameof(DeviceInfoViewModel.Application));
        AddInfoRow(infoGrid, 3, "Build", nameof(DeviceInfoViewModel.BuildConfiguration));
        AddInfoRow(infoGrid, 4, "System", nameof(DeviceInfoViewModel.SystemVersion));
        AddInfoRow(infoGrid, 5, "Licence", nameof(DeviceInfoViewModel.LicenceInfo));

        var updateIndicator = new ActivityIndicator();
        // Unlike the header indicator, only IsRunning is bound here, so this indicator keeps its
        // place in the stack when idle.
        updateIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(DeviceInfoViewModel.IsCheckingUpdate)));

        var installUpdateButton = new Button { Text = "Install update" };
        installUpdateButton.SetBinding(Button.CommandProperty, new Binding(nameof(DeviceInfoViewModel.InstallUpdateCommand)));

        var pendingUpdateLabel = new Label();
        // With a PendingUpdateVersion value v, the label reads "Version v available".
        pendingUpdateLabel.SetBinding(Label.TextProperty, new Binding(nameof(DeviceInfoViewModel.PendingUpdateVersion), stringFormat: "Version {0} available"));

        var pendingUpdatePanel = new VerticalStackLayout { Spacing = 6, Children = { pendingUpdateLabel, installUpdateButton } };
        pendingUpdatePanel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(DeviceInfoViewModel.HasPendingUpdate)));

        var upToDateLabel = new Label { Text = "The application is up to date" };
        // HasPendingUpdate and IsUpToDate are separate properties, so whether these two parts show
        // or hide together depends on the view model.
        upToDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(DeviceInfoViewModel.IsUpToDate)));

        var serverIpLabel = new Label();
        serverIpLabel.SetBinding(Label.TextProperty, new Binding(nameof(DeviceInfoViewModel.RenriLiaIp), stringFormat: "Connected to {0}"));

        var connectedPanel = new VerticalStackLayout { Children = { serverIpLabel } };
        connectedPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(DeviceInfoViewModel.IsConnected)));

        var loginButton = new Button { Text = "Login" };
        loginButton.SetBinding(Button.CommandProperty, new Binding(nameof(DeviceInfoViewModel.LoginCommand)));

        var pairButton = new Button { Text = "Pair by QR code" };
        pairButton.SetBinding(Button.CommandProperty, new Binding(nameof(DeviceInfoViewModel.PairCommand)));
        // The pair button sits inside the disconnected panel, so it shows only when IsConnected is
        // false and IsPairByQrVisible is true.
        pairButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(DeviceInfoViewModel.IsPairByQrVisible)));

        var disconnectedPanel = new VerticalStackLayout { Spacing = 6, Children = { loginButton, pairButton } };
        // Both panels bind to IsConnected, and this one goes through InvertedBoolConverter, so
        // exactly one of them is visible for any boolean value.
        disconnectedPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(DeviceInfoViewModel.IsConnected), converter: new InvertedBoolConverter()));

        // Children appear top to bottom in the order listed, and the ScrollView lets the whole
        // stack scroll when it is taller than the screen.
        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = new Thickness(20),
                Spacing = 12,
                Children =
                {
                    header,
                    infoGrid,
                    updateIndicator,
                    pendingUpdatePanel,
                    upToDateLabel,
                    connectedPanel,
                    disconnectedPanel
                }
            }
        };
    }

    /// <summary>
    /// Appends an Auto row, then places a bold caption in column 0 and a label bound to path in
    /// column 1 of the given row.
    /// </summary>
    private static void AddInfoRow(Grid grid, int row, string caption, string path)
    {
        grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

        var captionLabel = new Label { Text = caption, FontAttributes = FontAttributes.Bold };
        var valueLabel = new Label();
        valueLabel.SetBinding(Label.TextProperty, new Binding(path));

        grid.Add(captionLabel, 0, row);
        grid.Add(valueLabel, 1, row);
    }
}
