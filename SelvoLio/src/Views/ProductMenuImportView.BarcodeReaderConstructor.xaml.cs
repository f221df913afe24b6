/*
 * Builds, in code, the row template and footer for a page that shows menu import lines from
 * ProductMenuImportViewModel. The constructor makes that view model the page's BindingContext, so
 * footer bindings resolve against it directly. Inside a row, the BindingContext is the line item,
 * so row buttons reach view-model commands through a relative source and pass the line itself as
 * the command parameter.
 */
using System.Linq;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using BarcodeScanning;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class ProductMenuImportView : ContentPage
{
    private readonly ProductMenuImportViewModel _viewModel;
    private readonly IBarcodeReader _barcodeReader;

    public ProductMenuImportView(ProductMenuImportViewModel viewModel, IBarcodeReader barcodeReader)
    {
        InitializeComponent();
        _viewModel = viewModel;
        _barcodeReader = barcodeReader;
        BindingContext = viewModel;
        // The discard starts the agent load without awaiting it, so the page finishes constructing
        // before the load completes.
        _ = AuthentificationHelper.Instance.LoadCurrentAgentAsync();
    }

    /// <summary>
    /// A new source is made on each access; it walks up the visual tree to the nearest ancestor
    /// whose BindingContext is a ProductMenuImportViewModel, which lets a row's buttons bind to
    /// page-level commands.
    /// </summary>
    private static RelativeBindingSource ViewModelSource =>
        new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductMenuImportViewModel));

    private static Button CreateLineCommandButton(string commandPath)
    {
        var button = new Button();
        button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: ViewModelSource));
        // The "." path binds the whole row item, so the command receives the MenuImportLine the
        // button belongs to.
        button.SetBinding(Button.CommandParameterProperty, new Binding("."));
        return button;
    }

    private DataTemplate CreateLineTemplate()
    {
        return new DataTemplate(() =>
        {
            var nameButton = CreateLineCommandButton(nameof(ProductMenuImportViewModel.EditNameCommand));

            var priceButton = new Button();
            // Shown only when the line has a price, and with the price text as its label.
            priceButton.SetBinding(IsVisibleProperty, nameof(MenuImportLine.HasPrice));
            priceButton.SetBinding(Button.CommandProperty, new Binding(nameof(ProductMenuImportViewModel.EditPriceCommand), source: ViewModelSource));
            priceButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            priceButton.SetBinding(Button.TextProperty, nameof(MenuImportLine.PriceText));

            var descriptionButton = CreateLineCommandButton(nameof(ProductMenuImportViewModel.EditDescriptionCommand));

            var statusButton = new Button();
            // Shown only for lines marked as existing; its command receives the line to toggle.
            statusButton.SetBinding(IsVisibleProperty, nameof(MenuImportLine.IsExisting));
            statusButton.SetBinding(Button.TextProperty, nameof(MenuImportLine.StatusText));
            statusButton.SetBinding(Button.CommandProperty, new Binding(nameof(ProductMenuImportViewModel.ToggleUpdateCommand), source: ViewModelSource));
            statusButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            return new HorizontalStackLayout
            {
                Children = { nameButton, priceButton, descriptionButton, statusButton }
            };
        });
    }

    private View CreateFooter()
    {
        var validateButton = new Button();
        // These paths carry no explicit source, so they resolve against the page's BindingContext,
        // the view model.
        validateButton.SetBinding(Button.CommandProperty, nameof(ProductMenuImportViewModel.ValidateCommand));
        validateButton.SetBinding(IsEnabledProperty, nameof(ProductMenuImportViewModel.HasLines));

        var busyIndicator = new ActivityIndicator();
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ProductMenuImportViewModel.IsBusy));
        // Visibility follows IsBusy one way, so the indicator is hidden whenever the view model is
        // not busy.
        busyIndicator.SetBinding(IsVisibleProperty, new Binding(nameof(ProductMenuImportViewModel.IsBusy), BindingMode.OneWay));

        var busyLabel = new Label();
        busyLabel.SetBinding(Label.TextProperty, nameof(ProductMenuImportViewModel.BusyMessage));

        var quitButton = new Button();
        quitButton.SetBinding(Button.CommandProperty, nameof(ProductMenuImportViewModel.QuitCommand));

        return new VerticalStackLayout
        {
            Children = { validateButton, busyIndicator, busyLabel, quitButton }
        };
    }
}
