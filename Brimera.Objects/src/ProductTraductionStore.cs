using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// Stockage global des traductions d'articles.
/// Chaque traduction est indexee par l'ExternalRef de l'article.
/// </summary>
[DataContract]
public class ProductTraductionStore
{
    /// <summary>
    /// Language codes listed for callers; the dictionary accepts any key.
    /// </summary>
    public static readonly string[] SupportedLanguages = ["FR", "EN", "ES", "DE"];

    /// <summary>
    /// Traductions par ExternalRef.
    /// </summary>
    [DataMember]
    public Dictionary<string, ProductTraduction> Traductions { get; set; } = [];

    /// <summary>
    /// Recupere ou cree les traductions d'un article.
    /// </summary>
    public ProductTraduction GetOrCreate(string externalRef)
    {
        // A null or empty ExternalRef returns null, so callers must check the result.
        if (string.IsNullOrEmpty(externalRef))
            return null;

        // Returns the stored instance, so edits apply to the store.
        if (!Traductions.TryGetValue(externalRef, out ProductTraduction trad))
        {
            trad = new ProductTraduction { Key = externalRef };
            Traductions[externalRef] = trad;
        }

        return trad;
    }

    /// <summary>
    /// Recupere les traductions d'un article sans le creer.
    /// Retourne null si inexistant.
    /// </summary>
    public ProductTraduction Get(string externalRef)
    {
        // A lookup without creating an entry; unknown refs give null.
        if (string.IsNullOrEmpty(externalRef))
            return null;

        Traductions.TryGetValue(externalRef, out ProductTraduction trad);
        return trad;
    }

    /// <summary>
    /// Supprime les traductions d'un article.
    /// </summary>
    public void Remove(string externalRef)
    {
        // Empty refs are ignored; removing an unknown ref does nothing.
        if (!string.IsNullOrEmpty(externalRef))
            Traductions.Remove(externalRef);
    }
}
