/*
 * Lets the user pick a zone from Zones or enter a new one, then hands it to the parent's Save
 * callback. Both ways of choosing lead to ChooseAsync, which skips unchanged values and runs the
 * saving and saved flags.
 */
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

public partial class ZoneField : ComponentBase
{
    /// <summary>
    /// True only while Save is awaited.
    /// </summary>
    private bool _Saving;
    /// <summary>
    /// Set after a successful save and cleared again 1.5 s later.
    /// </summary>
    private bool _Saved;

    [Parameter]
    public string? Value { get; set; }

    [Parameter]
    [EditorRequired]
    public Func<string, Task<bool>> Save { get; set; } = null!;

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public IReadOnlyList<string> Zones { get; set; } = Array.Empty<string>();

    private async Task ChooseAsync(string zone)
    {
        // A null Value compares as empty, so choosing "" while Value is null does not save.
        if (string.Equals(zone, Value ?? string.Empty, StringComparison.Ordinal))
        {
            return;
        }

        _Saving = true;
        _Saved = false;
        var ok = await Save(zone);
        _Saving = false;

        // On failure, both flags stay false.
        if (!ok)
        {
            return;
        }

        _Saved = true;
        // Renders the saved state before the delay starts.
        StateHasChanged();
        await Task.Delay(1500);
        _Saved = false;
    }

    private async Task NewZoneAsync()
    {
        // Prefilled with the current value.
        var name = await TextPromptDialog.AskAsync(DialogService, L["NewZone"], L["Zone"], Value ?? string.Empty);
        // A cancelled or blank entry is ignored, and " A " is saved as "A".
        if (name is not null && !string.IsNullOrWhiteSpace(name))
        {
            await ChooseAsync(name.Trim());
        }
    }
}
