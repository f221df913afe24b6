/*
 * Stores the display labels of renameable product keyboards and special buttons, keeping only the
 * labels that differ from a built-in default table. Storage goes through a NameDictionary built
 * over that table. GetName inserts an optional ProductPageOptions fallback between stored
 * overrides and defaults, and GetEnum maps a label back to its page type. The state manager parses
 * SystemConfigurationState.OpeConfig into one cached instance on first access, and Synchronize
 * writes the overrides back as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Opérationnel : libellés des claviers produits, des boutons spéciaux
    /// (Set, Sidedish...) que l'on peut renommer.
    /// </summary>
    public class KeyboardNameConfig
    {
        private readonly NameDictionary _Names;

        /// <summary>
        /// A fresh config has no overrides, so every label resolves to its entry in S_Defaults.
        /// </summary>
        public KeyboardNameConfig()
            : this(new NameDictionary(S_Defaults))
        {
        }

        private KeyboardNameConfig(NameDictionary names)
        {
            _Names = names;
        }

        /// <summary>
        /// JSON that is not an object makes JObject.Parse throw. Properties that are not string
        /// "Name&lt;n&gt;" entries, or whose key has no default, are dropped.
        /// </summary>
        public static KeyboardNameConfig Deserialize(string dataInJson)
        {
            return new KeyboardNameConfig(NameDictionary.Parse(dataInJson, S_Defaults));
        }

        public static string Serialize(KeyboardNameConfig data)
        {
            return data._Names.ToJson();
        }

        public string[] GetAllNames(ProductPageOptions fallback = null)
            => KeyboardPageTypes.Select(it => GetName(it, fallback)).ToArray();
        /// <summary>
        /// Keys come in ascending order and are compared with case-sensitive equality, so if two
        /// types share a label the lower key wins. No match returns Standard, the same result as a
        /// match on Standard itself.
        /// </summary>
        public EProductPageType GetEnum(string name, ProductPageOptions fallback = null)
        {
            foreach (var nameType in _Names.Keys)
            {
                if (GetName((EProductPageType)nameType, fallback) == name)
                    return (EProductPageType)nameType;
            }
            return EProductPageType.Standard;
        }

        public string GetName(int index)
        {
            return _Names.Resolve(index);
        }

        public string GetName(EProductPageType type, ProductPageOptions? fallback)
        {
            int key = (int)type;
            // A stored override beats the fallback. The fallback is consulted only for keyboard
            // page types without an override, so types outside KeyboardPageTypes always resolve
            // from the dictionary.
            if (fallback == null || _Names.IsSet(key) || !KeyboardPageTypes.Contains(type))
                return _Names.Resolve(key);

            var name = fallback.GetProductPagesTypeName(type);
            // A null, empty or whitespace fallback label falls through to the default, e.g.
            // "CLAVIER 1" for Standard.
            return !string.IsNullOrWhiteSpace(name) ? name : _Names.Resolve(key);
        }

        public string GetRenamedName(EProductPageType type, ProductPageOptions fallback = null)
        {
            var name = GetName(type, fallback);
            // An untouched Standard resolves to "CLAVIER 1", which equals its default, so null
            // comes back. Only a label that really differs is returned.
            return (string.IsNullOrWhiteSpace(name) || name == _Names.Default((int)type))
                ? null : name;
        }

        /// <summary>
        /// Storing a blank name or the default text removes the override instead, and an index with
        /// no default is ignored, so writing the default resets the label.
        /// </summary>
        public void SetName(int index, string name)
        {
            _Names.Set(index, name);
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Ce sont des noms de claviers produits que l'on peut renommer... c'est le même nom que dans EProductPageType...
        /// </summary>
        public static readonly EProductPageType[] KeyboardPageTypes = new EProductPageType[] { EProductPageType.Standard }
            .Concat(Enumerable.Range(6, 20).Concat(Enumerable.Range(27, 16)).Select(it => (EProductPageType)it)).ToArray();

        /// <summary>
        /// Must stay declared after KeyboardPageTypes. Static initializers run in textual order,
        /// and BuildDefaults reads that array, which would still be null if this line came first.
        /// </summary>
        private static readonly IDictionary<int, string> S_Defaults = BuildDefaults();

        private static IDictionary<int, string> BuildDefaults()
        {
            var names = new Dictionary<int, string>
            {
                {(int)EProductPageType.SetSelection, "SET"},
                {(int)EProductPageType.Sidedish, "SIDEDISH"},
                {(int)EProductPageType.DiscountVoucher, "DISCOUNT VOUNCHER"},
                {(int)EProductPageType.SpecialConfiguration1, "WITH OR WITHOUT"},
                {(int)EProductPageType.InteractiveCatalogue, "INTERACTIVE CATALOGUE"}
                , {(int)EProductPageType.ModifierGroup, "GROUPE OPTIONS" }
            };
            // This loop runs after the fixed entries, so a key that is also a keyboard page type
            // ends up with "CLAVIER n". Numbering follows array position: Standard is CLAVIER 1,
            // value 6 is CLAVIER 2, value 25 is CLAVIER 21, value 27 is CLAVIER 22, and value 42
            // is CLAVIER 37, the last of 37.
            for (var i = 0; i < KeyboardPageTypes.Length; i++)
                names[(int)KeyboardPageTypes[i]] = "CLAVIER " + (i + 1).ToString();
            return names;
        }
    }

    public class KeyboardNameConfigurationStateManager : SystemConfigurationStateManager
    {
        private KeyboardNameConfig _Config;

        public KeyboardNameConfigurationStateManager(SystemConfigurationState systemConfigurationState) : base(systemConfigurationState)
        {
        }

        public override void Synchronize()
        {
            // Reading Config here loads it if untouched, so the stored text is rewritten in
            // normalized form, or "{}" when there are no overrides.
            SystemConfigurationState.OpeConfig = Config.ToString();
        }

        public KeyboardNameConfig Config
        {
            get
            {
                // Loaded once and kept for the manager's lifetime. With no CancelChanges here,
                // edits stay in memory until Synchronize writes them.
                if (_Config == null)
                {
                    _Config = string.IsNullOrEmpty(SystemConfigurationState.OpeConfig)
                        ? null : KeyboardNameConfig.Deserialize(SystemConfigurationState.OpeConfig);
                    if (_Config == null)
                        _Config = new KeyboardNameConfig();
                }
                return _Config;
            }
        }

        public override string? Info => null;
    }
}
