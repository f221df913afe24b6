using System.Text;
using Brimera.ApplicationObjects;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Services;

/// <summary>
///     Service pour la gestion des traductions de produits
///     Le cache en memoire evite des allocations repetees a chaque acces
/// </summary>
public static class ProductTranslationService
{
    /// <summary>
    ///     Constante pour identifier le blob de traductions produits
    /// </summary>
    public const string BlobDataCode = "ProductTranslations";

    /// <summary>
    ///     Taille par defaut d'un batch de traduction
    /// </summary>
    public const int BatchSize = 50;

    /// <summary>
    ///     Cache en memoire du store de traductions
    /// </summary>
    private static ProductTranslationStore _CachedStore;

    /// <summary>
    /// _CacheLock only guards reads and writes of _CachedStore and is held briefly. _LoadLock is
    /// held for the whole load, so at most one loadFunc call runs at a time and readers are never
    /// blocked behind the load.
    /// </summary>
    private static readonly object _CacheLock = new();
    private static readonly object _LoadLock = new();

    /// <summary>
    ///     Retourne le cache de traductions (charge une seule fois au premier acces).
    ///     Retourne le meme objet a chaque appel, eliminant les allocations en boucle.
    /// </summary>
    /// <param name="loadFunc">Fonction de chargement du BlobData depuis la source</param>
    /// <returns>Store de traductions en cache</returns>
    public static ProductTranslationStore GetCachedStore(Func<string, BlobData> loadFunc)
    {
        // Fast path: once the store is loaded, callers return here without touching _LoadLock.
        lock (_CacheLock)
        {
            if (_CachedStore != null)
            {
                return _CachedStore;
            }
        }

        lock (_LoadLock)
        {
            // Check again after getting _LoadLock: another thread may have finished loading while
            // this one waited, and loadFunc must not run a second time.
            lock (_CacheLock)
            {
                if (_CachedStore != null)
                {
                    return _CachedStore;
                }
            }

            // The load runs outside _CacheLock, so GetTranslatedName and
            // GetTranslatedCatalogDescription keep answering (with original texts) while it is in
            // progress.
            var store = FromBlobData(loadFunc(BlobDataCode));
            lock (_CacheLock)
            {
                _CachedStore = store;
                return store;
            }
        }
    }

    /// <summary>
    ///     Invalide le cache (doit etre appele apres sauvegarde des traductions)
    /// </summary>
    public static void InvalidateCache()
    {
        // After this call the Get methods return the original texts until GetCachedStore is called
        // again. They never load the store themselves.
        lock (_CacheLock)
        {
            _CachedStore = null;
        }
    }

    /// <summary>
    ///     Met a jour le cache avec le store modifie (doit etre appele apres sauvegarde reussie)
    /// </summary>
    /// <param name="store">Nouveau store a mettre en cache</param>
    public static void UpdateCache(ProductTranslationStore store)
    {
        lock (_CacheLock)
        {
            _CachedStore = store;
        }
    }

    /// <summary>
    ///     Convertit un EAppLanguage en code de langue pour les traductions produits
    /// </summary>
    /// <param name="language">Langue applicative</param>
    /// <returns>Code de langue (FR, EN, ES, DE)</returns>
    public static string ToLanguageCode(EAppLanguage language)
    {
        // Every value other than en_US, es_ES and de_DE, including values added to EAppLanguage
        // later, falls back to FR.
        switch (language)
        {
            case EAppLanguage.en_US:
                return "EN";
            case EAppLanguage.es_ES:
                return "ES";
            case EAppLanguage.de_DE:
                return "DE";
            default:
                return "FR";
        }
    }

    /// <summary>
    ///     Obtient le nom traduit d'un produit avec la langue par defaut
    /// </summary>
    /// <param name="externalRef">ExternalRefId du produit</param>
    /// <param name="originalName">Nom original du produit</param>
    /// <returns>Nom traduit ou nom original si pas de traduction</returns>
    public static string GetTranslatedName(string externalRef, string originalName)
    {
        var language = BusinessContext.Current.CurrentLanguage;
        return GetTranslatedName(externalRef, originalName, language);
    }

