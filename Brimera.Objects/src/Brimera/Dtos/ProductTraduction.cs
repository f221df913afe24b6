/*
 * Stores per-language strings for one key in two dictionaries, one for names and one for catalog
 * descriptions. Get and set helpers tolerate a dictionary that has been set to null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductTraduction
    {
        [DataMember]
        public string Key { get; set; }

        // Serialized dictionaries: language code -> value
        [DataMember]
        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();
        [DataMember]
        public Dictionary<string, string> CatalogDescriptions { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Returns null both when the dictionary is null and when lang has no entry. The null check
        /// short-circuits, so a null lang throws ArgumentNullException only when the dictionary
        /// exists.
        /// </summary>
        public string GetName(string lang) => Names != null && Names.TryGetValue(lang, out var value) ? value : null;
        /// <summary>
        /// Recreates the dictionary if it is null, then adds the entry for lang or overwrites an
        /// existing one.
        /// </summary>
        public void SetName(string lang, string value)
        {
            if (Names == null) Names = new Dictionary<string, string>();
            Names[lang] = value;
        }

        public string GetCatalogDescription(string lang) => CatalogDescriptions != null && CatalogDescriptions.TryGetValue(lang, out var value) ? value : null;
        public void SetCatalogDescription(string lang, string value)
        {
            if (CatalogDescriptions == null) CatalogDescriptions = new Dictionary<string, string>();
            CatalogDescriptions[lang] = value;
        }
    }
}
