/*
 * Keeps a per-process cache of translated product-page names and builds and parses the model
 * prompts that fill it. GetCachedStore loads a store once, UpdateCache replaces it and
 * InvalidateCache drops it. GetTranslatedName reads the store under the same lock and falls back
 * to the French name whenever nothing matches. Stores round-trip to a BlobData record as UTF-8
 * JSON. Batch translation runs CreateBatches, then GenerateBatchTranslationPrompt for each batch,
 * then ParseBatchTranslationResponse and ApplyBatchTranslationResults, with the per-batch Index
 * linking each reply entry back to its page.
 */
using Brimera.ApplicationObjects;
using Brimera.Dtos;
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Brimera.Objects.Services.BusinessServices
{
    public static class ProductPageTraductionService
    {
        /// <summary>
        /// Key used both to load the blob in GetCachedStore and as the Code written by ToBlobData,
        /// so saved and loaded records match.
        /// </summary>
        public const string BlobDataCode = "ProductPageTraductions";
        /// <summary>
        /// Default item count per batch for CreateBatches.
        /// </summary>
        public const int BatchSize = 50;

        /// <summary>
        /// Guards every read and write of _CachedStore; all the static members share this one lock.
        /// </summary>
        private static readonly object _CacheLock = new object();
        private static ProductPageTraductionStore _CachedStore;

        /// <summary>
        /// Loads lazily: loadFunc runs only while the cache is empty, and it runs inside the lock,
        /// so parallel first calls load once. A null blob from loadFunc becomes an empty store that
        /// stays cached, and no retry happens until InvalidateCache.
        /// </summary>
        public static ProductPageTraductionStore GetCachedStore(Func<string, BlobData> loadFunc)
        {
            lock (_CacheLock)
            {
                if (_CachedStore == null)
                {
                    BlobData blobData = loadFunc(BlobDataCode);
                    _CachedStore = FromBlobData(blobData);
                }
                return _CachedStore;
            }
        }

        /// <summary>
        /// The next GetCachedStore call reloads through its loadFunc; until then GetTranslatedName
        /// returns original names.
        /// </summary>
        public static void InvalidateCache()
        {
            lock (_CacheLock)
            {
                _CachedStore = null;
            }
        }

        /// <summary>
        /// Installs a store directly, without going through the blob loader, for example one just
        /// filled by ApplyBatchTranslationResults.
        /// </summary>
        public static void UpdateCache(ProductPageTraductionStore store)
        {
            lock (_CacheLock)
            {
                _CachedStore = store;
            }
        }

        /// <summary>
        /// Every value other than the three listed falls back to FR, which callers treat as the
        /// untranslated source language.
        /// </summary>
        public static string ToLanguageCode(EAppLanguage language)
        {
            return language switch
            {
                EAppLanguage.ENGLISH => "EN",
                EAppLanguage.SPANISH => "ES",
                EAppLanguage.GERMAN => "DE",
                _ => "FR"
            };
        }

        public static string GetTranslatedName(string productPageId, string originalName)
        {
            return GetTranslatedName(productPageId, originalName, BusinessContext.Current.CurrentLanguage);
        }

        /// <summary>
        /// Never loads the store itself: it only reads what GetCachedStore or UpdateCache has
        /// cached, so before either runs every call returns originalName.
        /// </summary>
        public static string GetTranslatedName(string productPageId, string originalName, EAppLanguage language)
        {
            if (string.IsNullOrEmpty(productPageId))
                return originalName;

            string langCode = ToLanguageCode(language);
            // French names are the originals, so no lookup is needed.
            if (langCode == "FR")
                return originalName;

            lock (_CacheLock)
            {
                if (_CachedStore == null)
                    return originalName;

                var traduction = _CachedStore.Get(productPageId);
                if (traduction == null)
                    return originalName;

                string translatedName = traduction.GetName(langCode);
                // A missing or empty translation also falls back; for example, a page with only EN
                // set, asked for in ES, yields originalName.
                return string.IsNullOrEmpty(translatedName) ? originalName : translatedName;
            }
        }

        public static ProductPageTraductionStore Deserialize(byte[] data)
        {
            // Null or zero-length data yields an empty store rather than null.
            if (data == null || data.Length == 0)
                return new ProductPageTraductionStore();

            string json = Encoding.UTF8.GetString(data);
            return ObjectHelper.DeserializeObject<ProductPageTraductionStore>(json, false);
        }

        public static byte[] Serialize(ProductPageTraductionStore store)
        {
            // A null store gives null bytes, which ToBlobData puts into Data unchanged.
            if (store == null)
                return null;

            string json = ObjectHelper.SerializeObject(store, false);
            return Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Wraps the serialized store with the fixed code and labels; the JSON bytes in Data are
        /// what FromBlobData later reads back.
        /// </summary>
        public static BlobData ToBlobData(ProductPageTraductionStore store)
        {
            return new BlobData
            {
                Code = BlobDataCode,
                Name = "Traductions Pages Clavier",
                Category = "ProductPageTranslation",
                Description = "Traductions multilingues des pages de clavier (Name)",
                Data = Serialize(store)
            };
        }

        public static ProductPageTraductionStore FromBlobData(BlobData blobData)
        {
            // A missing record is treated as an empty store.
            if (blobData == null)
                return new ProductPageTraductionStore();

            return Deserialize(blobData.Data);
        }

        /// <summary>
        /// Asks for one KEY=value line per target language, which is the shape
        /// ParseTranslationResponse reads.
        /// </summary>
        public static string GenerateTranslationPrompt(string nameFR)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Traduis le nom de page de clavier de caisse suivant en EN, ES et DE.");
            sb.AppendLine("Reponds UNIQUEMENT avec le format suivant, sans rien ajouter d'autre :");
            sb.AppendLine();
            sb.AppendLine("NAME_EN=...");
            sb.AppendLine("NAME_ES=...");
            sb.AppendLine("NAME_DE=...");
            sb.AppendLine();
            sb.AppendLine("Nom a traduire : " + nameFR);
            return sb.ToString();
        }

        /// <summary>
        /// Result keys are case-insensitive, and only NAME_EN, NAME_ES and NAME_DE are kept; a
        /// repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, string> ParseTranslationResponse(string response)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(response))
                return result;

            var expectedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "NAME_EN", "NAME_ES", "NAME_DE"
            };

            var lines = response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var rawLine in lines)
            {
                var line = rawLine.Trim();
                int eqIndex = line.IndexOf('=');
                // Skips lines with no '=' (-1) or starting with '=' (0), since either would give
                // no key.
                if (eqIndex <= 0)
                    continue;

                string key = line.Substring(0, eqIndex).Trim();
                // Splits at the first '=', so a value may itself contain '='; for example,
                // "name_en = Hot drinks" gives key name_en and value "Hot drinks".
                string value = line.Substring(eqIndex + 1).Trim();

                if (expectedKeys.Contains(key))
                    result[key] = value;
            }

            return result;
        }

        // ==================== BATCH TRANSLATION ====================

        public static string GenerateBatchTranslationPrompt(List<ProductPageBatchTranslationItem> items)
        {
            // An empty or null batch yields an empty prompt with no instructions.
            if (items == null || items.Count == 0) return string.Empty;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Traduis les noms de pages de clavier de caisse suivants en EN, ES et DE.");
            sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
            sb.AppendLine();
            sb.AppendLine("Format de reponse attendu:");
            sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{...}}");
            sb.AppendLine();
            sb.AppendLine("Pages:");
            // The input keys are the items' Index values, and the reply must reuse those same
            // keys.
            sb.Append(BuildBatchInputJson(items));
            return sb.ToString();
        }

        /// <summary>
        /// Only integer-named properties become results; each result holds whichever of en, es and
        /// de are strings, and null for the rest.
        /// </summary>
        public static List<ProductPageBatchTranslationResult> ParseBatchTranslationResponse(string jsonResponse)
        {
            var results = new List<ProductPageBatchTranslationResult>();
            if (string.IsNullOrWhiteSpace(jsonResponse)) return results;

            // Markdown code fences around the reply are stripped before parsing.
            string cleaned = CleanJsonResponse(jsonResponse);
            // Any error ends parsing silently and returns the results gathered so far, which is
            // none when the JSON is invalid. An entry that is not an object makes TryGetProperty
            // throw, so that entry and all later ones are dropped.
            try
            {
                using var doc = JsonDocument.Parse(cleaned);
                JsonElement root = doc.RootElement;
                foreach (JsonProperty property in root.EnumerateObject())
                {
                    if (!int.TryParse(property.Name, out int index)) continue;
                    var translation = new ProductPageBatchTranslationResult { Index = index };
                    JsonElement element = property.Value;
                    translation.NameEN = GetJsonString(element, "en");
                    translation.NameES = GetJsonString(element, "es");
                    translation.NameDE = GetJsonString(element, "de");
                    results.Add(translation);
                }
            }
            catch { }
            return results;
        }

        /// <summary>
        /// Finds each result's item by Index, so items must be the same batch list the prompt was
        /// built from. Only non-empty names are written, so existing translations are never
        /// cleared. The return value counts results that set at least one name. The store is
        /// changed in place and is neither saved nor cached here.
        /// </summary>
        public static int ApplyBatchTranslationResults(List<ProductPageBatchTranslationItem> items, List<ProductPageBatchTranslationResult> results, ProductPageTraductionStore store)
        {
            int count = 0;
            foreach (var result in results)
            {
                var item = items.FirstOrDefault(i => i.Index == result.Index);
                // Results whose Index matches no item, and items without a page id, are ignored.
                if (item == null || string.IsNullOrEmpty(item.ProductPageId)) continue;

                var traduction = store.GetOrCreate(item.ProductPageId);
                bool hasValues = false;
                if (!string.IsNullOrEmpty(result.NameEN)) { traduction.SetName("EN", result.NameEN); hasValues = true; }
                if (!string.IsNullOrEmpty(result.NameES)) { traduction.SetName("ES", result.NameES); hasValues = true; }
                if (!string.IsNullOrEmpty(result.NameDE)) { traduction.SetName("DE", result.NameDE); hasValues = true; }
                if (hasValues) count++;
            }
            return count;
        }

        /// <summary>
        /// Slices allItems into consecutive batches and renumbers each from 1. For example, 120
        /// items with size 50 give batches of 50, 50 and 20, and the last batch holds items 100 to
        /// 119 with Index 1 to 20. Empty input gives no batches.
        /// </summary>
        public static List<List<ProductPageBatchTranslationItem>> CreateBatches(List<ProductPageBatchTranslationItem> allItems, int batchSize = BatchSize)
        {
            var batches = new List<List<ProductPageBatchTranslationItem>>();
            for (int i = 0; i < allItems.Count; i += batchSize)
            {
                var batch = allItems.GetRange(i, Math.Min(batchSize, allItems.Count - i));
                // GetRange makes a new list but holds the caller's item objects, so this
                // renumbering overwrites the Index on the caller's items too.
                for (int j = 0; j < batch.Count; j++) batch[j].Index = j + 1;
                batches.Add(batch);
            }
            return batches;
        }

        /// <summary>
        /// Produces a flat object such as {"1":"Boissons","2":"Desserts"}, mapping each Index to
        /// its escaped French name.
        /// </summary>
        private static string BuildBatchInputJson(List<ProductPageBatchTranslationItem> items)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(",");
                sb.Append($"\"{items[i].Index}\":\"{EscapeJson(items[i].NameFR)}\"");
            }
            sb.Append("}");
            return sb.ToString();
        }

        private static string EscapeJson(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            // Backslashes are doubled first so that the backslashes added by the later
            // replacements are not doubled again.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        }

        /// <summary>
        /// Removes a leading ```json or ``` fence and a trailing ``` fence, then trims; for
        /// example, "```json\n{...}\n```" becomes "{...}".
        /// </summary>
        private static string CleanJsonResponse(string response)
        {
            string cleaned = response.Trim();
            // The ```json test must come first, because the plain ``` branch would leave "json" in
            // front of the object.
            if (cleaned.StartsWith("```json", StringComparison.OrdinalIgnoreCase)) cleaned = cleaned.Substring(7);
            else if (cleaned.StartsWith("```")) cleaned = cleaned.Substring(3);
            if (cleaned.EndsWith("```")) cleaned = cleaned.Substring(0, cleaned.Length - 3);
            return cleaned.Trim();
        }

        private static string GetJsonString(JsonElement element, string propertyName)
        {
            // Returns null for a missing property or for a value that is not a string, such as a
            // number.
            if (element.TryGetProperty(propertyName, out JsonElement prop) && prop.ValueKind == JsonValueKind.String)
                return prop.GetString();
            return null;
        }
    }

    /// <summary>
    /// One page to translate: Index is its 1-based position inside its batch, set by CreateBatches;
    /// ProductPageId is the store key; NameFR is the source text.
    /// </summary>
    public class ProductPageBatchTranslationItem
    {
        public int Index { get; set; }
        public string ProductPageId { get; set; }
        public string NameFR { get; set; }
    }
}
