/*
 * Renders three kiosk modal overlays as hand-built Blazor render trees: a product detail panel, a
 * letter keypad for typing a name, and a digit keypad. Each one derives from
 * KioskOverlayComponentBase with its own model type. Each one wraps its panel in a backdrop div
 * whose clicks go to OnBackdropTapped, while the panel stops click propagation so taps inside it
 * never reach the backdrop. Every button forwards to a model method (Add, Cancel, PressKey, Clear,
 * Delete, PressSpace, ConfirmAsync), so the models hold the state and these components only draw
 * it. The product overlay turns session appearance settings into inline CSS strings; the keypads
 * read Model.Config directly.
 */
using System;
using System.Linq;
using System.Text;
using Brimera.Objects.Kiosk;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Theming;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

/// <summary>The product description overlay: large image, name, price, description, allergens
/// and a single add button.</summary>
public class KioskProductDescriptionOverlay : KioskOverlayComponentBase<KioskProductDescriptionModel>
{
    /// <summary>
    /// This is read again on every access and is null when the session has no appearance config or
    /// no ProductDescription section, which is why every use below goes through ?. and child
    /// components may receive null configs.
    /// </summary>
    private KioskProductDescriptionConfig Config => this.Session.KioskAppearanceConfig?.ProductDescription;

    /// <summary>The price badge, painted with the palette's primary and on-primary colours.</summary>
    private string PriceBadgeStyle
    {
        get
        {
            Brimera.Objects.UIConfig.ColorPalette pal = this.Session.KioskAppearanceConfig?.General?.Palette;
            // With no palette, both interpolations are empty, giving "background-color:;color:;".
            return $"background-color:{pal?.Primary};color:{pal?.OnPrimary};";
        }
    }

    /// <summary>The allergen badge card, composed from the <c>AllergenBadge</c> box alone when the
    /// designer configured one; an unconfigured badge emits nothing.</summary>
    private string AllergenBadgeStyle
    {
        get
        {
            Brimera.Objects.UIConfig.UIBorderConfig border = this.Config?.AllergenBadge?.Border;
            // With no badge border configured, the style is empty and each allergen item gets an
            // empty style attribute.
            if (border == null) return string.Empty;

            System.Text.StringBuilder style = new();
            if (!string.IsNullOrEmpty(border.BackColor))
                style.Append($"background-color:{border.BackColor};");

            // The badge's own border colour wins; otherwise the palette primary is used for the
            // border or the accent bar.
            string color = !string.IsNullOrEmpty(border.BorderColor)
                ? border.BorderColor
                : this.Session.KioskAppearanceConfig?.General?.Palette?.Primary;

            // Width 0 is a bare inset box, width 1 a full border, anything wider a left accent bar.
            int width = border.BorderWidth ?? 4;
            // A missing BorderWidth counts as 4, so an unset width takes the last branch. For
            // example, colour #c00 gives "border:none;border-left:4px solid
            // #c00;padding-left:16px;".
            if (width == 0)
                style.Append("border:none;padding-left:20px;");
            else if (width == 1)
                style.Append($"border:1px solid {color};padding-left:20px;");
            else
                style.Append($"border:none;border-left:{width}px solid {color};padding-left:16px;");

            // When the four corners are different, the first one decides whether the badge is a pill.
            string radius = border.CornerRadius;
            // Only the first comma-separated corner is parsed. "48,0,0,48" becomes a 999px pill,
            // while "12,12,40,40" goes through KioskBlazorStyle.Radius. A non-numeric first corner
            // fails TryParse and also falls through to Radius. A null radius short-circuits the
            // whole ?. chain to null, so TryParse returns false and no radius is written.
            if ((int.TryParse(radius?.Split(',')[0].Trim(), out int firstCorner) && firstCorner >= 40) || radius == "999")
                style.Append("border-radius:999px;");
            else if (!string.IsNullOrEmpty(radius))
                style.Append($"border-radius:{KioskBlazorStyle.Radius(radius)};");
            // Margin is added only when it is set, after being reshaped by KioskBlazorStyle.Box.
            if (!string.IsNullOrEmpty(border.Margin))
                style.Append($"margin:{KioskBlazorStyle.Box(border.Margin)};");
            return style.ToString();
        }
    }

