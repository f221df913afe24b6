namespace Brimera.CarreWebComponents.KioskManager.Services;

/// <summary>
/// Un template distant téléchargeable depuis le dépôt clients.
/// </summary>
/// <param name="Id">Identifiant = nom du dossier dans katalog/.</param>
/// <param name="Name">Nom affiché.</param>
/// <param name="Description">Description courte.</param>
/// <param name="Previews">Fichiers d'aperçu image, relatifs au dossier du template.</param>
/// <param name="Tags">Labels de regroupement affichés en chips (ex: "Restaurant", "Labels").</param>
/// <param name="Package">Nom du répertoire racine du package à l'extraction (ex: "brimera-carre-default").
/// Null si absent du katalog.</param>
public sealed record KioskTemplateInfo(string Id, string Name, string Description, IReadOnlyList<string> Previews, IReadOnlyList<string> Tags = null, string Package = null);
