/*
 * Stores label overrides keyed by integer on top of a fixed table of defaults, and converts them
 * to and from a flat JSON object whose property names are "Name" followed by the key. Set accepts
 * only keys present in the defaults and removes values that are blank or equal to the default, so
 * the stored map holds only real overrides. ToJson writes exactly those, and Parse sends every
 * candidate property through Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Libellés codés niveau → nom, persistés sous la forme
    /// d'un objet JSON aux clés "Name&lt;n&gt;".
    /// </summary>
    public sealed class NameDictionary
    {
        private readonly Dictionary<int, string> _Names = new Dictionary<int, string>();
        private readonly IDictionary<int, string> _Defaults;
        private const string KeyPrefix = "Name";

        public NameDictionary(IDictionary<int, string>? defaults)
        {
            _Defaults = defaults;
        }
        public static NameDictionary Parse(string json, IDictionary<int, string> defaults)
        {
            var names = new NameDictionary(defaults);
            // Null, empty or whitespace JSON yields no overrides.
            if (!string.IsNullOrWhiteSpace(json))
            {
                foreach (var property in JObject.Parse(json).Properties())
                {
                    int key;
                    // Only string values under "Name" plus plain digits are kept: "Name12":"X"
                    // becomes key 12. "Name-1", "Name 3", "name4" or a numeric value are skipped,
                    // because NumberStyles.None permits no sign or spaces and the prefix match is
                    // case-sensitive.
                    if (property.Value.Type == JTokenType.String
                        && property.Name.StartsWith(KeyPrefix, StringComparison.Ordinal)
                        && int.TryParse(property.Name.Substring(KeyPrefix.Length),
                            System.Globalization.NumberStyles.None,
                            System.Globalization.CultureInfo.InvariantCulture, out key))
                    {
                        names.Set(key, (string)property.Value);
                    }
                }
            }
            return names;
        }

        /// <summary>Niveaux dont le nom existe (codé en dur ou renommé).</summary>
        public IEnumerable<int> Keys => _Defaults.Keys.OrderBy(it => it);
        public string Default(int key) => _Defaults.TryGetValue(key, out var name) ? name : string.Empty;

        /// <summary>Nom personnalisé, sinon le nom codé en dur.</summary>
        public string Resolve(int key) => _Names.TryGetValue(key, out var name) ? name : Default(key);
        public bool IsSet(int key) => _Names.ContainsKey(key);

        public void Set(int key, string? name)
        {
            // A blank value or the default text clears the override rather than storing it, so
            // Resolve then returns the default.
            if (!_Defaults.ContainsKey(key) || string.IsNullOrWhiteSpace(name) || name == Default(key))
                _Names.Remove(key);
            else
                _Names[key] = name;
        }

        public string ToJson()
        {
            var root = new JObject();
            // Keys are written in numeric order with no whitespace, e.g. overrides {10:"A", 2:"B"}
            // give {"Name2":"B","Name10":"A"}.
            foreach (var name in _Names.OrderBy(it => it.Key))
                root.Add(KeyPrefix + name.Key.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    name.Value);
            return root.ToString(Formatting.None);
        }
    }
}
