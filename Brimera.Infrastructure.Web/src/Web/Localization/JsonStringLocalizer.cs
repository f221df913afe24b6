/*
 * Serves translated strings from JSON files in the content root's Resources folder. The
 * constructor loads each matching file once into a cache keyed by language. Each lookup reads the
 * static two-letter code from CultureProvider, so a language switch there applies on the next
 * lookup with no reload. A missing key returns the key itself, flagged as not found, and logs a
 * warning; no other language is tried. Load errors are logged, never thrown, leaving the cache
 * empty or partial.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace Brimera.Infrastructure.Web.Localization
{
    /// <summary>
    /// IStringLocalizer lisant les fichiers JSON de traduction depuis Resources/.
    /// Format : Resources/Messages.fr.json, Resources/Messages.en.json, etc.
    /// </summary>
    public class JsonStringLocalizer : IStringLocalizer
    {
        private readonly IWebHostEnvironment _Env;
        private readonly ILogger _Logger;
        private readonly string _ResourceName;
        /// <summary>
        /// Outer key is the lowercased last dotted segment of a file name; inner maps translation
        /// key to text. Only LoadResources fills it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _Cache = [];

        public JsonStringLocalizer(IWebHostEnvironment env, ILogger logger, string resourceName)
        {
            _Env = env;
            _Logger = logger;
            _ResourceName = resourceName;
            LoadResources();
        }

        public LocalizedString this[string name]
        {
            get
            {
                string? value = GetString(name);
                return new LocalizedString(name, value ?? name, resourceNotFound: value == null);
            }
        }

        public LocalizedString this[string name, params object[] arguments]
        {
            get
            {
                string? value = GetString(name);
                // Arguments are applied only to a found translation; a missing key yields the bare
                // name, unformatted.
                string formattedValue = value != null ? string.Format(value, arguments) : name;
                return new LocalizedString(name, formattedValue, resourceNotFound: value == null);
            }
        }

        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
        {
            // Only the active language's entries are returned; a language with no loaded file
            // gives an empty sequence.
            string culture = CultureProvider.CurrentCultureCode;

            if (_Cache.TryGetValue(culture, out Dictionary<string, string>? resources))
            {
                return resources.Select(kvp => new LocalizedString(kvp.Key, kvp.Value, resourceNotFound: false));
            }

            return [];
        }

        private string? GetString(string name)
        {
            // Récupérer la culture actuelle (2 lettres: fr, en, es)
            string culture = CultureProvider.CurrentCultureCode;

            // Chercher dans le cache
            if (_Cache.TryGetValue(culture, out Dictionary<string, string>? resources))
            {
                if (resources.TryGetValue(name, out string? value))
                {
                    return value;
                }
            }

            // Pas de fallback : la langue active doit contenir la clé
            // Si absente, la clé sera renvoyée telle quelle et un warning est loggué
            _Logger.LogWarning(
                "Traduction manquante: {Key} pour {Culture} dans {Resource}",
                name, culture, _ResourceName);

            return null;
        }

        private void LoadResources()
        {
            try
            {
                // Le localizer charge lui-même les fichiers pour rester indépendant
                string resourcesPath = Path.Combine(_Env.ContentRootPath, "Resources");

                if (!Directory.Exists(resourcesPath))
                {
                    _Logger.LogWarning("Répertoire Resources inexistant: {Path}", resourcesPath);
                    return;
                }

                // Pattern: Messages.*.json
                string searchPattern = $"{_ResourceName}.*.json";
                // Example: resource name "Messages" gives pattern "Messages.*.json", which matches
                // Messages.fr.json; the name without extension is "Messages.fr", splitting gives
                // ["Messages", "fr"], and "fr" becomes the cache key.
                string[] files = Directory.GetFiles(resourcesPath, searchPattern);

                foreach (string file in files)
                {
                    string fileName = Path.GetFileNameWithoutExtension(file); // Messages.fr
                    string[] parts = fileName.Split('.');

                    if (parts.Length < 2)
                    {
                        continue;
                    }

                    // Lookups use CultureProvider's code, which is cut at the first '-', so files
                    // must end in the bare language code to be found.
                    string cultureCode = parts[^1]; // fr, en, es

                    // Acceptation des codes 2 lettres (fr, en, es)
                    string lang2 = cultureCode.ToLowerInvariant();

                    try
                    {
                        string json = File.ReadAllText(file);
                        Dictionary<string, string>? translations = JsonSerializer.Deserialize<Dictionary<string, string>>(json);

                        if (translations != null)
                        {
                            // Plain assignment, so two files that lowercase to the same code leave
                            // only the one enumerated last.
                            _Cache[lang2] = translations;
                            _Logger.LogInformation("Ressources chargées: {Resource}.{Culture} ({Count} clés)",
                                _ResourceName, lang2, translations.Count);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An unreadable or invalid file is skipped; the remaining files still
                        // load.
                        _Logger.LogError(ex, "Erreur chargement {File}", file);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside a single file, such as listing the directory; languages
                // already cached stay.
                _Logger.LogError(ex, "Erreur chargement ressources {Resource}", _ResourceName);
            }
        }
    }
}
