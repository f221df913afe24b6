/*
 * Drives a pairing page whose state comes from HubPairingService. The Scan command only toggles
 * IsScanning, after camera permission is granted. A scanner then delivers codes to
 * OnCodeScannedAsync, which passes each one to PairAsync. Refresh rebuilds IsPaired and Status
 * from the service after construction, pairing and unpairing. Unpair goes through MainViewModel's
 * disconnect, and Valid stops scanning before navigating back.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core;
using Brimera.CarreWebComponents.Agent.Services;
using SelvoLio.TechnicalServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.ViewModels;

public partial class HubPairingViewModel : BaseBusinessPageViewModel, IQrScanSource
{
    private readonly HubPairingService _HubPairingService;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ScanButtonText))]
    private bool _IsScanning;
    [ObservableProperty] private bool _IsPaired;
    [ObservableProperty] private string _Error;
    /// <summary>
    /// Used as a 0/1 flag through Interlocked so that only one scanned code is handled at a time.
    /// </summary>
    private int _IsExchanging;

    System.Windows.Input.ICommand IQrScanSource.ScanCommand => ScanCommand;
    public bool UseNativeScanOverlay { get; set; }
    /// <summary>
    /// The NotifyPropertyChangedFor attribute on IsScanning raises a change for this text whenever
    /// the scan state flips.
    /// </summary>
    public string ScanButtonText => IsScanning ? "Arrêter le scan" : "Scanner le QR de CarréPOS Plus";
    [ObservableProperty] private string _Status = string.Empty;

    public HubPairingViewModel(ViewModelService viewModelService, HubPairingService hubPairingService)
        : base(viewModelService)
    {
        _HubPairingService = hubPairingService;
        Refresh();
    }

    private void Refresh()
    {
        IsPaired = _HubPairingService.IsPaired;

        // Shows StoreName when it is non-empty; a null or empty name falls back to PosId.
        Status = IsPaired
            ? "Appairé à " + (_HubPairingService.StoreName is { Length: > 0 } ? _HubPairingService.StoreName : _HubPairingService.PosId)
            : "Non appairé : le mode Hub ne peut pas joindre la caisse.";
    }

    [RelayCommand]
    private async Task Scan()
    {
        Error = null;

        // Second tap while scanning = stop scanning
        if (IsScanning)
        {
            IsScanning = false;
            return;
        }

        // Permission is checked on every scan start. A denial leaves IsScanning false.
        var permission = await Permissions.RequestAsync<Permissions.Camera>().ConfigureAwait(true);
        if (permission != PermissionStatus.Granted)
        {
            Error = "Accès à la caméra refusé.";
            return;
        }

        IsScanning = true;
    }

    public async Task OnCodeScannedAsync(string code)
    {
        // Exchange returns the previous value. A 1 means a pairing is already running, so further
        // codes arriving meanwhile are dropped.
        if (Interlocked.Exchange(ref _IsExchanging, 1) == 1)
        {
            return;
        }

        try
        {
            IsScanning = false;
            IsBusy = true;
            var result = await _HubPairingService.PairAsync(code, SystemConfig.IsDevMode).ConfigureAwait(true);
            Error = result.IsSuccess ? null : result.ErrorMessage;
            Refresh();
        }
        finally
        {
            IsBusy = false;
            // Reset in finally so that a throwing PairAsync does not block later scans.
            Interlocked.Exchange(ref _IsExchanging, 0);
        }
    }

    [RelayCommand]
    private async Task Unpair()
    {
        await ViewModelService.ServiceProvider.GetRequiredService<MainViewModel>().DisconnectFromServerAsync().ConfigureAwait(true);
        Error = null;
        Refresh();
    }

    [RelayCommand]
    private async Task Valid()
    {
        IsScanning = false;
        await ViewModelService.GoBackwardAsync().ConfigureAwait(true);
    }
}
