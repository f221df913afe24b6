/*
 * Wraps the AI API service with business calls for translation, product and image description,
 * menu card import and product tagging, turning each API result into a domain result that callers
 * can use directly. Each method checks its input first and returns an empty or null result,
 * without calling the API, when there is nothing to send. API failures are logged and turned into
 * an empty result or an Error field rather than thrown. The tag methods split products into
 * fixed-size batches and call the API once per batch, merging assignments and errors across
 * batches; tag generation also sends the tags found so far with each next batch. The only state
 * kept between calls is the cached source qualifier label.
 */
using Brimera.Common;
using Brimera.Objects.Services.ApiServices;
using global::Brimera.Objects.Custom.Ai;
using Microsoft.Extensions.Logging;

namespace Brimera.Objects.Services.BusinessServices
{
    public class AIService
    {
        private readonly ILogger<AIService> _Logger;
        private readonly AiApiService _AiApiService;
        /// <summary>
        /// Null until GetAiSourceQualifierAsync first runs; after that it holds the label or an
        /// empty string and is reused for the life of this instance without another API call.
        /// </summary>
        private string _CachedButtonQualifier;

        public AIService(ILogger<AIService> logger, AiApiService aiApiService)
        {
            _Logger = logger;
            _AiApiService = aiApiService;
        }

        public async Task<AITranslationResult> TranslateAsync(string frText, CancellationToken cancellationToken = default)
        {
            // Wraps the single text under the key "V" so the batch path does the work; the reply
            // is read back under keys such as "V_EN", "V_ES" and "V_DE".
            var results = await TranslateBatchAsync(new Dictionary<string, string> { ["V"] = frText }, cancellationToken);
            // Yields the default value when the batch has no entry for "V", which covers a failed
            // call as well as a reply with none of the three languages.
            return results.GetValueOrDefault("V");
        }

        public async Task<Dictionary<string, AITranslationResult>> TranslateBatchAsync(
            IReadOnlyDictionary<string, string> frTextsByKey,
            CancellationToken cancellationToken = default)
        {
            // Null or empty input returns an empty dictionary without calling the API.
            if (frTextsByKey == null || !frTextsByKey.Any())
            {
                return new Dictionary<string, AITranslationResult>();
            }

            // The texts are copied into a new dictionary, so the payload does not share the
            // caller's instance.
            var payload = new TranslatePayload
            {
                SharedFields = new Dictionary<string, string>(frTextsByKey)
            };

            var apiResult = await _AiApiService.TranslateAsync(payload);

            // A failed call, or a success with no data, is logged and gives an empty dictionary,
            // which callers cannot tell apart from a reply with no translations.
            if (!apiResult.IsSuccess || apiResult.Data == null)
            {
                _Logger.LogError("[AIService.TranslateBatchAsync] Échec de l'appel IA : {Error}", apiResult.ErrorMessage);
                return new Dictionary<string, AITranslationResult>();
            }

            var result = new Dictionary<string, AITranslationResult>();
            foreach (var key in frTextsByKey.Keys)
            {
                apiResult.Data.TryGetValue(key + "_EN", out var en);
                apiResult.Data.TryGetValue(key + "_ES", out var es);
                apiResult.Data.TryGetValue(key + "_DE", out var de);
                // A key is kept when at least one language came back, and missing languages become
                // empty strings; for key "Menu", a reply holding only "Menu_EN" = "Menu" gives
                // ("Menu", "", "").
                if (en != null || es != null || de != null)
                {
                    result[key] = new AITranslationResult(en ?? string.Empty, es ?? string.Empty, de ?? string.Empty);
                }
            }

            return result;
        }

        public async Task<string> GetAiSourceQualifierAsync()
        {
            // Once the qualifier has been fetched, even as an empty string, it is returned from
            // memory.
            if (_CachedButtonQualifier != null)
            {
                return _CachedButtonQualifier;
            }

            var result = await _AiApiService.GetButtonLabelAsync();
            // A failed call or an empty label is stored as an empty string, which is not null, so
            // it is cached as well and the API is not asked again.
            _CachedButtonQualifier = result.IsSuccess && !string.IsNullOrEmpty(result.Data)
                ? result.Data
                : string.Empty;

            return _CachedButtonQualifier;
        }

        public async Task<string> DescribeProductAsync(string productName, CancellationToken cancellationToken = default)
        {
            // A blank name returns an empty string without calling the API.
            if (string.IsNullOrWhiteSpace(productName))
            {
                return string.Empty;
            }

            var payload = new DescribePayload
            {
                Product = new AiProductInput { Name = productName }
            };

            var apiResult = await _AiApiService.DescribeAsync(payload);
            // Only IsSuccess is checked here; a success with null data still becomes an empty
            // string below.
            if (!apiResult.IsSuccess)
            {
                _Logger.LogError("[AIService.DescribeProductAsync] Échec de l'appel IA : {Error}", apiResult.ErrorMessage);
                return string.Empty;
            }

            return apiResult.Data ?? string.Empty;
        }

