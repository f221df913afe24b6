/*
 * Converts the string- and enum-based kiosk order settings into ready MAUI values for drawing
 * product tiles. Build reads the tile button, price, unavailable and out-of-stock texts, and the
 * info button. It takes the order's override info button when present and otherwise falls back to
 * the general appearance one. Each text block becomes a KioskProductTextStyle through the same
 * shared converters, all called with the invariant culture. The results are init-only, so a style
 * is built once and replaced rather than edited.
 */
using SelvoLio.Converters;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.ViewModels;

/// <summary>
/// Styling extrait du KioskOrderConfig pour les tuiles produit.
/// </summary>
public sealed class KioskProductTileStyle
{
    private const double DefaultTileHeight = 200;

    /// <summary>
    /// The converters keep no per-call state here and are shared by every style built.
    /// </summary>
    private static readonly StringToColorConverter S_ColorConverter = new();
    private static readonly StringToThicknessConverter S_ThicknessConverter = new();
    private static readonly StringToCornerRadiusConverter S_CornerRadiusConverter = new();
    private static readonly SelvoLio.Converters.FontAttributesConverter S_FontAttributesConverter = new();
    private static readonly EStretchModeToAspectConverter S_AspectConverter = new();
    private static readonly EHorizontalAlignmentToTextAlignmentConverter S_HorizontalAlignmentConverter = new();
    private static readonly EVerticalAlignmentToTextAlignmentConverter S_VerticalAlignmentConverter = new();

    public Color BackColor { get; init; } = Colors.Transparent;
    public Color BorderColor { get; init; } = Colors.Transparent;
    public double BorderWidth { get; init; }
    public CornerRadius CornerRadius { get; init; }
    public double TileHeight { get; init; } = 200;
    public double ImageWidth { get; init; } = -1;
    public double ImageHeight { get; init; } = -1;
    public Aspect ImageAspect { get; init; }
    public KioskProductTextStyle Name { get; init; } = new();
    public KioskProductTextStyle Price { get; init; } = new();
    public KioskProductTextStyle Unavailable { get; init; } = new();
    public string UnavailableMessage { get; init; } = string.Empty;
    public string OutOfStockMessage { get; init; } = string.Empty;
    public string InfoGlyph { get; init; }
    public Color InfoColor { get; init; } = Colors.Black;
    public double InfoButtonSize { get; init; } = 48;
    /// <summary>
    /// For the default size of 48, the glyph size is 44.16 and the radius is (int)24 = 24. An odd
    /// size such as 45 gives 22.5, truncated to 22.
    /// </summary>
    public double InfoFontSize => InfoButtonSize * 0.92;
    public int InfoCornerRadius => (int)(InfoButtonSize / 2);
    public Thickness InfoMargin { get; init; }

    /// <summary>
    /// The order config, its tile button with its border and image, the price text and the
    /// unavailable text are dereferenced directly and must be non-null. The out-of-stock text and
    /// the info button may be null.
    /// </summary>
    public static KioskProductTileStyle Build(KioskOrderConfig orderConfig, KioskAppearanceConfig appearanceConfig)
    {
        var tileButton = orderConfig.ProductItemButton;
        // The general appearance info button is read only when the order has no override.
        var infoButton = orderConfig.OverrideInfoButton ?? appearanceConfig.General.InfoButton;

        return new KioskProductTileStyle
        {
            BackColor = ToColor(tileButton.Border.BackColor, Colors.Transparent),
            BorderColor = ToColor(tileButton.Border.BorderColor, Colors.Transparent),
            BorderWidth = tileButton.Border.BorderWidthOrDefault,
            CornerRadius = ToCornerRadius(tileButton.Border.CornerRadius),
            TileHeight = tileButton.Border.Height ?? DefaultTileHeight,
            ImageWidth = tileButton.Image.WidthOrDefault,
            ImageHeight = tileButton.Image.HeightOrDefault,
            ImageAspect = ToAspect(tileButton.Image.StretchMode),
            Name = KioskProductTextStyle.From(tileButton.Text),
            Price = KioskProductTextStyle.From(orderConfig.PriceText),
            Unavailable = KioskProductTextStyle.From(orderConfig.UnavailableProductText),
            UnavailableMessage = orderConfig.UnavailableProductText.Text ?? orderConfig.UnavailableProductText.TextFR ?? string.Empty,
            OutOfStockMessage = orderConfig.OutOfStockProductText?.Text ?? orderConfig.OutOfStockProductText?.TextFR ?? string.Empty,
            InfoGlyph = infoButton?.Glyph,
            InfoColor = ToColor(infoButton?.Color, Colors.Black),
            InfoMargin = ToThickness(infoButton?.Margin),
            InfoButtonSize = infoButton?.Size > 0 ? infoButton.Size : 48
        };
    }

