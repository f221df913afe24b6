namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Le résultat du choix d'une image pour le menu de l'en-tête : les octets de l'image
/// choisie, ou le motif pour lequel elle ne convient pas.
/// </summary>
public sealed record MenuImageResult(byte[] Bytes, string Error = null);
