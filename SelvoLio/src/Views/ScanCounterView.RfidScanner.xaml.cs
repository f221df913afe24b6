/*
 * Routes reads from the shared scanner service into this page. The constructor takes the current
 * service, subscribes to its scan event, sets its timeout and initialises it. Each time the page
 * appears, the handler is re-attached and the service enabled; when the page disappears, the
 * handler is detached. Incoming scans are moved onto the UI thread and then passed to the view
 * model.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views.Dialogs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Brimera.Objects;


namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{
    private IBarcodeScannerService? _rfidService;
    private readonly IDialogueService _dialogueService = ApplicationObject.GetService<IDialogueService>();

    public ScanCounterView()
    {
        InitializeComponent();

        _rfidService = RfidScannerServiceProvider.CurrentService;

        if (_rfidService != null)
        {
            _rfidService.BarcodeScanned += OnRfidBarcodeScanned;
            _rfidService.TimeoutDisable = 2;
            _rfidService.Init();
        }

        // S'abonner à l'événement Appearing
        Appearing += ScanCounterView_Appearing;
        Disappearing += ScanCounterView_Disappearing;
    }

    private void ScanCounterView_Appearing(object sender, EventArgs e)
    {
        if (_rfidService != null)
        {
            // Removing first keeps exactly one subscription, because the constructor already
            // attached the handler and Appearing can fire many times.
            _rfidService.BarcodeScanned -= OnRfidBarcodeScanned;
            _rfidService.BarcodeScanned += OnRfidBarcodeScanned;
        }
        _rfidService?.Enable();
    }

    private void ScanCounterView_Disappearing(object sender, EventArgs e)
    {
        if (_rfidService != null)
        {
            _rfidService.BarcodeScanned -= OnRfidBarcodeScanned;
        }
    }

    // C'est cette méthode qui sera appelée par le service RFID.
    // Elle ne fait le lien qu'avec les événements de l'UI.
    private void OnRfidBarcodeScanned(object? sender, string barcode)
    {
        // The service may raise the event off the UI thread, but the collection view must be
        // updated on it.
        if (Dispatcher.IsDispatchRequired)
        {
            Dispatcher.Dispatch(() => ReceiveScan(barcode));
        }
        else
        {
            ReceiveScan(barcode);
        }
    }

    public async void ReceiveScan(string scanNumber)
    {

        // Scans are dropped when the binding context is not this view model or its name is
        // visible.
        if (BindingContext is ScanCounterViewModel viewModel && viewModel.IsViewModelNameVisible == false)
        {
            await viewModel.AddScanItemAsync(scanNumber, ScanCollectionView);

        }

    }

}
