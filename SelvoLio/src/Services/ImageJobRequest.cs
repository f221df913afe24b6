namespace SelvoLio.Services;

/// <summary>
/// Paramètres d'un traitement d'images, transmis depuis la page Blazor
/// avant sa fermeture.
/// </summary>
public class ImageJobRequest
{
    /// <summary>
    /// Identifiant de la catégorie d'images.
    /// </summary>
    public required string Category { get; init; }

    /// <summary>
    /// Chemins locaux des images à traiter, dans l'ordre d'affectation.
    /// </summary>
    public required IReadOnlyList<string> SourcePaths { get; init; }

    /// <summary>
    /// Codes des emplacements cibles. Doit avoir la même longueur que <see cref="SourcePaths"/>.
    /// </summary>
    public required IReadOnlyList<string> TargetCodes { get; init; }

    /// <summary>
    /// Mode de recadrage : "center", "smart" ou null pour conserver l'image telle quelle.
    /// </summary>
    public string CropMode { get; init; }

    /// <summary>
    /// Taille du carré de recadrage en pixels. Ignoré si <see cref="CropMode"/> est null.
    /// </summary>
    public int CropSize { get; init; }

    /// <summary>
    /// Demande une description, qui préremplit le titre et la description de la carte.
    /// </summary>
    public bool Describe { get; init; }
}