    /// <summary>The allergen icon frame — width and height only, falling back on each other.</summary>
    private string AllergenIconStyle
    {
        get
        {
            Brimera.Objects.UIConfig.UIImageConfig image = this.Config?.AllergenBadge?.Image;
            // Returns empty unless Width or Height is positive; a null image also satisfies both
            // "is not > 0" tests, so image is non-null past this point.
            if (image?.Width is not > 0 && image?.Height is not > 0) return string.Empty;

            // A missing side copies the other: Width 32 with Height null gives
            // "width:32px;height:32px;". ?? replaces only null, so Width 0 with Height 30 gives
            // "width:0px;height:30px;".
            int width = image.Width ?? image.Height ?? 40;
            int height = image.Height ?? image.Width ?? 40;
            return $"width:{width}px;height:{height}px;";
        }
    }

    /// <summary>The allergen label paint — fore colour plus the style frame.</summary>
    private string AllergenTextStyle
    {
        get
        {
            // The badge's own text config is preferred; otherwise the description's allergen
            // detail text styling is used.
            Brimera.Objects.UIConfig.UITextConfig text = this.Config?.AllergenBadge?.Text
                ?? this.Config?.DetailAllergen;
            if (text == null) return string.Empty;

            // The fore colour is appended after the label style, so within the one style attribute
            // it overrides any color declared earlier.
            string style = this.Theme.Label(text);
            if (!string.IsNullOrEmpty(text.ForeColor))
                style += "color:" + text.ForeColor + ";";

            return style;
        }
    }

