/*
 * Renders a form section of product settings as a hand-built render tree: a switch bound to
 * Model.Product.UseFidCoeff, a decimal field bound to FidCoeff and a whole-number field bound to
 * FidSellValue. Each control's change callback writes straight into Model.Product, so edits reach
 * the parent through the shared model object.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;
[Authorize ]
public class ProductFormFidelityTab : ComponentBase
{
    /// <summary>
    /// Required, because every control reads from and writes into Model.Product during rendering.
    /// </summary>
    [Parameter, EditorRequired] public required ProductFormModel Model { get; set; }
    /// <summary>
    /// Casting a localized entry to string yields its text, which serves as the title, label,
    /// helper or invalid-input message.
    /// </summary>
    [Inject] IStringLocalizer<ProductFormText> F { get; set;} = default!;
    [Inject] IStringLocalizer<ProductsText> L { get; set;} = default!;
    [Inject] EstablishmentCurrency Currency { get; set;} = default!;

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders; any
    /// added element needs its own unused constant, never a computed value.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormSection>(0);
        builder.AddComponentParameter(1, nameof(FormSection.Title), (string)F["SectionFidelity"]);
        // The section's body is passed as a RenderFragment lambda and written through the inner
        // builder, not the outer one.
        builder.AddAttribute(2, nameof(FormSection.ChildContent), (RenderFragment)(content =>
        {
            content.OpenComponent<FormSwitch>(3);
            content.AddComponentParameter(4, nameof(FormSwitch.Title), (string)F["UseFidCoeff"]);
            content.AddComponentParameter(5, nameof(FormSwitch.Value), Model.Product.UseFidCoeff);
            content.AddComponentParameter(6, nameof(FormSwitch.ValueChanged),
                EventCallback.Factory.Create<bool>(this, value => Model.Product.UseFidCoeff = value));
            content.CloseComponent();
            content.AddMarkupContent(7, "\r\n    ");

            // Typed double? so clearing the field stores null in FidCoeff instead of zero.
            content.OpenComponent<NumberField<double?>>(8);
            content.AddComponentParameter(9, "Label", (string)F["FidCoeff"]);
            content.AddComponentParameter(10, "HelperText", (string)F["FidCoeffDescription"]);
            content.AddComponentParameter(11, "Variant", Variant.Outlined);
            content.AddComponentParameter(12, "Margin", Margin.Dense);
            content.AddComponentParameter(13, "Class", "mb-2");
            content.AddComponentParameter(14, "InvalidText", (string)F["InvalidNumber"]);
            content.AddComponentParameter(15, "Value", Model.Product.FidCoeff);
            content.AddComponentParameter(16, "ValueChanged",
                EventCallback.Factory.Create<double?>(this, value => Model.Product.FidCoeff = value));
            content.CloseComponent();
            content.AddMarkupContent(17, "\r\n    ");

            // Same binding pattern as the field above, but with int? for FidSellValue.
            content.OpenComponent<NumberField<int?>>(18);
            content.AddComponentParameter(19, "Label", (string)F["FidSell"]);
            content.AddComponentParameter(20, "HelperText", (string)F["FidSellDescription"]);
            content.AddComponentParameter(21, "Variant", Variant.Outlined);
            content.AddComponentParameter(22, "Margin", Margin.Dense);
            content.AddComponentParameter(23, "InvalidText", (string)F["InvalidNumber"]);
            content.AddComponentParameter(24, "Value", Model.Product.FidSellValue);
            content.AddComponentParameter(25, "ValueChanged",
                EventCallback.Factory.Create<int?>(this, value => Model.Product.FidSellValue = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
