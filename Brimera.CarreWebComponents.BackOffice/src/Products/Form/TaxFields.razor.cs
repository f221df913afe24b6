/*
 * Renders the product's tax as a tap field followed by four editable tax-part number fields.
 * Nothing is rendered when the product is off sale. A click loads the taxes, keeps the active ones
 * other than Tax.EmptyTaxId, and sorts them by rate and then by code. It then opens a
 * single-choice dialog preselected with the product's TaxCode and passes the tax matching the
 * chosen code to Model.SetTax. Outside boutique and facturation modes, a "Sale" choice with an
 * empty value is placed first in the list.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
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
public class TaxFields : ComponentBase
{
    #region Parameters

    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = null!;

    #endregion Parameters

    #region Methods

    private async Task SelectTax()
    {
        var taxesResult = await Source.GetTaxesAsync();
        if (!taxesResult.IsSuccess)
        {
            Snackbar.Add($"{F["Error"]} : {ApiMessages.ForDisplay(taxesResult.ErrorMessage)}", Severity.Error);
            return;
        }
        // Example ordering: rate 0.2 with code B, rate 0.055 with code A, and rate 0.2 with code A
        // sort as 0.055 A, 0.2 A, 0.2 B.
        var active = (taxesResult.Data ?? Array.Empty<Tax>()).Where(t => t.IsActive && t.TaxId != Tax.EmptyTaxId)
                                                             .OrderBy(t => t.Value).ThenBy(t => t.Code).ToList();
        // The label shows the rate with the P2 format, so a value of 0.2 appears as 20.00 percent,
        // with separators taken from the current culture. The tax code is the value matched after
        // the choice.
        var choices = active.Select(t => new Dialogs.ChoiceDialog.Choice($"{t.Name} : {t.Value:P2}", t.Code)).ToList();

        // The extra choice goes in at index 0, so it sits above every real tax.
        if (!Model.Settings.IsBoutique && !Model.Settings.IsFacturation)
            choices.Insert(0, new Dialogs.ChoiceDialog.Choice(F["Sale"], string.Empty));

        var chosen = await Dialogs.ChoiceDialog.AskAsync(
            DialogService,
            F["SelectTaxTitle"],
            choices,
            selectedValue: Model.Product.TaxCode);
        // A null result means the dialog was cancelled, and the current tax stays unchanged.
        if (chosen != null)
        {
            // Picking the empty-valued Sale choice passes the first active tax whose code is
            // empty, or null if there is none.
            Model.SetTax(active.FirstOrDefault(t => t.Code == chosen.Value));
        }
    }
    #endregion Methods

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Only an explicit true hides the fields, while null or false still renders them.
        if (Model.Product.OffSales == true) return;

        builder.OpenComponent<FormTapField>(0);
        builder.AddComponentParameter(1, "Label", F["Tax"].Value);
        builder.AddComponentParameter(2, "Value", Model.DisplayTaxRate(F["Sale"].Value));
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, SelectTax));
        builder.CloseComponent();

        builder.OpenComponent<MudGrid>(4);
        builder.AddComponentParameter(5, "Spacing", 2);
        builder.AddComponentParameter(6, "Class", "mb-2");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(grid =>
        {
            // The four tax parts are indexed 0 to 3, matching the resource keys TaxPart0 to
            // TaxPart3 used for the labels.
            for (var i = 0; i < 4; i++)
            {
                // A for loop shares one variable across its iterations, and these lambdas run
                // later at render time. Copying the index gives each closure its own part, which
                // would otherwise see 4.
                var part = i;
                grid.OpenComponent<MudItem>(8);
                grid.AddComponentParameter(9, "xs", 6);
                // With MudBlazor's 12-column grid, the parts sit two per row on extra-small
                // screens and all four on one row from the small size up.
                grid.AddComponentParameter(10, "sm", 3);
                grid.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<NumberField<decimal?>>(12);
                    item.AddComponentParameter(13, "Value", Model.GetTaxPart(part));
                    // Clearing a field sends null to SetTaxPart for that part index.
                    item.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, v => { Model.SetTaxPart(part, v); }));
                    // Shows up to two decimals and drops trailing zeros, so 5.50 appears as 5.5
                    // and 7 as 7.
                    item.AddComponentParameter(15, "Format", "0.##");
                    item.AddComponentParameter(16, "Label", F["TaxPart" + part].Value);
                    item.AddComponentParameter(17, "Variant", MudBlazor.Variant.Outlined);
                    item.AddComponentParameter(18, "Margin", MudBlazor.Margin.Dense);
                    item.AddComponentParameter(19, "InvalidText", F["InvalidNumber"].Value);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    #endregion Rendering

    #region Injections
    
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IProductFormSource Source { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductFormText> F { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    #endregion Injections
}
