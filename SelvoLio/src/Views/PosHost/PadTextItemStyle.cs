namespace SelvoLio.Views.PosHost;

using System.Runtime.CompilerServices;
using System.Globalization;
using Brimera.Objects;

using Converters = SelvoLio.Converters;

/// <summary>Styles d'affichage partagés d'un <see cref="TextItem"/> sur le pad :
/// taille + alignement + bold/italic/souligné.</summary>
public static class PadTextItemStyle
{
    /// <summary>Taille d'affichage de référence (pt).</summary>
    public const double BaseSize = 13;

    /// <summary>Taille du texte en pt, lue via la conversion partagée du code ESC/POS
    /// (<c>EFontSizeToEscPosFontSizeConverter</c>).</summary>
    public static double Size(TextItem item)
        => Convert.ToDouble(S_Sizes.Convert(item.FontSize, typeof(double), null, CultureInfo.InvariantCulture),
                            CultureInfo.InvariantCulture);

    /// <summary>CSS inline d'un texte d'aide (taille + alignement + graisse/italique/souligné).</summary>
    public static string Of(TextItem item) => Of(item, 0);

    /// <summary>Variante <paramref name="baseSize"/> &gt; 0 : la taille est exprimée en <c>em</c>
    /// relatif à cette taille de référence.</summary>
    public static string Of(TextItem item, double baseSize)
    {
        var size = Size(item);
        var unit = "px";
        // With a base size the value becomes em rounded to three decimals. For example, 26 over 13
        // gives 2em, and 16 over 13 gives 1.231em.
        if (baseSize > 0) { size = Math.Round(size / baseSize, 3); unit = "em"; }
        // Any alignment other than Center or Right falls back to left.
        var align = item.TextAlignment switch { ETextAlignment.Center => "center", ETextAlignment.Right => "right", _ => "left" };
        // Invariant formatting keeps the decimal point under every culture, so the output is
        // 1.231em and never 1,231em.
        return
            FormattableString.Invariant($"font-size:{size}{unit};text-align:{align};")
          + (item.FontWeight == EFontWeight.Bold ? "font-weight:700;" : "")
          + (item.FontStyle == EFontStyle.Italic ? "font-style:italic;" : "")
          + (item.Underline ? "text-decoration:underline;" : "");
    }

    /// <summary>
    /// One shared converter instance serves every call to Size.
    /// </summary>
    private static readonly Converters.EFontSizeToEscPosFontSizeConverter S_Sizes = new();
}
