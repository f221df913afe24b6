/*
 * Code-behind for an authorized Blazor component editing a serial peripheric's settings. It holds
 * fixed option lists for baud rate, parity and stop bits, and a helper that opens a choice dialog
 * through the injected dialog service and passes the picked value back through a callback.
 */
using Brimera.Objects;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Devices;

[Authorize]
public partial class SerialFields
{
    [Parameter]
    [EditorRequired]
    public PosComPeripheric Peripheric { get; set; }

    static readonly int[] S_Baudrates = [1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400];
    static readonly string[] S_Parities = ["None", "Odd", "Even", "Mark", "Space"];
    static readonly string[] S_StopBits = ["None", "One", "Two", "OnePointFive"];

    async Task ChooseAsync(string title, IEnumerable<string> values, string? current, Action<string> apply)
    {
        var chosen = await ChoiceDialog.AskAsync(DialogService, title, [.. values.Select(v => new ChoiceDialog.Choice(v, v))], 1, null, current);
        // The callback runs only when the dialog returns a non-null value, so cancelling leaves
        // the setting unchanged.
        if (chosen?.Value is {} v) apply(v);
    }

    [Inject]
    IDialogService DialogService { get; set; }
    [Inject]
    IStringLocalizer<DevicesText> L { get; set; }
    [Inject]
    EstablishmentCurrency Currency { get; set; }
}
