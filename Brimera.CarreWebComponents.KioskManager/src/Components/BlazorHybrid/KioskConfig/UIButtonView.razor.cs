/*
 * Builds the inline CSS strings and the displayed text for a kiosk button preview, from a
 * UIButtonConfig and the palette held by ConfigService. Every style method reads EffectiveConfig
 * and HasTextCapacity, so image-only buttons drop padding and stretch the image, while text
 * buttons size and align the text. Colours left blank in the config fall back to palette colours
 * picked by the button Role. The component subscribes to ConfigService.OnConfigChanged in
 * OnInitialized and re-renders on each change until Dispose unsubscribes it.
 */
using System;
using Microsoft.AspNetCore.Components;
using Brimera.Objects.UIConfig;
using Brimera.CarreWebComponents.KioskManager.Services;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskConfig
{
    /// <summary>
    /// UIButton — le comportement all-or-nothing Capacity (texte seul / image seule
    /// / les deux) est respecté pour refléter fidèlement ce que verra le kiosk.
    /// </summary>
    public partial class UIButtonView : IDisposable
    {
        [Parameter]
        public UIButtonConfig Config { get; set; }

        [Parameter]
        public UIButtonConfig ButtonConfig { get; set; }

        [Parameter]
        public UIImageButtonConfig ImageButtonConfig { get; set; }

        [Parameter]
        public bool Vertical { get; set; }

        [Parameter]
        public EventCallback<object> Command { get; set; }

        [Parameter]
        public object CommandParameter { get; set; }

        [Parameter]
        public string PreviewText { get; set; }

        [Parameter]
        public string PreviewImageUrl { get; set; }

        /// <summary>
        /// True quand le bouton est rendu dans la zone de prévisualisation
        /// « Aperçu du texte » (dialog). La taille est alors adaptée au panel :
        /// 100% de largeur maximale au lieu des 100x40 px par défaut.
        /// </summary>
        [Parameter]
        public bool InDialogPreview { get; set; }

        /// <summary>
        /// Config wins over ButtonConfig when both are set; if both are null, the style methods
        /// fall back to their defaults.
        /// </summary>
        private UIButtonConfig EffectiveConfig => Config ?? ButtonConfig;

        /// <summary>
        /// True when there is no config, when Capacity is None, or when the CanEditText flag is
        /// set. A Capacity with other flags but without CanEditText gives false, which is the
        /// image-only case.
        /// </summary>
        private bool HasTextCapacity =>
            EffectiveConfig == null ||
            EffectiveConfig.Capacity == UIButtonCapacity.None ||
            (EffectiveConfig.Capacity & UIButtonCapacity.CanEditText) != 0;

        /// <summary>
        /// Texte effectivement affiché : Config.Text.Text (réel) > PreviewText (défaut UI).
        /// </summary>
        private string DisplayText
        {
            get
            {
                // Image-only buttons ignore the configured text and show PreviewText as given,
                // even if it is null or empty.
                if (!HasTextCapacity)
                    return PreviewText;
                if (string.IsNullOrEmpty(EffectiveConfig?.Text?.Text))
                {
                    // Maps an empty PreviewText to null: with Text "" and PreviewText "", the
                    // result is null, not "".
                    return string.IsNullOrEmpty(PreviewText) ? null : PreviewText;
                }
                return EffectiveConfig.Text.Text;
            }
        }

        private async System.Threading.Tasks.Task HandleClick()
        {
            // With no handler bound, a click does nothing.
            if (Command.HasDelegate)
            {
                await Command.InvokeAsync(CommandParameter);
            }
        }

        protected override void OnInitialized()
        {
            ConfigService.OnConfigChanged += OnConfigChanged;
        }

        private void OnConfigChanged()
        {
            // InvokeAsync runs the re-render on the component's dispatcher, whatever thread raises
            // the event.
            InvokeAsync(StateHasChanged);
        }

        public void Dispose()
        {
            // Unsubscribing stops the service from holding on to this disposed component and
            // re-rendering it.
            ConfigService.OnConfigChanged -= OnConfigChanged;
        }

        private string GetContainerStyle()
        {
            // Palette may be null; the role colour helpers then return "transparent" or "inherit".
            var palette = ConfigService.AppearanceConfig?.General?.Palette;

            // Without a Border section, a fixed base style is built and no border, radius, margin
            // or explicit size is applied.
            if (EffectiveConfig?.Border == null)
            {
                var baseStyle = $"background-color: {ResolveRoleBackColor(EffectiveConfig, palette)}; ";
                baseStyle += Vertical ? "flex-direction: column; " : "flex-direction: row; ";
                if (InDialogPreview)
                    baseStyle += Vertical
                        ? "width: 240px; max-width: 90vw; max-width: 100%; padding: 12px 14px; "
                        : "width: 100%; max-width: 440px; max-width: 100%; padding: 8px 16px; ";
                else
                    baseStyle += "min-width: 100px; ";
                baseStyle += "min-height: 40px;";
                // This comes last, so in dialog preview it replaces the padding added above, and
                // the image can reach the edges.
                if (!HasTextCapacity)
                    baseStyle += " padding: 0;";
                return baseStyle;
            }

            var border = EffectiveConfig.Border;
            var styles = new System.Collections.Generic.List<string>();

            // The literal "Transparent" becomes the palette Background, or "transparent" if there
            // is no palette. A blank BackColor uses the Role colour instead.
            var backColor = !string.IsNullOrWhiteSpace(border.BackColor)
                ? (border.BackColor == "Transparent" ? (palette?.Background ?? "transparent") : border.BackColor)
                : ResolveRoleBackColor(EffectiveConfig, palette);
            styles.Add($"background-color: {backColor}");

            if (Vertical) styles.Add("flex-direction: column");
            else styles.Add("flex-direction: row");

            // A border is drawn only when both width and colour are set. For example, width 2 with
            // "#000" gives "border: 2px solid #000", and width 0 draws nothing.
            if (border.BorderWidth.HasValue && border.BorderWidth.Value != 0 &&
                !string.IsNullOrWhiteSpace(border.BorderColor))
            {
                styles.Add($"border: {border.BorderWidth.Value}px solid {border.BorderColor}");
            }

            if (!string.IsNullOrWhiteSpace(border.CornerRadius))
            {
                styles.Add($"border-radius: {FormatCornerRadius(border.CornerRadius)}");
            }

            // A width of 0 counts as unset, so the dialog or minimum width applies instead.
            if (border.Width.HasValue && border.Width.Value != 0)
            {
                styles.Add($"width: {border.Width.Value}px");
            }
            else if (InDialogPreview)
            {
                styles.Add(Vertical ? "width: 240px; max-width: 90vw;" : "width: 100%; max-width: 440px;");
            }
            else
            {
                styles.Add("min-width: 100px");
            }

            if (border.Height.HasValue && border.Height.Value != 0)
            {
                styles.Add($"height: {border.Height.Value}px");
            }
            else
            {
                styles.Add("min-height: 40px");
            }

            if (!string.IsNullOrWhiteSpace(border.Margin))
            {
                styles.Add($"margin: {FormatThickness(border.Margin)}");
            }

            // Clips content, so a sized image or long text stays inside the rounded border.
            styles.Add("overflow: hidden");

            if (InDialogPreview)
            {
                // Added after the width, so for the same property in one inline style this later
                // value wins and caps the width at the panel.
                styles.Add("max-width: 100%");
                styles.Add(Vertical ? "padding: 12px 14px" : "padding: 8px 16px");
            }

            // Added last for the same reason, so it replaces the dialog padding.
            if (!HasTextCapacity)
                styles.Add("padding: 0");

            return string.Join("; ", styles);
        }

        private string GetImageStyle()
        {
            var img = EffectiveConfig?.Image;
            var styles = new System.Collections.Generic.List<string>();

            // In image-only mode the image fills the whole container. A Fill StretchMode gives
            // "fill", and any other mode, or no image config, gives "cover".
            if (!HasTextCapacity)
            {
                styles.Add("width: 100%");
                styles.Add("height: 100%");
                styles.Add("flex: 1 1 100%");
                var objectFit = img?.StretchMode switch
                {
                    EStretchMode.Fill => "fill",
                    EStretchMode.Center => "cover",
                    _ => "cover"
                };
                styles.Add($"object-fit: {objectFit}");
                return string.Join("; ", styles);
            }

            // A size of 0 counts as unset and leaves the image at its natural size.
            if (img?.Width.HasValue == true && img.Width.Value != 0)
                styles.Add($"width: {img.Width.Value}px");
            if (img?.Height.HasValue == true && img.Height.Value != 0)
                styles.Add($"height: {img.Height.Value}px");
            // With text beside the image, the default is "contain", so the whole image stays
            // visible; Center still maps to "cover".
            var objectFit2 = img?.StretchMode switch
            {
                EStretchMode.Fill => "fill",
                EStretchMode.Center => "cover",
                _ => "contain"
            };
            styles.Add($"object-fit: {objectFit2}");

            if (InDialogPreview)
            {
                // In dialog preview, the image is capped so the text still has room. A horizontal
                // button keeps a 72px image and stops it from shrinking.
                if (Vertical)
                    styles.Add("max-height: 160px; max-width: 100%");
                else
                    styles.Add("max-height: 72px; max-width: 72px; flex-shrink: 0");
            }

            return string.Join("; ", styles);
        }

        private string GetGlyphStyle()
        {
            // Glyph styling depends only on ImageButtonConfig, separate from the button config.
            if (ImageButtonConfig == null)
                return string.Empty;

            var color = string.IsNullOrWhiteSpace(ImageButtonConfig.Color) ? "#1A1A1A" : ImageButtonConfig.Color;
            return $"font-family: 'MaterialIcons'; font-size: {ImageButtonConfig.Size}px; color: {color}; line-height: 1; user-select: none;";
        }

        private string GetTextStyle()
        {
            var palette = ConfigService.AppearanceConfig?.General?.Palette;

            // Without a Text section no style is produced, so the text inherits its colour and
            // font from the container.
            if (EffectiveConfig?.Text == null)
                return string.Empty;

            var text = EffectiveConfig.Text;
            var styles = new System.Collections.Generic.List<string>();

            // A blank ForeColor falls back to the Role colour, matching the background chosen by
            // ResolveRoleBackColor.
            var foreColor = string.IsNullOrWhiteSpace(text.ForeColor)
                ? ResolveRoleForeColor(EffectiveConfig, palette)
                : text.ForeColor;
            styles.Add($"color: {foreColor}");

            if (!string.IsNullOrEmpty(text.FontFamily))
            {
                styles.Add($"font-family: '{text.FontFamily}'");
            }

            if (text.FontSize.HasValue && text.FontSize.Value != 0)
                styles.Add($"font-size: {text.FontSize.Value}px");

            if (text.Width.HasValue && text.Width.Value != 0)
                styles.Add($"width: {text.Width.Value}px");
            else
                styles.Add("flex: 1");

            if (text.Height.HasValue && text.Height.Value != 0)
                styles.Add($"height: {text.Height.Value}px");

            if (!string.IsNullOrWhiteSpace(text.Margin))
                styles.Add($"padding: {FormatThickness(text.Margin)}");

            // The enum is matched by its lowercase name, so only Center and Right are recognised;
            // null or any other value gives left.
            var hAlign = text.HorizontalTextAlignment?.ToString()?.ToLowerInvariant() switch
            {
                "center" => "center",
                "right" => "right",
                _ => "left"
            };
            styles.Add($"text-align: {hAlign}");

            styles.Add("display: flex");
            // The same alignment is repeated as justify-content, because display: flex positions
            // the text box and text-align alone would not move it. For example, Right gives
            // text-align right and justify-content flex-end.
            var justify = text.HorizontalTextAlignment?.ToString()?.ToLowerInvariant() switch
            {
                "center" => "center",
                "right" => "flex-end",
                _ => "flex-start"
            };
            styles.Add($"justify-content: {justify}");

            // Vertical alignment defaults to centred when it is null or any value other than Top
            // or Bottom.
            var alignItems = text.VerticalTextAlignment?.ToString()?.ToLowerInvariant() switch
            {
                "top" => "flex-start",
                "bottom" => "flex-end",
                _ => "center"
            };
            styles.Add($"align-items: {alignItems}");

            styles.Add("word-break: break-word");
            styles.Add("overflow: hidden");
            styles.Add("text-overflow: ellipsis");
            styles.Add("line-height: 1.2");

            if (text.IsBold) styles.Add("font-weight: bold");
            if (text.IsItalic) styles.Add("font-style: italic");

            // Both decorations go into one declaration, because a second text-decoration would
            // replace the first.
            if (text.IsUnderLine && text.IsStrikethrough)
                styles.Add("text-decoration: underline line-through");
            else if (text.IsUnderLine)
                styles.Add("text-decoration: underline");
            else if (text.IsStrikethrough)
                styles.Add("text-decoration: line-through");

            return string.Join("; ", styles);
        }

        private static string FormatThickness(string mauiThickness)
        {
            // Converts the thickness string without scaling, and uses "0px" when the conversion
            // returns null.
            return Services.CssThickness.ToCss(mauiThickness, scale: 1) ?? "0px";
        }

        private static string FormatCornerRadius(string mauiRadius)
        {
            // Same conversion for corner radii, also falling back to "0px".
            return Services.CssThickness.CornerRadiusToCss(mauiRadius, scale: 1) ?? "0px";
        }

        /// <summary>
        /// Résout la couleur de fond d'un bouton à partir de sa Role + palette.
        /// Priorité : couleur explicite (palette nommée ou hex) > Role > Surface.
        /// </summary>
        private static string ResolveRoleBackColor(UIButtonConfig cfg, ColorPalette palette)
        {
            // This helper only maps the Role; any explicit colour is handled by the callers. A
            // null cfg or an unlisted Role gives Surface.
            if (palette == null) return "transparent";
            return cfg?.Role switch
            {
                UIButtonRole.Primary => palette.Primary,
                UIButtonRole.Secondary => palette.Secondary,
                UIButtonRole.Success => palette.Success,
                UIButtonRole.Background => palette.Background,
                UIButtonRole.Surface => palette.Surface,
                UIButtonRole.Danger => palette.Danger,
                UIButtonRole.Warning => palette.Warning,
                UIButtonRole.Info => palette.Info,
                _ => palette.Surface
            };
        }

        /// <summary>
        /// Résout la couleur de texte/glyph à partir de la Role + palette.
        /// </summary>
        private static string ResolveRoleForeColor(UIButtonConfig cfg, ColorPalette palette)
        {
            // "inherit" makes the text take the container's colour when there is no palette.
            // Success, Danger, Warning and Info all use OnPrimary.
            if (palette == null) return "inherit";
            return cfg?.Role switch
            {
                UIButtonRole.Primary => palette.OnPrimary,
                UIButtonRole.Secondary => palette.OnSecondary,
                UIButtonRole.Success => palette.OnPrimary,
                UIButtonRole.Background => palette.OnBackground,
                UIButtonRole.Surface => palette.OnSurface,
                UIButtonRole.Danger => palette.OnPrimary,
                UIButtonRole.Warning => palette.OnPrimary,
                UIButtonRole.Info => palette.OnPrimary,
                _ => palette.OnSurface
            };
        }
    }
}
