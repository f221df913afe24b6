/*
 * Settings page for a cash drawer that opens choice dialogs to pick the connection mode and the
 * interface, writing each answer straight back onto the options or peripheric object passed in.
 * The interface shown is derived from the peripheric's printer type and TCP/IP flag, and a static
 * helper marks the drawer active from its connection fields.
 */
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

[Authorize]
[Route("/settings/cash-drawer")]
public partial class CashDrawerSettings : ComponentBase
{
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IStringLocalizer<DevicesText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    private const string Ip = "IP";
    private const string Com = "COM";
    private const string Usb = "USB";
    private const int UsbPrinterType = 1;

    /// <summary>
    /// The USB check comes first, so a PrinterType of 1 gives "USB" even when IsTcpIpPeripheric is
    /// true.
    /// </summary>
    private static string InterfaceOf(Brimera.Objects.PosComPeripheric peripheric)
        => peripheric.PrinterType == UsbPrinterType ? Usb : (peripheric.IsTcpIpPeripheric ? Ip : Com);

    // Active if at least one connection path (printer or TPV) is configured; otherwise not.
    private static void SetActivation(Brimera.Objects.CashDrawerSystemConfigurationStateManager manager)
    {
        var p = manager.Peripheric;
        manager.IsActive = new[] { p.Ip, p.PortName, manager.Options.CustomExePath, p.USBPrinterName }
            .Any(v => !string.IsNullOrWhiteSpace(v));
    }

    private async Task ChooseModeAsync(CashDrawerOptions options)
    {
        var choices = new List<ChoiceDialog.Choice>
        {
            new(L["Printer"], bool.FalseString),
            new(L["Tpv"], bool.TrueString),
        };

        // bool.ToString yields the same text as bool.FalseString or bool.TrueString, so the
        // current mode is preselected and bool.Parse reads the answer back.
        var result = await ChoiceDialog.AskAsync(DialogService, L["ConnectionMode"], choices,
            1, null, options.IsCustomExe.ToString());

        // A dismissed dialog gives no value and leaves IsCustomExe unchanged.
        if (result?.Value is not null)
            options.IsCustomExe = bool.Parse(result.Value);
    }

    private async Task ChooseInterfaceAsync(Brimera.Objects.PosComPeripheric peripheric)
    {
        var choices = new List<ChoiceDialog.Choice>
        {
            new(Ip, Ip),
            new(Com, Com),
            new(Usb, Usb),
        };

        var result = await ChoiceDialog.AskAsync(DialogService, L["InterfaceType"], choices,
            1, null, InterfaceOf(peripheric));

        if (result?.Value is not { } value) return;

        // Choosing USB sets type 1 and keeps the previous TCP/IP flag, while IP or COM sets type 0
        // and sets the flag to true or false.
        peripheric.PrinterType = value == Usb ? UsbPrinterType : 0;
        if (value != Usb)
            peripheric.IsTcpIpPeripheric = value == Ip;
    }
}
