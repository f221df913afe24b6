using System;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>
/// Traduction de la référence d'image d'un <see cref="Brimera.Objects.SalesLocationItem"/> en URL
/// d'asset du projet.
/// </summary>
internal static class PlanImages
{
    internal const string TablePrefix = "V4/Table";

    internal static readonly string[] S_Shapes = ["Carre", "RectangleH", "RectangleV", "Rond", "OvaleH", "OvaleV"];

    internal static readonly string[] S_Colors =
        ["Noir", "Gris", "Rouge", "Violet", "Orange", "Jaune", "Vert", "Bleu", "Cyan"];

    internal static readonly string[] S_Others = ["EMP", "LIV", "LIM", "UBE", "DLV", "JEA"];

    internal static string Url(string? imageSource)
    {
        // Only references with a "V4/" prefix and at least one character after it map to an asset.
        // Null, short or other references give an empty string.
        if (!(imageSource?.Length > 3 && imageSource.StartsWith("V4/", StringComparison.Ordinal))) return string.Empty;
        // The prefix is stripped and .png added, so "V4/Table" gives .../plan/v4/Table.png.
        return $"_content/Brimera.CarreWebComponents.BackOffice/images/plan/v4/{imageSource[3..]}.png";
    }

    /// <summary>
    /// Forme de la table, <b>déduite</b> de <see cref="Brimera.Objects.SalesLocationItem.ImageSource"/> et
    /// non du nom.
    /// </summary>
    internal static bool IsFilled(string? imageSource)
        => imageSource is not null && (imageSource.Contains("RectangleH")
            || imageSource.Contains("RectangleV") || imageSource.Contains("OvaleH") || imageSource.Contains("OvaleV"));
}
