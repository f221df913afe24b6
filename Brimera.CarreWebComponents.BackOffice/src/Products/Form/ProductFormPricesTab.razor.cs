/*
 * Renders the prices tab of a product edit form by building the render tree by hand in C#. The tab
 * has two FormSection blocks. The first is a tax section that passes the shared ProductFormModel
 * to three child field components. The second is a sell-price section with two MudTabs panels over
 * the same product, followed by extra price fields and a price-required switch. Every editable
 * input writes straight into Model.Product through a ValueChanged callback, and every read-only
 * box formats a product value during rendering, so derived figures such as margin and coefficient
 * only change on screen when this component renders again. The callbacks use this component as
 * their receiver, so Blazor rerenders it after each edit.
 */
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public class ProductFormPricesTab : ComponentBase
{
    /// <summary>
    /// This is the shared form state, and every control below reads or writes Model.Product. The
    /// parent must therefore supply it before the first render: the default! initializer only
    /// silences the nullable warning and leaves the property null, so the first Model.Product
    /// access would throw.
    /// </summary>
    [Parameter, EditorRequired]
    public ProductFormModel Model { get; set; } = default!;

    /// <summary>
    /// Localizer for form labels. F[key].Value gives the localized text, and F[key, args] formats
    /// the given arguments into it, as the CoefHt helpers do.
    /// </summary>
    [Inject]
    private IStringLocalizer<ProductFormText> F { get; set; } = null!;

    [Inject]
    private IStringLocalizer<ProductsText> L { get; set; } = null!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Builds the same kind of tree a Razor template would produce. Each sequence number is a
    /// literal that is unique across this whole method, nested lambdas included, so Blazor's diff
    /// can pair frames from one render with the next. When inserting a control, give it new numbers
    /// rather than renumbering the ones after it, and never compute them at runtime, or the diff
    /// pairs the wrong frames.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        // First section: tax settings, handed entirely to three child components that each receive
        // the whole model rather than single values.
        b.OpenComponent<FormSection>(0);
        b.AddComponentParameter(1, "Title", F["SectionTax"].Value);
        // ChildContent is a RenderFragment lambda whose builder b2 fills the FormSection's own
        // subtree. The lambda runs when FormSection renders, so it reads Model at that moment, not
        // when this method starts.
        b.AddAttribute(2, "ChildContent", (RenderFragment)(b2 =>
        {
            b2.OpenComponent<PropertyTypeField>(3);
            b2.AddComponentParameter(4, "Model", Model);
            b2.CloseComponent();
            // Whitespace text nodes that mirror a markup layout. They change nothing for the
            // inputs but still need their own sequence numbers like any other frame.
            b2.AddMarkupContent(5, "\r\n    ");
            b2.OpenComponent<TaxFields>(6);
            b2.AddComponentParameter(7, "Model", Model);
            b2.CloseComponent();
            b2.AddMarkupContent(8, "\r\n    ");
            b2.OpenComponent<ExtraTaxFields>(9);
            b2.AddComponentParameter(10, "Model", Model);
            // ExtraTaxFields reports off-sales changes through this callback. Passing
            // StateHasChanged makes this tab render again, so the price boxes below are read from
            // Model anew after such a change.
            b2.AddComponentParameter(11, "OffSalesChanged", EventCallback.Factory.Create(this, StateHasChanged));
            b2.CloseComponent();
        }));
        // Closes the tax section. Every Open call must be matched by a Close on the same builder,
        // in nesting order, or the tree is malformed.
        b.CloseComponent();
        b.AddMarkupContent(12, "\r\n\r\n");
        // Second section: sell prices. Both panels below read and write the same Model.Product
        // properties, so a value entered in one panel is what the other panel shows.
        b.OpenComponent<FormSection>(13);
        b.AddComponentParameter(14, "Title", F["SectionSellPrice"].Value);
        b.AddAttribute(15, "ChildContent", (RenderFragment)(b2 =>
        {
            // Elevation 0 keeps the tab strip flat inside the section, and TabPanelsClass applies
            // the pt-3 top-padding class to the panel area.
            b2.OpenComponent<MudTabs>(16);
            b2.AddComponentParameter(17, "Elevation", 0);
            b2.AddComponentParameter(18, "ApplyEffectsToContainer", true);
            b2.AddComponentParameter(19, "TabPanelsClass", "pt-3");
            b2.AddAttribute(20, "ChildContent", (RenderFragment)(b3 =>
            {
                // Direct-entry panel: the cost and both sell prices are typed in, while margin and
                // coefficient are shown read-only.
                b3.OpenComponent<MudTabPanel>(21);
                b3.AddComponentParameter(22, "Text", F["PriceBySellPrice"].Value);
                b3.AddAttribute(23, "ChildContent", (RenderFragment)(b4 =>
                {
                    // Six xs=6 items on MudGrid's twelve-column layout form three rows of two:
                    // cost and unit, excluding-tax price and margin, then including-tax price and
                    // coefficient.
                    b4.OpenComponent<MudGrid>(24);
                    b4.AddComponentParameter(25, "Spacing", 2);
                    b4.AddAttribute(26, "ChildContent", (RenderFragment)(b5 =>
                    {
                        b5.OpenComponent<MudItem>(27);
                        b5.AddComponentParameter(28, "xs", 6);
                        b5.AddAttribute(29, "ChildContent", (RenderFragment)(b6 =>
                        {
                            // The decimal? type argument lets the cost stay empty. The
                            // ValueChanged lambda stores whatever the field reports, null
                            // included.
                            b6.OpenComponent<NumberField<decimal?>>(30);
                            b6.AddComponentParameter(31, "Format", "F2");
                            b6.AddComponentParameter(32, "Label", F["UnitCostPriceTaxExcluding"].Value);
                            b6.AddComponentParameter(33, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(34, "Margin", Margin.Dense);
                            b6.AddComponentParameter(35, "InvalidText", F["InvalidNumber"].Value);
                            b6.AddComponentParameter(36, "Value", Model.Product.UnitCostPriceTaxExcluding);
                            // Because the callback's receiver is this component, the tab rerenders
                            // after this assignment, and the read-only margin and coefficient
                            // boxes reformat whatever Model.Product returns after the new cost.
                            b6.AddAttribute(37, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, __value => Model.Product.UnitCostPriceTaxExcluding = __value));
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(38, "\r\n                ");
                        b5.OpenComponent<MudItem>(39);
                        b5.AddComponentParameter(40, "xs", 6);
                        b5.AddAttribute(41, "ChildContent", (RenderFragment)(b6 =>
                        {
                            // Unit selection is delegated to its own component, which gets the
                            // whole model.
                            b6.OpenComponent<UnitField>(42);
                            b6.AddComponentParameter(43, "Model", Model);
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(44, "\r\n                ");
                        b5.OpenComponent<MudItem>(45);
                        b5.AddComponentParameter(46, "xs", 6);
                        b5.AddAttribute(47, "ChildContent", (RenderFragment)(b6 =>
                        {
                            // The excluding-tax price is set directly here. The margin and
                            // coefficient shown beside it are read back from the product on the
                            // next render rather than computed in this component.
                            b6.OpenComponent<NumberField<decimal?>>(48);
                            b6.AddComponentParameter(49, "Format", "F2");
                            b6.AddComponentParameter(50, "Label", F["SellPriceTaxExcl"].Value);
                            b6.AddComponentParameter(51, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(52, "Margin", Margin.Dense);
                            b6.AddComponentParameter(53, "InvalidText", F["InvalidNumber"].Value);
                            b6.AddComponentParameter(54, "Value", Model.Product.StandardUnitSellPriceTaxExcluding);
                            b6.AddAttribute(55, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, __value => Model.Product.StandardUnitSellPriceTaxExcluding = __value));
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(56, "\r\n                ");
                        b5.OpenComponent<MudItem>(57);
                        b5.AddComponentParameter(58, "xs", 6);
                        b5.AddAttribute(59, "ChildContent", (RenderFragment)(b6 =>
                        {
                            // Read-only display of Margin formatted with 0.00 in the current
                            // culture; for example, 12.3456 shows as 12.35. If the value is null,
                            // interpolation yields an empty string. The Margin parameter a few
                            // lines down is MudBlazor's input spacing and is unrelated to
                            // Model.Product.Margin.
                            b6.OpenComponent<MudTextField<string>>(60);
                            b6.AddComponentParameter(61, "Value", $"{Model.Product.Margin:0.00}");
                            b6.AddComponentParameter(62, "Label", F["Margin"].Value);
                            // CoefHt is a localized format whose placeholder receives
                            // RatioFromTaxExcluding, already rounded to two decimals here; for
                            // example, 1.5 is passed as 1.50.
                            b6.AddComponentParameter(63, "Helper", F["CoefHt", $"{Model.Product.RatioFromTaxExcluding:0.00}"].Value);
                            b6.AddComponentParameter(64, "ReadOnly", true);
                            b6.AddComponentParameter(65, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(66, "Margin", Margin.Dense);
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(67, "\r\n                ");
                        b5.OpenComponent<MudItem>(68);
                        b5.AddComponentParameter(69, "xs", 6);
                        b5.AddAttribute(70, "ChildContent", (RenderFragment)(b6 =>
                        {
                            // Bound as non-nullable decimal, like StandardUnitSellPrice itself, so
                            // this field never hands the model a null. Keep the type argument in
                            // step with the property if either one changes.
                            b6.OpenComponent<NumberField<decimal>>(71);
                            b6.AddComponentParameter(72, "Format", "F2");
                            b6.AddComponentParameter(73, "Label", F["TaxInclPrice"].Value);
                            b6.AddComponentParameter(74, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(75, "Margin", Margin.Dense);
                            b6.AddComponentParameter(76, "InvalidText", F["InvalidNumber"].Value);
                            b6.AddComponentParameter(77, "Value", Model.Product.StandardUnitSellPrice);
                            b6.AddAttribute(78, "ValueChanged", EventCallback.Factory.Create<decimal>(this, __value => Model.Product.StandardUnitSellPrice = __value));
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(79, "\r\n                ");
                        b5.OpenComponent<MudItem>(80);
                        b5.AddComponentParameter(81, "xs", 6);
                        b5.AddAttribute(82, "ChildContent", (RenderFragment)(b6 =>
                        {
                            b6.OpenComponent<MudTextField<string>>(83);
                            // Shows RatioToPrice, the same property the coefficient panel edits,
                            // so this box displays what was typed there.
                            b6.AddComponentParameter(84, "Value", $"{Model.Product.RatioToPrice:0.00}");
                            b6.AddComponentParameter(85, "Label", F["Coefficient"].Value);
                            b6.AddComponentParameter(86, "Helper", F["CoefficientDescription"].Value);
                            b6.AddComponentParameter(87, "ReadOnly", true);
                            b6.AddComponentParameter(88, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(89, "Margin", Margin.Dense);
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                    }));
                    b4.CloseComponent();
                }));
                b3.CloseComponent();
                b3.AddMarkupContent(90, "\r\n        ");
                // Coefficient panel: cost and coefficient are the inputs, and both sell prices and
                // the margin become read-only outputs. Its five xs=6 items fill two rows and half
                // of a third.
                b3.OpenComponent<MudTabPanel>(91);
                b3.AddComponentParameter(92, "Text", F["PriceByCoef"].Value);
                b3.AddAttribute(93, "ChildContent", (RenderFragment)(b4 =>
                {
                    b4.OpenComponent<MudGrid>(94);
                    b4.AddComponentParameter(95, "Spacing", 2);
                    b4.AddAttribute(96, "ChildContent", (RenderFragment)(b5 =>
                    {
                        b5.OpenComponent<MudItem>(97);
                        b5.AddComponentParameter(98, "xs", 6);
                        b5.AddAttribute(99, "ChildContent", (RenderFragment)(b6 =>
                        {
                            b6.OpenComponent<NumberField<decimal?>>(100);
                            b6.AddComponentParameter(101, "Format", "F2");
                            b6.AddComponentParameter(102, "Label", F["UnitCostPriceTaxExcluding"].Value);
                            b6.AddComponentParameter(103, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(104, "Margin", Margin.Dense);
                            b6.AddComponentParameter(105, "InvalidText", F["InvalidNumber"].Value);
                            // The same cost as the direct-price tab's, set keeping the
                            // coefficient: the sell price follows the new cost.
                            b6.AddComponentParameter(106, "Value", Model.Product.UnitCostPriceTaxExcludingFromRatio);
                            b6.AddAttribute(107, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, __value => Model.Product.UnitCostPriceTaxExcludingFromRatio = __value));
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(108, "\r\n                ");
                        b5.OpenComponent<MudItem>(109);
                        b5.AddComponentParameter(110, "xs", 6);
                        b5.AddAttribute(111, "ChildContent", (RenderFragment)(b6 =>
                        {
                            b6.OpenComponent<NumberField<decimal?>>(112);
                            b6.AddComponentParameter(113, "Format", "F2");
                            b6.AddComponentParameter(114, "Label", F["CoefToPrice"].Value);
                            b6.AddComponentParameter(115, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(116, "Margin", Margin.Dense);
                            b6.AddComponentParameter(117, "InvalidText", F["InvalidNumber"].Value);
                            // Within this component, this is the only input that writes
                            // RatioToPrice; the direct panel only displays it. The rerender after
                            // this callback refreshes the read-only boxes that follow.
                            b6.AddComponentParameter(118, "Value", Model.Product.RatioToPrice);
                            b6.AddAttribute(119, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, __value => Model.Product.RatioToPrice = __value));
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(120, "\r\n                ");
                        b5.OpenComponent<MudItem>(121);
                        b5.AddComponentParameter(122, "xs", 6);
                        b5.AddAttribute(123, "ChildContent", (RenderFragment)(b6 =>
                        {
                            b6.OpenComponent<MudTextField<string>>(124);
                            // This is the property the direct panel edits as an input. Here it
                            // only echoes the product's current value.
                            b6.AddComponentParameter(125, "Value", $"{Model.Product.StandardUnitSellPriceTaxExcluding:0.00}");
                            b6.AddComponentParameter(126, "Label", F["SellPriceTaxExcl"].Value);
                            b6.AddComponentParameter(127, "ReadOnly", true);
                            b6.AddComponentParameter(128, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(129, "Margin", Margin.Dense);
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(130, "\r\n                ");
                        b5.OpenComponent<MudItem>(131);
                        b5.AddComponentParameter(132, "xs", 6);
                        b5.AddAttribute(133, "ChildContent", (RenderFragment)(b6 =>
                        {
                            b6.OpenComponent<MudTextField<string>>(134);
                            // Same margin display as in the direct panel. It has its own sequence
                            // numbers because every frame built by this method needs a distinct
                            // one, even when the markup repeats.
                            b6.AddComponentParameter(135, "Value", $"{Model.Product.Margin:0.00}");
                            b6.AddComponentParameter(136, "Label", F["Margin"].Value);
                            b6.AddComponentParameter(137, "Helper", F["CoefHt", $"{Model.Product.RatioFromTaxExcluding:0.00}"].Value);
                            b6.AddComponentParameter(138, "ReadOnly", true);
                            b6.AddComponentParameter(139, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(140, "Margin", Margin.Dense);
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                        b5.AddMarkupContent(141, "\r\n                ");
                        b5.OpenComponent<MudItem>(142);
                        b5.AddComponentParameter(143, "xs", 6);
                        b5.AddAttribute(144, "ChildContent", (RenderFragment)(b6 =>
                        {
                            b6.OpenComponent<MudTextField<string>>(145);
                            // The tax-inclusive price is read-only in this panel; it can only be
                            // typed in the direct panel.
                            b6.AddComponentParameter(146, "Value", $"{Model.Product.StandardUnitSellPrice:0.00}");
                            b6.AddComponentParameter(147, "Label", F["TaxInclPrice"].Value);
                            b6.AddComponentParameter(148, "ReadOnly", true);
                            b6.AddComponentParameter(149, "Variant", Variant.Outlined);
                            b6.AddComponentParameter(150, "Margin", Margin.Dense);
                            b6.CloseComponent();
                        }));
                        b5.CloseComponent();
                    }));
                    b4.CloseComponent();
                }));
                b3.CloseComponent();
            }));
            b2.CloseComponent();
            b2.AddMarkupContent(151, "\r\n    ");
            // This grid sits outside MudTabs, so it shows whichever panel is active; the mt-1
            // class adds a small top margin.
            b2.OpenComponent<MudGrid>(152);
            b2.AddComponentParameter(153, "Spacing", 2);
            b2.AddComponentParameter(154, "Class", "mt-1");
            b2.AddAttribute(155, "ChildContent", (RenderFragment)(b3 =>
            {
                // The first child of the grid is handed the whole model, like the tax components
                // above.
                b3.OpenComponent<SellPricesItems>(156);
                b3.AddComponentParameter(157, "Model", Model);
                b3.CloseComponent();
                b3.AddMarkupContent(158, "\r\n        ");
                b3.OpenComponent<MudItem>(159);
                b3.AddComponentParameter(160, "xs", 6);
                b3.AddAttribute(161, "ChildContent", (RenderFragment)(b4 =>
                {
                    // Another non-nullable decimal binding, so this field never stores a null in
                    // UnitPricePerUnitCode.
                    b4.OpenComponent<NumberField<decimal>>(162);
                    b4.AddComponentParameter(163, "Format", "F2");
                    b4.AddComponentParameter(164, "Label", F["UnitPricePerUnitCode"].Value);
                    b4.AddComponentParameter(165, "Variant", Variant.Outlined);
                    b4.AddComponentParameter(166, "Margin", Margin.Dense);
                    b4.AddComponentParameter(167, "InvalidText", F["InvalidNumber"].Value);
                    b4.AddComponentParameter(168, "Value", Model.Product.UnitPricePerUnitCode);
                    b4.AddAttribute(169, "ValueChanged", EventCallback.Factory.Create<decimal>(this, __value => Model.Product.UnitPricePerUnitCode = __value));
                    b4.CloseComponent();
                }));
                b3.CloseComponent();
                b3.AddMarkupContent(170, "\r\n        ");
                b3.OpenComponent<MudItem>(171);
                b3.AddComponentParameter(172, "xs", 6);
                b3.AddAttribute(173, "ChildContent", (RenderFragment)(b4 =>
                {
                    // Capacity is free text, bound as a string with no number parsing and no
                    // InvalidText message.
                    b4.OpenComponent<MudTextField<string>>(174);
                    b4.AddComponentParameter(175, "Label", F["Capacity"].Value);
                    b4.AddComponentParameter(176, "Variant", Variant.Outlined);
                    b4.AddComponentParameter(177, "Margin", Margin.Dense);
                    b4.AddComponentParameter(178, "Value", Model.Product.Capacity);
                    b4.AddAttribute(179, "ValueChanged", EventCallback.Factory.Create<string>(this, __value => Model.Product.Capacity = __value));
                    b4.CloseComponent();
                }));
                b3.CloseComponent();
                b3.AddMarkupContent(180, "\r\n        ");
                b3.OpenComponent<MudItem>(181);
                // xs=12 gives this field a full row of its own.
                b3.AddComponentParameter(182, "xs", 12);
                b3.AddAttribute(183, "ChildContent", (RenderFragment)(b4 =>
                {
                    // Labelled with the FormulaPrice text but bound to SetUnitSellPrice; edits go
                    // straight into that property.
                    b4.OpenComponent<NumberField<decimal>>(184);
                    b4.AddComponentParameter(185, "Format", "F2");
                    b4.AddComponentParameter(186, "Label", F["FormulaPrice"].Value);
                    b4.AddComponentParameter(187, "Variant", Variant.Outlined);
                    b4.AddComponentParameter(188, "Margin", Margin.Dense);
                    b4.AddComponentParameter(189, "InvalidText", F["InvalidNumber"].Value);
                    b4.AddComponentParameter(190, "Value", Model.Product.SetUnitSellPrice);
                    b4.AddAttribute(191, "ValueChanged", EventCallback.Factory.Create<decimal>(this, __value => Model.Product.SetUnitSellPrice = __value));
                    b4.CloseComponent();
                }));
                b3.CloseComponent();
            }));
            b2.CloseComponent();
            b2.AddMarkupContent(192, "\r\n    ");
            // The switch for IsPriceRequired. Its callback again uses this component as the
            // receiver, so the tab rerenders after each toggle.
            b2.OpenComponent<FormSwitch>(193);
            b2.AddComponentParameter(194, "Title", F["PriceRequired"].Value);
            b2.AddComponentParameter(195, "Description", F["PriceRequiredDescription"].Value);
            b2.AddComponentParameter(196, "Value", Model.Product.IsPriceRequired);
            b2.AddComponentParameter(197, "ValueChanged", EventCallback.Factory.Create<bool>(this, __value => Model.Product.IsPriceRequired = __value));
            b2.CloseComponent();
        }));
        // Closes the sell-price section, which balances the Open at the start of this second
        // block.
        b.CloseComponent();
    }
}
