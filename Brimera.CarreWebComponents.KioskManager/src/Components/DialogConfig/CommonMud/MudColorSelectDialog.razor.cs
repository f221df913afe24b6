/*
 * Renders a colour-picker dialog inside KioskDlgShell, taking every value from ViewModel and
 * sending every click back to it. The body shows an optional grid of colours already used on the
 * kiosk, then a "none" swatch followed by the ColorList palette. The footer previews the current
 * choice. The component keeps no state of its own: ViewModel.SelectedColor drives every highlight.
 * Each handler is created with this component as receiver, so Blazor re-renders it after
 * SelectColor, SelectTransparent or Cancel runs. ViewModel must be set before the first render.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    public class MudColorSelectDialog : ComponentBase 
    {
        [Parameter]
        public ColorSelectDialogModel ViewModel { get; set; }

        /// <summary>
        /// Null and the exact string "Transparent" both count as "no colour". The comparison is
        /// case-sensitive, so only that spelling is matched.
        /// </summary>
        private bool IsNone => ViewModel.SelectedColor == null || ViewModel.SelectedColor == "Transparent";

        /// <summary>
        /// Sequence numbers identify each code location for the renderer's diff, so they stay
        /// fixed. A number reused inside a loop is the same location repeated.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddComponentParameter(1, "Title", ViewModel.Title);
            builder.AddComponentParameter(2, "Kicker", "Couleur");
            builder.AddComponentParameter(3, "MaxWidth", "min(600px, 95vw)");
            // Dismissing the shell goes through ViewModel.Cancel, the same as a cancel action.
            builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
            builder.AddAttribute(5, "ChildContent", new RenderFragment(BuildColorContent));
            builder.AddAttribute(44, "Footer", new RenderFragment(BuildColorFooter));
            builder.CloseComponent();
        }

        private void BuildColorContent(RenderTreeBuilder builder)
        {
            // The used-colours block, including its divider, appears only when the list has
            // entries. UsedColors must not be null, because Count is read directly.
            if (ViewModel.UsedColors.Count > 0)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "class", "kdlg-used-colors");
                builder.OpenComponent<MudText>(8);
                builder.AddComponentParameter(9, "Typo", Typo.caption);
                builder.AddComponentParameter(10, "Style", "color:#9CA3AF;");
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(inner => inner.AddMarkupContent(12, "Déjà utilisées sur cette borne")));
                builder.CloseComponent();
                builder.AddMarkupContent(13, "\r\n            ");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "kdlg-color-grid");
                foreach (string usedColor in ViewModel.UsedColors)
                {
                    // Each click handler captures its own colour string.
                    string color = usedColor;
                    // For example, colour "#FF0000" with path entry "Accueil" gives the tooltip
                    // "#FF0000 — Accueil". A missing entry or a null UsedColorPaths gives just
                    // "#FF0000".
                    string tooltip = ViewModel.UsedColorPaths != null && ViewModel.UsedColorPaths.TryGetValue(color, out string path)
                        ? color + " — " + path
                        : color;
                    builder.OpenElement(16, "div");
                    // The highlight uses exact string equality. A colour that appears in both
                    // grids is marked in both.
                    builder.AddAttribute(17, "class", "kdlg-swatch " + (ViewModel.SelectedColor == color ? "on" : ""));
                    builder.AddAttribute(18, "style", "background-color:" + color + ";");
                    builder.AddAttribute(19, "title", tooltip);
                    builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.SelectColor(color)));
                    if (ViewModel.SelectedColor == color)
                    {
                        builder.AddMarkupContent(21, "<span class=\"kdlg-check\">✓</span>");
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
                // Closes the colour grid first, then the kdlg-used-colors wrapper.
                builder.CloseElement();
                builder.AddMarkupContent(22, "\r\n        ");
                builder.OpenComponent<MudDivider>(23);
                builder.AddComponentParameter(24, "Class", "my-2");
                builder.CloseComponent();
            }

            builder.OpenComponent<MudText>(25);
            builder.AddComponentParameter(26, "Typo", Typo.caption);
            builder.AddComponentParameter(27, "Style", "color:#9CA3AF;");
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(inner => inner.AddMarkupContent(29, "Sélectionner une couleur")));
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\r\n    ");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "kdlg-color-grid");

            // The "none" swatch always comes first in the palette grid. It is highlighted under
            // the same IsNone rule the footer uses.
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "kdlg-swatch kdlg-swatch-none " + (IsNone ? "on" : ""));
            builder.AddAttribute(35, "title", "Aucune couleur (transparent)");
            builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.SelectTransparent));
            if (IsNone)
            {
                // The dark check mark is used because this swatch has no background colour.
                builder.AddMarkupContent(37, "<span class=\"kdlg-check\" style=\"color:#111;\">✓</span>");
            }
            else
            {
                builder.AddMarkupContent(38, "<span style=\"font-size:20px;color:#bbb;\">∅</span>");
            }
            builder.CloseElement();

            // Palette swatches have no tooltip, unlike the used-colour swatches.
            foreach (string paletteColor in ViewModel.ColorList)
            {
                string color = paletteColor;
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "kdlg-swatch " + (ViewModel.SelectedColor == color ? "on" : ""));
                builder.AddAttribute(41, "style", "background-color:" + color + ";");
                builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.SelectColor(color)));
                if (ViewModel.SelectedColor == color)
                {
                    builder.AddMarkupContent(43, "<span class=\"kdlg-check\">✓</span>");
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        private void BuildColorFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "kdlg-color-footer " + (IsNone ? "kdlg-color-footer--none" : ""));
            // When a colour is chosen, its string is used as-is as the CSS background. A value
            // that is not a valid CSS colour simply leaves the preview unpainted.
            builder.AddAttribute(47, "style", "background-color:" + (IsNone ? "transparent" : ViewModel.SelectedColor) + ";");
            if (IsNone)
            {
                builder.AddMarkupContent(48, "<span class=\"kdlg-color-footer-tag\">Aucune couleur (transparent)</span>");
            }
            else
            {
                builder.OpenElement(49, "span");
                builder.AddAttribute(50, "class", "kdlg-color-footer-tag");
                builder.AddAttribute(51, "style", "font-family:monospace;");
                // AddContent HTML-encodes the colour text, unlike the fixed markup strings above.
                builder.AddContent(52, ViewModel.SelectedColor);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
