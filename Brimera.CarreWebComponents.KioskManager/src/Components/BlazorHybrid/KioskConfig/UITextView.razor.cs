/*
 * Renders an editing panel for a text configuration, showing a titled group whose fields depend on
 * the capacity flags that configuration carries. Each field writes straight back into the Config
 * instance on input, so edits land in the parent's object with no separate save step. The text
 * field needs both the ShowText parameter and the text-edit flag, while the two colour pickers and
 * the font-size slider each need only their own flag. When Config is null, nothing is rendered.
 */
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig
{
    public class UITextView : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// The parent's instance is edited in place; when it is null the whole panel is skipped.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.ParameterAttribute] public global::Brimera.Objects.UIConfig.UITextConfig? Config { get; set; }

        /// <summary>
        /// Shown as the group title; a null Label renders an empty title rather than failing.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.ParameterAttribute] public string Label { get; set; } = "Configuration du texte";

        /// <summary>
        /// Lets a parent hide the text field even when the capacity flags would allow it.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.ParameterAttribute] public bool ShowText { get; set; } = true;

        /// <summary>
        /// Each integer passed to the builder is a fixed sequence number the renderer uses to match
        /// frames between renders, so new fields need their own numbers rather than reused ones.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (Config is not null)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "pf-group");
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "pf-group-title");
                __builder.AddContent(4, Label ?? string.Empty);
                __builder.CloseElement();
                // The text input appears only when both conditions hold, so ShowText set to false
                // hides it regardless of Capacity.
                if (ShowText && Config.Capacity.HasFlag(global::Brimera.Objects.UIConfig.UITextCapacity.CanEditText))
                {
                    __builder.OpenElement(5, "div");
                    __builder.AddAttribute(6, "class", "pf");
                    __builder.AddMarkupContent(7, "<div class=\"pf-label\">Texte (FR)</div>\r\n                ");
                    __builder.OpenElement(8, "input");
                    __builder.AddAttribute(9, "class", "inp");
                    __builder.AddAttribute(10, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(Config.TextFR));
                    // The binder assigns TextFR on every keystroke, not on blur, so the model
                    // tracks the input as the user types.
                    __builder.AddAttribute(11, "oninput", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => Config.TextFR = __value, Config.TextFR));
                    // Marks "value" as updated by the browser itself, so re-renders triggered by
                    // typing do not overwrite what the user is entering.
                    __builder.SetUpdatesAttributeName("value");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                // The mask test passes only when every bit of CanEditForeColor is present in
                // Capacity.
                if ((Config.Capacity & global::Brimera.Objects.UIConfig.UITextCapacity.CanEditForeColor) == global::Brimera.Objects.UIConfig.UITextCapacity.CanEditForeColor)
                {
                    __builder.OpenElement(12, "div");
                    __builder.AddAttribute(13, "class", "pf");
                    __builder.AddMarkupContent(14, "<div class=\"pf-label\">Couleur du texte</div>\r\n                ");
                    __builder.OpenElement(15, "div");
                    __builder.AddAttribute(16, "class", "color-pick");
                    __builder.OpenElement(17, "div");
                    __builder.AddAttribute(18, "class", "color-swatch");
                    // With a null ForeColor this yields "background:" with no value, which the
                    // browser ignores, leaving the swatch unstyled.
                    __builder.AddAttribute(19, "style", "background:" + Config.ForeColor);
                    __builder.OpenElement(20, "input");
                    __builder.AddAttribute(21, "type", "color");
                    __builder.AddAttribute(22, "value", Config.ForeColor);
                    // A null event value keeps the current colour instead of clearing it.
                    __builder.AddAttribute(23, "oninput", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, e => Config.ForeColor = e.Value?.ToString() ?? Config.ForeColor));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(24, "\r\n                    ");
                    __builder.OpenElement(25, "span");
                    __builder.AddAttribute(26, "class", "color-hex");
                    // Falls back to "Aucune" so a missing colour still shows some text next to the
                    // swatch.
                    __builder.AddContent(27, Config.ForeColor ?? "Aucune");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                if ((Config.Capacity & global::Brimera.Objects.UIConfig.UITextCapacity.CanEditBackColor) == global::Brimera.Objects.UIConfig.UITextCapacity.CanEditBackColor)
                {
                    __builder.OpenElement(28, "div");
                    __builder.AddAttribute(29, "class", "pf");
                    __builder.AddMarkupContent(30, "<div class=\"pf-label\">Couleur de fond</div>\r\n                ");
                    __builder.OpenElement(31, "div");
                    __builder.AddAttribute(32, "class", "color-pick");
                    __builder.OpenElement(33, "div");
                    __builder.AddAttribute(34, "class", "color-swatch");
                    __builder.AddAttribute(35, "style", "background:" + Config.BackColor);
                    __builder.OpenElement(36, "input");
                    __builder.AddAttribute(37, "type", "color");
                    __builder.AddAttribute(38, "value", Config.BackColor);
                    // Same pattern as the text colour: a null event value leaves BackColor
                    // unchanged.
                    __builder.AddAttribute(39, "oninput", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.ChangeEventArgs>(this, e => Config.BackColor = e.Value?.ToString() ?? Config.BackColor));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(40, "\r\n                    ");
                    __builder.OpenElement(41, "span");
                    __builder.AddAttribute(42, "class", "color-hex");
                    __builder.AddContent(43, Config.BackColor ?? "Aucune");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                if ((Config.Capacity & global::Brimera.Objects.UIConfig.UITextCapacity.CanEditFontSize) == global::Brimera.Objects.UIConfig.UITextCapacity.CanEditFontSize)
                {
                    __builder.OpenElement(44, "div");
                    __builder.AddAttribute(45, "class", "pf");
                    __builder.AddMarkupContent(46, "<div class=\"pf-label\">Taille de police</div>\r\n                ");
                    __builder.OpenElement(47, "div");
                    __builder.AddAttribute(48, "class", "pf-row");
                    __builder.AddAttribute(49, "style", "gap:12px;");
                    // The slider is limited to whole sizes from 8 to 120.
                    __builder.OpenComponent<KioskSlider>(50);
                    __builder.AddComponentParameter(51, "Min", 8);
                    __builder.AddComponentParameter(52, "Max", 120);
                    __builder.AddComponentParameter(53, "Step", 1);
                    // A null FontSize displays as 16, but Config keeps null until the slider is
                    // moved; an untouched config therefore shows "16 px" while its FontSize stays
                    // null.
                    __builder.AddComponentParameter(54, "Value", Config.FontSize ?? 16);
                    // Writes the chosen size back; because the callback is bound to this
                    // component, it re-renders and the px label next to the slider follows the new
                    // value.
                    __builder.AddComponentParameter(55, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, (int v) => Config.FontSize = v));
                    __builder.AddComponentParameter(56, "Color", global::MudBlazor.Color.Primary);
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(57, "\r\n                    ");
                    __builder.OpenElement(58, "span");
                    __builder.AddAttribute(59, "class", "inp-unit");
                    __builder.AddAttribute(60, "style", "min-width:40px; text-align:right;");
                    // Uses the same 16 fallback as the slider so the label and the slider position
                    // agree.
                    __builder.AddContent(61, Config.FontSize ?? 16);
                    __builder.AddContent(62, " px");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                // Closes the outer group opened at the top, after all optional fields.
                __builder.CloseElement();
            }
        }
    }
}
