/*
 * Code-behind for a form section that edits a peripheral's connection settings in place. Each
 * chooser opens a choice dialog preselected with the current value and writes the picked value
 * straight back onto the Peripheric parameter, so changes land on the object the parent passed in.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using static Brimera.CarreWebComponents.BackOffice.Products.Dialogs.ChoiceDialog;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

[Authorize]
public partial class BarControllerFields : ComponentBase
{
    /// <summary>
    /// Fixed baud rates offered by the chooser. A current Baudrate outside this list is still
    /// passed as the preselected value, though no choice carries it.
    /// </summary>
    private static readonly int[] S_Baudrates = [ 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400 ];

    [Parameter, EditorRequired]
    public PosComPeripheric Peripheric { get; set; } = null!;
    [Parameter, EditorRequired]
    public string Title { get; set; } = string.Empty;

    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject]
    private IStringLocalizer<DevicesText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    private async Task ChooseInterfaceAsync()
    {
        // Choice values are the strings bool produces ("False"/"True"), so the preselection built
        // from IsTcpIpPeripheric matches one of them and bool.Parse can read the answer back.
        Choice? choice = await ChoiceDialog.AskAsync(DialogService, L["Interface"], [
            new Choice("COM", bool.FalseString),
            new Choice("IP", bool.TrueString)
        ], selectedValue: Peripheric.IsTcpIpPeripheric.ToString());

        // A null choice or a null value leaves the setting unchanged.
        if (choice is not null && choice.Value is not null)
            Peripheric.IsTcpIpPeripheric = bool.Parse(choice.Value);
    }

    private async Task ChooseBaudrateAsync()
    {
        Choice? choice = await ChoiceDialog.AskAsync(DialogService, L["Baudrate"], new List<Choice>(S_Baudrates.Select(b => new Choice(b.ToString(), b.ToString()))), selectedValue: Peripheric.Baudrate.ToString());

        // Values are the S_Baudrates entries formatted with ToString, so int.Parse gets, for
        // example, "9600" and yields 9600.
        if (choice is not null && choice.Value is not null)
            Peripheric.Baudrate = int.Parse(choice.Value);
    }
}
