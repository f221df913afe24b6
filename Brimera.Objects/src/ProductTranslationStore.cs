/*
 * Keeps product translations in one dictionary keyed by the product's external reference.
 * GetOrCreate adds an entry whose Key repeats the dictionary key, Get only reads, and Remove
 * deletes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductTranslationStore
    {
        /// <summary>
        /// The methods below accept any key and do not check this list.
        /// </summary>
        public static readonly string[] SupportedLanguages = new[] { "FR", "EN", "ES", "DE" };

        [DataMember]
        public Dictionary<string, ProductTranslation> Traductions { get; set; } = new Dictionary<string, ProductTranslation>();

        /// <summary>
        /// A null or empty reference returns null and adds nothing. Keys use the default
        /// case-sensitive string comparison.
        /// </summary>
        public ProductTranslation GetOrCreate(string externalRef)
        {
            if (string.IsNullOrEmpty(externalRef)) return null;
            if (!Traductions.TryGetValue(externalRef, out ProductTranslation t))
            {
                t = new ProductTranslation { Key = externalRef };
                Traductions[externalRef] = t;
            }
            return t;
        }

        public ProductTranslation Get(string externalRef)
        {
            if (string.IsNullOrEmpty(externalRef)) return null;
            Traductions.TryGetValue(externalRef, out ProductTranslation t);
            return t;
        }

        public void Remove(string externalRef)
        {
            if (!string.IsNullOrEmpty(externalRef)) Traductions.Remove(externalRef);
        }
    }
}
