using System.Runtime.Serialization;

namespace Brimera.Dtos;

/// <summary>
/// Stockage global des traductions d'adjectifs.
/// </summary>
[DataContract]
public class AdjectiveTraductionStore
{
    /// <summary>
    /// Language codes listed for callers; the dictionaries themselves accept any key.
    /// </summary>
    public static readonly string[] SupportedLanguages = ["FR", "EN", "ES", "DE"];

    /// <summary>
    /// Traductions par adjectif, indexees par external reference.
    /// </summary>
    [DataMember]
    public Dictionary<string, AdjectiveTraduction> Traductions { get; set; } = [];

    /// <summary>
    /// Traductions par categorie, indexees par nom de categorie.
    /// Le dictionnaire interne est indexe par code langue.
    /// </summary>
    [DataMember]
    public Dictionary<string, Dictionary<string, string>> CategoryTraductions { get; set; } = [];

    /// <summary>
    /// Recupere ou cree les traductions d'un adjectif.
    /// </summary>
    public AdjectiveTraduction GetOrCreate(string adjectiveId)
    {
        // A null or empty id returns null instead of throwing, so callers must check the result.
        if (string.IsNullOrEmpty(adjectiveId))
            return null;

        // Returns the stored instance, so edits on it change the store directly.
        if (!Traductions.TryGetValue(adjectiveId, out AdjectiveTraduction trad))
        {
            trad = new AdjectiveTraduction { Key = adjectiveId };
            // The new entry is stored before it is returned, so a later Get finds it even if no
            // name is set.
            Traductions[adjectiveId] = trad;
        }

        return trad;
    }

    /// <summary>
    /// Recupere les traductions d'un adjectif sans le creer.
    /// Retourne null si inexistant.
    /// </summary>
    public AdjectiveTraduction Get(string adjectiveId)
    {
        if (string.IsNullOrEmpty(adjectiveId))
            return null;

        Traductions.TryGetValue(adjectiveId, out AdjectiveTraduction trad);
        return trad;
    }

    /// <summary>
    /// Supprime les traductions d'un adjectif.
    /// </summary>
    public void Remove(string adjectiveId)
    {
        if (!string.IsNullOrEmpty(adjectiveId))
            Traductions.Remove(adjectiveId);
    }

    /// <summary>
    /// Recupere ou cree les traductions d'une categorie par son nom.
    /// Retourne le dictionnaire indexe par code langue.
    /// </summary>
    public Dictionary<string, string> GetOrCreateCategory(string categoryName)
    {
        // A null or empty name gets a fresh empty dictionary that is not stored, so writes to it
        // are lost.
        if (string.IsNullOrEmpty(categoryName))
            return [];

        if (!CategoryTraductions.TryGetValue(categoryName, out Dictionary<string, string> cat))
        {
            cat = [];
            CategoryTraductions[categoryName] = cat;
        }

        return cat;
    }

    /// <summary>
    /// Recupere les traductions d'une categorie sans la creer.
    /// Retourne null si inexistante.
    /// </summary>
    public Dictionary<string, string> GetCategory(string categoryName)
    {
        // Unlike GetOrCreateCategory, an empty name returns null here.
        if (string.IsNullOrEmpty(categoryName))
            return null;

        CategoryTraductions.TryGetValue(categoryName, out Dictionary<string, string> cat);
        return cat;
    }

    /// <summary>
    /// Renomme une categorie (met a jour la cle du dictionnaire).
    /// </summary>
    public void RenameCategory(string oldName, string newName)
    {
        // Empty names or an identical name do nothing.
        if (string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(newName) || oldName == newName)
            return;

        // Nothing happens if oldName is unknown; if newName already exists, its translations are
        // replaced by those of oldName.
        if (CategoryTraductions.TryGetValue(oldName, out Dictionary<string, string> cat))
        {
            // The same dictionary instance moves to the new key, so references held by callers
            // stay valid.
            CategoryTraductions.Remove(oldName);
            CategoryTraductions[newName] = cat;
        }
    }
}
