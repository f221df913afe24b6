/*
 * Renders a clearable, outlined dropdown whose options are the touch palette with duplicates
 * removed, each option drawn as a small coloured swatch followed by the colour name. The selection
 * comes in through Value and goes back out through ValueChanged for two-way binding. The public
 * static Css helper turns a colour name into the CSS value used for each swatch and can be called
 * without an instance.
 */
using System.Linq;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.CarreWebComponents.Catalog;
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials
{
    /// <summary>
    /// Choix d'une couleur de touche : la palette du catalogue V4, avec un aperçu coloré.
    /// Borné, déjà uniforme (champs Variant.Outlined, écart de 1).
    /// </summary>
    [Authorize]
    public class ColorSelect : ComponentBase
    {
        [Parameter] public string?                  Value        { get; set; }
        [Parameter] public EventCallback<string?>   ValueChanged { get; set; }
        [Parameter] public string?                  Label        { get; set; }
        [Parameter] public string?                  Class        { get; set; }

        /// <summary>
        /// Built once per closed type from TouchColors.V4Colors; Distinct keeps option values
        /// unique so each item in the select is distinct.
        /// </summary>
        private static readonly string[] S_Palette = TouchColors.V4Colors.Distinct().ToArray();

        /// <summary>
        /// La couleur en CSS, ou <c>null</c> (transparent) pour laisser le style par défaut.
        /// </summary>
        public static string? Css(string? color) =>
            !string.IsNullOrWhiteSpace(color) && !string.Equals(color, "Transparent", StringComparison.OrdinalIgnoreCase)
                ? color.Trim()
                : null;

        [Inject] private IStringLocalizer<ReferentialsText> L      { get; set; } = null!;
        [Inject] private EstablishmentCurrency              Currency { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are constants so the render diff can match frames between renders;
            // the item fragments use their own numbers inside their child builders.
            builder.OpenComponent<MudSelect<string>>(0);
            builder.AddComponentParameter(1, "Value", Value);
            builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string?>(this, ValueChanged));
            builder.AddComponentParameter(3, "Label", Label);
            builder.AddComponentParameter(4, "Clearable", true);
            builder.AddComponentParameter(5, "MaxHeight", 320);
            builder.AddComponentParameter(6, "Variant", Variant.Outlined);
            builder.AddComponentParameter(7, "Margin", Margin.Dense);
            builder.AddComponentParameter(8, "Class", Class);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(items =>
            {
                // One MudSelectItem per palette entry, in palette order; the option's value and
                // its visible text are the same colour name.
                foreach (var color in S_Palette)
                {
                    items.OpenComponent<MudSelectItem<string>>(10);
                    items.AddComponentParameter(11, "Value", color);
                    items.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenElement(13, "span");
                        item.AddAttribute(14, "class", "cs-swatch");
                        // Css returns null for a blank entry or any casing of "Transparent", so
                        // the style becomes "background-color: ;" and sets no fill; other names
                        // pass through trimmed, e.g. " Red " gives "background-color: Red;".
                        item.AddAttribute(15, "style", "background-color: " + Css(color) + ";");
                        item.CloseElement();
                        item.AddContent(16, color);
                    }));
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();

            // The swatch rule is emitted next to the select on each render of each instance, so
            // the class works without a separate stylesheet.
            builder.AddMarkupContent(17,
                "<style>\n" +
                "    .cs-swatch { display: inline-block; width: 16px; height: 16px; margin-right: 8px; vertical-align: middle; border: 1px solid var(--mud-palette-divider); }\n" +
                "</style>");
        }
    }
}
