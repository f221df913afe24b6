/*
 * Keeps a process-wide cache of adjective name and category translations, loaded from one blob
 * record and read under a single lock, and builds and parses the AI prompts that fill it. Lookups
 * never load anything themselves: until GetCachedStore or UpdateCache sets the store, every lookup
 * returns the French text it was given, as it also does for French and for any language outside
 * EN, ES and DE. For batch work, CreateBatches numbers the items per batch, and
 * GenerateBatchTranslationPrompt sends them keyed by that number. ParseBatchTranslationResponse
 * reads the reply back into numbered results, and ApplyBatchTranslationResults writes them into a
 * store that UpdateCache can then publish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brimera.ApplicationObjects;
using Brimera.Dtos;
using Brimera.Objects;

namespace Brimera.Objects.Services.BusinessServices
{
    public static class AdjectiveTraductionService
    {
        // ==================== Cache ====================

        public const string BlobDataCode = "AdjectiveTraductions";
        /// <summary>
        /// Guards every read and write of _CachedStore, lookups included, so a lookup never sees a
        /// store that UpdateCache or InvalidateCache is swapping.
        /// </summary>
        private static readonly object _CacheLock = new object();
        /// <summary>
        /// Null means not loaded, and lookups then fall back to the original text.
        /// </summary>
        private static AdjectiveTraductionStore _CachedStore;

        public static AdjectiveTraductionStore GetCachedStore(Func<string, BlobData> loadFunc)
        {
            lock (_CacheLock)
            {
                // Loads only on the first call after start or after InvalidateCache. loadFunc runs
                // inside the lock, so concurrent callers wait for it instead of loading twice. If
                // it throws, the cache stays null and the next call tries again.
                if (_CachedStore == null)
                {
                    BlobData blobData = loadFunc(AdjectiveTraductionService.BlobDataCode);
                    // A missing blob or one with no data yields an empty store, so a first load
                    // with nothing saved still marks the cache as loaded.
                    _CachedStore = AdjectiveTraductionService.FromBlobData(blobData);
                }
                return _CachedStore;
            }
        }

        public static void InvalidateCache()
        {
            lock (_CacheLock)
            {
                // The next GetCachedStore call reloads through its loadFunc, and lookups made
                // before then return the original text.
                _CachedStore = null;
            }
        }

        public static void UpdateCache(AdjectiveTraductionStore store)
        {
            lock (_CacheLock)
            {
                // Publishes an already built store, such as one filled by
                // ApplyBatchTranslationResults, without calling any loader.
                _CachedStore = store;
            }
        }

        // ==================== Batch UI constants ====================

        public const int BatchSize = 50;

        // ==================== Language code ====================

        public static string ToLanguageCode(EAppLanguage language)
        {
            // The discard arm maps every value other than EN, ES and DE to FR. The lookups treat
            // FR as the source language and answer with the untranslated text.
            return language switch
            {
                EAppLanguage.EN => "EN",
                EAppLanguage.ES => "ES",
                EAppLanguage.DE => "DE",
                _ => "FR",
            };
        }

        // ==================== Name translation ====================

        public static string GetTranslatedName(string adjectiveId, string originalName)
        {
            // Reads BusinessContext.Current.CurrentLanguage at call time, so the result follows
            // whatever language is current when this runs.
            return GetTranslatedName(adjectiveId, originalName, BusinessContext.Current.CurrentLanguage);
        }

        public static string GetTranslatedName(string adjectiveId, string originalName, EAppLanguage language)
        {
            // Without an id there is no key to look up, so the original name is returned
            // unchanged, even when it is null.
            if (string.IsNullOrEmpty(adjectiveId))
                return originalName;

            var languageCode = ToLanguageCode(language);
            if (languageCode == "FR")
                return originalName;

            lock (_CacheLock)
            {
                if (_CachedStore == null)
                    return originalName;

                var traduction = _CachedStore.Get(adjectiveId);
                if (traduction == null)
                    return originalName;

                // A stored but empty translation also falls back to the original. For example, if
                // an id has EN "No salt" and no ES entry, EN returns "No salt" and ES returns the
                // original.
                var localizedName = traduction.GetName(languageCode);
                return string.IsNullOrEmpty(localizedName) ? originalName : localizedName;
            }
        }

        public static string GetTranslatedNameByOriginalName(string originalName)
        {
            return GetTranslatedNameByOriginalName(originalName, BusinessContext.Current.CurrentLanguage);
        }

        public static string GetTranslatedNameByOriginalName(string originalName, EAppLanguage language)
        {
            if (string.IsNullOrEmpty(originalName))
                return originalName;

            var languageCode = ToLanguageCode(language);
            if (languageCode == "FR")
                return originalName;

            lock (_CacheLock)
            {
                if (_CachedStore == null)
                    return originalName;

                // Linear search over every stored translation. An entry matches when its French
                // name equals the input ignoring case, or, if it has no French name, when its
                // dictionary key does. The first match with a non-empty translation wins, and a
                // match with an empty one is skipped while the scan continues. For example, an
                // entry "sans sel" with EN "No salt" turns "Sans Sel" into "No salt" for EN.
                foreach (var kvp in _CachedStore.Traductions)
                {
                    var traduction = kvp.Value;
                    var frName = traduction.GetName("FR");

                    if (string.Equals(frName, originalName, StringComparison.OrdinalIgnoreCase) ||
                        (frName == null && string.Equals(kvp.Key, originalName, StringComparison.OrdinalIgnoreCase)))
                    {
                        var translatedName = traduction.GetName(languageCode);
                        if (!string.IsNullOrEmpty(translatedName))
                            return translatedName;
                    }
                }

                return originalName;
            }
        }

        // ==================== Category translation ====================

        public static string GetTranslatedCategory(string categoryName, string originalCategory)
        {
            return GetTranslatedCategory(categoryName, originalCategory, BusinessContext.Current.CurrentLanguage);
        }

        public static string GetTranslatedCategory(string categoryName, string originalCategory, EAppLanguage language)
        {
            if (string.IsNullOrEmpty(categoryName))
                return originalCategory;

            var languageCode = ToLanguageCode(language);
            if (languageCode == "FR")
                return originalCategory;

            lock (_CacheLock)
            {
                if (_CachedStore == null)
                    return originalCategory;

                // Categories are keyed by their French name in a separate map of language code to
                // text, not per adjective, so one entry serves every adjective of that category.
                var langDict = _CachedStore.GetCategory(categoryName);
                if (langDict == null || !langDict.TryGetValue(languageCode, out var translatedCategory))
                    return originalCategory;

                // Unlike names, a whitespace-only translation also falls back to the original.
                return string.IsNullOrWhiteSpace(translatedCategory) ? originalCategory : translatedCategory;
            }
        }

        // ==================== Serialization ====================

        public static AdjectiveTraductionStore Deserialize(byte[] data)
        {
            // Null or zero-length data gives an empty store, so a blob that was never saved still
            // loads.
            if (data == null || data.Length == 0)
                return new AdjectiveTraductionStore();

            var json = Encoding.UTF8.GetString(data);
            return ObjectHelper.DeserializeObject<AdjectiveTraductionStore>(json, false);
        }

        public static byte[] Serialize(AdjectiveTraductionStore store)
        {
            // Null passes through as null. ToBlobData(null) therefore yields a record whose Data
            // FromBlobData later reads back as an empty store.
            if (store == null)
                return null;

            var json = ObjectHelper.SerializeObject(store, false);
            return Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Always uses BlobDataCode as the code, which is the same code GetCachedStore passes to
        /// loadFunc, so saving this record is what a later reload reads.
        /// </summary>
        public static BlobData ToBlobData(AdjectiveTraductionStore store)
        {
            return new BlobData
            {
                Code = BlobDataCode,
                Name = "Traductions Adjectifs",
                Category = "AdjectiveTranslation",
                Description = "Traductions multilingues des adjectifs (Name, Category)",
                Data = Serialize(store)
            };
        }

        public static AdjectiveTraductionStore FromBlobData(BlobData blobData)
        {
            if (blobData == null)
                return new AdjectiveTraductionStore();

            return Deserialize(blobData.Data);
        }

        // ==================== List translation helpers (nom + categorie en meme temps) ====================

        public static string GenerateListTranslationPrompt(List<string> namesFR, string categoryFR)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Traduis en EN, ES et DE les noms et la catégorie d'adjectifs de personnalisation de commande.");
            sb.AppendLine("Reponds UNIQUEMENT avec le format ci-dessous, sans rien ajouter :");
            sb.AppendLine();
            sb.AppendLine("CAT_EN=...");
            sb.AppendLine("CAT_ES=...");
            sb.AppendLine("CAT_DE=...");
            // Asks for one KEY=value line per field, with names numbered from 1 in namesFR order.
            // ParseListTranslationResponse must be given namesFR.Count to accept them. For
            // example, two names ask for CAT_EN to CAT_DE, then 1_EN to 1_DE and 2_EN to 2_DE.
            for (int i = 0; i < namesFR.Count; i++)
            {
                sb.AppendLine($"{i + 1}_EN=...");
                sb.AppendLine($"{i + 1}_ES=...");
                sb.AppendLine($"{i + 1}_DE=...");
            }
            sb.AppendLine();
            sb.AppendLine("Textes a traduire :");
            // A null category is sent as an empty label.
            sb.AppendLine("CATEGORIE: " + (categoryFR ?? string.Empty));
            for (int i = 0; i < namesFR.Count; i++)
                sb.AppendLine($"{i + 1}. {namesFR[i]}");
            return sb.ToString();
        }

        public static Dictionary<string, string> ParseListTranslationResponse(string response, int nameCount)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(response))
                return result;

            var expectedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "CAT_EN", "CAT_ES", "CAT_DE" };
            // Only keys numbered up to nameCount are kept, so lines for extra numbers in the reply
            // are dropped.
            for (int i = 1; i <= nameCount; i++)
            {
                expectedKeys.Add($"{i}_EN");
                expectedKeys.Add($"{i}_ES");
                expectedKeys.Add($"{i}_DE");
            }

            var lines = response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                var trimmed = line.Trim();
                int eqIndex = trimmed.IndexOf('=');
                // Lines with no '=' or starting with '=' have no key and are skipped. Splitting at
                // the first '=' keeps any '=' inside the translated value.
                if (eqIndex <= 0)
                    continue;

                var key = trimmed.Substring(0, eqIndex).Trim();
                // For example, " 2_DE = Ohne Salz " gives key "2_DE" and value "Ohne Salz". Keys
                // compare ignoring case, and a repeated key overwrites the earlier value.
                var value = trimmed.Substring(eqIndex + 1).Trim();

                if (expectedKeys.Contains(key))
                    result[key] = value;
            }

            return result;
        }

        public static string GenerateTranslationPrompt(string nameFR, string categoryFR)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Traduis les textes suivants d'un adjectif de personnalisation de commande en EN, ES et DE.");
            sb.AppendLine("Reponds UNIQUEMENT avec le format suivant, sans rien ajouter d'autre :");
            sb.AppendLine();
            sb.AppendLine("NAME_EN=...");
            sb.AppendLine("NAME_ES=...");
            sb.AppendLine("NAME_DE=...");
            sb.AppendLine("CAT_EN=...");
            sb.AppendLine("CAT_ES=...");
            sb.AppendLine("CAT_DE=...");
            sb.AppendLine();
            sb.AppendLine("Textes a traduire :");
            // Plain concatenation, so a null name or category leaves only the label.
            sb.AppendLine("NOM: " + nameFR);
            sb.AppendLine("CATEGORIE: " + categoryFR);
            return sb.ToString();
        }

        public static Dictionary<string, string> ParseTranslationResponse(string response)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(response))
                return result;

            // Same line parsing as ParseListTranslationResponse, limited to the six NAME_ and CAT_
            // keys that GenerateTranslationPrompt asks for.
            var expectedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "NAME_EN", "NAME_ES", "NAME_DE",
                "CAT_EN", "CAT_ES", "CAT_DE"
            };

            var lines = response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                var trimmed = line.Trim();
                int eqIndex = trimmed.IndexOf('=');
                if (eqIndex <= 0)
                    continue;

                var key = trimmed.Substring(0, eqIndex).Trim();
                var value = trimmed.Substring(eqIndex + 1).Trim();

                if (expectedKeys.Contains(key))
                    result[key] = value;
            }

            return result;
        }

        // ==================== Batch translation helpers ====================

        public static string GenerateBatchTranslationPrompt(List<AdjectiveBatchTranslationItem> items, EAdjectiveBatchTranslationMode mode)
        {
            // Null or empty input gives an empty prompt, and so does a mode not covered below.
            if (items == null || items.Count == 0)
                return string.Empty;

            var sb = new StringBuilder();

            switch (mode)
            {
                case EAdjectiveBatchTranslationMode.NameOnly:
                    sb.AppendLine("Traduis les noms d'adjectifs de personnalisation de commande suivants en EN, ES et DE.");
                    sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                    sb.AppendLine();
                    sb.AppendLine("Format de reponse attendu:");
                    sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{...}}");
                    sb.AppendLine();
                    sb.AppendLine("Adjectifs:");
                    // Items are keyed by their Index, not their list position. Indices must be
                    // unique within the batch, as CreateBatches makes them, for the answers to map
                    // back.
                    sb.Append(BuildBatchInputJson(items, mode));
                    break;

                case EAdjectiveBatchTranslationMode.CategoryOnly:
                    sb.AppendLine("Traduis les categories d'adjectifs de personnalisation de commande suivantes en EN, ES et DE.");
                    sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                    sb.AppendLine();
                    sb.AppendLine("Format de reponse attendu:");
                    sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{...}}");
                    sb.AppendLine();
                    sb.AppendLine("Categories:");
                    sb.Append(BuildBatchInputJson(items, mode));
                    break;

                case EAdjectiveBatchTranslationMode.NameAndCategory:
                    sb.AppendLine("Traduis les noms (n) et categories (c) d'adjectifs de personnalisation de commande suivants en EN, ES et DE.");
                    sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                    sb.AppendLine();
                    sb.AppendLine("Format de reponse attendu:");
                    // Combined mode uses the prefixed keys n_ and c_ for each item.
                    // ParseBatchTranslationResponse reads these keys only in this mode, so the
                    // prompt and the parse must use the same mode.
                    sb.AppendLine("{\"1\":{\"n_en\":\"...\",\"n_es\":\"...\",\"n_de\":\"...\",\"c_en\":\"...\",\"c_es\":\"...\",\"c_de\":\"...\"},\"2\":{...}}");
                    sb.AppendLine();
                    sb.AppendLine("Adjectifs:");
                    sb.Append(BuildBatchInputJson(items, mode));
                    break;
            }

            return sb.ToString();
        }

        public static List<AdjectiveBatchTranslationResult> ParseBatchTranslationResponse(string jsonResponse, EAdjectiveBatchTranslationMode mode)
        {
            var results = new List<AdjectiveBatchTranslationResult>();
            if (string.IsNullOrWhiteSpace(jsonResponse))
                return results;

            // Strips the Markdown code fences a reply may wrap around the JSON before it is
            // parsed.
            var cleanedJson = CleanJsonResponse(jsonResponse);

            // Any parse failure ends the work silently. Malformed JSON or a non-object root
            // returns an empty list, while a non-object item value stops at that item and keeps
            // the results read before it.
            try
            {
                using var doc = System.Text.Json.JsonDocument.Parse(cleanedJson);
                var root = doc.RootElement;

                foreach (var property in root.EnumerateObject())
                {
                    // Only numeric property names become results, and the number is later matched
                    // against item Index.
                    if (!int.TryParse(property.Name, out int index))
                        continue;

                    var result = new AdjectiveBatchTranslationResult { Index = index };
                    var value = property.Value;

                    switch (mode)
                    {
                        case EAdjectiveBatchTranslationMode.NameOnly:
                            // Missing or non-string properties come back as null, which
                            // ApplyBatchTranslationResults treats as nothing to set.
                            result.NameEN = GetJsonString(value, "en");
                            result.NameES = GetJsonString(value, "es");
                            result.NameDE = GetJsonString(value, "de");
                            break;

                        case EAdjectiveBatchTranslationMode.CategoryOnly:
                            result.CatEN = GetJsonString(value, "en");
                            result.CatES = GetJsonString(value, "es");
                            result.CatDE = GetJsonString(value, "de");
                            break;

                        case EAdjectiveBatchTranslationMode.NameAndCategory:
                            result.NameEN = GetJsonString(value, "n_en");
                            result.NameES = GetJsonString(value, "n_es");
                            result.NameDE = GetJsonString(value, "n_de");
                            result.CatEN = GetJsonString(value, "c_en");
                            result.CatES = GetJsonString(value, "c_es");
                            result.CatDE = GetJsonString(value, "c_de");
                            break;
                    }

                    results.Add(result);
                }
            }
            catch
            {
            }

            return results;
        }

        public static int ApplyBatchTranslationResults(
            List<AdjectiveBatchTranslationItem> items,
            List<AdjectiveBatchTranslationResult> results,
            AdjectiveTraductionStore store,
            EAdjectiveBatchTranslationMode mode)
        {
            int appliedCount = 0;

            foreach (var result in results)
            {
                // Results are joined to the items of this batch by Index. Results with no matching
                // item or no adjective id are ignored.
                var item = items.FirstOrDefault(i => i.Index == result.Index);
                if (item == null || string.IsNullOrEmpty(item.AdjectiveId))
                    continue;

                var traduction = store.GetOrCreate(item.AdjectiveId);
                bool any = false;

                // Names are written in every mode except CategoryOnly. Empty values never
                // overwrite existing translations.
                if (mode != EAdjectiveBatchTranslationMode.CategoryOnly)
                {
                    if (!string.IsNullOrEmpty(result.NameEN)) { traduction.SetName("EN", result.NameEN); any = true; }
                    if (!string.IsNullOrEmpty(result.NameES)) { traduction.SetName("ES", result.NameES); any = true; }
                    if (!string.IsNullOrEmpty(result.NameDE)) { traduction.SetName("DE", result.NameDE); any = true; }
                }

                // Category text goes to the shared map for CategoryFR, so when several items share
                // a category, the last result processed wins.
                if (mode != EAdjectiveBatchTranslationMode.NameOnly && !string.IsNullOrEmpty(item.CategoryFR))
                {
                    var catDict = store.GetOrCreateCategory(item.CategoryFR);
                    if (!string.IsNullOrEmpty(result.CatEN)) { catDict["EN"] = result.CatEN; any = true; }
                    if (!string.IsNullOrEmpty(result.CatES)) { catDict["ES"] = result.CatES; any = true; }
                    if (!string.IsNullOrEmpty(result.CatDE)) { catDict["DE"] = result.CatDE; any = true; }
                }

                // Counts items, not fields: an item with one value set or six values set adds 1
                // either way.
                if (any)
                    appliedCount++;
            }

            return appliedCount;
        }

        /// <summary>
        /// The default of 50 matches BatchSize.
        /// </summary>
        public static List<List<AdjectiveBatchTranslationItem>> CreateBatches(List<AdjectiveBatchTranslationItem> allItems, int batchSize = 50)
        {
            var batches = new List<List<AdjectiveBatchTranslationItem>>();

            for (int i = 0; i < allItems.Count; i += batchSize)
            {
                // Each batch is a new list holding the same item objects, so the renumbering below
                // changes the caller's items too. Each item ends with its 1-based place in its
                // batch as its Index. For example, 120 items with batchSize 50 give batches of 50,
                // 50 and 20, and item 101 gets Index 1.
                var batch = allItems.GetRange(i, Math.Min(batchSize, allItems.Count - i));

                for (int j = 0; j < batch.Count; j++)
                    batch[j].Index = j + 1;

                batches.Add(batch);
            }

            return batches;
        }

        private static string BuildBatchInputJson(List<AdjectiveBatchTranslationItem> items, EAdjectiveBatchTranslationMode mode)
        {
            // Builds the JSON by hand. For example, NameAndCategory with Index 1, name "Sans sel"
            // and category "Cuisson" gives {"1":{"n":"Sans sel","c":"Cuisson"}}.
            var sb = new StringBuilder("{");
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (i > 0) sb.Append(',');

                switch (mode)
                {
                    case EAdjectiveBatchTranslationMode.NameOnly:
                        sb.Append($"\"{item.Index}\":\"{EscapeJson(item.NameFR)}\"");
                        break;
                    case EAdjectiveBatchTranslationMode.CategoryOnly:
                        sb.Append($"\"{item.Index}\":\"{EscapeJson(item.CategoryFR ?? "")}\"");
                        break;
                    case EAdjectiveBatchTranslationMode.NameAndCategory:
                        sb.Append($"\"{item.Index}\":{{\"n\":\"{EscapeJson(item.NameFR)}\",\"c\":\"{EscapeJson(item.CategoryFR ?? "")}\"}}");
                        break;
                }
            }
            sb.Append('}');
            return sb.ToString();
        }

        private static string EscapeJson(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            // Backslashes are doubled first so the backslashes added for quotes and control
            // characters are not doubled again. Null or empty input gives an empty string.
            return value
                .Replace("\\", "\\\\")
                .Replace("\"", "\\\"")
                .Replace("\n", "\\n")
                .Replace("\r", "\\r")
                .Replace("\t", "\\t");
        }

        private static string CleanJsonResponse(string response)
        {
            var trimmed = response.Trim();
            // "```json" is seven characters long. Only one leading fence and one trailing fence
            // are removed, so "```json\n{...}\n```" becomes "{...}".
            if (trimmed.StartsWith("```json", StringComparison.OrdinalIgnoreCase))
                trimmed = trimmed.Substring(7);
            else if (trimmed.StartsWith("```"))
                trimmed = trimmed.Substring(3);

            if (trimmed.EndsWith("```"))
                trimmed = trimmed.Substring(0, trimmed.Length - 3);

            return trimmed.Trim();
        }

        private static string GetJsonString(System.Text.Json.JsonElement element, string propertyName)
        {
            // Returns null for a missing property or a non-string value such as a number. element
            // must be a JSON object, because otherwise TryGetProperty throws and the caller's
            // catch ends parsing.
            if (element.TryGetProperty(propertyName, out var prop) && prop.ValueKind == System.Text.Json.JsonValueKind.String)
                return prop.GetString();
            return null;
        }
    }

    /// <summary>
    /// Item de traduction d'un batch
    /// </summary>
    public class AdjectiveBatchTranslationItem
    {
        /// <summary>
        /// Set by CreateBatches to the item's 1-based place in its batch. It is the key the prompt
        /// JSON uses and the one results are matched back by.
        /// </summary>
        public int Index { get; set; }
        public string AdjectiveId { get; set; }
        public string NameFR { get; set; }
        public string CategoryFR { get; set; }
    }

    /// <summary>
    /// Resultat de traduction pour un item du batch
    /// </summary>
    public class AdjectiveBatchTranslationResult
    {
        /// <summary>
        /// Taken from the numeric property name in the reply. ApplyBatchTranslationResults matches
        /// it to AdjectiveBatchTranslationItem.Index.
        /// </summary>
        public int Index { get; set; }
        // Name translations
        public string NameEN { get; set; }
        public string NameES { get; set; }
        public string NameDE { get; set; }
        // Category translations
        public string CatEN { get; set; }
        public string CatES { get; set; }
        public string CatDE { get; set; }
    }
}