    /// <summary>
    /// The sequence numbers are literal constants tied to each call site, and Blazor's diff uses
    /// them to match frames between renders. Keep them fixed and increasing when editing, and never
    /// compute them. Reusing one number inside a loop is expected.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-overlay");
        // A tap on the dimmed area outside the panel is handled by the base class's
        // OnBackdropTapped.
        __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "k-panel k-flow k-desc");
        // SurfaceFrame comes from the base class and may be handed a null border when no config
        // exists.
        __builder.AddAttribute(5, "style", SurfaceFrame(Config?.Border));

        // Stopping propagation here keeps taps on the panel, its buttons included, from bubbling
        // to the backdrop handler above.
        __builder.AddEventStopPropagationAttribute(6, "onclick", true);
        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "k-desc-body");
        var imageUrl = Model.ImageUrl;

        // The media block is skipped only for a null URL; an empty string still renders a
        // KioskImage.
        if (imageUrl != null)
        {
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "k-desc-media");
            __builder.OpenComponent<KioskImage>(11);
            __builder.AddComponentParameter(12, "Config", Config?.Image);
            __builder.AddComponentParameter(13, "Url", imageUrl);
            __builder.AddComponentParameter(14, "Class", "k-desc-media-img");
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        __builder.OpenElement(15, "div");
        __builder.AddAttribute(16, "class", "k-desc-head");
        __builder.OpenComponent<KioskText>(17);
        __builder.AddComponentParameter(18, "Config", Config?.TitleProductName);
        __builder.AddComponentParameter(19, "Text", Model.Name);
        __builder.AddComponentParameter(20, "Class", "k-desc-name");
        __builder.CloseComponent();
        // This whitespace keeps the spacing between the name and the price badge that markup would
        // have produced.
        __builder.AddMarkupContent(21, "\r\n                ");
        __builder.OpenElement(22, "span");
        __builder.AddAttribute(23, "class", "k-desc-price");
        __builder.AddAttribute(24, "style", PriceBadgeStyle);
        // The price is added as text content, so it is HTML-encoded rather than parsed as markup.
        __builder.AddContent(25, Model.PriceText);
        __builder.CloseElement();
        __builder.CloseElement();

        // A null, empty or whitespace-only description drops both its heading and its body.
        if (!string.IsNullOrWhiteSpace(Model.Description))
        {
            __builder.OpenComponent<KioskText>(26);
            __builder.AddComponentParameter(27, "Config", Config?.TitleDescription);
            __builder.AddComponentParameter(28, "Class", "k-desc-label");
            __builder.CloseComponent();
            __builder.AddMarkupContent(29, "\r\n                ");
            __builder.OpenComponent<KioskText>(30);
            __builder.AddComponentParameter(31, "Config", Config?.DetailDescription);
            __builder.AddComponentParameter(32, "Text", Model.Description);
            __builder.AddComponentParameter(33, "Class", "k-desc-text");
            __builder.CloseComponent();
        }

        // Allergens must be non-null here. With no entries, the divider, the heading and the list
        // are all omitted.
        if (Model.Allergens.Count > 0)
        {
            __builder.AddMarkupContent(34, "<div class=\"k-desc-divider\"></div>\r\n                ");
            __builder.OpenComponent<KioskText>(35);
            __builder.AddComponentParameter(36, "Config", Config?.TitleAllergen);
            __builder.AddComponentParameter(37, "Class", "k-desc-label");
            __builder.CloseComponent();
            __builder.AddMarkupContent(38, "\r\n                ");
            __builder.OpenElement(39, "ul");
            __builder.AddAttribute(40, "class", "k-desc-allergens");

            // Each entry is a (label, icon URL) pair. The label is shown as text and also used as
            // the element key, so it must be unique within the list; the renderer rejects
            // duplicate sibling keys.
            foreach ((string key, string icon) in Model.Allergens)
            {
                __builder.OpenElement(41, "li");
                // The three style getters run again for every item and give the same result each
                // time.
                __builder.AddAttribute(42, "style", AllergenBadgeStyle);
                __builder.SetKey(key);
                __builder.OpenElement(43, "img");
                __builder.AddAttribute(44, "src", icon);
                __builder.AddAttribute(45, "style", AllergenIconStyle);
                // A bare alt attribute marks the icon as decorative, since the label beside it
                // carries the allergen name.
                __builder.AddAttribute(46, "alt");
                __builder.CloseElement();
                __builder.AddMarkupContent(47, "\r\n                            ");
                __builder.OpenElement(48, "span");
                __builder.AddAttribute(49, "style", AllergenTextStyle);
                __builder.AddContent(50, key);
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        // This closes the body. The footer and the close button are siblings of the body inside
        // the panel.
        __builder.CloseElement();

        // The add footer appears only when the model asks for it, and tapping it calls Model.Add.
        if (Model.ShowAddButton)
        {
            __builder.OpenElement(51, "footer");
            __builder.AddAttribute(52, "class", "k-desc-foot");
            __builder.OpenComponent<KioskButton>(53);
            __builder.AddComponentParameter(54, "Config", Config?.AddButton);
            __builder.AddComponentParameter(55, "Class", "k-btn");
            __builder.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create(this, Model.Add));
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        __builder.OpenComponent<KioskIconButton>(57);
        // CloseButton resolves the product section's close-button override through the base class.
        __builder.AddComponentParameter(58, "Config", CloseButton(Config?.OverrideCloseButton));
        __builder.AddComponentParameter(59, "Fallback", "×");
        __builder.AddComponentParameter(60, "Class", "k-flow-close");
        // The corner close button cancels, just as the keypads' close and cancel buttons do.
        __builder.AddComponentParameter(61, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}

/// <summary>The alphanumeric name input, framed in the configured rectangle.</summary>
public class KioskNameInputOverlay : KioskOverlayComponentBase<KioskNameInputModel>
{
    // The letters in AZERTY order, row by row.
    private static readonly char[] S_Keys = "AZERTYUIOPQSDFGHJKLMWXCVBN".ToCharArray();

    /// <summary>
    /// The panel is styled from Model.Config, which is accessed without ?., so the model must
    /// supply a non-null Config.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-overlay");
        __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "k-panel k-numpad k-namepad");
        __builder.AddAttribute(5, "style", Frame(Model.Config.Border));
        __builder.AddEventStopPropagationAttribute(6, "onclick", true);
        __builder.OpenElement(7, "header");
        __builder.AddAttribute(8, "class", "k-panel-head");
        __builder.OpenComponent<KioskText>(9);
        __builder.AddComponentParameter(10, "Config", Model.Config.Title);
        __builder.AddComponentParameter(11, "Text", Model.Title);
        __builder.CloseComponent();
        __builder.AddMarkupContent(12, "\r\n            ");
        __builder.OpenComponent<KioskIconButton>(13);
        // Passing null means no override is used for this overlay's close button.
        __builder.AddComponentParameter(14, "Config", CloseButton(null));
        __builder.AddComponentParameter(15, "Fallback", "×");
        __builder.AddComponentParameter(16, "Class", "k-close");
        __builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(18, "\r\n\r\n        ");
        __builder.OpenComponent<KioskText>(19);
        __builder.AddComponentParameter(20, "Config", Model.Config.Display);
        __builder.AddComponentParameter(21, "Text", Model.DisplayText);
        __builder.AddComponentParameter(22, "Class", "k-numpad-display k-namepad-display");
        __builder.CloseComponent();
        __builder.AddMarkupContent(23, "\r\n\r\n        ");
        __builder.OpenElement(24, "div");
        __builder.AddAttribute(25, "class", "k-namepad-keys");
        // This emits one button per letter, 26 in all. C# gives each foreach iteration its own key
        // variable, so the button for Q calls PressKey('Q'). The letters are distinct, so keying
        // by char is valid.
        foreach (char key in S_Keys)
        {
            __builder.OpenComponent<KioskButton>(26);
            __builder.AddComponentParameter(27, "Config", Model.Config.KeyButton);
            __builder.AddComponentParameter(28, "Class", "k-numpad-key");
            __builder.AddComponentParameter(29, "Text", key.ToString());
            __builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create(this, () => Model.PressKey(key)));
            __builder.SetKey(key);
            __builder.CloseComponent();
        }

        // Clear and backspace share the DeleteButton config, but C calls Model.Clear and ⌫ calls
        // Model.Delete.
        __builder.OpenComponent<KioskButton>(31);
        __builder.AddComponentParameter(32, "Config", Model.Config.DeleteButton);
        __builder.AddComponentParameter(33, "Class", "k-numpad-key k-namepad-wide");
        __builder.AddComponentParameter(34, "Text", "C");
        __builder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create(this, Model.Clear));
        __builder.CloseComponent();
        __builder.AddMarkupContent(36, "\r\n            ");
        __builder.OpenComponent<KioskButton>(37);
        __builder.AddComponentParameter(38, "Config", Model.Config.DeleteButton);
        __builder.AddComponentParameter(39, "Class", "k-numpad-key k-namepad-wide");
        __builder.AddComponentParameter(40, "Text", "⌫");
        __builder.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create(this, Model.Delete));
        __builder.CloseComponent();
        __builder.AddMarkupContent(42, "\r\n            ");
        // The space key takes its caption from Model.SpaceText and calls PressSpace instead of
        // PressKey.
        __builder.OpenComponent<KioskButton>(43);
        __builder.AddComponentParameter(44, "Config", Model.Config.KeyButton);
        __builder.AddComponentParameter(45, "Class", "k-numpad-key k-namepad-space");
        __builder.AddComponentParameter(46, "Text", Model.SpaceText);
        __builder.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create(this, Model.PressSpace));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(48, "\r\n\r\n        ");
        __builder.OpenElement(49, "div");
        __builder.AddAttribute(50, "class", "k-confirm-actions");
        __builder.OpenComponent<KioskButton>(51);
        __builder.AddComponentParameter(52, "Config", Model.Config.CancelButton);
        __builder.AddComponentParameter(53, "Class", "k-btn");
        __builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        __builder.CloseComponent();
        __builder.AddMarkupContent(55, "\r\n            ");
        __builder.OpenComponent<KioskButton>(56);
        __builder.AddComponentParameter(57, "Config", Model.Config.ConfirmButton);
        __builder.AddComponentParameter(58, "Class", "k-btn");
        // Because ConfirmAsync returns a Task, the EventCallback awaits it before the component
        // re-renders.
        __builder.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create(this, Model.ConfirmAsync));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}

