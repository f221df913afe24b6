/*
 * Renders a modal color picker and sends every choice back to the bound ColorSelectDialogModel,
 * which holds the current color, the lists to show and the selection actions. The render builds
 * one overlay holding a card with a header, a free-entry row, the model's named palette and a grid
 * of plain color strings. Each click calls a model method through an EventCallback whose receiver
 * is this component, so the component re-renders afterwards and reads SelectedColor again. The
 * dialog keeps no state of its own, and it leaves visibility and closing to the model or the
 * parent.
 */
using System;
using Microsoft.AspNetCore.Components;
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.Components.Dialogs.CommonDialogs
{
  public class UIColorSelectDialog : ComponentBase
  {
    /// <summary>
    /// Must be set before the first render. The tree reads Title, SelectedColor, PaletteColors and
    /// ColorList without checks, so a missing model fails during rendering, not on a click.
    /// </summary>
    [Parameter]
    public ColorSelectDialogModel ViewModel { get; set; } = default!;

    /// <summary>
    /// The integer first argument of each call is a sequence number that the renderer uses to match
    /// frames between renders. These numbers are constants. The ones inside the loops repeat for
    /// every item, and the renderer accepts that for repeated content.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
      __builder.OpenComponent<MudBlazor.MudOverlay>(0);
      // Visible is fixed to true, so the dialog shows whenever this component is in the tree.
      // Hiding it means removing the component.
      __builder.AddComponentParameter(1, "Visible", true);
      __builder.AddComponentParameter(2, "DarkBackground", true);
      // With AutoClose off, a click on the dimmed backdrop does not dismiss the dialog. Only the
      // controls below reach the model.
      __builder.AddComponentParameter(3, "AutoClose", false);
      __builder.AddComponentParameter(4, "ZIndex", 9999);
      __builder.AddComponentParameter(5, "Class", "d-flex align-center justify-center pa-4");
      __builder.AddComponentParameter(6, "Style", "backdrop-filter: blur(4px);");
      __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
        __builder2.OpenComponent<MudBlazor.MudPaper>(8);
        __builder2.AddComponentParameter(9, "Class", "pa-5 d-flex flex-column gap-4");
        // The card is 480px wide but capped at 95% of the viewport width. The style on the next
        // lines also caps its height at 90% of the viewport.
        __builder2.AddComponentParameter(10, "Width", "480px");
        __builder2.AddComponentParameter(11, "MaxWidth", "95vw");
        __builder2.AddComponentParameter(12, "Style", "max-height: 90vh; border-radius: 16px;");
        __builder2.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder3) => {
          __builder3.OpenElement(14, "div");
          __builder3.AddAttribute(15, "class", "d-flex align-center justify-space-between w-100 flex-shrink-0");
          __builder3.AddAttribute(16, "style", "width: 100%;");
          __builder3.OpenComponent<MudBlazor.MudIconButton>(17);
          __builder3.AddComponentParameter(18, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
          __builder3.AddComponentParameter(19, "Size", MudBlazor.Size.Medium);
          // The header button titled "Fermer" calls Cancel on the model. What cancelling does is
          // decided by the model.
          __builder3.AddComponentParameter(20, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.Cancel()));
          __builder3.AddComponentParameter(21, "title", "Fermer");
          __builder3.CloseComponent();
          // These markup entries are only whitespace text nodes between sibling elements. They
          // carry no content.
          __builder3.AddMarkupContent(22, "\r\n            ");
          __builder3.OpenElement(23, "div");
          __builder3.AddAttribute(24, "class", "flex-grow-1 text-center mr-8");
          __builder3.OpenComponent<MudBlazor.MudText>(25);
          __builder3.AddComponentParameter(26, "Typo", MudBlazor.Typo.caption);
          __builder3.AddComponentParameter(27, "Color", MudBlazor.Color.Secondary);
          __builder3.AddComponentParameter(28, "Class", "text-uppercase font-weight-bold");
          __builder3.AddComponentParameter(29, "Style", "letter-spacing: .1em;");
          __builder3.AddAttribute(30, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
            __builder4.AddContent(31, "Couleur");
          }));
          __builder3.CloseComponent();
          __builder3.AddMarkupContent(32, "\r\n                ");
          __builder3.OpenComponent<MudBlazor.MudText>(33);
          __builder3.AddComponentParameter(34, "Typo", MudBlazor.Typo.subtitle1);
          __builder3.AddComponentParameter(35, "Class", "font-weight-bold");
          __builder3.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
            __builder4.AddContent(37, ViewModel.Title);
          }));
          __builder3.CloseComponent();
          __builder3.CloseElement();
          // Closes the title column, then the header row.
          __builder3.CloseElement();
          __builder3.AddMarkupContent(38, "\r\n\r\n        ");
          __builder3.OpenElement(39, "div");
          __builder3.AddAttribute(40, "class", "d-flex flex-column gap-3 overflow-y-auto pr-1");
          // flex: 1 with min-height: 0 lets this body shrink below its content inside the
          // height-capped card. As a result, overflow-y-auto scrolls the sections instead of
          // pushing the card past 90vh.
          __builder3.AddAttribute(41, "style", "flex: 1; min-height: 0;");
          __builder3.OpenElement(42, "div");
          __builder3.AddAttribute(43, "class", "d-flex flex-column gap-2");
          __builder3.OpenComponent<MudBlazor.MudText>(44);
          __builder3.AddComponentParameter(45, "Typo", MudBlazor.Typo.caption);
          __builder3.AddComponentParameter(46, "Color", MudBlazor.Color.Secondary);
          __builder3.AddComponentParameter(47, "Class", "font-weight-bold");
          __builder3.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
            __builder4.AddMarkupContent(49, "Couleur personnalis\u00E9e");
          }));
          __builder3.CloseComponent();
          __builder3.AddMarkupContent(50, "\r\n                ");
          __builder3.OpenElement(51, "div");
          __builder3.AddAttribute(52, "class", "d-flex align-center gap-2");
          __builder3.OpenElement(53, "div");
          // This is the preview square. A null SelectedColor shows as "transparent", and any other
          // string goes into the CSS as typed. For example, "#1E88E5" gives background-color:
          // #1E88E5;, while a string the browser cannot parse leaves the square without a
          // background.
          __builder3.AddAttribute(54, "style", "width: 40px; height: 40px; border-radius: 10px; flex-shrink: 0; border: 1px solid var(--mud-palette-divider); background-color: " + (ViewModel.SelectedColor ?? "transparent") + ";");
          __builder3.CloseElement();
          __builder3.AddMarkupContent(55, "\r\n                    ");
          __builder3.OpenComponent<MudBlazor.MudTextField<string>>(56);
          __builder3.AddComponentParameter(57, "Placeholder", "#RRGGBB");
          __builder3.AddComponentParameter(58, "Variant", MudBlazor.Variant.Outlined);
          __builder3.AddComponentParameter(59, "Margin", MudBlazor.Margin.Dense);
          __builder3.AddComponentParameter(60, "Style", "font-family:monospace;");
          __builder3.AddComponentParameter(61, "Value", ViewModel.SelectedColor);
          // Two-way binding: every edit in the text field is written straight into
          // ViewModel.SelectedColor, and the preview square follows on the next render. Typing
          // never calls SelectColor. Only the Valider button passes the typed value on.
          __builder3.AddComponentParameter(62, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, value => ViewModel.SelectedColor = value, ViewModel.SelectedColor)));
          __builder3.CloseComponent();
          __builder3.AddMarkupContent(63, "\r\n                    ");
          __builder3.OpenComponent<MudBlazor.MudButton>(64);
          __builder3.AddComponentParameter(65, "Variant", MudBlazor.Variant.Filled);
          __builder3.AddComponentParameter(66, "Color", MudBlazor.Color.Primary);
          // Null becomes an empty string, so SelectColor never receives null from this button.
          __builder3.AddComponentParameter(67, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.SelectColor(ViewModel.SelectedColor ?? string.Empty)));
          __builder3.AddAttribute(68, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
            __builder4.AddContent(69, "Valider");
          }));
          __builder3.CloseComponent();
          __builder3.CloseElement();
          __builder3.CloseElement();
          __builder3.AddMarkupContent(70, "\r\n\r\n            ");
          __builder3.OpenElement(71, "div");
          __builder3.AddAttribute(72, "class", "d-flex flex-column gap-2");
          __builder3.OpenComponent<MudBlazor.MudText>(73);
          __builder3.AddComponentParameter(74, "Typo", MudBlazor.Typo.caption);
          __builder3.AddComponentParameter(75, "Color", MudBlazor.Color.Secondary);
          __builder3.AddComponentParameter(76, "Class", "font-weight-bold");
          __builder3.AddAttribute(77, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
            __builder4.AddContent(78, "Palette de l'application");
          }));
          __builder3.CloseComponent();
          __builder3.AddMarkupContent(79, "\r\n                ");
          __builder3.OpenElement(80, "div");
          __builder3.AddAttribute(81, "class", "d-flex flex-wrap gap-3");
          // Each palette entry supplies Hex for the swatch color and the click, and Name for the
          // caption below it. An empty list leaves only the heading and an empty row.
          foreach (var color in ViewModel.PaletteColors)
          {
            __builder3.OpenElement(82, "div");
            __builder3.AddAttribute(83, "class", "d-flex flex-column align-center gap-1");
            __builder3.AddAttribute(84, "style", "width: 60px;");
            __builder3.OpenElement(85, "button");
            __builder3.AddAttribute(86, "type", "button");
            // The foreach variable is new on each iteration, so each button's lambda captures its
            // own entry and not the last one.
            __builder3.AddAttribute(87, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.SelectColor(color.Hex)));
            __builder3.AddAttribute(88, "style", "width: 44px; height: 44px; border-radius: 10px; cursor: pointer; border: 1px solid var(--mud-palette-divider); background-color: " + color.Hex + ";");
            __builder3.CloseElement();
            __builder3.AddMarkupContent(89, "\r\n                            ");
            __builder3.OpenComponent<MudBlazor.MudText>(90);
            __builder3.AddComponentParameter(91, "Typo", MudBlazor.Typo.caption);
            __builder3.AddComponentParameter(92, "Class", "mud-text-secondary text-center");
            __builder3.AddComponentParameter(93, "Style", "line-height:1.1;");
            __builder3.AddAttribute(94, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
              __builder4.AddContent(95, color.Name);
            }));
            __builder3.CloseComponent();
            __builder3.CloseElement();
          }
          // Closes the wrapping swatch row, then the palette section.
          __builder3.CloseElement();
          __builder3.CloseElement();
          __builder3.AddMarkupContent(96, "\r\n\r\n            ");
          __builder3.OpenElement(97, "div");
          __builder3.AddAttribute(98, "class", "d-flex flex-column gap-2");
          __builder3.OpenComponent<MudBlazor.MudText>(99);
          __builder3.AddComponentParameter(100, "Typo", MudBlazor.Typo.caption);
          __builder3.AddComponentParameter(101, "Color", MudBlazor.Color.Secondary);
          __builder3.AddComponentParameter(102, "Class", "font-weight-bold");
          __builder3.AddAttribute(103, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder4) => {
            __builder4.AddContent(104, "Autres couleurs");
          }));
          __builder3.CloseComponent();
          __builder3.AddMarkupContent(105, "\r\n\r\n                ");
          __builder3.OpenElement(106, "div");
          // auto-fill with minmax(36px, 1fr) fits as many 36px-or-wider columns as the card
          // allows, so the column count follows the card width.
          __builder3.AddAttribute(107, "style", "display: grid; grid-template-columns: repeat(auto-fill, minmax(36px, 1fr)); gap: 6px; width: 100%;");
          // Only null or the exact, case-sensitive string "Transparent" counts as transparent. A
          // SelectedColor of "transparent" or "" leaves the tile without the highlight.
          var transparentSelected = ViewModel.SelectedColor == null || ViewModel.SelectedColor == "Transparent";
          __builder3.OpenElement(108, "button");
          __builder3.AddAttribute(109, "type", "button");
          // This first grid cell is always rendered. It calls SelectTransparent, not SelectColor,
          // so the model decides how transparency is stored.
          __builder3.AddAttribute(110, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.SelectTransparent()));
          // The selected state shows as a 2px primary border instead of the 1px divider. The four
          // 45-degree gradients, at an 8px size with 4px offsets, draw a checkerboard so the tile
          // reads as "no color".
          __builder3.AddAttribute(111, "style", "width: 36px; height: 36px; border-radius: 8px; cursor: pointer; display: flex; align-items: center; justify-content: center; border: " + (transparentSelected ? "2px solid var(--mud-palette-primary)" : "1px solid var(--mud-palette-divider)") + "; background-color: var(--mud-palette-surface); background-image: linear-gradient(45deg, var(--mud-palette-divider) 25%, transparent 25%), linear-gradient(-45deg, var(--mud-palette-divider) 25%, transparent 25%), linear-gradient(45deg, transparent 75%, var(--mud-palette-divider) 75%), linear-gradient(-45deg, transparent 75%, var(--mud-palette-divider) 75%); background-size: 8px 8px; background-position: 0 0, 0 4px, 4px -4px, -4px 0;");
          __builder3.CloseElement();
          // ColorList items are plain strings. Each one serves as both the CSS background and the
          // value passed to SelectColor. Unlike the transparent tile, these buttons never get a
          // selected border.
          foreach (var colorOption in ViewModel.ColorList)
          {
            __builder3.OpenElement(112, "button");
            __builder3.AddAttribute(113, "type", "button");
            __builder3.AddAttribute(114, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.SelectColor(colorOption)));
            __builder3.AddAttribute(115, "style", "width: 36px; height: 36px; border-radius: 8px; cursor: pointer; background-color: " + colorOption + "; border: 1px solid var(--mud-palette-divider);");
            __builder3.CloseElement();
          }
          // Closes, in order, the grid, the "Autres couleurs" section and the scrolling body.
          __builder3.CloseElement();
          __builder3.CloseElement();
          __builder3.CloseElement();
        }));
        // Closes the card, then the overlay on the line below.
        __builder2.CloseComponent();
      }));
      __builder.CloseComponent();
    }
  }
}
