using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using System.Linq;

namespace SelvoLio.Services;

/// <summary>
/// Ouverture du tiroir-caisse lors du choix d'un mode de paiement.
/// </summary>
internal static class CashDrawerPulse
{
    // Pulse d'ouverture par défaut (ESC p 0 50 250).
    private static readonly byte[] FallbackPulse = [0x1B, 0x70, 0x00, 0x32, 0xFA];

    /// <summary>
    /// Le tiroir du poste est-il configuré ? Le bit du paramètre poste doit être posé
    /// et l'état de configuration du tiroir doit être actif.
    /// </summary>
    public static bool IsConfigured(ViewModelService viewModelService) {
        // A drawer needs both the machine flag and an active stored configuration, and a missing
        // machine means no drawer.
        PosMachine machine = viewModelService.PosMachineService.GetCurrentPosMachine();
        return machine != null
            && (machine.SystemConfiguration & ESystemConfiguration.CashDrawer1) == ESystemConfiguration.CashDrawer1
            && viewModelService.ConfigDataStore.GetPosMachineSystemConfigurationState(SystemConfigurationItem.CashDrawer1.Code).IsActive;
    }

    public static Drawer Read(ViewModelService viewModelService) {
        SystemConfigurationState state = viewModelService.ConfigDataStore.GetPosMachineSystemConfigurationState(SystemConfigurationItem.CashDrawer1.Code);
        // An empty technical config, or one that deserializes to null, yields a default
        // peripheral, so Peripheric is never null.
        PosComPeripheric peripheric = string.IsNullOrEmpty(state.TechConfig)
            ? null
            : PosComPeripheric.Deserialize(state.TechConfig);
        peripheric ??= new PosComPeripheric();
        CashDrawerOptions options = CashDrawerOptions.Deserialize(state.OpeConfig);
        return new Drawer(peripheric, options);
    }

    /// <summary>
    /// Envoie le pulse au périphérique du tiroir.
    /// USB = PrintUsbAsync ; IP = PrintAsync.
    /// </summary>
    public static async Task<PrintResult> SendAsync(ViewModelService viewModelService, Drawer drawer) {
        // CommandsInBytes peut contenir des valeurs > 127 (0xFA par défaut) : le fournisseur
        // des pages de codes doit être enregistré.
        byte[] data = Bytes(drawer.Options.CommandsInBytes);
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        if (drawer.Peripheric.IsUSBPrinter) {
            // ISO-8859-1 maps each byte 0–255 to one character, so the string carries the pulse
            // one character per byte.
            return await viewModelService.PrinterService.PrintUsbAsync(drawer.Peripheric.USBPrinterName ?? string.Empty, System.Text.Encoding.GetEncoding("iso-8859-1").GetString(data));
        }
        // The network path decodes with a different code page than USB, so changing either one
        // changes what each path sends.
        return await viewModelService.PrinterService.PrintAsync(drawer.Peripheric.Ip, drawer.Peripheric.TcpIpPort, System.Text.Encoding.GetEncoding(858).GetString(data));
    }

    /// <summary>
    /// À l'encaissement : si le tiroir est configuré, l'ouvrir. Un échec ne bloque pas
    /// la saisie du versement ; il est signalé dans une boîte de message.
    /// </summary>
    public static async System.Threading.Tasks.Task OpenAtPaymentAsync(ViewModelService viewModelService) {
        try {
            // If no drawer is configured, the method returns silently and shows no message.
            if (!IsConfigured(viewModelService)) {
                return;
            }

            Drawer drawer = Read(viewModelService);

            // Drawers driven by an executable or a serial port are only logged and never reported
            // to the user.
            if (!drawer.CanPulse) {
                viewModelService.Logger.LogWarning("Tiroir non ouvert à l'encaissement : il ne s'ouvre pas depuis la tablette (exécutable, port série).");
                return;
            }

            PrintResult result = await SendAsync(viewModelService, drawer);
            // Code 0 means success. Any other code, or a null result, opens the error box.
            if (result is { Code: 0 }) {
                return;
            }

            // Only French gets French text, and every other language falls back to English.
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            await viewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Error,
                french ? "TIROIR CAISSE" : "CASH DRAWER",
                (french ? "PROBLEME TIROIR CAISSE\n" : "CASH DRAWER PROBLEM\n") + result?.Message);
        }
        catch (Exception ex) {
            // Exceptions, including those from the message box, are only logged so payment entry
            // can go on.
            viewModelService.Logger.LogError(ex, "Ouverture du tiroir-caisse à l'encaissement");
        }
    }

    /// <summary>
    /// This parses comma-separated decimal bytes, so "1, 2, 3" gives three bytes. One bad token,
    /// such as a value over 255, text, or the empty token from null input or a trailing comma,
    /// discards the whole list for the default pulse.
    /// </summary>
    private static byte[] Bytes(string commandsInBytes) {
        List<byte> bytes = new();
        foreach (string token in (commandsInBytes ?? string.Empty).Split(',')) {
            if (!byte.TryParse(token.Trim(), out byte value)) {
                return FallbackPulse;
            }
            bytes.Add(value);
        }

        return bytes.Count == 0 ? FallbackPulse : bytes.ToArray();
    }

    internal sealed record Drawer(PosComPeripheric Peripheric, CashDrawerOptions Options) {
        /// <summary>Seuls USB et IP ouvrent le tiroir depuis la tablette — pas l'exécutable, pas le port série.</summary>
        public bool CanPulse => !Options.IsCustomExe && (Peripheric.IsUSBPrinter || Peripheric.IsIp);
    }
}