/// <summary>The numeric input, framed in the configured rectangle.</summary>
public class KioskNumberInputOverlay : KioskOverlayComponentBase<KioskNumberInputModel>
{
    /// <summary>
    /// Digits 1 to 9 come from this array, while 0 is emitted separately so that it sits between ⌫
    /// and C in source order.
    /// </summary>
    private static readonly char[] S_Keys = ['1', '2', '3', '4', '5', '6', '7', '8', '9'];

    /// <summary>
    /// This follows the same layout as the name pad: a header with a title and close button, a
    /// display, the keys, then the cancel and confirm actions.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-overlay");
        __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "k-panel k-numpad");
        __builder.AddAttribute(5, "style", Frame(Model.Config.Border));

        __builder.AddEventStopPropagationAttribute(6, "onclick", true);
        __builder.OpenElement(7, "header");
        __builder.AddAttribute(8, "class", "k-panel-head");
        __builder.OpenComponent<KioskText>(9);
        __builder.AddComponentParameter(10, "Config", Model.Config.Title);
        __builder.AddComponentParameter(11, "Text", Model.Title);
        __builder.CloseComponent();
        __builder.AddMarkupContent(12, "\r\n            ");
        __builder.OpenComponent<KioskIconButton>(13);
        __builder.AddComponentParameter(14, "Config", CloseButton(null));
        __builder.AddComponentParameter(15, "Fallback", "×");
        __builder.AddComponentParameter(16, "Class", "k-close");
        __builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(18, "\r\n\r\n        ");
        __builder.OpenComponent<KioskText>(19);
        __builder.AddComponentParameter(20, "Config", Model.Config.Display);
        // The display shows Model.DisplayValue; how typed digits become that text is decided by
        // the model.
        __builder.AddComponentParameter(21, "Text", Model.DisplayValue);
        __builder.AddComponentParameter(22, "Class", "k-numpad-display");
        __builder.CloseComponent();
        __builder.AddMarkupContent(23, "\r\n\r\n        ");
        __builder.OpenElement(24, "div");
        __builder.AddAttribute(25, "class", "k-numpad-keys");
        // Each digit button captures its own key, so tapping 7 calls PressKey('7'). The digits are
        // unique, so they are valid element keys.
        foreach (char key in S_Keys)
        {
            __builder.OpenComponent<KioskButton>(26);
            __builder.AddComponentParameter(27, "Config", Model.Config.KeyButton);
            __builder.AddComponentParameter(28, "Class", "k-numpad-key");
            __builder.AddComponentParameter(29, "Text", key.ToString());
            __builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create(this, () => Model.PressKey(key)));
            __builder.SetKey(key);
            __builder.CloseComponent();
        }

        // Backspace comes first after the nine digits, giving a bottom row of ⌫, 0 and C.
        __builder.OpenComponent<KioskButton>(31);
        __builder.AddComponentParameter(32, "Config", Model.Config.DeleteButton);
        __builder.AddComponentParameter(33, "Class", "k-numpad-key");
        __builder.AddComponentParameter(34, "Text", "⌫");
        __builder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create(this, Model.Delete));
        __builder.CloseComponent();
        __builder.AddMarkupContent(36, "\r\n            ");
        __builder.OpenComponent<KioskButton>(37);
        __builder.AddComponentParameter(38, "Config", Model.Config.KeyButton);
        __builder.AddComponentParameter(39, "Class", "k-numpad-key");
        __builder.AddComponentParameter(40, "Text", "0");
        // The zero button calls PressKey('0') directly and has no element key, unlike the looped
        // digits.
        __builder.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create(this, () => Model.PressKey('0')));
        __builder.CloseComponent();
        __builder.AddMarkupContent(42, "\r\n            ");
        __builder.OpenComponent<KioskButton>(43);
        __builder.AddComponentParameter(44, "Config", Model.Config.DeleteButton);
        __builder.AddComponentParameter(45, "Class", "k-numpad-key");
        __builder.AddComponentParameter(46, "Text", "C");
        __builder.AddComponentParameter(47, "OnClick", EventCallback.Factory.Create(this, Model.Clear));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(48, "\r\n\r\n        ");
        __builder.OpenElement(49, "div");
        __builder.AddAttribute(50, "class", "k-confirm-actions");
        __builder.OpenComponent<KioskButton>(51);
        __builder.AddComponentParameter(52, "Config", Model.Config.CancelButton);
        __builder.AddComponentParameter(53, "Class", "k-btn");
        __builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        __builder.CloseComponent();
        __builder.AddMarkupContent(55, "\r\n            ");
        __builder.OpenComponent<KioskButton>(56);
        __builder.AddComponentParameter(57, "Config", Model.Config.ConfirmButton);
        __builder.AddComponentParameter(58, "Class", "k-btn");
        // Confirm awaits the model's async handler before the overlay re-renders.
        __builder.AddComponentParameter(59, "OnClick", EventCallback.Factory.Create(this, Model.ConfirmAsync));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
