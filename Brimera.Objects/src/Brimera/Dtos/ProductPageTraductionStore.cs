using System.Runtime.Serialization;

namespace Brimera.Dtos;

/// <summary>
/// Stockage global des traductions de product pages.
/// </summary>
[DataContract]
public class ProductPageTraductionStore
{
    /// <summary>
    /// Language codes listed for callers; Traductions does not restrict its keys to them.
    /// </summary>
    public static readonly string[] SupportedLanguages = ["FR", "EN", "ES", "DE"];

    /// <summary>
    /// Traductions par product page, indexees par external reference.
    /// </summary>
    [DataMember]
    public Dictionary<string, ProductPageTraduction> Traductions { get; set; } = [];

    /// <summary>
    /// Recupere ou cree les traductions d'une product page.
    /// </summary>
    public ProductPageTraduction GetOrCreate(string productPageId)
    {
        // A null or empty id returns null, so callers must check the result.
        if (string.IsNullOrEmpty(productPageId))
            return null;

        // Returns the stored instance, so changes to it are visible through the store.
        if (!Traductions.TryGetValue(productPageId, out ProductPageTraduction trad))
        {
            trad = new ProductPageTraduction { Key = productPageId };
            Traductions[productPageId] = trad;
        }

        return trad;
    }

    /// <summary>
    /// Recupere les traductions d'une product page sans la creer.
    /// Retourne null si inexistante.
    /// </summary>
    public ProductPageTraduction Get(string productPageId)
    {
        // A lookup with no side effect; unknown ids give null.
        if (string.IsNullOrEmpty(productPageId))
            return null;

        Traductions.TryGetValue(productPageId, out ProductPageTraduction trad);
        return trad;
    }

    /// <summary>
    /// Supprime les traductions d'une product page.
    /// </summary>
    public void Remove(string productPageId)
    {
        // Empty ids are ignored; removing an unknown id does nothing.
        if (!string.IsNullOrEmpty(productPageId))
            Traductions.Remove(productPageId);
    }
}
