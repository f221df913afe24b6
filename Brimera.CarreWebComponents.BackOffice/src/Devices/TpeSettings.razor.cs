/*
 * Backs a payment terminal settings page: Create wraps a configuration state in a manager, and the
 * dialog methods edit that manager's peripheral and options in place. The connection kind is
 * derived from three flags, which ConnectionOf reads and ChooseConnectionAsync writes together.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.Objects;

using static Brimera.CarreWebComponents.BackOffice.Products.Dialogs.ChoiceDialog;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

/// <summary>
/// TPE settings page.
/// </summary>
[Authorize]
[Route("/settings/tpe")]
public partial class TpeSettings
{
    private const string Com = "COM";
    private const string Ip = "IP";
    private const string Yavin = "Yavin";
    private const string Belorder = "Belorder";
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IStringLocalizer<DevicesText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    private static TpeSystemConfigurationStateManager Create(SystemConfigurationState state)
    {
        TpeSystemConfigurationStateManager manager = new(state);

        // Only a port of exactly 9100 is rewritten to 8888; any other port is kept as loaded.
        if (manager.Peripheric.TcpIpPort == 9100)
        {
            manager.Peripheric.TcpIpPort = 8888;
        }
        return manager;
    }

    private static string ConnectionOf(TpeSystemConfigurationStateManager manager)
    {
        // Yavin is checked first, then Belorder, then IP, so if both local flags are set the
        // result is Yavin; with none set it is COM.
        return manager.Options.UseLocalYavin ? Yavin : manager.Options.UseLocalBelorder ? Belorder : manager.Peripheric.IsTcpIpPeripheric ? Ip : Com;
    }

    private async Task ChooseConnectionAsync(TpeSystemConfigurationStateManager manager)
    {
        List<Choice> choices = [new(Com, Com), new(Ip, Ip), new(Yavin, Yavin), new(Belorder, Belorder)];
        Choice? choice = await AskAsync(DialogService, L["ConnectionType"], choices, selectedValue: ConnectionOf(manager));
        // A closed dialog or a choice without a value leaves the settings unchanged.
        if (choice?.Value is not { } value)
        {
            return;
        }

        // All three flags are assigned each time, so choosing COM clears them all.
        manager.Peripheric.IsTcpIpPeripheric = value == Ip;
        manager.Options.UseLocalYavin = value == Yavin;
        manager.Options.UseLocalBelorder = value == Belorder;
    }

    private async Task ChooseVersionAsync(TpeOptions options)
    {
        string[] choices = ["", "0200", "0300"];
        // A stored version outside the list, such as "0400", is appended as a fourth entry so the
        // dialog can still preselect it.
        if (!string.IsNullOrEmpty(options.ConcertVersion) && !choices.Contains(options.ConcertVersion))
        {
            choices = [.. choices, options.ConcertVersion];
        }

        // The empty value is shown with the localized None label but saved as an empty string.
        var vs = choices.Select(v => new Choice(v.Length == 0 ? L["None"] : v, v)).ToList();
        if (await AskAsync(DialogService, L["ChooseConcertProtocol"], vs, selectedValue: options.ConcertVersion ?? string.Empty)
            is Choice choice && choice.Value is { } version)
        {
            options.ConcertVersion = version;
        }
    }
}