    /// <summary>
    /// If the converter returns anything other than a Color, including null, the given fallback is
    /// used.
    /// </summary>
    internal static Color ToColor(string value, Color fallback) => S_ColorConverter.Convert(value, typeof(Color), null, System.Globalization.CultureInfo.InvariantCulture) as Color ?? fallback;
    /// <summary>
    /// These casts unbox the converter result. Any value that is not the expected struct, including
    /// null, throws rather than falling back.
    /// </summary>
    internal static Thickness ToThickness(string value) => (Thickness)S_ThicknessConverter.Convert(value, typeof(Thickness), null, System.Globalization.CultureInfo.InvariantCulture);
    internal static CornerRadius ToCornerRadius(string value) => (CornerRadius)S_CornerRadiusConverter.Convert(value, typeof(CornerRadius), null, System.Globalization.CultureInfo.InvariantCulture);
    internal static FontAttributes ToFontAttributes(EUIFontAttributes? value) => (FontAttributes)S_FontAttributesConverter.Convert(value, typeof(FontAttributes), null, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// The overload is chosen by the enum type, so horizontal and vertical settings go through
    /// separate converters.
    /// </summary>
    internal static Microsoft.Maui.TextAlignment ToTextAlignment(EHorizontalAlignment value)
    {
        return (TextAlignment)S_HorizontalAlignmentConverter.Convert(value, typeof(TextAlignment), null, System.Globalization.CultureInfo.InvariantCulture);
    }

    internal static Microsoft.Maui.TextAlignment ToTextAlignment(EVerticalAlignment value)
    {
        return (TextAlignment)S_VerticalAlignmentConverter.Convert(value, typeof(TextAlignment), null, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static Aspect ToAspect(EStretchMode? value) => (Aspect)S_AspectConverter.Convert(value, typeof(Aspect), null, System.Globalization.CultureInfo.InvariantCulture);
}

public sealed class KioskProductTextStyle
{
    public Thickness Margin { get; init; }
    public Color BackColor { get; init; } = Colors.Transparent;
    public double Height { get; init; } = -1;
    public double Width { get; init; } = -1;
    public string FontFamily { get; init; }
    public double FontSize { get; init; } = 14;
    public FontAttributes FontAttributes { get; init; }
    public Color ForeColor { get; init; } = Colors.Black;
    public TextAlignment HorizontalTextAlignment { get; init; } = TextAlignment.Center;
    public TextAlignment VerticalTextAlignment { get; init; } = TextAlignment.Center;

    /// <summary>
    /// The config must be non-null. Missing colours fall back to transparent background and black
    /// text, and sizes and alignment come from the config's own defaulted values.
    /// </summary>
    public static KioskProductTextStyle From(UITextConfig config) => new()
    {
        Margin = KioskProductTileStyle.ToThickness(config.Margin),
        BackColor = KioskProductTileStyle.ToColor(config.BackColor, Colors.Transparent),
        Height = config.HeightOrDefault,
        Width = config.WidthOrDefault,
        FontFamily = config.FontFamily,
        FontSize = config.FontSizeOrDefault,
        FontAttributes = KioskProductTileStyle.ToFontAttributes(config.FontAttributes),
        ForeColor = KioskProductTileStyle.ToColor(config.ForeColor, Colors.Black),
        HorizontalTextAlignment = KioskProductTileStyle.ToTextAlignment(config.HorizontalAlignmentOrDefault),
        VerticalTextAlignment = KioskProductTileStyle.ToTextAlignment(config.VerticalAlignmentOrDefault)
    };
}
