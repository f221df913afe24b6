/*
 * Shows the product's unit code in a single tap field. Tapping it opens a one-choice dialog that
 * lists ProductFormModel.UnitCodes with the current code preselected. A confirmed pick is written
 * straight onto Model.Product, and nothing is requested from a data source.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public class UnitField : ComponentBase
{
    #region Parameters

    /// <summary>
    /// The parent must set this, because rendering and the picker both read Model.Product without a
    /// null check.
    /// </summary>
    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = null!;

    #endregion Parameters

    #region Methods

    /// <summary>
    /// Lets the user pick one of the fixed unit codes, with the current code preselected; each code
    /// is both label and value.
    /// </summary>
    private async Task SelectUnitCode()
    {
        // The choices keep the order of ProductFormModel.UnitCodes.
        var choice = await Dialogs.ChoiceDialog.AskAsync(
            DialogService,
            F["SelectUnitTitle"],
            [.. ProductFormModel.UnitCodes.Select(u => new Dialogs.ChoiceDialog.Choice(u, u))],
            selectedValue: Model.Product.UnitCode);
        // A cancelled dialog or a choice without a value leaves the unit code unchanged.
        if (choice?.Value is { } code)
        {
            // The value is assigned directly on the shared product object rather than through a
            // model method.
            Model.Product.UnitCode = code;
        }
    }

    #endregion Methods

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormTapField>(0);
        builder.AddComponentParameter(1, "Label", F["Unit"].Value);
        builder.AddComponentParameter(2, "Value", Model.Product.UnitCode);
        // Because the callback is bound to this component, Blazor re-renders it after
        // SelectUnitCode finishes, so the new code appears.
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, SelectUnitCode));
        builder.CloseComponent();
    }

    #endregion Rendering

    #region Injections

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductFormText> F { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    #endregion Injections
}