    /// <summary>
    ///     Obtient le nom traduit d'un produit avec une langue specifique
    ///     Utilise le cache en memoire pour eviter lecture/parse a chaque appel
    /// </summary>
    /// <param name="externalRef">ExternalRefId du produit</param>
    /// <param name="originalName">Nom original du produit</param>
    /// <param name="language">Langue cible</param>
    /// <returns>Nom traduit ou nom original si pas de traduction</returns>
    public static string GetTranslatedName(string externalRef, string originalName, EAppLanguage language)
    {
        if (string.IsNullOrEmpty(externalRef))
        {
            return originalName;
        }

        var langCode = ToLanguageCode(language);

        // FR is the source language of the original name, so the store is never consulted for it.
        if (langCode == "FR")
        {
            return originalName;
        }

        // The store reference and its lookup are read under the same lock as UpdateCache and
        // InvalidateCache, so a swap cannot happen between the null check and Get.
        lock (_CacheLock)
        {
            if (_CachedStore == null)
            {
                return originalName;
            }

            var translation = _CachedStore.Get(externalRef);
            if (translation == null)
            {
                return originalName;
            }

            var translatedName = translation.GetName(langCode);
            // Only null or empty falls back here. A whitespace-only name is returned as is, unlike
            // descriptions.
            return string.IsNullOrEmpty(translatedName) ? originalName : translatedName;
        }
    }

    /// <summary>
    ///     Obtient la description catalogue traduite d'un produit
    /// </summary>
    /// <param name="externalRef">ExternalRefId du produit</param>
    /// <param name="originalDescription">Description catalogue originale</param>
    /// <returns>Description traduite ou originale si pas de traduction</returns>
    public static string GetTranslatedCatalogDescription(string externalRef, string originalDescription)
    {
        var language = BusinessContext.Current.CurrentLanguage;
        return GetTranslatedCatalogDescription(externalRef, originalDescription, language);
    }

    /// <summary>
    ///     Obtient la description catalogue traduite d'un produit avec une langue specifique
    ///     Utilise le cache en memoire pour eviter lecture/parse a chaque appel
    /// </summary>
    /// <param name="externalRef">ExternalRefId du produit</param>
    /// <param name="originalDescription">Description catalogue originale</param>
    /// <param name="language">Langue cible</param>
    /// <returns>Description traduite ou originale si pas de traduction</returns>
    public static string GetTranslatedCatalogDescription(string externalRef, string originalDescription,
        EAppLanguage language)
    {
        if (string.IsNullOrEmpty(externalRef))
        {
            return originalDescription;
        }

        // Unlike names there is no FR shortcut here. ApplyBatchTranslationResults can store a
        // generated FR description, and it then takes precedence over originalDescription.
        var langCode = ToLanguageCode(language);

        lock (_CacheLock)
        {
            if (_CachedStore == null)
            {
                return originalDescription;
            }

            var translation = _CachedStore.Get(externalRef);
            if (translation == null)
            {
                return originalDescription;
            }

            var translatedDesc = translation.GetCatalogDescription(langCode);
            // IsNullOrWhiteSpace, so a description made only of blanks falls back to the original
            // text.
            return string.IsNullOrWhiteSpace(translatedDesc) ? originalDescription : translatedDesc;
        }
    }

    /// <summary>
    ///     Deserialise les donnees en ProductTranslationStore
    /// </summary>
    /// <param name="data">Donnees a deserialiser</param>
    /// <returns>Store des traductions produits</returns>
    public static ProductTranslationStore Deserialize(byte[] data)
    {
        // Null or empty data gives an empty store, not null, so a missing blob behaves like a
        // store with no translations.
        if (data == null || data.Length == 0)
        {
            return new ProductTranslationStore();
        }

        var json = Encoding.UTF8.GetString(data);
        return ObjectHelper.DeserializeObject<ProductTranslationStore>(json, false);
    }

