using System.Runtime.Serialization;

namespace Brimera.Dtos;

/// <summary>
/// Traduction localisee du nom d'une page produit.
/// </summary>
[DataContract]
public class ProductPageTraduction
{
    /// <summary>
    /// Recupere la traduction du nom d'une product page.
    /// Retourne null si la traduction n'existe pas.
    /// </summary>
    public string GetName(string lang)
    {
        // Names can be null after deserialization without initializers, so the null check stands
        // before the lookup.
        if (Names != null && Names.TryGetValue(lang, out string value))
            return value;
        return null;
    }

    /// <summary>
    /// Defini la traduction du nom d'une product page.
    /// </summary>
    public void SetName(string lang, string value)
    {
        // Recreated lazily so a deserialized instance with null Names can still be written to.
        if (Names == null)
            Names = [];

        // The indexer adds or overwrites the value for this language.
        Names[lang] = value;
    }

    /// <summary>
    /// Identifiant de la product page (external reference ou key).
    /// </summary>
    [DataMember]
    public string Key { get; set; }

    /// <summary>
    /// Traductions du nom de la product page, indexees par code langue.
    /// </summary>
    [DataMember]
    public Dictionary<string, string> Names { get; set; } = [];
}
