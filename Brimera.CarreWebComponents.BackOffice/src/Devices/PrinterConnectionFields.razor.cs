/*
 * Edits how a PosComPeripheric printer connects: by IP, COM or USB. The shown interface comes from
 * two fields, PrinterType and IsTcpIpPeripheric, and the choice dialog writes back only those two,
 * leaving any IP, port or USB name values in place. IsConfigured is a static check that counts
 * server printing, or any non-blank connection value, as a configured printer.
 */
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices
{
    [Authorize]
    public partial class PrinterConnectionFields : ComponentBase
    {
        /// <summary>
        /// These strings serve as both dialog labels and values, and InterfaceOf returns them, so
        /// the preselection matches only while they stay identical.
        /// </summary>
        private const string Ip = "IP";
        private const string Com = "COM";
        private const string Usb = "USB";

        /// <summary>The USB printer marker on <see cref="PosComPeripheric.PrinterType"/>.</summary>
        private const int UsbPrinterType = 1;

        /// <summary>The edited peripheric.</summary>
        [Parameter, EditorRequired]
        public PosComPeripheric Peripheric { get; set; } = null!;

        /// <summary>True when the peripheric carries a printer connection.</summary>
        public static bool IsConfigured(PosComPeripheric peripheric)
        {
            // Server printing alone counts as configured even when every connection field is
            // blank, and whitespace-only values count as blank.
            return peripheric.IsPrintedByServer
                || string.IsNullOrWhiteSpace(peripheric.Ip) is false
                || string.IsNullOrWhiteSpace(peripheric.PortName) is false
                || string.IsNullOrWhiteSpace(peripheric.USBPrinterName) is false;
        }

        /// <summary>The interface a peripheric corresponds to.</summary>
        private static string InterfaceOf(PosComPeripheric peripheric)
        {
            // The USB test comes first, so PrinterType 1 gives USB even when IsTcpIpPeripheric is
            // true.
            if (peripheric.PrinterType == UsbPrinterType) return Usb;
            // For example, PrinterType 0 with IsTcpIpPeripheric false gives COM.
            return peripheric.IsTcpIpPeripheric ? Ip : Com;
        }

        /// <summary>Chooses the interface — the peripheric keeps the settings of both side by side, hiding the one not shown.</summary>
        private async Task ChooseInterfaceAsync()
        {
            var Choice = await ChoiceDialog.AskAsync(DialogService, L["InterfaceType"],
                new[]
                {
                    new ChoiceDialog.Choice(Ip, Ip),
                    new ChoiceDialog.Choice(Com, Com),
                    new ChoiceDialog.Choice(Usb, Usb)
                },
                selectedValue: InterfaceOf(Peripheric));
            // A cancelled dialog or a choice without a value returns with the peripheric
            // unchanged.
            if (Choice is not { Value: { } Selected }) return;

            // Picking IP or COM resets PrinterType to 0.
            Peripheric.PrinterType = Selected == Usb ? UsbPrinterType : 0;
            // Picking USB keeps the old TCP flag, which InterfaceOf ignores while PrinterType is
            // 1; picking COM sets it to false.
            if (Selected != Usb) Peripheric.IsTcpIpPeripheric = Selected == Ip;
        }
    }
}