    /// <summary>
    ///     Serialise un ProductTranslationStore en bytes
    /// </summary>
    /// <param name="store">Store a serialiser</param>
    /// <returns>Donnees serialisees</returns>
    public static byte[] Serialize(ProductTranslationStore store)
    {
        if (store == null)
        {
            // A null store gives null Data in ToBlobData.
            return null;
        }

        var json = ObjectHelper.SerializeObject(store, false);
        return Encoding.UTF8.GetBytes(json);
    }

    /// <summary>
    ///     Cree un objet BlobData a partir d'un ProductTranslationStore
    /// </summary>
    /// <param name="store">Store des traductions</param>
    /// <returns>BlobData sauvegardable</returns>
    public static BlobData ToBlobData(ProductTranslationStore store)
    {
        // Code must stay BlobDataCode: GetCachedStore asks loadFunc for exactly that code.
        return new BlobData
        {
            Code = BlobDataCode,
            Name = "Translations Produits",
            Category = "ProductTranslation",
            Description = "Translations multilingues des produits (Name, CatalogDescription)",
            Data = Serialize(store)
        };
    }

    /// <summary>
    ///     Cree un ProductTranslationStore a partir d'un BlobData
    /// </summary>
    /// <param name="blobData">BlobData contenant les traductions</param>
    /// <returns>Store des traductions</returns>
    public static ProductTranslationStore FromBlobData(BlobData blobData)
    {
        if (blobData == null)
        {
            return new ProductTranslationStore();
        }

        return Deserialize(blobData.Data);
    }

    /// <summary>
    ///     Genere le prompt JSON pour traduction batch avec buildPayload
    ///     Format d'entree: {"1":"Pizza","2":"Coca"} ou {"1":{"n":"Pizza","d":"Description"},...}
    /// </summary>
    /// <param name="items">Liste des items a traduire</param>
    /// <param name="mode">Mode de traduction</param>
    /// <param name="onlyEmpty">Si true, demande de generer les descriptions vides</param>
    /// <returns>Prompt JSON pret pour buildPayload</returns>
    public static string GenerateBatchTranslationPrompt(List<BatchTranslationItem> items, EBatchTranslationMode mode,
        bool onlyEmpty = false)
    {
        // An empty string means there is nothing to send. An undefined mode value also yields an
        // empty string, because no case appends anything.
        if (items == null || items.Count == 0)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();

        switch (mode)
        {
            case EBatchTranslationMode.NameOnly:
                sb.AppendLine("Traduis les noms de produits de restaurant/commerce suivants en EN, ES et DE.");
                sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                sb.AppendLine();
                sb.AppendLine("Format de reponse attendu:");
                // The keys of the expected response are the Index values written by
                // BuildBatchInputJson. The field names here must match the ones read in
                // ParseBatchTranslationResponse for the same mode.
                sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{...}}");
                sb.AppendLine();
                sb.AppendLine("Produits:");
                sb.Append(BuildBatchInputJson(items, mode));
                break;

            case EBatchTranslationMode.DescriptionOnly:
                sb.AppendLine("Traduis les descriptions de produits de restaurant/commerce suivantes en EN, ES et DE.");
                if (onlyEmpty)
                {
                    sb.AppendLine(
                        "Si une description est vide (\"\"), cree une courte description commerciale en francais (1-2 phrases, max 120 caracteres) pour un menu digital.");
                    // "fr" is only requested when onlyEmpty is true. The parser reads it in every
                    // description mode and gets null when it is absent.
                    sb.AppendLine("Dans ce cas, ajoute le champ \"fr\" avec la description generee.");
                }

                sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                sb.AppendLine();
                sb.AppendLine("Format de reponse attendu:");
                if (onlyEmpty)
                {
                    sb.AppendLine(
                        "{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{\"fr\":\"description generee\",\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"}}");
                }
                else
                {
                    sb.AppendLine("{\"1\":{\"en\":\"...\",\"es\":\"...\",\"de\":\"...\"},\"2\":{...}}");
                }

