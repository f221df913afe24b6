/*
 * Keeps a per-process cache of translated product names and catalog descriptions, and builds and
 * parses the model prompts that produce them. GetCachedStore loads the store once from a BlobData
 * record, UpdateCache and InvalidateCache replace or drop it, and the GetTranslated methods read
 * it under one shared lock, falling back to the original text. Single products use KEY=value line
 * prompts. Lists use the batch flow CreateBatches, GenerateBatchTranslationPrompt,
 * ParseBatchTranslationResponse and ApplyBatchTranslationResults. One EBatchTranslationMode must
 * be passed to all of these calls so that the JSON keys in the prompt, the reply and the store
 * writes line up. Where no French description exists, prompts can ask the model to write one.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Brimera.Objects.Services.BusinessServices
{
    public static class ProductTraductionService
    {
        /// <summary>
        /// Blob key shared by loading in GetCachedStore and saving in ToBlobData.
        /// </summary>
        public const string BlobDataCode = "ProductTraductions";
        public const int BatchSize = 50;

        /// <summary>
        /// Single lock for every access to _CachedStore.
        /// </summary>
        private static readonly object _CacheLock = new object();
        private static ProductTraductionStore _CachedStore;

        /// <summary>
        /// loadFunc runs only while the cache is empty, and it runs inside the lock, so parallel
        /// first calls load once. A missing blob caches an empty store, and no reload happens until
        /// InvalidateCache.
        /// </summary>
        public static ProductTraductionStore GetCachedStore(Func<string, BlobData> loadFunc)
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
        /// The next GetCachedStore call reloads; until then the lookups return the original texts.
        /// </summary>
        public static void InvalidateCache()
        {
            lock (_CacheLock)
            {
                _CachedStore = null;
            }
        }

        /// <summary>
        /// Installs a store directly, for example one just filled by ApplyBatchTranslationResults,
        /// without calling any loader.
        /// </summary>
        public static void UpdateCache(ProductTraductionStore store)
        {
            lock (_CacheLock)
            {
                _CachedStore = store;
            }
        }

        /// <summary>
        /// Every language other than English, Spanish and German maps to FR, the source language.
        /// </summary>
        public static string ToLanguageCode(EAppLanguage language)
        {
            switch (language)
            {
                case EAppLanguage.ENGLISH: return "EN";
                case EAppLanguage.SPANISH: return "ES";
                case EAppLanguage.GERMAN: return "DE";
                default: return "FR";
            }
        }

        public static string GetTranslatedName(string externalRef, string originalName)
        {
            return GetTranslatedName(externalRef, originalName, BusinessContext.Current.CurrentLanguage);
        }

        /// <summary>
        /// Reads only an already-cached store; if none is loaded, or there is no entry or
        /// translation for externalRef, originalName comes back unchanged.
        /// </summary>
        public static string GetTranslatedName(string externalRef, string originalName, EAppLanguage language)
        {
            if (string.IsNullOrEmpty(externalRef))
                return originalName;

            string langCode = ToLanguageCode(language);
            // French names are the originals, so no lookup is needed.
            if (langCode == "FR")
                return originalName;

            lock (_CacheLock)
            {
                if (_CachedStore == null)
                    return originalName;

                var traduction = _CachedStore.Get(externalRef);
                if (traduction == null)
                    return originalName;

                string translatedName = traduction.GetName(langCode);
                return string.IsNullOrEmpty(translatedName) ? originalName : translatedName;
            }
        }

        public static string GetTranslatedCatalogDescription(string externalRef, string originalDescription)
        {
            return GetTranslatedCatalogDescription(externalRef, originalDescription, BusinessContext.Current.CurrentLanguage);
        }

        /// <summary>
        /// Unlike the name lookup, FR is looked up here too, because batch results can store a
        /// generated French description under FR. For example, an entry with FR set and an empty
        /// originalDescription returns the stored FR text.
        /// </summary>
        public static string GetTranslatedCatalogDescription(string externalRef, string originalDescription, EAppLanguage language)
        {
            if (string.IsNullOrEmpty(externalRef))
                return originalDescription;

            string langCode = ToLanguageCode(language);

            lock (_CacheLock)
            {
                if (_CachedStore == null)
                    return originalDescription;

                var traduction = _CachedStore.Get(externalRef);
                if (traduction == null)
                    return originalDescription;

                string translated = traduction.GetCatalogDescription(langCode);
                // Whitespace-only stored text counts as missing, which is a stricter test than the
                // name lookup uses.
                return string.IsNullOrWhiteSpace(translated) ? originalDescription : translated;
            }
        }

        public static ProductTraductionStore Deserialize(byte[] data)
        {
            // Null or empty data gives an empty store; otherwise Newtonsoft parses the UTF-8 JSON.
            if (data == null || data.Length == 0)
                return new ProductTraductionStore();

            string json = Encoding.UTF8.GetString(data);
            return JsonConvert.DeserializeObject<ProductTraductionStore>(json);
        }

        public static byte[] Serialize(ProductTraductionStore store)
        {
            // A null store gives null bytes, which ToBlobData carries into BlobData.Data.
            if (store == null)
                return null;

            string json = JsonConvert.SerializeObject(store);
            return Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Packs the serialized store under the shared code with fixed labels, in the form
        /// FromBlobData reads back.
        /// </summary>
        public static BlobData ToBlobData(ProductTraductionStore store)
        {
            return new BlobData
            {
                Code = BlobDataCode,
                Name = "Traductions Produits",
                Category = "ProductTranslation",
                Description = "Traductions multilingues des produits (Name, CatalogDescription)",
                Data = Serialize(store)
            };
        }

        public static ProductTraductionStore FromBlobData(BlobData blobData)
        {
            // No record means an empty store.
            if (blobData == null)
                return new ProductTraductionStore();

            return Deserialize(blobData.Data);
        }

        /// <summary>
        /// Picks one of two prompts. With a French description, it asks only for translations of
        /// the name and description. Without one, it asks the model to write a short French
        /// description first (DESC_FR) and then translate both. Either way the reply is KEY=value
        /// lines for ParseTranslationResponse.
        /// </summary>
        public static string GenerateTranslationPrompt(string nameFR, string catalogDescriptionFR)
        {
            // Whitespace-only descriptions count as absent and trigger the generating prompt.
            bool hasCatalogDescription = !string.IsNullOrWhiteSpace(catalogDescriptionFR);

            StringBuilder sb = new StringBuilder();
            if (hasCatalogDescription)
            {
                sb.AppendLine("Traduis les textes suivants d'un produit de restaurant/commerce en EN, ES et DE.");
                sb.AppendLine("Reponds UNIQUEMENT avec le format suivant, sans rien ajouter d'autre :");
                sb.AppendLine();
                sb.AppendLine("NAME_EN=...");
                sb.AppendLine("NAME_ES=...");
                sb.AppendLine("NAME_DE=...");
                sb.AppendLine("DESC_EN=...");
                sb.AppendLine("DESC_ES=...");
                sb.AppendLine("DESC_DE=...");
                sb.AppendLine();
                sb.AppendLine("Textes a traduire :");
                sb.AppendLine("NOM: " + nameFR);
                sb.AppendLine("DESCRIPTION: " + catalogDescriptionFR);
            }
            else
            {
                sb.AppendLine("Tu es un expert en restauration et commerce.");
                sb.AppendLine("A partir du nom de produit suivant :");
                sb.AppendLine("1. Redige une courte description commerciale en francais (1 a 2 phrases, max 120 caracteres) pour un menu digital.");
                sb.AppendLine("2. Traduis le nom du produit en EN, ES et DE.");
                sb.AppendLine("3. Traduis la description que tu as creee en EN, ES et DE.");
                sb.AppendLine();
                sb.AppendLine("Reponds UNIQUEMENT avec le format suivant, sans rien ajouter d'autre :");
                sb.AppendLine();
                sb.AppendLine("DESC_FR=...");
                sb.AppendLine("NAME_EN=...");
                sb.AppendLine("NAME_ES=...");
                sb.AppendLine("NAME_DE=...");
                sb.AppendLine("DESC_EN=...");
                sb.AppendLine("DESC_ES=...");
                sb.AppendLine("DESC_DE=...");
                sb.AppendLine();
                sb.AppendLine("Nom du produit : " + nameFR);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Keeps only the seven NAME_ and DESC_ keys, matched case-insensitively; other lines are
        /// ignored, and a repeated key keeps its last value. DESC_FR is requested only by the
        /// generating prompt.
        /// </summary>
        public static Dictionary<string, string> ParseTranslationResponse(string response)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(response))
                return result;

            var expectedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "NAME_EN", "NAME_ES", "NAME_DE",
                "DESC_FR", "DESC_EN", "DESC_ES", "DESC_DE"
            };

            var lines = response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var rawLine in lines)
            {
                var line = rawLine.Trim();
                int eqIndex = line.IndexOf('=');
                // Skips lines without '=' and lines beginning with '=', since they have no key.
                if (eqIndex <= 0)
                    continue;

                string key = line.Substring(0, eqIndex).Trim();
                // Everything after the first '=' is the value, so "DESC_EN=Fresh = tasty" gives
                // "Fresh = tasty".
                string value = line.Substring(eqIndex + 1).Trim();

                if (expectedKeys.Contains(key))
                {
                    result[key] = value;
                }
            }

            return result;
        }

        /// <summary>
        /// Asks only for a generated French description, in the single DESC_FR line that
        /// ParseDescriptionResponse reads.
        /// </summary>
        public static string GenerateDescriptionPrompt(string nameFR)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Tu es un expert en restauration et commerce.");
            sb.AppendLine("A partir du nom de produit suivant, redige une courte description commerciale (1 a 2 phrases, max 120 caracteres) en francais.");
            sb.AppendLine("Cette description sera affichee sur un menu digital pour les clients.");
            sb.AppendLine("Reponds UNIQUEMENT avec le format suivant, sans rien ajouter d'autre :");
            sb.AppendLine();
            sb.AppendLine("DESC_FR=...");
            sb.AppendLine();
            sb.AppendLine("Nom du produit : " + nameFR);
            return sb.ToString();
        }

        /// <summary>
        /// Returns the first DESC_FR value found, which may be an empty string for "DESC_FR=", or
        /// null when the reply is blank or has no such line.
        /// </summary>
        public static string ParseDescriptionResponse(string response)
        {
            if (string.IsNullOrWhiteSpace(response))
                return null;

            var lines = response.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var rawLine in lines)
            {
                var line = rawLine.Trim();
                int eqIndex = line.IndexOf('=');
                if (eqIndex <= 0)
                    continue;

                string key = line.Substring(0, eqIndex).Trim();
                string value = line.Substring(eqIndex + 1).Trim();

                if (string.Equals(key, "DESC_FR", StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }

            return null;
        }

        // ==================== BATCH TRANSLATION ====================

        public static string GenerateBatchTranslationPrompt(List<BatchTranslationItem> items, EBatchTranslationMode mode, bool onlyEmpty = false)
        {
            // The mode fixes both the input shape from BuildBatchInputJson and the reply keys: en,
            // es and de for NameOnly; the same plus an optional fr for DescriptionOnly; n_ and d_
            // prefixed keys plus an optional d_fr for NameAndDescription. A mode outside the three
            // cases leaves the prompt empty, as does an empty list.
            if (items == null || items.Count == 0)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            switch (mode)
            {
                case EBatchTranslationMode.NameOnly:
                    sb.AppendLine("Traduis les noms de produits de restaurant/commerce suivants en EN, ES et DE.");
                    sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                    sb.AppendLine();
                    sb.AppendLine("Format de reponse attendu:");
                    sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{...}}");
                    sb.AppendLine();
                    sb.AppendLine("Produits:");
                    sb.Append(BuildBatchInputJson(items, mode));
                    break;

                case EBatchTranslationMode.DescriptionOnly:
                    sb.AppendLine("Traduis les descriptions de produits de restaurant/commerce suivantes en EN, ES et DE.");
                    // onlyEmpty matters only in the two description modes: empty descriptions,
                    // sent as "", are to be filled with generated French text returned under fr.
                    if (onlyEmpty)
                    {
                        sb.AppendLine("Si une description est vide (\"\"), cree une courte description commerciale en francais (1-2 phrases, max 120 caracteres) pour un menu digital.");
                        sb.AppendLine("Dans ce cas, ajoute le champ \"fr\" avec la description generee.");
                    }
                    sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                    sb.AppendLine();
                    sb.AppendLine("Format de reponse attendu:");
                    if (onlyEmpty)
                        sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{\"fr\":\"description generee\",\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"}}");
                    else
                        sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{...}}");
                    sb.AppendLine();
                    sb.AppendLine("Descriptions:");
                    sb.Append(BuildBatchInputJson(items, mode));
                    break;

                case EBatchTranslationMode.NameAndDescription:
                    sb.AppendLine("Traduis les noms (n) et descriptions (d) de produits de restaurant/commerce suivants en EN, ES et DE.");
                    // Same rule as DescriptionOnly, but the generated text comes back under d_fr
                    // to fit the prefixed keys.
                    if (onlyEmpty)
                    {
                        sb.AppendLine("Si une description est vide (\"\"), cree une courte description commerciale en francais (1-2 phrases, max 120 caracteres) pour un menu digital.");
                        sb.AppendLine("Dans ce cas, ajoute le champ \"d_fr\" avec la description generee.");
                    }
                    sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                    sb.AppendLine();
                    sb.AppendLine("Format de reponse attendu:");
                    if (onlyEmpty)
                        sb.AppendLine("{\"1\":{\"n_en\":\"...\",\"n_es\":\"...\",\"n_de\":\"...\",\"d_en\":\"...\",\"d_es\":\"...\",\"d_de\":\"...\"},\"2\":{\"d_fr\":\"description generee\",\"n_en\":\"...\",\"n_es\":\"...\",\"n_de\":\"...\",\"d_en\":\"...\",\"d_es\":\"...\",\"d_de\":\"...\"}}");
                    else
                        sb.AppendLine("{\"1\":{\"n_en\":\"...\",\"n_es\":\"...\",\"n_de\":\"...\",\"d_en\":\"...\",\"d_es\":\"...\",\"d_de\":\"...\"},\"2\":{...}}");
                    sb.AppendLine();
                    sb.AppendLine("Produits:");
                    sb.Append(BuildBatchInputJson(items, mode));
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// The mode must match the one used for the prompt, because it selects which reply keys are
        /// read. For example, a NameAndDescription reply parsed as NameOnly finds no en key and
        /// yields results with every field null.
        /// </summary>
        public static List<BatchTranslationResult> ParseBatchTranslationResponse(string jsonResponse, EBatchTranslationMode mode)
        {
            var results = new List<BatchTranslationResult>();
            if (string.IsNullOrWhiteSpace(jsonResponse))
                return results;

            // Nettoyer les markdown code blocks si presents
            string cleaned = CleanJsonResponse(jsonResponse);

            // Any parse error returns the results gathered before it, which is none when the text
            // is not a JSON object.
            try
            {
                JObject root = JObject.Parse(cleaned);

                foreach (var property in root.Properties())
                {
                    // Non-numeric keys are skipped, since only Index values can be matched back to
                    // items.
                    if (!int.TryParse(property.Name, out int index))
                        continue;

                    var translation = new BatchTranslationResult { Index = index };

                    // A value that is not an object becomes null here, and GetJsonString then
                    // returns null for every field, so the entry is kept with no translations.
                    JObject element = property.Value as JObject;

                    switch (mode)
                    {
                        case EBatchTranslationMode.NameOnly:
                            translation.NameEN = GetJsonString(element, "en");
                            translation.NameES = GetJsonString(element, "es");
                            translation.NameDE = GetJsonString(element, "de");
                            break;

                        case EBatchTranslationMode.DescriptionOnly:
                            // fr is present only for descriptions generated under onlyEmpty;
                            // otherwise DescFR stays null.
                            translation.DescFR = GetJsonString(element, "fr");
                            translation.DescEN = GetJsonString(element, "en");
                            translation.DescES = GetJsonString(element, "es");
                            translation.DescDE = GetJsonString(element, "de");
                            break;

                        case EBatchTranslationMode.NameAndDescription:
                            translation.NameEN = GetJsonString(element, "n_en");
                            translation.NameES = GetJsonString(element, "n_es");
                            translation.NameDE = GetJsonString(element, "n_de");
                            translation.DescFR = GetJsonString(element, "d_fr");
                            translation.DescEN = GetJsonString(element, "d_en");
                            translation.DescES = GetJsonString(element, "d_es");
                            translation.DescDE = GetJsonString(element, "d_de");
                            break;
                    }

                    results.Add(translation);
                }
            }
            catch
            {
            }

            return results;
        }

        /// <summary>
        /// Finds each result's item by Index, so items must be the batch the prompt came from.
        /// Names are written unless the mode is DescriptionOnly, and descriptions unless it is
        /// NameOnly, so a stray field from another mode is ignored. Empty values never overwrite
        /// stored text. Returns how many results wrote at least one value. The store is changed in
        /// place and is not saved or cached here.
        /// </summary>
        public static int ApplyBatchTranslationResults(List<BatchTranslationItem> items, List<BatchTranslationResult> results,
            ProductTraductionStore store, EBatchTranslationMode mode)
        {
            int count = 0;
            foreach (var result in results)
            {
                var item = items.FirstOrDefault(i => i.Index == result.Index);
                // Results whose Index matches no item, and items without an external reference,
                // are skipped.
                if (item == null || string.IsNullOrEmpty(item.ExternalRef))
                    continue;

                var traduction = store.GetOrCreate(item.ExternalRef);
                bool hasValues = false;

                if (mode != EBatchTranslationMode.DescriptionOnly)
                {
                    if (!string.IsNullOrEmpty(result.NameEN)) { traduction.SetName("EN", result.NameEN); hasValues = true; }
                    if (!string.IsNullOrEmpty(result.NameES)) { traduction.SetName("ES", result.NameES); hasValues = true; }
                    if (!string.IsNullOrEmpty(result.NameDE)) { traduction.SetName("DE", result.NameDE); hasValues = true; }
                }

                if (mode != EBatchTranslationMode.NameOnly)
                {
                    // A generated French description is stored under FR, which
                    // GetTranslatedCatalogDescription then returns for French.
                    if (!string.IsNullOrEmpty(result.DescFR)) { traduction.SetCatalogDescription("FR", result.DescFR); hasValues = true; }
                    if (!string.IsNullOrEmpty(result.DescEN)) { traduction.SetCatalogDescription("EN", result.DescEN); hasValues = true; }
                    if (!string.IsNullOrEmpty(result.DescES)) { traduction.SetCatalogDescription("ES", result.DescES); hasValues = true; }
                    if (!string.IsNullOrEmpty(result.DescDE)) { traduction.SetCatalogDescription("DE", result.DescDE); hasValues = true; }
                }

                if (hasValues)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Slices allItems into consecutive batches of at most batchSize. For example, 120 items
        /// with size 50 give batches of 50, 50 and 20, and the third covers items 100 to 119. Empty
        /// input gives no batches.
        /// </summary>
        public static List<List<BatchTranslationItem>> CreateBatches(List<BatchTranslationItem> allItems, int batchSize = BatchSize)
        {
            var batches = new List<List<BatchTranslationItem>>();
            for (int i = 0; i < allItems.Count; i += batchSize)
            {
                var batch = allItems.GetRange(i, Math.Min(batchSize, allItems.Count - i));
                // Ré-indexer à partir de 1 pour chaque batch
                for (int j = 0; j < batch.Count; j++)
                {
                    // The batch is a new list holding the caller's items, so this overwrites their
                    // Index; the numbering always reflects the latest batching only.
                    batch[j].Index = j + 1;
                }
                batches.Add(batch);
            }
            return batches;
        }

        /// <summary>
        /// Builds the input object keyed by Index. NameOnly gives {"1":"Salade"}, DescriptionOnly
        /// maps each Index to its description, and NameAndDescription gives
        /// {"1":{"n":"Salade","d":""}}. A null description is sent as "", which the onlyEmpty
        /// instruction treats as empty.
        /// </summary>
        private static string BuildBatchInputJson(List<BatchTranslationItem> items, EBatchTranslationMode mode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (i > 0) sb.Append(",");

                switch (mode)
                {
                    case EBatchTranslationMode.NameOnly:
                        // A null name is also sent as "", because EscapeJson returns "" for null
                        // or empty input.
                        sb.Append($"\"{item.Index}\":\"{EscapeJson(item.NameFR)}\"");
                        break;
                    case EBatchTranslationMode.DescriptionOnly:
                        sb.Append($"\"{item.Index}\":\"{EscapeJson(item.DescriptionFR ?? "")}\"");
                        break;
                    case EBatchTranslationMode.NameAndDescription:
                        sb.Append($"\"{item.Index}\":{{\"n\":\"{EscapeJson(item.NameFR)}\",\"d\":\"{EscapeJson(item.DescriptionFR ?? "")}\"}}");
                        break;
                }
            }
            sb.Append("}");
            return sb.ToString();
        }

        private static string EscapeJson(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            // Backslashes are escaped first so that the backslashes added by the later
            // replacements are not doubled again.
            return value.Replace("\\", "\\\\")
                        .Replace("\"", "\\\"")
                        .Replace("\n", "\\n")
                        .Replace("\r", "\\r")
                        .Replace("\t", "\\t");
        }

        /// <summary>
        /// Strips a leading ```json or ``` fence and a trailing ``` fence, then trims; for example,
        /// "```json\n{...}\n```" becomes "{...}".
        /// </summary>
        private static string CleanJsonResponse(string response)
        {
            string cleaned = response.Trim();

            // Retirer markdown code blocks: ```json ... ``` ou ``` ... ```
            if (cleaned.StartsWith("```json", StringComparison.OrdinalIgnoreCase))
                cleaned = cleaned.Substring(7);
            else if (cleaned.StartsWith("```"))
                cleaned = cleaned.Substring(3);

            if (cleaned.EndsWith("```"))
                cleaned = cleaned.Substring(0, cleaned.Length - 3);

            return cleaned.Trim();
        }

        private static string GetJsonString(JObject element, string propertyName)
        {
            // Returns null when the element is null or lacks the property; otherwise Newtonsoft
            // converts the token to a string.
            if (element != null && element.TryGetValue(propertyName, out JToken prop))
            {
                return prop.Value<string>();
            }
            return null;
        }
    }
}
