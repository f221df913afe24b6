/*
 * Prompts for a number in a MudBlazor dialog: AskAsync passes the title, decimal mode and starting
 * value as parameters and awaits the result, while the component seeds its working value once and
 * on submit closes with it, truncated unless decimals are allowed.
 */
namespace Brimera.CarreWebComponents.BackOffice.Products.Dialogs;

using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

using MudBlazor;

/// <summary>
/// Modal de saisie d'un entier ou décimal.
/// </summary>
[Authorize]
public partial class NumberPromptDialog
{
    /// <summary>
    /// Provided by the MudBlazor dialog host; Submit closes the dialog through it.
    /// </summary>
    [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

    private NumberField<decimal>? _Field;
    private decimal _Value;
    [Parameter] public string Title { get; set; } = string.Empty;
    [Parameter] public bool AllowDecimals { get; set; }
    [Parameter] public decimal Initial { get; set; }

    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Runs once per instance, so later parameter updates do not overwrite what the user typed.
    /// </summary>
    protected override void OnInitialized() => _Value = Initial;

    private void Submit()
    {
        // Only an explicit invalid state blocks submission; a field not yet bound lets it through.
        if (_Field?.IsValid == false) return;
        // Truncation drops the fraction toward zero, e.g. 3.7 gives 3 and -3.7 gives -3.
        MudDialog.Close(DialogResult.Ok(AllowDecimals ? _Value : decimal.Truncate(_Value)));
    }

    /// <summary>Ouvre la modale et renvoie la valeur choisie (ou null si annulée).</summary>
    public static async Task<decimal?> AskAsync(IDialogService dialogService, string title,
        bool allowDecimals, decimal initial = 0)
    {
        var p = new DialogParameters<NumberPromptDialog>
        {
            { x => x.Title, title },
            { x => x.AllowDecimals, allowDecimals },
            { x => x.Initial, initial },
        };

        var result = await (await dialogService.ShowAsync<NumberPromptDialog>(title, p)).Result;
        // A cancelled dialog, a missing result or non-decimal data all yield null.
        return result is not null && !result.Canceled && result.Data is decimal d ? d : null;
    }
}
