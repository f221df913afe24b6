/*
 * Hosts a cash counter page that places a calculator pane and an on-demand cash pane beside the
 * item list in landscape or below it otherwise. The constructor and OnAppearing hook view-model
 * and display changes, and OnDisappearing unhooks both. A selection change scrolls the matching
 * item into view, and switching to cash input builds the cash pane once.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views.CashCounter;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class CashCounterWithoutScanView : ContentPage
{
    View? _CashPane;
    public CashCounterWithoutScanView(CashCounterWithoutScanViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Loaded();

        viewModel.PropertyChanged += OnViewModelPropertyChanged;
        DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
        UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Removing before adding keeps a single handler, since the constructor already subscribed
        // and a plain += on first appearance would run each handler twice.
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
        DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
        UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        ViewModel.CashCounterInput = ECashCounterInput.Calculator;
        ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
    }

    void OnViewModelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if ((e.PropertyName == nameof(CashCounterWithoutScanViewModel.SelectedCashItem)))
        {
            // The scroll is not awaited, so the property-change notification returns at once.
            FireAndForget.Forget(ScrollToSelectedItem(), nameof(OnViewModelPropertyChanged));
        }

        if ((e.PropertyName == nameof(CashCounterWithoutScanViewModel.CashCounterInput)))
        {
            if (ViewModel.IsCashInput)
                EnsureCashPane();
        }
    }

    async Task ScrollToSelectedItem()
    {
        var selected = ViewModel.SelectedCashItem;
        if (selected == null) return;

        // The item view is matched by reference equality of its BindingContext with the selected
        // item, and no match leaves the scroll position unchanged.
        var child = CashItemsLayout.Children.OfType<VisualElement>()
            .FirstOrDefault(child => child.BindingContext == selected);
        if (child == null) return;

        try
        {
            await CashScrollView.ScrollToAsync(child, ScrollToPosition.MakeVisible, animated: true);
        }
        catch
        {
        }
    }

    CashCounterWithoutScanViewModel ViewModel => (CashCounterWithoutScanViewModel)BindingContext;

    void OnDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {
        UpdateLayoutDirection(e.DisplayInfo);
    }

    void EnsureCashPane()
    {
        if (_CashPane != null)
            return;
        // The pane is built only on the first cash input and reused after that, with visibility
        // following IsCashInput through the binding.
        _CashPane = CashPad.Create(ViewModel.QuantityCharSelectedCommand, ViewModel.ValueSelectedCommand);
        _CashPane.SetBinding(IsVisibleProperty, nameof(ViewModel.IsCashInput));
        MainGrid.Add(_CashPane);
        // Layout is reapplied so the new pane gets the current orientation's row and column.
        UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
    }

    void UpdateLayoutDirection(DisplayInfo displayInfo)
    {
        // Portrait or Unknown orientation stacks the panes in row 2, column 0, with the side
        // column at zero width.
        var isLandscape = displayInfo.Orientation == DisplayOrientation.Landscape;
        PaneRow.Height = isLandscape ? 0 : GridLength.Auto;
        PaneColumn.Width = isLandscape ? GridLength.Star : 0;
        foreach (var view in new[] { CalculatorPane, _CashPane })
        {
            if (view == null) continue;
            Grid.SetRow(view, isLandscape ? 1 : 2);
            Grid.SetColumn(view, isLandscape ? 1 : 0);
        }
    }
}
