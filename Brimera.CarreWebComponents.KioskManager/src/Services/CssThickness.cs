using System.Globalization;

namespace Brimera.CarreWebComponents.KioskManager.Services;

/// <summary>
/// Utilitaire statique pour parser une chaîne d'épaisseur (BorderThickness) et la convertir
/// en valeur CSS exploitable par <c>BorderWidth</c>.
/// </summary>
public static class CssThickness
{
    /// <summary>
    /// Parse une composante d'épaisseur CSS (taille en pixels) et multiplie la valeur par le facteur donné.
    /// Retourne <c>(cssValue, topPx, bottomPx)</c> ou <c>(null, 0, 0)</c> si la valeur est vide ou invalide.
    /// </summary>
    /// <param name="thickness">Épaisseur CSS brute (ex. <c>"10, 20, 10, 20"</c>).</param>
    /// <param name="scale">Facteur multiplicateur appliqué à chaque valeur du tuple (défaut <c>1.0</c> = pixels natifs).</param>
    /// <returns>
    /// Tuple contenant la valeur CSS mise à l'échelle (ou <c>null</c> si invalide),
    /// la hauteur locale haute (<c>Height_Up</c>) et la hauteur locale basse (<c>Height_Down</c>).
    /// </returns>
    public static (string? Css, double TopLocalHeight, double BottomLocalHeight) Parse(string? thickness, double scale = 1.0)
    {
        if (string.IsNullOrWhiteSpace(thickness))
            return (null, 0, 0);

        // Commas and spaces both split, so "10,20" and "10 20" parse the same way.
        var parts = thickness.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var values = new double[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            if (!double.TryParse(parts[i].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out values[i]))
                return (null, 0, 0);
            values[i] *= scale;
        }

        // Input order is left, top, right, bottom, and CSS wants top, right, bottom, left: "10,
        // 20, 30, 40" gives "20px 30px 40px 10px". The two other numbers are the top and bottom
        // thickness, scaled.
        return values.Length switch
        {
            1 => (F(values[0]), values[0], values[0]),
            2 => ($"{F(values[1])} {F(values[0])}", values[1], values[1]),
            4 => ($"{F(values[1])} {F(values[2])} {F(values[3])} {F(values[0])}", values[1], values[3]),
            _ => (null, 0, 0),
        };
    }

    /// <summary>
    /// Transforme la chaîne d'épaisseur en pixels absolus.
    /// Utilisé pour l'affichage de l'aperçu où l'écran est censé être à pleine résolution.
    /// </summary>
    /// <param name="thickness">Épaisseur CSS brute (ex. <c>"10, 20, 10, 20"</c>).</param>
    /// <param name="scale">Facteur multiplicateur appliqué à chaque valeur (défaut <c>1.0</c>).</param>
    /// <returns>La valeur CSS en pixels, ou <c>null</c> si l'entrée est invalide.</returns>
    public static string? ToCss(string? thickness, double scale = 1.0) => Parse(thickness, scale).Css;

    /// <summary>
    /// Convertit une épaisseur CSS (pixels) en pour-cent de largeur de conteneur (<c>cqw</c>).
    /// </summary>
    /// <param name="thickness">Épaisseur CSS brute (ex. <c>"10, 20, 10, 20"</c>).</param>
    /// <param name="baseWidth">Largeur de référence en pixels (défaut : 1080).</param>
    /// <returns>La valeur CSS en cqw, ou <c>null</c> si l'entrée est invalide.</returns>
    public static string? ToCqw(string? thickness, double baseWidth = 1080.0)
    {
        if (string.IsNullOrWhiteSpace(thickness))
            return null;

        var parts = thickness.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var values = new double[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            if (!double.TryParse(parts[i].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out values[i]))
                return null;
            // Pixels become a share of the reference width: with the default 1080, 54 px gives
            // 5cqw.
            values[i] = values[i] * 100.0 / baseWidth;
        }

        return values.Length switch
        {
            1 => Fcqw(values[0]),
            2 => $"{Fcqw(values[1])} {Fcqw(values[0])}",
            4 => $"{Fcqw(values[1])} {Fcqw(values[2])} {Fcqw(values[3])} {Fcqw(values[0])}",
            _ => null,
        };
    }

    /// <summary>
    /// Convertit le rayon de bordure (<c>BorderRadius</c>, ex. <c>"35"</c> ou <c>"15, 10, 60, 20"</c>)
    /// en pour-cent de largeur de conteneur (<c>cqw</c>).
    /// </summary>
    /// <param name="radius">Rayon brut (ex. <c>"35"</c> ou <c>"15, 10, 60, 20"</c>).</param>
    /// <param name="baseWidth">Largeur de référence en pixels (défaut : 1080).</param>
    /// <returns>La valeur CSS en cqw, ou <c>null</c> si l'entrée est invalide.</returns>
    public static string? CornerRadiusToCqw(string? radius, double baseWidth = 1080.0)
    {
        if (string.IsNullOrWhiteSpace(radius))
            return null;

        var parts = radius.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var values = new double[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            if (!double.TryParse(parts[i].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out values[i]))
                return null;
            values[i] = values[i] * 100.0 / baseWidth;
        }

        return values.Length switch
        {
            1 => Fradius(values[0]),
            4 => $"{Fradius(values[0])} {Fradius(values[1])} {Fradius(values[3])} {Fradius(values[2])}",
            _ => null,
        };
    }

    /// <summary>
    /// Convertit le rayon de bordure (<c>BorderRadius</c>, ex. <c>"35"</c> ou <c>"15, 10, 60, 20"</c>)
    /// en pixels absolus.
    /// Utilisé pour l'affichage de l'aperçu où l'écran est censé être à pleine résolution.
    /// </summary>
    /// <param name="radius">Rayon brut (ex. <c>"35"</c> ou <c>"15, 10, 60, 20"</c>).</param>
    /// <param name="scale">Facteur multiplicateur appliqué à chaque valeur (défaut <c>1.0</c>).</param>
    /// <returns>La valeur CSS en pixels, ou <c>null</c> si l'entrée est invalide.</returns>
    public static string? CornerRadiusToCss(string? radius, double scale = 1.0)
    {
        if (string.IsNullOrWhiteSpace(radius))
            return null;

        var parts = radius.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var values = new double[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            if (!double.TryParse(parts[i].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out values[i]))
                return null;
            values[i] *= scale;
        }

        return values.Length switch
        {
            1 => Fradius_Css(values[0]),
            4 => $"{Fradius_Css(values[0])} {Fradius_Css(values[1])} {Fradius_Css(values[3])} {Fradius_Css(values[2])}",
            _ => null,
        };
    }

    // ─── Helpers internes ────────────────────────────────────────────────────

    internal static string F(double v) => v.ToString("0.##", CultureInfo.InvariantCulture) + "px";
    /// <summary>
    /// The "0.##" format rounds to at most two decimals and drops trailing zeros: 5.5555 gives
    /// "5.56cqw", 5.0 gives "5cqw".
    /// </summary>
    internal static string Fcqw(double v) => v.ToString("0.##", CultureInfo.InvariantCulture) + "cqw";
    internal static string Fradius(double v) => v.ToString("0.##", CultureInfo.InvariantCulture) + "cqw";
    internal static string Fradius_Css(double v) => v.ToString("0.##", CultureInfo.InvariantCulture) + "px";
}
