/*
 * Blazor tab of a product form that sets the product's consumption duration through a number
 * prompt dialog and writes the answer back into the shared form model.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class ProductFormTicketingTab : ComponentBase
{
    #region Properties

    /// <summary>
    /// The parent form's model; changes made here to Model.Product are visible to the rest of the
    /// form.
    /// </summary>
    [Parameter, EditorRequired] public required ProductFormModel Model { get; set; }

    #region Injectables

    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = null!;
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    #endregion

    #endregion

    #region Methods

    private async Task SelectDuration()
    {
        // A missing duration is offered as 0, and a null result leaves Duration unchanged.
        if (await NumberPromptDialog.AskAsync(
                DialogService,
                F["EnterConsumptionDuration"],
                false,
                Model.Product.Duration ?? 0.0m) is { } value)
        {
            // Zero or negative input clears the duration, e.g. entering 0 stores null.
            Model.Product.Duration = value <= 0 ? null : value;
        }
    }

    #endregion
}
