using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductTraduction
    {
        ///<summary>Valeur du champ ExternalRef du produit. Clé de représentation du produit dans le magasin.</summary>
        [DataMember]
        public string Key { get; set; }

        /// <summary>Traductions du nom du produit pour fonds de tiroirs.</summary>
        [DataMember]
        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        /// <summary>Traductions de la description du produit pour le catalogue en ligne.</summary>
        [DataMember]
        public Dictionary<string, string> CatalogDescriptions { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Returns null when the language is missing or Names was nulled by deserialization; a null
        /// lang throws from TryGetValue.
        /// </summary>
        public string GetName(string lang)
        {
            if (Names != null && Names.TryGetValue(lang, out var value))
                return value;
            return null;
        }

        /// <summary>
        /// Recreates the dictionary, since deserialization may leave it null and skip the
        /// initializer; an existing entry for lang is overwritten.
        /// </summary>
        public void SetName(string lang, string value)
        {
            if (Names == null)
                Names = new Dictionary<string, string>();
            Names[lang] = value;
        }

        /// <summary>
        /// Same rules as GetName: null for an unknown language or a null dictionary.
        /// </summary>
        public string GetCatalogDescription(string lang)
        {
            if (CatalogDescriptions != null && CatalogDescriptions.TryGetValue(lang, out var value))
                return value;
            return null;
        }

        /// <summary>
        /// Lazily recreates the dictionary, then adds or replaces the entry for lang.
        /// </summary>
        public void SetCatalogDescription(string lang, string value)
        {
            if (CatalogDescriptions == null)
                CatalogDescriptions = new Dictionary<string, string>();
            CatalogDescriptions[lang] = value;
        }
    }
}