                sb.AppendLine();
                sb.AppendLine("Descriptions:");
                sb.Append(BuildBatchInputJson(items, mode));
                break;

            case EBatchTranslationMode.NameAndDescription:
                sb.AppendLine(
                    "Traduis les noms (n) et descriptions (d) de produits de restaurant/commerce suivants en EN, ES et DE.");
                if (onlyEmpty)
                {
                    sb.AppendLine(
                        "Si une description est vide (\"\"), cree une courte description commerciale en francais (1-2 phrases, max 120 caracteres) pour un menu digital.");
                    sb.AppendLine("Dans ce cas, ajoute le champ \"d_fr\" avec la description generee.");
                }

                sb.AppendLine("Reponds UNIQUEMENT avec du JSON valide, sans texte supplementaire.");
                sb.AppendLine();
                sb.AppendLine("Format de reponse attendu:");
                if (onlyEmpty)
                {
                    sb.AppendLine(
                        "{\"1\":{\"n_en\":\"...\",\"n_es\":\"...\",\"n_de\":\"...\",\"d_en\":\"...\",\"d_es\":\"...\",\"d_de\":\"...\"},\"2\":{\"d_fr\":\"description generee\",\"n_en\":\"...\",\"n_es\":\"...\",\"n_de\":\"...\",\"d_en\":\"...\",\"d_es\":\"...\",\"d_de\":\"...\"}}");
                }
                else
                {
                    sb.AppendLine(
                        "{\"1\":{\"n_en\":\"...\",\"n_es\":\"...\",\"n_de\":\"...\",\"d_en\":\"...\",\"d_es\":\"...\",\"d_de\":\"...\"},\"2\":{...}}");
                }

