/*
 * Shows a product's accounting group code as a single-choice tile and lets the user change it. The
 * choices come from ProductFormModel.AccountingGroupCodes, each labelled through
 * AccountingGroupName, and the dialog opens with the current code preselected.
 */
namespace Brimera.CarreWebComponents.BackOffice.Products.Form
{
    using Brimera.ApplicationObjects;
    using Brimera.Blazor.Core;
    using Brimera.CarreWebComponents.BackOffice.Components;
    using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
    using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
    using Brimera.CarreWebComponents.BackOffice.Products.Resources;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.Extensions.Localization;
    using MudBlazor;

    /// <summary>Single-choice tile: the product's French property type (701 / 707 / 706).</summary>
    [Authorize]
    public partial class PropertyTypeField
    {
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = null!;
        [Inject] private IStringLocalizer<ProductsText> L { get; set; } = null!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>The product being edited.</summary>
        [Parameter, EditorRequired] public ProductFormModel Model { get; set; } = null!;

        /// <summary>
        /// Known codes map to localized labels. Any other code displays as itself, and null
        /// displays as empty.
        /// </summary>
        private string AccountingGroupName(string? code) => code switch
        {
            "701" => F["Product"],
            "707" => F["Merchandise"],
            "706" => F["Service"],
            _ => code ?? string.Empty
        };

        private async Task SelectPropertyType()
        {
            List<ChoiceDialog.Choice> choices = ProductFormModel.AccountingGroupCodes
                .Select(code => new ChoiceDialog.Choice(AccountingGroupName(code), code)).ToList();
            ChoiceDialog.Choice? choice = await ChoiceDialog.AskAsync(DialogService,
                F["SelectPropertyTypeTitle"], choices, selectedValue: Model.Product.AccountingAccountGroupCode);
            // Cancelling, or a choice without a value, leaves the current code untouched.
            if (choice?.Value != null)
                Model.Product.AccountingAccountGroupCode = choice.Value;
        }
    }
}
