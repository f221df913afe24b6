/*
 * Renders the product form's sell-price inputs as half-width grid items, one decimal number field
 * per price, each bound to a Product property through a setter callback. Prices 1 and 2 are always
 * shown. Prices 3 to 5 appear only when the matching flag in Model.Settings.PricingOptions is on.
 * Each item sits in its own render region, so AddPriceItem can reuse the same sequence numbers on
 * every call.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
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
public class SellPricesItems : ComponentBase
{
    #region Parameters

    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = null!;

    #endregion Parameters

    #region Rendering

    /// <summary>
    /// Each price keeps a fixed region number, 0 to 4, so turning Price3 off leaves Price4 at
    /// region 3 instead of shifting it onto Price3's slot in the render diff.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        AddPriceItem(builder, 0, "Price1", Model.Product.HighUnitSellPrice, value => Model.Product.HighUnitSellPrice = value);
        AddPriceItem(builder, 1, "Price2", Model.Product.LowUnitSellPrice, value => Model.Product.LowUnitSellPrice = value);

        var pricing = Model.Settings.PricingOptions;
        if (pricing.IsPrice3Enabled)
            AddPriceItem(builder, 2, "Price3", Model.Product.UnitSellPrice3, value => Model.Product.UnitSellPrice3 = value);
        if (pricing.IsPrice4Enabled)
            AddPriceItem(builder, 3, "Price4", Model.Product.UnitSellPrice4, value => Model.Product.UnitSellPrice4 = value);
        if (pricing.IsPrice5Enabled)
            AddPriceItem(builder, 4, "Price5", Model.Product.UnitSellPrice5, value => Model.Product.UnitSellPrice5 = value);
    }

    /// <summary>
    /// The value is read when the tree is built, and edits flow back only through setValue; because
    /// the callback is created with this component as receiver, an edit also re-renders the
    /// component with the new value.
    /// </summary>
    private void AddPriceItem(RenderTreeBuilder builder, int region, string labelKey, decimal value, Action<decimal> setValue)
    {
        // Sequence numbers are scoped to the region, which is why 0 to 10 below can repeat for
        // every price.
        builder.OpenRegion(region);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 6);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<NumberField<decimal>>(3);
            content.AddComponentParameter(4, "Value", value);
            content.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            // Under the standard .NET fixed-point format "F2", a price of 12.5 displays as 12.50.
            content.AddComponentParameter(6, "Format", "F2");
            // The label key is the caller's string, for example "Price3", looked up in the
            // product-form resources.
            content.AddComponentParameter(7, "Label", F[labelKey].Value);
            content.AddComponentParameter(8, "Variant", MudBlazor.Variant.Outlined);
            content.AddComponentParameter(9, "Margin", MudBlazor.Margin.Dense);
            content.AddComponentParameter(10, "InvalidText", F["InvalidNumber"].Value);
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    #endregion Rendering

    #region Injections

    [Inject]
    private IStringLocalizer<ProductFormText> F { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    #endregion Injections
}
