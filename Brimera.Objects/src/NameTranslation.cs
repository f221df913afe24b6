/*
 * Stores per-language translations of words and of category names, with each dictionary keyed by a
 * language string. NameTranslation keeps one word's names and categories in two dictionaries. Its
 * getters return null for a missing language, and its setters recreate a dictionary left null, as
 * one can be after data-contract deserialization. NameTranslationStore indexes these entries by
 * key and indexes category translations by category name. Its GetOrCreate methods add an empty
 * entry on first lookup, while its Get methods only read. None of its methods stores an entry
 * under a null or empty name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Traductions d'un mot. Les noms vont par langue (FR, EN, ES, DE) ; les
    /// catégories aussi. Une langue absente donne null.
    /// </summary>
    [DataContract]
    public class NameTranslation
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public Dictionary<string, string> Names { get; set; } = new Dictionary<string, string>();

        [DataMember]
        public Dictionary<string, string> Categories { get; set; } = new Dictionary<string, string>();

        public string GetName(string lang)
        {
            string value;
            // The null check lets an instance whose Names is null report a missing language
            // instead of throwing.
            return Names != null && Names.TryGetValue(lang, out value) ? value : null;
        }

        public void SetName(string lang, string value)
        {
            if (Names == null)
                Names = new Dictionary<string, string>();
            // The indexer overwrites an existing value for the language, where Add would throw on
            // a duplicate key.
            Names[lang] = value;
        }

        public string GetCategory(string lang)
        {
            string value;
            return Categories != null && Categories.TryGetValue(lang, out value) ? value : null;
        }

        public void SetCategory(string lang, string value)
        {
            if (Categories == null)
                Categories = new Dictionary<string, string>();
            Categories[lang] = value;
        }
    }

    /// <summary>
    /// L'ensemble des traductions : les traductions proprement dites, plus les
    /// traductions du nom des catégories, rangées par nom de catégorie.
    /// </summary>
    [DataContract]
    public class NameTranslationStore
    {
        /// <summary>
        /// The dictionaries accept any key, so this list is not enforced by the methods below.
        /// </summary>
        public static readonly string[] SupportedLanguages = { "FR", "EN", "ES", "DE" };

        [DataMember]
        public Dictionary<string, NameTranslation> Traductions { get; set; } = new Dictionary<string, NameTranslation>();

        [DataMember]
        public Dictionary<string, Dictionary<string, string>> CategoryTraductions { get; set; } = new Dictionary<string, Dictionary<string, string>>();

        public Dictionary<string, string> GetOrCreateCategory(string categoryName)
        {
            // An empty name gets a new dictionary that is never stored, so anything written to it
            // is lost.
            if (string.IsNullOrEmpty(categoryName))
                return new Dictionary<string, string>();

            Dictionary<string, string> traductions;
            if (!CategoryTraductions.TryGetValue(categoryName, out traductions))
            {
                traductions = new Dictionary<string, string>();
                CategoryTraductions[categoryName] = traductions;
            }
            return traductions;
        }

        public Dictionary<string, string> GetCategory(string categoryName)
        {
            if (string.IsNullOrEmpty(categoryName))
                return null;

            Dictionary<string, string> traductions;
            CategoryTraductions.TryGetValue(categoryName, out traductions);
            return traductions;
        }

        public NameTranslation GetOrCreate(string key)
        {
            // Unlike GetOrCreateCategory, an empty key gives null, so callers must check the
            // result before use.
            if (string.IsNullOrEmpty(key))
                return null;

            NameTranslation nameTranslation;
            if (!Traductions.TryGetValue(key, out nameTranslation))
            {
                // The new entry records the key it is stored under.
                nameTranslation = new NameTranslation { Key = key };
                Traductions[key] = nameTranslation;
            }

            return nameTranslation;
        }

        public NameTranslation Get(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            NameTranslation nameTranslation;
            Traductions.TryGetValue(key, out nameTranslation);
            return nameTranslation;
        }

        public void Remove(string key)
        {
            if (!string.IsNullOrEmpty(key))
                Traductions.Remove(key);
        }

        public void RenameCategory(string oldName, string newName)
        {
            // With an empty newName the entry would land under a name that GetCategory refuses to
            // read, so the rename is skipped.
            if (string.IsNullOrEmpty(oldName) || string.IsNullOrEmpty(newName) || oldName == newName)
                return;

            Dictionary<string, string> traductions;
            if (CategoryTraductions.TryGetValue(oldName, out traductions))
            {
                CategoryTraductions.Remove(oldName);
                // The same dictionary object moves to the new name, so references already handed
                // out stay live. The indexer replaces anything already stored under newName, and
                // that data is dropped.
                CategoryTraductions[newName] = traductions;
            }
        }
    }
}
