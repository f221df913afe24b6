using System.Runtime.Serialization;

namespace Brimera.Dtos;

/// <summary>
/// Traduction localisee d'un adjectif (nom + categorie).
/// </summary>
[DataContract]
public class AdjectiveTraduction
{
    /// <summary>
    /// Recupere la traduction du nom d'un adjectif.
    /// Retourne null si la traduction n'existe pas.
    /// </summary>
    public string GetName(string lang)
    {
        // Names can be null when a deserializer skips field initializers, so a missing dictionary
        // reads the same as a missing language.
        if (Names != null && Names.TryGetValue(lang, out string value))
            return value;
        return null;
    }

    /// <summary>
    /// Defini la traduction du nom d'un adjectif.
    /// </summary>
    public void SetName(string lang, string value)
    {
        // Recreate the dictionary lazily so a deserialized instance with null Names can still be
        // written to.
        if (Names == null)
            Names = [];

        // The indexer adds or overwrites, so setting the same language twice keeps only the last
        // value.
        Names[lang] = value;
    }

    /// <summary>
    /// Recupere la traduction de la categorie d'un adjectif.
    /// Retourne null si la traduction n'existe pas.
    /// </summary>
    public string GetCategory(string lang)
    {
        // Same null guard as GetName, for a Categories dictionary left null by deserialization.
        if (Categories != null && Categories.TryGetValue(lang, out string value))
            return value;
        return null;
    }

    /// <summary>
    /// Defini la traduction de la categorie d'un adjectif.
    /// </summary>
    public void SetCategory(string lang, string value)
    {
        // Recreated lazily for the same reason as in SetName.
        if (Categories == null)
            Categories = [];

        Categories[lang] = value;
    }

    /// <summary>
    /// Identifiant de l'adjectif (external reference ou sys_id).
    /// </summary>
    [DataMember]
    public string Key { get; set; }

    /// <summary>
    /// Traductions du nom de l'adjectif, indexees par code langue.
    /// </summary>
    [DataMember]
    public Dictionary<string, string> Names { get; set; } = [];

    /// <summary>
    /// Traductions de la categorie de l'adjectif, indexees par code langue.
    /// </summary>
    [DataMember]
    public Dictionary<string, string> Categories { get; set; } = [];
}
