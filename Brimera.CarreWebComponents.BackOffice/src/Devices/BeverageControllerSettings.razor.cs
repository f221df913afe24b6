/*
 * Code-behind for a routed settings page where a beverage dispenser's hardware type is picked from
 * a dialog listing the EBeverageDispenserType values, with the result written onto the
 * configuration passed in.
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
[Route("/settings/beverage-controller")]
public partial class BeverageControllerSettings : ComponentBase
{
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject]
    private IStringLocalizer<DevicesText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    private async Task ChooseTypeAsync(BeverageDispenser config)
    {
        // Distinct drops enum members that share an underlying number, so each choice has a unique
        // integer string as its value and the member name as its label.
        List<Choice> choices = Enum.GetValues<EBeverageDispenserType>().Distinct().Select(t => new Choice(t.ToString(), ((int)t).ToString())).ToList();

        Choice? choice = await ChoiceDialog.AskAsync(DialogService, L["ChooseHardware"], choices, selectedValue: ((int)config.Type).ToString());

        // The integer string is parsed and cast back to the enum; a null answer leaves config.Type
        // as it was.
        if (choice is not null && choice.Value is not null)
            config.Type = (EBeverageDispenserType)int.Parse(choice.Value);
    }
}
