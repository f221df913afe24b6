using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>
/// The product form's brand picker: the product's brand, a tap opening a dialog that lists the
/// tenant's brands (<c>GetBrandsAsync</c>, read when the dialog opens) with the current one checked,
/// plus an entry clearing the brand.
/// </summary>
[Authorize]
public class BrandField : ComponentBase
{
    /// <summary>The product being edited — the field reads and sets its brand link.</summary>
    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = default!;

    /// <summary>The brand picker, inside the dialog: the brands, the current one checked.</summary>
    private async Task SelectBrand()
    {
        // Brands are read on every open, so the list follows the tenant's current brands.
        var brandsResult = await Source.GetBrandsAsync();
        if (!brandsResult.IsSuccess)
        {
            Snackbar.Add($"{F["Error"]} : {ApiMessages.ForDisplay(brandsResult.ErrorMessage)}", Severity.Error);
            return;
        }

        // A null list leaves only the no-brand entry.
        var all = brandsResult.Data ?? [];
        // The first entry has a null value; no brand matches it, so picking it clears the link
        // through SetBrand(null).
        List<ChoiceDialog.Choice> choices =
        [
            new(F["NoBrand"], null),
            .. all.OrderBy(b => b.Name).Select(b => new ChoiceDialog.Choice(b.Name, b.BrandId.ToString()))
        ];
        // The current brand id, as text, pre-checks its entry; with no brand, nothing matches it.
        var selection = await ChoiceDialog.AskAsync(DialogService, Model.Product.Name, choices, 1, F["ChooseBrand"], Model.Product.BrandId?.ToString());
        // A null selection means the dialog was dismissed, and the brand stays as it was.
        if (selection is not null)
        {
            Model.SetBrand(all.FirstOrDefault(b => b.BrandId.ToString() == selection.Value));
        }
    }

    /// <summary>The tap field showing the brand name and opening the picker.</summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are fixed constants, as render tree diffing requires.
        builder.OpenComponent<FormTapField>(0);
        builder.AddComponentParameter(1, "Label", (string)F["Brand"]);
        builder.AddComponentParameter(2, "Value", Model.BrandName);
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, SelectBrand));
        builder.CloseComponent();
    }

    /// <summary>Shows a failed brand read.</summary>
    [Inject] private ISnackbar Snackbar { get; set; } = default!;

    /// <summary>Opens the brand picker.</summary>
    [Inject] private IDialogService DialogService { get; set; } = default!;

    /// <summary>Reads the tenant's brands.</summary>
    [Inject] private IProductFormSource Source { get; set; } = default!;

    /// <summary>Product form texts.</summary>
    [Inject] private IStringLocalizer<ProductFormText> F { get; set; } = default!;

    /// <summary>Product texts.</summary>
    [Inject] private IStringLocalizer<ProductsText> L { get; set; } = default!;

    /// <summary>The establishment's currency.</summary>
    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;
}
