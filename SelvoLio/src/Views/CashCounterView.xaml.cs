/*
 * Code-behind for a cash counter page bound to a CashCounterViewModel. The page switches among a
 * calculator pane, a cash pad built on first use and a barcode camera, and passes stable barcode
 * reads to the view model. Pane placement follows display orientation: it is recomputed at
 * construction, on each appearing, on every display change and when the cash pad is first built.
 * View-model and static display subscriptions are removed in OnDisappearing and restored in
 * OnAppearing.
 */
using System.ComponentModel;
using SelvoLio.ViewModels;
using SelvoLio.Views.CashCounter;
using BarcodeScanning;

namespace SelvoLio.Views;

public partial class CashCounterView : ContentPage
{
    /// <summary>
    /// Set from the constructor and cleared on the first OnAppearing, so the scanner opens
    /// automatically at most once.
    /// </summary>
    private bool _StartScanner;
    /// <summary>
    /// Stays null until the view model first switches to cash input, then is reused for the page's
    /// lifetime.
    /// </summary>
    private View? _CashPane;
    
    public CashCounterView(CashCounterViewModel viewModel, bool startScanner = false)
    {
        InitializeComponent();

        _StartScanner = startScanner;

        BindingContext = viewModel;
        viewModel.Loaded();
        
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
        UpdateLayoutDirection(Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Leaving the page falls back to calculator input and turns the camera off, so the camera
        // is not left on while the page is hidden.
        ViewModel.CashCounterInput     = ECashCounterInput.Calculator;
        BarcodeView.CameraEnabled      = false;
        // Unsubscribing from the static display event lets the page be released. OnAppearing
        // subscribes again, so a page shown a second time still follows rotation.
        ViewModel.PropertyChanged     -= OnViewModelPropertyChanged;
        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The constructor has already subscribed, so removing each handler before adding it keeps
        // exactly one of each attached.
        ViewModel.PropertyChanged     -= OnViewModelPropertyChanged;
        ViewModel.PropertyChanged     += OnViewModelPropertyChanged;
        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
        Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
        UpdateLayoutDirection(Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo);
        if (_StartScanner)
        {
            _StartScanner = false;
            OnScannerTapped(this, EventArgs.Empty);
        }
    }
    
    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(CashCounterViewModel.SelectedCashItem))
        {
            // The handler is synchronous, so the scroll task is started without being awaited.
            FireAndForget.Forget(ScrollToSelectedItem(), nameof(OnViewModelPropertyChanged));
            return;
        }

        if (e.PropertyName == nameof(CashCounterViewModel.CashCounterInput) 
            && ViewModel.IsCashInput)
        {
            EnsureCashPane();
        }
    }

    private async Task ScrollToSelectedItem()
    {
        var selected = ViewModel.SelectedCashItem;
        if (selected == null) return;

        // Matches the rendered child whose BindingContext is the selected item. If no child
        // matches, nothing scrolls.
        var element = CashItemsLayout.Children
            .OfType<VisualElement>()
            .FirstOrDefault(child => child.BindingContext == selected);

        if (element == null) return;

        try
        {
            // A failure while scrolling is swallowed, so it never reaches the unawaited caller.
            await CashScrollView.ScrollToAsync(element, ScrollToPosition.MakeVisible, animated: true);
        }
        catch { }
    }
    
    private CashCounterViewModel ViewModel => (CashCounterViewModel) BindingContext;

    private async void OnScannerTapped(object sender, EventArgs e)
    {
        await Methods.AskForRequiredPermissionAsync();
        var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
        if (status ==  PermissionStatus.Granted)
        {
            BarcodeView.CameraEnabled = true;
            ViewModel.ShowCamera();
        }
        else
        {
            // Camera permission is requested only when the first check did not return Granted. A
            // second refusal only shows an alert.
            status = await Permissions.RequestAsync<Permissions.Camera>();
            if (status == PermissionStatus.Granted)
            {
                BarcodeView.CameraEnabled = true;
                ViewModel.ShowCamera();
            }
            else
            {
                await DisplayAlertAsync("Permission refusée","Veuillez activer la caméra","OK");
            }
        }
    }

    private int    MatchCount   { get; set; }
    private string BarCodeToMatch { get; set; }
    /// <summary>
    /// Passes a code on only after it repeats in consecutive detection results. The first sighting
    /// sets the count to 0, and each repeat adds one. For example, reads A, A, A, A, A give counts
    /// 0, 1, 2, 3, 4, so A is processed on the fifth read. A different code in between restarts the
    /// count, and an empty result changes nothing.
    /// </summary>
    private void CameraFinish(object sender, OnDetectionFinishedEventArg e)
    {
        if (e.BarcodeResults != null && e.BarcodeResults.Count > 0)
        {
            string code = e.BarcodeResults.First().DisplayValue;
            if (BarCodeToMatch == code)
            {
                MatchCount++;
            }
            else
            {
                MatchCount = 0;
                BarCodeToMatch = code;
            }
            if ( MatchCount >= 4)
            { 
                ViewModel.ProcessBarCode(code);
                MatchCount = 0;
                // Clearing the remembered code means the same barcode must again be seen five
                // times before it is processed a second time.
                BarCodeToMatch = null;
            }
        }
    }
    
    private void OnDisplayInfoChanged(object? sender, Microsoft.Maui.Devices.DisplayInfoChangedEventArgs e)
    {
        UpdateLayoutDirection(e.DisplayInfo);
    }
    
    private void EnsureCashPane()
    {
        if (_CashPane != null) return;

        _CashPane = CashPad.Create(
            ViewModel.QuantityCharSelectedCommand,
            ViewModel.ValueSelectedCommand);

        // Binding visibility to IsCashInput hides the pad when input changes, without removing it
        // from the grid.
        _CashPane.SetBinding(IsVisibleProperty, nameof(CashCounterViewModel.IsCashInput));
        MainGrid.Add(_CashPane);

        // The new pane still has default grid coordinates, so placement must be applied now.
        UpdateLayoutDirection(Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo);
    }

    private void UpdateLayoutDirection(Microsoft.Maui.Devices.DisplayInfo displayInfo)
    {
        bool isLandscape = displayInfo.Orientation ==
                           Microsoft.Maui.Devices.DisplayOrientation.Landscape;

        // Portrait  : 2 panes stacked vertically (row 0, row 1)
        // Landscape : 2 panes side by side  (col 0, col 1)
        PaneRow.Height    = isLandscape ? 0 : GridLength.Auto;
        // In portrait, the extra column collapses and the second row sizes to content. In
        // landscape, the row collapses and the column takes the remaining width.
        PaneColumn.Width  = isLandscape ? GridLength.Star : 0;

        foreach (var view in new View?[] { BarcodeView, CalculatorPane, _CashPane })
        {
            // The cash pad is skipped until it has been created.
            if (view == null) continue;
            Grid.SetRow(view,    isLandscape ? 0 : 1);
            Grid.SetColumn(view, isLandscape ? 1 : 0);
        }
    }

}
