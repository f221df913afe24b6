/*
 * Shows the product's suppliers as one comma-joined tap field, and lets the user change them
 * through a multi-choice dialog. A click loads every supplier from Source and opens the dialog
 * with the current suppliers preselected. It then hands the chosen Supplier objects to
 * Model.SaveSuppliersAsync. Load and save failures appear as error snackbars. When
 * Model.SuppliersError is set, a warning alert is rendered in place of the field.
 */
using Brimera.ApplicationObjects;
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
public class SuppliersField : ComponentBase
{
    #region Parameters

    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = null!;

    #endregion Parameters

    #region Methods

    private async Task SelectSuppliers()
    {
        // The list is fetched on every click, so the dialog reflects the suppliers as they are at
        // that moment.
        var suppliersResult = await Source.GetSuppliersAsync();
        if (!suppliersResult.IsSuccess)
        {
            Snackbar.Add($"{F["Error"]} : {ApiMessages.ForDisplay(suppliersResult.ErrorMessage)}", Severity.Error);
            return;
        }
        // A successful result with no data is treated as an empty list, and the dialog then opens
        // with no choices.
        var all = suppliersResult.Data ?? Array.Empty<Supplier>();
        // Choices carry the supplier id as a string value and its name as the label, and the
        // selection is matched back by comparing those strings.
        var chosen = await Dialogs.ChoiceDialog.AskManyAsync(
            DialogService,
            Model.Product.Name,
            [.. all.Select(s => new Dialogs.ChoiceDialog.Choice(s.Name, s.SupplierId.ToString()))],
            message: F["ChooseSuppliers"],
            selectedValues: [.. Model.Suppliers.Select(s => s.SupplierId.ToString())]);
        if (chosen is null) return;   // cancelled — keep the current selection
        // Rebuilds the selection from the freshly loaded list, so the order follows that list
        // rather than the click order. A chosen value with no matching supplier is dropped, and an
        // empty selection saves an empty array.
        var error = await Model.SaveSuppliersAsync(all.Where(s => chosen.Any(c => c.Value == s.SupplierId.ToString())).ToArray());
        // A non-null result from the save is treated as a displayable error message.
        if (error != null)
        {
            Snackbar.Add($"{F["Error"]} : {error}", Severity.Error);
        }
    }

    #endregion Methods

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // When the suppliers could not be read, only the alert is rendered, and the early return
        // keeps the tap field out.
        if (Model.SuppliersError is { } error)
        {
            builder.OpenComponent<MudAlert>(0);
            builder.AddComponentParameter(1, "Severity", Severity.Warning);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Class", "mb-2");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
                content.AddContent(5, F["SuppliersUnreadable", error.Message ?? string.Empty].Value)));
            builder.CloseComponent();
            return;
        }

        // Numbering continues from 6, so the alert and the field never share sequence numbers.
        builder.OpenComponent<FormTapField>(6);
        builder.AddComponentParameter(7, "Label", F["Suppliers"].Value);
        // Suppliers named A and B display as "A, B", and no suppliers give an empty value.
        builder.AddComponentParameter(8, "Value", string.Join(", ", Model.Suppliers.Select(s => s.Name)));
        builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, SelectSuppliers));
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
