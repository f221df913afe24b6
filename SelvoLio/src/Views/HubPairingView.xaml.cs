/*
 * Shows a pairing page bound to the injected view model, hands the first barcode the scanner
 * detects to that view model on the main thread, and clears the view model's scanning flag
 * whenever the page disappears.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Views;
using Plugin.Maui.Biometric;
using BarcodeScanning;
using System.Linq;

namespace SelvoLio.Views;

public partial class HubPairingView : ContentPage
{
    private readonly HubPairingViewModel _ViewModel;

    public HubPairingView(HubPairingViewModel viewModel)
    {
        InitializeComponent();
        
        BindingContext = _ViewModel = viewModel;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        _ViewModel.IsScanning = false;
    }

    private async void OnDetectionFinished(object sender, OnDetectionFinishedEventArg e)
    {
        // Detections with null or empty results are ignored, so the view model is only called with
        // a real code.
        if (e.BarcodeResults != null && e.BarcodeResults.Count > 0)
        {
            // When several barcodes arrive together, only the first one's display value is passed
            // on.
            await MainThread.InvokeOnMainThreadAsync(() => 
                _ViewModel.OnCodeScannedAsync(e.BarcodeResults.First().DisplayValue));
        }
    }
}