        /// <summary>
        /// Décrit une image produit en français via la Vision (contrat unique titre+description).
        /// Renvoie <c>null</c> si indisponible : l'appelant conserve alors le titre existant.
        /// </summary>
        public async Task<DescribeImageResult?> DescribeImageAsync(byte[] imageBytes, string currentName, CancellationToken cancellationToken = default)
        {
            // No image means nothing to describe, so null is returned and the API is not called.
            if (imageBytes == null || imageBytes.Length == 0)
            {
                return null;
            }

            var payload = new DescribeImagePayload
            {
                Image = imageBytes,
                CurrentName = currentName ?? string.Empty
            };

            // A failed call returns a result carrying only Error, not null, so the caller can tell
            // a failed call apart from a reply with nothing in it.
            var apiResult = await _AiApiService.DescribeImageAsync(payload, cancellationToken);
            if (!apiResult.IsSuccess)
            {
                _Logger.LogError("[AIService.DescribeImageAsync] Échec de l'appel IA : {Error}", apiResult.ErrorMessage);
                return new DescribeImageResult { Error = apiResult.ErrorMessage };
            }

            var result = apiResult.Data;
            if (result == null)
            {
                return null;
            }

            // An error reported inside a successful reply is logged, and the reply is returned as
            // it is, with whatever Title and Description it holds.
            if (!string.IsNullOrWhiteSpace(result.Error))
            {
                _Logger.LogError("[AIService.DescribeImageAsync] Vision en erreur : {Error}", result.Error);
                return result;
            }

            // A reply with both Title and Description blank is treated as unavailable and becomes
            // null.
            return string.IsNullOrWhiteSpace(result.Title) && string.IsNullOrWhiteSpace(result.Description)
                ? null
                : result;
        }

        /// <summary>
        /// Lit une photo de carte de restaurant (Import Carte V2). Neutre : pas de fiscalité, le taux TVA suit la source choisie.
        /// </summary>
        public async Task<ImportMenuCardResult> ImportMenuCardAsync(byte[] imageBytes, string taxCode, decimal? taxRate, CancellationToken cancellationToken = default)
        {
            // This method never returns null: a missing image and a failed call both give a result
            // with Error set and no products.
            if (imageBytes == null || imageBytes.Length == 0)
            {
                return new ImportMenuCardResult { Error = "Aucune image à lire." };
            }

            var payload = new ImportMenuCardPayload
            {
                Image = imageBytes,
                TaxCode = taxCode ?? string.Empty,
                TaxRate = taxRate
            };

            var apiResult = await _AiApiService.ImportMenuCardAsync(payload, cancellationToken);
            if (!apiResult.IsSuccess)
            {
                _Logger.LogError("[AIService.ImportMenuCardAsync] Échec de l'appel IA : {Error}", apiResult.ErrorMessage);
                return new ImportMenuCardResult { Error = apiResult.ErrorMessage };
            }

            var result = apiResult.Data;
            if (result == null)
            {
                return new ImportMenuCardResult();
            }

            // An error inside the reply is only logged; the reply, with any products it did read,
            // is still returned.
            if (!string.IsNullOrWhiteSpace(result.Error))
            {
                _Logger.LogError("[AIService.ImportMenuCardAsync] Vision en erreur : {Error}", result.Error);
            }

            // Products is made non-null so callers can enumerate it without a check.
            result.Products ??= new List<MenuCardProduct>();
            return result;
        }

        /// <summary>
        /// Génère des TAGs sur un lot de produits (modèle + prompt AI secrets côté API).
        /// Renvoie les TAGs proposés (nouveaux + existants réaffectés) sans rien enregistrer.
        /// </summary>
        public Task<TagGenerationResult> GenerateTagsWithAiAsync(List<Product> products)
            => GenerateTagsWithAiAsync(products, null);

