/*
 * Indexes ProductPageTranslation objects by a string page id in one serialized dictionary.
 * GetOrCreate inserts on first use, Get only reads, Remove deletes, and each of them treats a null
 * or empty id as nothing to do.
 */
#nullable enable

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Annuaire des traductions idProdPage → (FR, EN, ES, DE).
    /// </summary>
    [DataContract]
    public class ProductPageTranslationStore
    {
        /// <summary>Langues gérées par Brimera.</summary>
        public static readonly string[] SupportedLanguages = { "FR", "EN", "ES", "DE" };

        [DataMember]
        public Dictionary<string, ProductPageTranslation> Traductions { get; set; } = new Dictionary<string, ProductPageTranslation>();

        /// <summary>
        /// Returns the existing entry, or creates one whose Key equals the id and stores it, so
        /// repeated calls with the same id return the same object. Null or empty ids return null
        /// without touching the map.
        /// </summary>
        public ProductPageTranslation? GetOrCreate(string productPageId)
        {
            if (string.IsNullOrEmpty(productPageId)) return null;

            ProductPageTranslation t;
            if (!Traductions.TryGetValue(productPageId, out t))
            {
                t = new ProductPageTranslation { Key = productPageId };
                Traductions[productPageId] = t;
            }
            return t;
        }

        public ProductPageTranslation? Get(string productPageId)
        {
            if (string.IsNullOrEmpty(productPageId)) return null;

            ProductPageTranslation t;
            return Traductions.TryGetValue(productPageId, out t) ? t : null;
        }

        /// <summary>
        /// Removing an id that is not present does nothing.
        /// </summary>
        public void Remove(string productPageId)
        {
            if (string.IsNullOrEmpty(productPageId)) return;

            Traductions.Remove(productPageId);
        }
    }
}