                sb.AppendLine();
                sb.AppendLine("Produits:");
                sb.Append(BuildBatchInputJson(items, mode));
                break;
        }

        return sb.ToString();
    }

    /// <summary>
    ///     Parse la reponse JSON du batch et retourne les resultats
    ///     Format de reponse: {"1":{"en":"...","es":"...","de":"..."},...}
    /// </summary>
    /// <param name="jsonResponse">Reponse JSON de l'API</param>
    /// <param name="mode">Mode utilise pour la traduction</param>
    /// <returns>Liste des resultats de traduction</returns>
    public static List<BatchTranslationResult> ParseBatchTranslationResponse(string jsonResponse,
        EBatchTranslationMode mode)
    {
        var results = new List<BatchTranslationResult>();

        if (string.IsNullOrWhiteSpace(jsonResponse))
        {
            return results;
        }

        var cleanJson = CleanJsonResponse(jsonResponse);

        try
        {
            // JObject.Parse throws when the root is not a JSON object. The catch below then
            // returns an empty list.
            var root = JObject.Parse(cleanJson);

            foreach (var prop in root.Properties())
            {
                // Keys that are not integers cannot be matched to a BatchTranslationItem and are
                // skipped.
                if (!int.TryParse(prop.Name, out var index))
                {
                    continue;
                }

                var translationResult = new BatchTranslationResult { Index = index };
                // If the value is not an object, element is null and every field reads as null.
                // The result is still added but updates nothing when applied.
                var element = prop.Value as JObject;

                switch (mode)
                {
                    case EBatchTranslationMode.NameOnly:
                        translationResult.NameEN = GetJsonString(element, "en");
                        translationResult.NameES = GetJsonString(element, "es");
                        translationResult.NameDE = GetJsonString(element, "de");
                        break;

                    case EBatchTranslationMode.DescriptionOnly:
                        translationResult.DescFR = GetJsonString(element, "fr");
                        translationResult.DescEN = GetJsonString(element, "en");
                        translationResult.DescES = GetJsonString(element, "es");
                        translationResult.DescDE = GetJsonString(element, "de");
                        break;

                    case EBatchTranslationMode.NameAndDescription:
                        translationResult.NameEN = GetJsonString(element, "n_en");
                        translationResult.NameES = GetJsonString(element, "n_es");
                        translationResult.NameDE = GetJsonString(element, "n_de");
                        translationResult.DescFR = GetJsonString(element, "d_fr");
                        translationResult.DescEN = GetJsonString(element, "d_en");
                        translationResult.DescES = GetJsonString(element, "d_es");
                        translationResult.DescDE = GetJsonString(element, "d_de");
                        break;
                }

                results.Add(translationResult);
            }
        }
        catch
        {
        }

        // Any exception ends parsing and returns the results collected up to that point, so a
        // partial list is possible.
        return results;
    }

    /// <summary>
    ///     Applique les resultats de traduction au store
    /// </summary>
    /// <param name="items">Items originaux avec ExternalRef</param>
    /// <param name="results">Resultats de traduction</param>
    /// <param name="store">Store a mettre a jour</param>
    /// <param name="mode">Mode de traduction utilise</param>
    /// <returns>Nombre de produits mis a jour</returns>
    public static int ApplyBatchTranslationResults(List<BatchTranslationItem> items,
        List<BatchTranslationResult> results, ProductTranslationStore store, EBatchTranslationMode mode)
    {
        var updatedCount = 0;

        foreach (var result in results)
        {
            // Results are matched by Index, which CreateBatches restarts at 1 for each batch. They
            // must therefore be applied with the same batch list that produced the prompt. If two
            // items share an Index, the first one wins.
            var item = items.FirstOrDefault(i => i.Index == result.Index);
            if (item == null || string.IsNullOrEmpty(item.ExternalRef))
            {
                continue;
            }

            var translation = store.GetOrCreate(item.ExternalRef);
            var hasUpdate = false;

            // NameAndDescription enters both blocks. Null or empty values never overwrite an
            // existing translation.
            if (mode != EBatchTranslationMode.DescriptionOnly)
            {
                if (!string.IsNullOrEmpty(result.NameEN))
                {
                    translation.SetName("EN", result.NameEN);
                    hasUpdate = true;
                }

                if (!string.IsNullOrEmpty(result.NameES))
                {
                    translation.SetName("ES", result.NameES);
                    hasUpdate = true;
                }

                if (!string.IsNullOrEmpty(result.NameDE))
                {
                    translation.SetName("DE", result.NameDE);
                    hasUpdate = true;
                }
            }

            if (mode != EBatchTranslationMode.NameOnly)
            {
                if (!string.IsNullOrEmpty(result.DescFR))
                {
                    translation.SetCatalogDescription("FR", result.DescFR);
                    hasUpdate = true;
                }

                if (!string.IsNullOrEmpty(result.DescEN))
                {
                    translation.SetCatalogDescription("EN", result.DescEN);
                    hasUpdate = true;
                }

                if (!string.IsNullOrEmpty(result.DescES))
                {
                    translation.SetCatalogDescription("ES", result.DescES);
                    hasUpdate = true;
                }

                if (!string.IsNullOrEmpty(result.DescDE))
                {
                    translation.SetCatalogDescription("DE", result.DescDE);
                    hasUpdate = true;
                }
            }

            // Counts products that got at least one field, not the number of fields written.
            if (hasUpdate)
            {
                updatedCount++;
            }
        }

        return updatedCount;
    }

    /// <summary>
    ///     Divise une liste d'items en batches de taille specifiee
    /// </summary>
    /// <param name="allItems">Tous les items a traduire</param>
    /// <param name="batchSize">Taille maximum de chaque batch</param>
    /// <returns>Liste de batches</returns>
    public static List<List<BatchTranslationItem>> CreateBatches(List<BatchTranslationItem> allItems, int batchSize = 50)
    {
        var batches = new List<List<BatchTranslationItem>>();

        // batchSize must be positive: 0 never advances i, and a negative value makes GetRange
        // throw.
        for (var i = 0; i < allItems.Count; i += batchSize)
        {
            // GetRange copies the list but not the items, so the Index written below changes the
            // caller's objects. Example: 120 items with batchSize 50 give batches of 50, 50 and
            // 20, indexed 1..50, 1..50 and 1..20.
            var batch = allItems.GetRange(i, Math.Min(batchSize, allItems.Count - i));
            for (var j = 0; j < batch.Count; j++)
            {
                batch[j].Index = j + 1;
            }

            batches.Add(batch);
        }

        return batches;
    }

    // ===== Helpers privees =====

    private static string BuildBatchInputJson(List<BatchTranslationItem> items, EBatchTranslationMode mode)
    {
        var sb = new StringBuilder();
        sb.Append('{');

        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (i > 0)
            {
                sb.Append(',');
            }

            switch (mode)
            {
                case EBatchTranslationMode.NameOnly:
                    // Index is an int, so the key needs no escaping. A null NameFR is sent as an
                    // empty string.
                    sb.Append($"\"{item.Index}\":\"{EscapeJson(item.NameFR)}\"");
                    break;

                case EBatchTranslationMode.DescriptionOnly:
                    sb.Append($"\"{item.Index}\":\"{EscapeJson(item.DescriptionFR ?? "")}\"");
                    break;

                case EBatchTranslationMode.NameAndDescription:
                    sb.Append(
                        $"\"{item.Index}\":{{\"n\":\"{EscapeJson(item.NameFR)}\",\"d\":\"{EscapeJson(item.DescriptionFR ?? "")}\"}}");
                    break;
            }
        }

        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Only backslash, quote, CR, LF and tab are escaped. Backslash goes first so that backslashes
    /// added by the later replacements are not doubled.
    /// </summary>
    private static string EscapeJson(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return "";
        }

        return value
            .Replace("\\", "\\\\")
            .Replace("\"", "\\\"")
            .Replace("\n", "\\n")
            .Replace("\r", "\\r")
            .Replace("\t", "\\t");
    }

    /// <summary>
    /// Removes a Markdown code fence around the JSON. Text before or after the fence is not
    /// removed.
    /// </summary>
    private static string CleanJsonResponse(string response)
    {
        var cleaned = response.Trim();

        if (cleaned.StartsWith("```json", StringComparison.OrdinalIgnoreCase))
        {
            // Seven characters is the length of "```json".
            cleaned = cleaned.Substring(7);
        }
        else if (cleaned.StartsWith("```"))
        {
            cleaned = cleaned.Substring(3);
        }

        if (cleaned.EndsWith("```"))
        {
            cleaned = cleaned.Substring(0, cleaned.Length - 3);
        }

        return cleaned.Trim();
    }

    private static string GetJsonString(JObject element, string propertyName)
    {
        // Null when the element is missing or the property is absent. Callers treat null as "no
        // value".
        return element != null && element.TryGetValue(propertyName, out var value) ? value.Value<string>() : null;
    }
}

/// <summary>
///     Item a traduire dans un batch
/// </summary>
public class BatchTranslationItem
{
    /// <summary>
    /// Position within its batch, 1-based, assigned by CreateBatches and used as the JSON key of
    /// the prompt and the response.
    /// </summary>
    public int Index { get; set; }
    public string ExternalRef { get; set; }
    public string NameFR { get; set; }
    public string DescriptionFR { get; set; }
}

/// <summary>
///     Resultat de traduction pour un item du batch
/// </summary>
public class BatchTranslationResult
{
    /// <summary>
    /// Key read back from the response. It has no meaning outside the batch that produced it.
    /// </summary>
    public int Index { get; set; }
    public string NameEN { get; set; }
    public string NameES { get; set; }
    public string NameDE { get; set; }
    public string DescFR { get; set; }
    public string DescEN { get; set; }
    public string DescES { get; set; }
    public string DescDE { get; set; }
}
