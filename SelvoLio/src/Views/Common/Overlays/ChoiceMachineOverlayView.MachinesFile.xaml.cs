/*
 * Lets the user choose how the kiosk reaches a machine: no machine, a USB check, or a network
 * address and port added to a saved list. Creating the view fills in default address text and
 * queues two rebind passes on the main thread. These passes rewrite loopback host settings for
 * Cp080 and Ezbox to LocalApiEndpoints.PrimaryBindAddress. Each choice stores
 * ServicesKioskChoiceMachineChoice, reruns both rebinds after a short delay and reloads the saved
 * list from machines.json. The no-machine choice and a successful USB check raise
 * CommandExecutedEvent with Close.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.Common.Overlays;

public partial class ChoiceMachineOverlayView : ContentView, IDisposable
{
    #region Events

    /// <summary>
    /// Raised only with OverlayViewCommand.Close, from the no-machine handler and from a successful
    /// USB check.
    /// </summary>
    public event EventHandler<OverlayEventArgs> CommandExecutedEvent;

    #endregion

    #region Fields

    /// <summary>
    /// A relative name, joined to CommonServices.Path in LoadMachines; when the file is absent, the
    /// empty label is shown.
    /// </summary>
    private static readonly string MachinesSettingsFilePath = "machines.json";

    #endregion

    #region Constructors

    public ChoiceMachineOverlayView()
    {
        InitializeComponent();

        // Only the last octet is left for the user to type; the same defaults are restored after
        // each scan.
        txt_ip_address.Text = "192.168.1.";
        txt_port.Text = "8090";

        CommonServices.KioskSettingsService.Current.DebugMachineWs = false;
        // Queued rather than called directly, so both passes run after the constructor returns;
        // each does nothing while CommonServices.HasInitServices is false.
        MainThread.BeginInvokeOnMainThread(RebindCp080Devices);
        MainThread.BeginInvokeOnMainThread(RebindEzboxDevices);
    }

    #endregion

    #region Layout

    /// <summary>
    /// Sets the indicator color from the app theme, Primary in light mode and White in dark mode;
    /// both keys must exist in Resources or the lookup fails.
    /// </summary>
    private Style CreateActivityIndicatorStyle()
    {
        Color primary = (Color)Resources["Primary"];
        Color white = (Color)Resources["White"];

        Style style = new Style(typeof(ActivityIndicator));
        style.Setters.Add(new Setter
        {
            Property = ActivityIndicator.ColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = primary, Dark = white })
        });
        return style;
    }

    /// <summary>
    /// Passes CreateMachineItemView as the factory, so each list item gets its own view.
    /// </summary>
    private DataTemplate CreateMachineItemTemplate()
    {
        return new DataTemplate(CreateMachineItemView);
    }

    #endregion

    #region Handlers

    /// <summary>
    /// Fills the list as soon as the picker loads, before any machine is added.
    /// </summary>
    private void Picker_ip_machine_Loaded(object? sender, EventArgs e)
    {
        LoadMachines();
    }

    /// <summary>
    /// An async void handler, so every failure is caught below and reported in an alert instead of
    /// reaching the caller.
    /// </summary>
    private async void Btn_add_machine_Clicked(object? sender, EventArgs e)
    {
        try
        {
            string ipAddress = txt_ip_address.Text.Trim();
            string port = txt_port.Text.Trim();

            Action stopAction = new Action(() =>
            {
                ind_add_machine.IsRunning = false;
                ind_add_machine.IsVisible = false;
                btn_add_machine.IsVisible = true;
            });

            Action startAction = new Action(() =>
            {
                ind_add_machine.IsRunning = true;
                ind_add_machine.IsVisible = true;
                btn_add_machine.IsVisible = false;
            });

            if (CheckIpAddressAndPortValidity(ipAddress, port))
            {
                MainThread.BeginInvokeOnMainThread(startAction);

                Task<(bool, string)> task = CommonServices.ChoiceMachineService.ScanMachine(CommonServices.KioskSettingsService.Current, ipAddress, port, default);
                await task;

                // Keeps the indicator visible for two more seconds after the scan finishes.
                await Task.Delay(2000);

                MainThread.BeginInvokeOnMainThread(stopAction);

                (bool success, string message) result = task.Result;

                await DisplayAlert(AppStrings.GetString("Base_Title_Information"), result.message, AppStrings.GetString("Base_Command_Ok"));

                txt_ip_address.Text = "192.168.1.";
                txt_port.Text = "8090";

                // Choice 2 is stored whatever the scan's success flag was.
                CommonServices.KioskSettingsService.SetValue("ServicesKioskChoiceMachineChoice", 2);
                CommonServices.KioskSettingsService.Current.DebugMachineWs = false;
                // The continuation runs off the UI thread, so each rebind is marshaled back to the
                // main thread after the 250 ms delay.
                _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindCp080Devices));
                _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindEzboxDevices));
                LoadMachines();
            }
            else
            {
                // startAction never ran on this path, so this only makes sure the button is
                // visible.
                MainThread.BeginInvokeOnMainThread(stopAction);
                await DisplayAlert(AppStrings.GetString("Base_Title_Error"), AppStrings.GetString("Vlf_Alert_Message_InvalidNetConfig"), AppStrings.GetString("Base_Command_Ok"));
            }
        }
        catch (Exception ex)
        {
            // Repeats stopAction inline, because that delegate is declared inside the try block
            // and may not exist when the failure occurs.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ind_add_machine.IsRunning = false;
                ind_add_machine.IsVisible = false;
                btn_add_machine.IsVisible = true;
            });
            Logger.AppLoggerCategory.MainLogger.LogError(ex, "");
            await DisplayAlert(AppStrings.GetString("Base_Title_Information"), AppStrings.GetString("Vlf_Alert_Message_Unknow"), AppStrings.GetString("Base_Command_Ok"));
        }
    }

    /// <summary>
    /// Reacts only when the box becomes checked; unchecking does nothing. It stores choice 1 and
    /// closes the overlay.
    /// </summary>
    private async void Ckb_no_machine_button_CheckedChanged(object? sender, CheckedChangedEventArgs e)
    {
        if (e.Value == false)
            return;
        LoadMachines();
        CommonServices.KioskSettingsService.SetValue("ServicesKioskChoiceMachineChoice", 1);
        CommonServices.KioskSettingsService.Current.DebugMachineWs = false;
        _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindCp080Devices));
        _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindEzboxDevices));
        // Execute runs the lambda at once, so the event fires synchronously; the 250 ms delay only
        // postpones the lambda's own completion.
        Command commandBtnBack = new(async command => { CommandExecutedEvent?.Invoke(this, new OverlayEventArgs { Command = OverlayViewCommand.Close }); await Task.Delay(250); }, null); commandBtnBack.Execute(null);
        await Task.CompletedTask;
    }

    private async void Ckb_usb_machine_button_CheckedChanged(object? sender, CheckedChangedEventArgs e)
    {
        if (e.Value == false)
            return;
        LoadMachines();
        await Task.Delay(250);

        bool isMachine;
        // The result of this communication attempt decides whether choice 2 is stored and whether
        // the overlay closes.
        isMachine = await CommonServices.ChoiceMachineService.TryCommunicationCp080(CommonServices.KioskSettingsService.Current);

        // The IP menu is shown in both outcomes, so the user can fall back to adding a network
        // machine.
        MainThread.BeginInvokeOnMainThread(() => menu_ip_machine.IsVisible = true);
        if (isMachine)
        {
            MainThread.BeginInvokeOnMainThread(() => lbl_info.IsVisible = false);

            CommonServices.KioskSettingsService.SetValue("ServicesKioskChoiceMachineChoice", 2);
            CommonServices.KioskSettingsService.Current.DebugMachineWs = false;
            _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindCp080Devices));
            _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindEzboxDevices));
            await Task.Delay(250);
            Command commandBtnBack = new(async command => { CommandExecutedEvent?.Invoke(this, new OverlayEventArgs { Command = OverlayViewCommand.Close }); await Task.Delay(250); }, null); commandBtnBack.Execute(null);
        }
        else
        {
            // On failure the overlay stays open with the info label, no choice is stored, and both
            // rebinds still run.
            MainThread.BeginInvokeOnMainThread(() => lbl_info.IsVisible = true);

            _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindCp080Devices));
            _ = Task.Delay(250).ContinueWith(t => MainThread.BeginInvokeOnMainThread(RebindEzboxDevices));
        }
    }

    #endregion

    #region Functions

    /// <summary>
    /// Reads the file on the calling thread, but marshals every UI update to the main thread. A
    /// missing file and an empty list both clear ItemsSource and show the empty label.
    /// </summary>
    private void LoadMachines()
    {
        MainThread.BeginInvokeOnMainThread(() => lbl_empty.IsVisible = false);


        string filePath = Path.Combine(CommonServices.Path, MachinesSettingsFilePath);
        if (!File.Exists(filePath))
        {
            MainThread.BeginInvokeOnMainThread(() => lst_machine.ItemsSource = null);
            MainThread.BeginInvokeOnMainThread(() => lbl_empty.IsVisible = true);
            return;
        }

        List<ChoiceMachineObject>? listMachine =
            NoCryptoSettreamer.NoCryptoStreamer.LoadObject<List<ChoiceMachineObject>>(filePath);
        // A null result is treated the same as a missing file.
        if (listMachine == null || listMachine.Count <= 0)
        {
            MainThread.BeginInvokeOnMainThread(() => lst_machine.ItemsSource = null);
            MainThread.BeginInvokeOnMainThread(() => lbl_empty.IsVisible = true);
            return;
        }

        MainThread.BeginInvokeOnMainThread(() => lst_machine.ItemsSource = listMachine);
        MainThread.BeginInvokeOnMainThread(() => lbl_empty.IsVisible = false);
    }

    private bool CheckIpAddressAndPortValidity(string address, string port)
    {
        if (!int.TryParse(port, out int portInt))
            return false;

        string[] columnIp = address.Split('.');
        int tryStringToInt;

        if (columnIp == null || !columnIp.Any() || columnIp.Length != 4)
            return false;

        if (columnIp.All(value => int.TryParse(value, out tryStringToInt) && tryStringToInt >= 0 && tryStringToInt <= 255) && portInt > 0 && portInt <= 65535)
            return true;

        return false;
    }

    private void RebindCp080Devices()
    {
        try
        {
            if (!CommonServices.HasInitServices)
                return;

            Application app = Application.Current!;
            _ = CommonServices.KioskSettingsService.AddSettingsFile(app.GetClientCp080SettingsPath(), false);

            string ip = LocalApiEndpoints.PrimaryBindAddress;

            string[] tcpPairKeys = { "ClientKioskCp080EzboxHostIpAddress", "ServicesKioskCp080HostIp" };
            string[] tcpPortKeys = { "ClientKioskCp080EzboxHostPort", "ServicesKioskCp080HostPort" };
            for (int p = 0; p < tcpPairKeys.Length; p++)
            {
                try
                {
                    // A missing value becomes an empty string, so Trim cannot throw, and an empty
                    // host is left unchanged.
                    string host = (CommonServices.KioskSettingsService.GetValue<string>(tcpPairKeys[p]) ?? "").Trim();
                    if (host == "localhost" || host == "127.0.0.1")
                    {
                        CommonServices.KioskSettingsService.SetValue(tcpPairKeys[p], ip);
                        int port = CommonServices.KioskSettingsService.GetValue<int>(tcpPortKeys[p]);
                        if (port <= 0)
                            port = RenriLia.Plus.Cp080.ProjectConstants.KioskSettingPort.DefaultPort;
                        CommonServices.KioskSettingsService.SetValue(tcpPortKeys[p], port);
                    }
                }
                catch { }
            }

            // Only the Cp080 pass clears this flag; the Ezbox pass leaves it as it is.
            CommonServices.KioskSettingsService.Current.DebugMachineWs = false;
        }
        catch (Exception e)
        {
            CommonServices.LogException(e);
        }
    }

    /// <summary>
    /// Follows the same steps as RebindCp080Devices for the Ezbox keys and settings file, with its
    /// own fallback port.
    /// </summary>
    private void RebindEzboxDevices()
    {
        try
        {
            if (!CommonServices.HasInitServices)
                return;

            Application app = Application.Current!;
            _ = CommonServices.KioskSettingsService.AddSettingsFile(app.GetClientEzboxSettingsPath(), false);

            string ip = LocalApiEndpoints.PrimaryBindAddress;
            string[] tcpPairKeys = { "ClientKioskEzboxHostIpAddress", "ServicesKioskEzboxHostIp" };
            string[] tcpPortKeys = { "ClientKioskEzboxHostPort", "ServicesKioskEzboxHostPort" };
            for (int p = 0; p < tcpPairKeys.Length; p++)
            {
                try
                {
                    string host = (CommonServices.KioskSettingsService.GetValue<string>(tcpPairKeys[p]) ?? "").Trim();
                    if (host == "localhost" || host == "127.0.0.1")
                    {
                        CommonServices.KioskSettingsService.SetValue(tcpPairKeys[p], ip);
                        int port = CommonServices.KioskSettingsService.GetValue<int>(tcpPortKeys[p]);
                        // Used only when the stored port is zero or negative.
                        if (port <= 0)
                            port = 8093;
                        CommonServices.KioskSettingsService.SetValue(tcpPortKeys[p], port);
                    }
                }
                catch { }
            }
        }
        catch (Exception e)
        {
            CommonServices.LogException(e);
        }
    }

    #endregion

    #region IDisposable

    /// <summary>
    /// Only suppresses finalization; nothing else is released and no handlers are detached here.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    #endregion
}
