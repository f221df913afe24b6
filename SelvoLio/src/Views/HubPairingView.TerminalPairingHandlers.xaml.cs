
/*
 * Code-behind for a page that lists devices and pairs with the one the user selects, sharing Host,
 * Port and Pin with the bound HubPairingViewModel. Showing the page or pressing refresh reloads
 * the list, and selecting an item enables the pair button. Sending a PIN loads a transaction and
 * checks health on vm.Host, posts the health result, then sets Pin from the serial in the
 * transaction data. Pairing reads the port from the selected address, activates with the current
 * Pin and replaces Pin with the serial returned on success.
 */
namespace SelvoLio.Views;

public partial class HubPairingView : ContentPage
{
    public HubPairingView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Returns the string value of a top-level "ServiceNo" property, or null for blank or non-JSON
    /// input, a missing or non-string property, or a blank value; {"ServiceNo":"A1"} gives "A1",
    /// {"ServiceNo":5} gives null.
    /// </summary>
    private static string? TryParseHubSerial(string? resString)
    {
        if (string.IsNullOrWhiteSpace(resString))
            return null;
        try
        {
            using var doc = System.Text.Json.JsonDocument.Parse(resString);
            if (doc.RootElement.TryGetProperty("ServiceNo", out var s) && s.ValueKind == System.Text.Json.JsonValueKind.String)
            {
                var v = s.GetString();
                if (!string.IsNullOrWhiteSpace(v)) return v;
            }
        }
        catch
        {
            // résultat non JSON ou structure différente → pas de serial valide
        }
        return null;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The reload is started without awaiting, so the page appears before the list is filled.
        _ = ((HubPairingViewModel)BindingContext).RefreshDevicesAsync();
    }

    private void OnItemSelected(object? sender, SelectionChangedEventArgs e)
    {
        PairButton.IsEnabled = e.CurrentSelection.Count > 0;
    }

    private async void OnRefreshClicked(object? sender, EventArgs e)
    {
        (sender as Button).IsEnabled = false;
        // Pairing stays blocked while the list reloads until OnItemSelected sees a selection
        // change.
        PairButton.IsEnabled = false;
        await ((HubPairingViewModel)BindingContext).RefreshDevicesAsync();
        (sender as Button).IsEnabled = true;
    }

    private async void OnSendPinClicked(object? sender, EventArgs e)
    {
        if (BindingContext is not HubPairingViewModel vm ||
            string.IsNullOrWhiteSpace(vm.Host))
            return;

        var padService = ServicesContainer.Instance.CrossPlatformService.GetPadService(vm.Host.Trim());
        // Only this result's Data is used later, and only if the health check below reports
        // success or data.
        var result = await padService.LoadTransactionAsync("", 3, 0);
        var checkResult = await ((IDeviceService)padService).CheckHealth();
        AppServices.ApiService.Send("/PinPadTest", checkResult); //  api/rx/PinPadTest

        if (checkResult.IsSuccess || checkResult.HasData)
        {
            // With no serial in the data, Pin falls back to "0".
            Device.BeginInvokeOnMainThread(() =>
            {
                string? extractedSerial = TryParseHubSerial(result.Data);

                vm.Pin = extractedSerial ?? "0";
            });
        }
    }

    private async void OnPairClicked(object? sender, EventArgs e)
    {
        if (DevicesView.SelectedItem is not HubPairingViewModel.DeviceItem item)
            return;

        var vm = (HubPairingViewModel)BindingContext;
        // A blank Pin is passed to Activate as null, which the log reports as "sans PIN".
        var pin = string.IsNullOrWhiteSpace(vm.Pin) ? null : vm.Pin?.Trim();
        int portNum = 0;
        // On a bad address the port stays 0 and an alert is shown, and pairing still proceeds.
        Validate(item.IpAddress,out portNum);
        vm.Host = item.IpAddress;
        vm.Port = portNum;


        System.Diagnostics.Debug.WriteLine($"[PPROBE] Appairage demandé pour {item.IpAddress}:{vm.Port} {(pin is null ? "sans PIN" : "avec PIN")}");
        var padService = ServicesContainer.Instance.CrossPlatformService.GetPadService(item.IpAddress);
        var activationResult = await padService.Activate(pin);
        System.Diagnostics.Debug.WriteLine($"[PPROBE] Résultat activation : {activationResult}");
        await DisplayAlertAsync("Appairage", $"Résultat appairage pour l'adresse {item.IpAddress}:{vm.Port} : {activationResult.StatusDetail}", "OK");
        if (activationResult.Status == ServiceStatusType.Success)
        {
            // On success Pin is overwritten with the serial, or with an empty string rather than
            // "0".
            string? extractedSerial = TryParseHubSerial(activationResult.DataResult?.ToString());
            vm.Pin = extractedSerial ?? string.Empty;
        }
    }

    private void Validate(string address,out int port)
    {
        port = 0;

        var parts = address.Split(':');
        if (parts.Length != 2)
        {
            _ = DisplayAlertAsync("Erreur", "Format invalide. Utilisez ip:port (ex: 192.168.1.100:3333)", "OK");
            return;
        }

        if (!int.TryParse(parts[1], out port) || port < 1 || port > 65535)
        {
            // TryParse may have written an out-of-range number, so the port is reset to 0.
            port = 0;
            _ = DisplayAlertAsync("Erreur", "Port invalide. Doit être entre 1 et 65535.", "OK");
            return;
        }
    }
}
