using System;
using System.Globalization;
using System.Text;
using Brimera.Objects;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.KioskBlazor.Theming
{
    /// <summary>Maps one UIConfig model into CSS declarations consumed by the kiosk Blazor components.</summary>
    public static class KioskBlazorStyle
    {
        private const double DefaultTileHeight = 200d;
        private const double GlyphToButtonRatio = 0.92d;

        /// <summary>Builds root CSS custom properties for the resolved color palette.</summary>
        public static string PaletteVariables(ColorPalette palette)
        {
            // A null palette falls back to the default palette; individual blank entries are still
            // skipped.
            palette ??= ColorPalette.DefaultPalette;
            var builder = new StringBuilder();
            AppendVariable(builder, "--k-primary", palette.Primary);
            AppendVariable(builder, "--k-on-primary", palette.OnPrimary);
            AppendVariable(builder, "--k-secondary", palette.Secondary);
            AppendVariable(builder, "--k-on-secondary", palette.OnSecondary);
            AppendVariable(builder, "--k-background", palette.Background);
            AppendVariable(builder, "--k-on-background", palette.OnBackground);
            AppendVariable(builder, "--k-surface", palette.Surface);
            AppendVariable(builder, "--k-surface-variant", palette.SurfaceVariant);
            AppendVariable(builder, "--k-on-surface", palette.OnSurface);
            AppendVariable(builder, "--k-outline", palette.Outline);
            AppendVariable(builder, "--k-outline-primary", palette.OutlinePrimary);
            AppendVariable(builder, "--k-success", palette.Success);
            AppendVariable(builder, "--k-danger", palette.Danger);
            AppendVariable(builder, "--k-warning", palette.Warning);
            AppendVariable(builder, "--k-info", palette.Info);
            return builder.ToString();
        }

        /// <summary>Builds the root font stack, preferring a named embedded font when supplied.</summary>
        public static string FontVariable(string fontFamilyAlias)
            => string.IsNullOrWhiteSpace(fontFamilyAlias)
                ? "--k-font:system-ui,sans-serif;"
                : $"--k-font:'{fontFamilyAlias}',system-ui,sans-serif;";

        /// <summary>Builds text styling: the label styling plus colors, radius and sizes.</summary>
        public static string Text(UITextConfig config)
        {
            if (config == null) return string.Empty;
            var style = new StringBuilder(Label(config));
            AppendColor(style, "color", config.ForeColor);
            AppendColor(style, "background-color", config.BackColor);
            AppendRadius(style, config.CornerRadius);
            // Sizes are optional: a minimum height and a width capped at the container,
            // so an unconfigured element sizes itself from its content.
            if (config.Height is > 0) style.Append("min-height:").Append(Px(config.Height.Value)).Append(';');
            if (config.Width is > 0) style.Append("width:").Append(Px(config.Width.Value)).Append(";max-width:100%;");
            return style.ToString();
        }

        /// <summary>Builds the font, decoration, alignment and margin styling of a text.</summary>
        public static string Label(UITextConfig config)
        {
            if (config == null) return string.Empty;
            var style = new StringBuilder();
            if (config.FontSize is > 0) style.Append("font-size:").Append(Px(config.FontSize.Value)).Append(';');
            if (!string.IsNullOrWhiteSpace(config.FontFamily)) style.Append($"font-family:'{config.FontFamily}',var(--k-font);");
            // Explicit on both sides: bold is 700, anything else stays at 500.
            style.Append("font-weight:").Append(config.IsBold ? "700" : "500").Append(';');
            if (config.IsItalic) style.Append("font-style:italic;");
            // Underline and strikethrough combine into one declaration, such as "underline
            // line-through", because a second text-decoration would replace the first.
            if (config.IsUnderLine || config.IsStrikethrough)
                style.Append("text-decoration:").Append(config.IsUnderLine ? "underline " : string.Empty)
                    .Append(config.IsStrikethrough ? "line-through" : string.Empty).Append(';');
            // An unset horizontal alignment centers the text.
            style.Append("text-align:").Append(HorizontalAlign(config.HorizontalTextAlignment)).Append(';');
            AppendAlignment(style, config.HorizontalTextAlignment, config.VerticalTextAlignment);
            AppendBox(style, "margin", config.Margin);
            return style.ToString();
        }

        /// <summary>Builds border, background, margin, and radius styling.</summary>
        public static string Border(UIBorderConfig config) => Border(config, null);

        /// <summary>
        /// Builds border styling with an optional radius cap: a radius whose first value exceeds
        /// the cap is drawn at the cap.
        /// </summary>
        public static string Border(UIBorderConfig config, double? maxRadius)
        {
            if (config == null) return string.Empty;
            var style = new StringBuilder();
            AppendColor(style, "background-color", config.BackColor);
            // Border color is written only with a positive width, so a color alone draws no
            // border.
            if (config.BorderWidth is > 0)
            {
                style.Append("border-style:solid;")
                     .Append("border-width:").Append(Px(config.BorderWidth.Value)).Append(';');
                AppendColor(style, "border-color", config.BorderColor);
            }
            AppendRadius(style, config.CornerRadius, maxRadius);
            AppendBox(style, "margin", config.Margin);
            return style.ToString();
        }

        /// <summary>Builds the composite of a button: border, size, content alignment and text font.</summary>
        public static string Button(UIButtonConfig config) => Button(config, false);

        /// <summary>
        /// Builds the composite of a tile: like a button, with a capped radius and a default
        /// height, and without a configured width.
        /// </summary>
        public static string Tile(UIButtonConfig config) => Button(config, true);

        private static string Button(UIButtonConfig config, bool isTile)
        {
            if (config == null) return string.Empty;
            var style = new StringBuilder();
            // A button's own background and frame live in its Border.
            style.Append(Border(config.Border, isTile ? 20d : null));
            // Quantity steppers are recognised by config name and are always square. For example,
            // a height of 30 is clamped to 40px, and a missing height gives 52px.
            if (config.ConfigName?.Contains("+/-") == true || config.ConfigName?.Contains("quantité") == true || config.ConfigName?.Contains("PlusMinus") == true)
            {
                int minusPlusSize = Math.Clamp(config.Border?.Height ?? 52, 40, 64);
                style.Append("width:").Append(Px(minusPlusSize)).Append(';');
                style.Append("height:").Append(Px(minusPlusSize)).Append(';');
            }
            else
            {
                // A configured height wins; a tile otherwise gets the default tile height.
                if (config.Border?.Height is > 0)
                    style.Append("height:").Append(Px(config.Border.Height.Value)).Append(';');
                else if (isTile)
                    style.Append("height:").Append(Px(DefaultTileHeight)).Append(';');
                // Only a button takes its configured width; a tile keeps its cell's width.
                if (!isTile && config.Border?.Width is > 0)
                    style.Append("width:").Append(Px(config.Border.Width.Value)).Append(";max-width:100%;");
            }
            AppendAlignment(style, config.HorizontalContentAlignment, config.VerticalContentAlignment);
            var text = config.Text;
            if (text != null)
            {
                AppendColor(style, "color", text.ForeColor);
                if (text.FontSize is > 0) style.Append("font-size:").Append(Px(text.FontSize.Value)).Append(';');
                if (!string.IsNullOrWhiteSpace(text.FontFamily)) style.Append($"font-family:'{text.FontFamily}',var(--k-font);");
                // Button text defaults to weight 600, heavier than a label's 500.
                style.Append("font-weight:").Append(text.IsBold ? "700" : "600").Append(';');
            }
            return style.ToString();
        }

        /// <summary>Builds one zone's container: the border styling plus its configured height,
        /// and a configured width capped by <c>max-width:100%</c> so the panel never overflows
        /// its column.</summary>
        public static string Panel(UIBorderConfig config)
        {
            if (config == null) return string.Empty;
            var style = new StringBuilder(Border(config));
            if (config.Height is > 0) style.Append("height:").Append(Px(config.Height.Value)).Append(';');
            if (config.Width is > 0) style.Append("width:").Append(Px(config.Width.Value)).Append(";max-width:100%;");
            return style.ToString();
        }

        /// <summary>Builds the fit, background and size styling of an image; a zero height hides it.</summary>
        public static string Image(UIImageConfig config)
        {
            if (config == null) return string.Empty;
            // Only an explicit zero hides the image; a null height keeps it visible at its natural
            // size.
            if (config.Height == 0) return "display:none;";
            var style = new StringBuilder();
            style.Append("object-fit:").Append(ImageFit(config.StretchMode)).Append(';');
            AppendColor(style, "background-color", config.BackColor);
            // "flex:0 1 auto" lets a fixed-height image shrink inside a flex column instead of
            // overflowing.
            if (config.Height is > 0) style.Append("height:").Append(Px(config.Height.Value)).Append(";flex:0 1 auto;");
            if (config.Width is > 0) style.Append("width:").Append(Px(config.Width.Value)).Append(';');
            return style.ToString();
        }

        public static string Icon(UIImageButtonConfig config) => Icon(config, null);

        /// <summary>
        /// Builds icon-button size, glyph size, tint and margin. <c>maxSize</c> caps the icon's
        /// square size.
        /// </summary>
        public static string Icon(UIImageButtonConfig config, int? maxSize)
        {
            if (config == null) return string.Empty;
            var style = new StringBuilder();
            if (config.Size > 0)
            {
                // For example, a size of 80 with a maxSize of 64 gives a 64px square. Sizes of
                // zero or less emit no dimensions.
                var iconSize = maxSize is { } max && config.Size > max ? max : config.Size;
                var iconPixels = Px(iconSize);
                style.Append("width:").Append(iconPixels).Append(";height:").Append(iconPixels).Append(';');
                // The glyph is 92% of the button. For example, a 50px button gives round(46.0) =
                // 46px.
                style.Append("font-size:").Append(Px(Math.Round(iconSize * GlyphToButtonRatio))).Append(';');
            }
            AppendColor(style, "color", config.Color);
            AppendBox(style, "margin", config.Margin);
            return style.ToString();
        }

        /// <summary>Builds CSS for an image-and-text button whose icon inherits the label color and size.</summary>
        public static string IconInline(UIImageButtonConfig icon, UITextConfig label)
        {
            var style = new StringBuilder();
            // Only the label's size and the icon's color are emitted; the icon inherits both from
            // here.
            if (label?.FontSize is > 0) style.Append("font-size:").Append(Px(label.FontSize.Value)).Append(';');
            AppendColor(style, "color", icon?.Color);
            return style.ToString();
        }

        /// <summary>
        /// Null or any other mode falls back to "contain", so the whole image stays visible.
        /// </summary>
        public static string ImageFit(EStretchMode? stretchMode) => stretchMode switch
        {
            EStretchMode.Fill => "fill",
            _ => "contain",
        };

        public static string Color(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            var text = value.Trim();
            // Values without a leading "#", such as named colors or rgb(), pass through unchanged.
            // So does "#RRGGBB", whose length is 7.
            if (text[0] != '#') return text;
            if (text.Length != 9) return text;
            // CSS expects #RRGGBB[AA]; the client model uses #AARRGGBB.
            return string.Concat("#".AsSpan(), text.AsSpan(3, 6), text.AsSpan(1, 2));
        }

        public static string Box(string thickness)
        {
            // Entries may be separated by commas or spaces. A single bad number makes the whole
            // value null.
            var values = Parse(thickness);
            if (values == null) return null;
            // For example, "5,10" gives "10px 5px", and "1,2,3,4" gives "2px 3px 4px 1px". Any
            // other count, such as 3, emits nothing.
            return values.Length switch
            {
                1 => Px(values[0]),
                2 => $"{Px(values[1])} {Px(values[0])}",
                4 => $"{Px(values[1])} {Px(values[2])} {Px(values[3])} {Px(values[0])}",
                _ => null,
            };
        }

        public static string Radius(string cornerRadius)
        {
            var values = Parse(cornerRadius);
            if (values == null) return null;
            // For example, "1,2,3,4" gives "1px 2px 4px 3px": the last two values swap places. Two
            // or three values emit nothing.
            return values.Length switch
            {
                1 => Px(values[0]),
                4 => $"{Px(values[0])} {Px(values[1])} {Px(values[3])} {Px(values[2])}",
                _ => null,
            };
        }

        /// <summary>
        /// "0.##" keeps at most two decimals, so 12.345 becomes "12.35px". The invariant culture
        /// keeps the dot so CSS parses the value.
        /// </summary>
        public static string Px(double value)
            => value.ToString("0.##", CultureInfo.InvariantCulture) + "px";

        public static string Percent(double value)
            => value.ToString("0.##", CultureInfo.InvariantCulture) + "%";

        private static string HorizontalAlign(EHorizontalAlignment? alignment) => alignment switch
        {
            EHorizontalAlignment.Left => "left",
            EHorizontalAlignment.Right => "right",
            _ => "center",
        };

        // The two axes are independent: each sets its own CSS variable, and an unset axis
        // sets nothing.
        private static void AppendAlignment(StringBuilder builder, EHorizontalAlignment? horizontal, EVerticalAlignment? vertical)
        {
            if (horizontal == EHorizontalAlignment.Left) builder.Append("--k-ha:flex-start;");
            else if (horizontal == EHorizontalAlignment.Right) builder.Append("--k-ha:flex-end;");
            else if (horizontal == EHorizontalAlignment.Center) builder.Append("--k-ha:center;");

            if (vertical == EVerticalAlignment.Top) builder.Append("--k-va:flex-start;");
            else if (vertical == EVerticalAlignment.Bottom) builder.Append("--k-va:flex-end;");
            else if (vertical == EVerticalAlignment.Center) builder.Append("--k-va:center;");
        }

        private static double[] Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            // The comma is a separator, so "1,5" is read as two values, not one and a half.
            var parts = value.Split([',', ' '], StringSplitOptions.RemoveEmptyEntries);
            var numbers = new double[parts.Length];
            for (var index = 0; index < parts.Length; index++)
                if (!double.TryParse(parts[index], NumberStyles.Any, CultureInfo.InvariantCulture, out numbers[index]))
                    return null;
            return numbers;
        }

        private static void AppendVariable(StringBuilder builder, string name, string value)
        {
            var color = Color(value);
            if (color != null) builder.Append(name).Append(':').Append(color).Append(';');
        }

        private static void AppendColor(StringBuilder builder, string property, string value)
        {
            var color = Color(value);
            if (color != null) builder.Append(property).Append(':').Append(color).Append(';');
        }

        private static void AppendBox(StringBuilder builder, string property, string thickness)
        {
            var box = Box(thickness);
            if (box != null) builder.Append(property).Append(':').Append(box).Append(';');
        }

        private static void AppendRadius(StringBuilder builder, string cornerRadius, double? maxRadius = null)
        {
            // A radius that cannot be parsed skips the cap check and falls through to Radius,
            // which also returns nothing for it.
            if (maxRadius is { } cap)
            {
                var values = Parse(cornerRadius);
                // Only the first value is checked: when it exceeds the cap, the whole radius
                // is drawn at the cap; otherwise the uncapped path applies.
                if (values is { Length: > 0 } && values[0] > cap)
                {
                    builder.Append("border-radius:").Append(Px(cap)).Append(';');
                    return;
                }
            }
            var radius = Radius(cornerRadius);
            if (radius != null) builder.Append("border-radius:").Append(radius).Append(';');
        }
    }
}