        /// <summary>
        /// Génère des TAGs sur un lot de produits en tenant compte des TAGs déjà
        /// proposés (tous lots confondus de ce run), pour converger vers une liste
        /// transverse cohérente au lieu de tags éparpillés lot par lot.
        /// </summary>
        public async Task<TagGenerationResult> GenerateTagsWithAiAsync(List<Product> products, List<string>? existingAccumulatedTags)
        {
            var result = new TagGenerationResult();
            if (products == null || !products.Any())
            {
                return result;
            }

            // The caller's list is copied, so the tags added by the batches never change it; the
            // original is also needed at the end to tell new tags apart.
            var accumulatedTags = existingAccumulatedTags is not null
                ? new List<string>(existingAccumulatedTags)
                : new List<string>();

            // Products are grouped by index divided by 15: 32 products give groups 0, 1 and 2
            // holding 15, 15 and 2 products.
            var batchSize = 15;
            var batches = products
                .Select((p, i) => new { p, i })
                .GroupBy(x => x.i / batchSize)
                .Select(g => g.Select(x => x.p).ToList())
                .ToList();

            foreach (var products_batch in batches)
            {
                // PEEK MODE to avoid sensitive leak and massive payload bloat in logs
                var productInputs = products_batch.Select(p => new AiProductInput
                {
                    ProductId = p.ProductId,
                    Name = p.Name,
                    CatalogDescription = p.CatalogDescription
                }).ToList();

                // Every payload holds the same accumulatedTags list, which grows after each batch,
                // so a later batch is sent the tags proposed by earlier ones.
                var payload = new GenerateTagsPayload
                {
                    Products = productInputs,
                    ExistingAccumulatedTags = accumulatedTags
                };

                var apiResult = await _AiApiService.GenerateTagsAsync(payload);
                if (apiResult.IsSuccess && apiResult.Data != null)
                {
                    // Accumulate all unique tags so next batches will converge
                    foreach (var tag in apiResult.Data.NewTags)
                    {
                        // Tags are compared without case, so "Vegan" after "vegan" is not added
                        // again and the first spelling seen is kept.
                        if (!accumulatedTags.Any(t => string.Equals(t, tag, StringComparison.OrdinalIgnoreCase)))
                        {
                            accumulatedTags.Add(tag);
                        }
                    }

                    // Merge product assignments
                    foreach (var kvp in apiResult.Data.ProductTagNames)
                    {
                        // A product id returned by several batches keeps the tag names from the
                        // last one.
                        result.ProductTagNames[kvp.Key] = kvp.Value;
                    }

                    foreach (var error in apiResult.Data.Errors)
                    {
                        _Logger.LogError("[AIService.GenerateTagsWithAiAsync] {Error}", error);
                        result.Errors.Add(error);
                    }
                }
                else
                {
                    // A failed batch is recorded as an error and the loop goes on, so the other
                    // batches still contribute.
                    var err = $"Échec d'un lot de génération de TAGs : {apiResult.ErrorMessage}";
                    _Logger.LogError("[AIService.GenerateTagsWithAiAsync] {Error}", err);
                    result.Errors.Add(err);
                }
            }

            // Identify new tags specifically for the Handler logging
            var existingSet = new HashSet<string>(existingAccumulatedTags ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            // New tags are the accumulated ones absent, ignoring case, from the list passed in;
            // with no list passed in, every accumulated tag counts as new.
            result.NewTags = accumulatedTags
                .Where(t => !existingSet.Contains(t))
                .ToList();

            return result;
        }

        /// <summary>
        /// Affecte des TAGs déjà existants aux produits (aucune création), par batch
        /// pour tenir la latence de la fonction sans dépasser le timeout client.
        /// <paramref name="onBatchProgress"/> reçoit (lot courant, total de lots).
        /// </summary>
        public async Task<TagAssignmentResult> AutoAssignTagsWithAiAsync(List<Product> products, List<Label> activeTags, Action<int, int>? onBatchProgress = null)
        {
            var result = new TagAssignmentResult();
            // With no products or no active tags there is nothing to assign, so an empty result is
            // returned without calling the API.
            if (products == null || !products.Any() || activeTags == null || !activeTags.Any())
            {
                return result;
            }

            // Seuls les TAGs nommés sont des libellés affectables
            var availableTags = activeTags.Where(t => t.IsNamed).ToList();
            if (!availableTags.Any())
            {
                return result;
            }

            // Only the code and name of each tag are sent, and the same tag list goes with every
            // batch.
            var tagInput = availableTags.Select(t => new AiTagInput { Code = t.Code, Name = t.Name }).ToList();

            // PEEK MODE : on ne logge pas les noms produits (données sensibles)
            var batchSize = 5;
            // Ceiling division: 12 products in batches of 5 give (12 + 4) / 5 = 3 batches of 5, 5
            // and 2 products.
            var batchCount = (products.Count + batchSize - 1) / batchSize;
            for (int i = 0; i < products.Count; i += batchSize)
            {
                var batchProducts = products.Skip(i).Take(batchSize).ToList();
                // Progress is reported before each batch is sent, with a 1-based batch number: 1
                // of 3, 2 of 3, then 3 of 3.
                onBatchProgress?.Invoke((i / batchSize) + 1, batchCount);

                var productInputs = batchProducts.Select(p => new AiProductInput
                {
                    ProductId = p.ProductId,
                    Name = p.Name,
                    CatalogDescription = p.CatalogDescription
                }).ToList();

                var payload = new AssignTagsPayload
                {
                    Products = productInputs,
                    AvailableTags = tagInput
                };

                var apiResult = await _AiApiService.AssignTagsAsync(payload);
                if (apiResult.IsSuccess && apiResult.Data != null)
                {
                    foreach (var kvp in apiResult.Data.Assignments)
                    {
                        // A product assigned in more than one reply keeps the last assignment.
                        result.Assignments[kvp.Key] = kvp.Value;
                    }

                    foreach (var error in apiResult.Data.Errors)
                    {
                        _Logger.LogError("[AIService.AutoAssignTagsWithAiAsync] {Error}", error);
                        result.Errors.Add(error);
                    }
                }
                else
                {
                    // A failed batch adds an error, and the remaining batches still run.
                    var err = $"Échec d'un lot d'affectation de TAGs : {apiResult.ErrorMessage}";
                    _Logger.LogError("[AIService.AutoAssignTagsWithAiAsync] {Error}", err);
                    result.Errors.Add(err);
                }
            }

            return result;
        }
    }
}
