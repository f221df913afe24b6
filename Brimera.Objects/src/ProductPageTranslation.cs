/*
 * Keeps a key and a per-language map of names, with helpers that read and write entries even after
 * Names was set to null.
 */
#nullable enable

using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Traduction du nom d'une page de produits, par langue.
    /// </summary>
    [DataContract]
    public class ProductPageTranslation
    {
        [DataMember]
        public string? Key { get; set; }

        [DataMember]
        public Dictionary<string, string?> Names { get; set; } = new Dictionary<string, string?>();

        /// <summary>
        /// Returns null both for an absent language and for a stored null. With the default map,
        /// lookup is case-sensitive, so "fr" misses "FR".
        /// </summary>
        public string? GetName(string lang)
        {
            string? value;
            return Names != null && Names.TryGetValue(lang, out value) ? value : null;
        }

        /// <summary>
        /// Recreates the map if it is null, then adds or overwrites the entry.
        /// </summary>
        public void SetName(string lang, string? value)
        {
            if (Names == null) Names = new Dictionary<string, string?>();
            Names[lang] = value;
        }
    }
}
