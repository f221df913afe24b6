using Brimera.ApplicationObjects;
using Brimera.Common;
using System;

namespace Brimera.Objects.Services
{
    /// <summary>
    /// Service de gestion des traductions des pages de clavier produit.
    /// Fournit la sérialisation/désérialisation du store de traductions,
    /// la conversion en BlobData et la récupération du nom traduit selon la langue courante.
    ///
    /// Le store est mis en cache dans un champ statique
    /// afin d'éviter un appel réseau (GetBlobData) à chaque affichage de label.
    /// Le cache est alimenté par GetCachedStore, invalidé par InvalidateCache
    /// (à appeler avant un Upload) pour forcer une relecture au prochain Get.
    /// </summary>
    public static class ProductPageTranslationService
    {
        /// <summary>
        /// This code is used both to load the blob in GetCachedStore and to save it through
        /// ToBlobData.
        /// </summary>
        public const string BlobDataCode = "ProductPageTraductions";

        // --- Cache (store + verrou pour la relecture) ---
        private static ProductPageTranslationStore _CachedStore = null;
        /// <summary>
        /// _CacheLock guards only short reads and writes of _CachedStore. _LoadLock lets one thread
        /// at a time run loadFunc, and readers never wait on that call.
        /// </summary>
        private static readonly object _CacheLock = new object();
        private static readonly object _LoadLock = new object();

        /// <summary>
        /// Charge le store depuis la fonction fournie (généralement Client.GetBlobData)
        /// si le cache est vide, et le met en cache. Les appels suivants renvoient le
        /// cache sans nouvel appel réseau, jusqu'à InvalidateCache ou UpdateCache.
        /// </summary>
        public static ProductPageTranslationStore GetCachedStore(Func<string, BlobData> loadFunc)
        {
            // Fast path : déjà en cache
            lock (_CacheLock)
            {
                if (_CachedStore != null) return _CachedStore;
            }

            // loadFunc runs outside _CacheLock, so GetTranslatedName keeps answering (with
            // original names) while a load is in progress.
            lock (_LoadLock)
            {
                // Re-test : un autre thread a peut-être chargé entre-temps
                lock (_CacheLock)
                {
                    if (_CachedStore != null) return _CachedStore;
                }
                // A null blob or empty data gives an empty store. That store is cached like any
                // other, so it is not fetched again until InvalidateCache. If loadFunc throws, the
                // exception propagates and the cache stays empty.
                ProductPageTranslationStore store = FromBlobData(loadFunc(BlobDataCode));
                lock (_CacheLock)
                {
                    // If InvalidateCache ran during the load, this write still stores the store
                    // that was just loaded.
                    _CachedStore = store;
                    return store;
                }
            }
        }

        /// <summary>Vide le cache (à appeler avant un Upload).</summary>
        public static void InvalidateCache()
        {
            lock (_CacheLock)
            {
                _CachedStore = null;
            }
        }

        /// <summary>Met directement à jour le cache (post-Upload local).</summary>
        public static void UpdateCache(ProductPageTranslationStore store)
        {
            lock (_CacheLock)
            {
                _CachedStore = store;
            }
        }

        /// <summary>
        /// Désérialise les données binaires du blob en ProductPageTranslationStore.
        /// </summary>
        public static ProductPageTranslationStore Deserialize(byte[] data)
        {
            if (data == null || data.Length == 0)
                return new ProductPageTranslationStore();

            // The bytes are read as UTF-8, matching Serialize.
            return ObjectHelper.DeserializeObject<ProductPageTranslationStore>(System.Text.Encoding.UTF8.GetString(data), false);
        }

        /// <summary>
        /// Sérialise un ProductPageTranslationStore en bytes pour le BlobData.
        /// </summary>
        public static byte[] Serialize(ProductPageTranslationStore store)
        {
            // A null store gives null bytes, so ToBlobData(null) produces a blob whose Data is
            // null.
            if (store == null)
                return null;

            return System.Text.Encoding.UTF8.GetBytes(ObjectHelper.SerializeObject(store, false));
        }

        /// <summary>
        /// Convertit un ProductPageTranslationStore en BlobData pour l'enregistrement.
        /// </summary>
        public static BlobData ToBlobData(ProductPageTranslationStore store)
        {
            BlobData blobData = new BlobData();
            blobData.Code = BlobDataCode;
            blobData.Name = "Traductions Pages Clavier";
            blobData.Category = "ProductPageTranslation";
            blobData.Description = "Traductions multilingues des pages de clavier (Name)";

            byte[] data = Serialize(store);
            blobData.Data = data;

            return blobData;
        }

        /// <summary>
        /// Extrait le ProductPageTranslationStore d'un BlobData.
        /// </summary>
        public static ProductPageTranslationStore FromBlobData(BlobData blobData)
        {
            if (blobData == null)
                return new ProductPageTranslationStore();

            return Deserialize(blobData.Data);
        }

        /// <summary>
        /// Retourne le nom traduit d'une page de clavier selon la langue courante de l'utilisateur.
        /// Si la langue est FR ou si aucune traduction n'est trouvée, retourne le nom original.
        /// </summary>
        /// <param name="productPageId">Identifiant de la page de clavier</param>
        /// <param name="originalName">Nom original (français)</param>
        /// <returns>Le nom traduit, ou le nom original si aucune traduction n'est disponible</returns>
        public static string GetTranslatedName(string productPageId, string originalName)
        {
            return GetTranslatedName(productPageId, originalName, BusinessContext.Current.CurrentLanguage);
        }

        /// <summary>
        /// Surcharge avec paramètre de langue explicite.
        /// </summary>
        public static string GetTranslatedName(string productPageId, string originalName, EAppLanguage language)
        {
            if (string.IsNullOrEmpty(productPageId))
                return originalName;

            string languageCode = ToLanguageCode(language);
            // French is the source language, so no lookup is done. Unmapped languages also map to
            // "FR" and end here.
            if (languageCode == "FR")
                return originalName;

            // Lecture depuis le cache partagé (rempli par GetCachedStore)
            lock (_CacheLock)
            {
                // No load happens here. Until GetCachedStore has filled the cache, or after
                // InvalidateCache, original names are returned.
                if (_CachedStore == null)
                    return originalName;

                // The lookup runs under the lock so UpdateCache cannot swap the store mid-read.
                ProductPageTranslation translation = _CachedStore.Get(productPageId);
                if (translation == null)
                    return originalName;

                string translatedName = translation.GetName(languageCode);

                return string.IsNullOrEmpty(translatedName) ? originalName : translatedName;
            }
        }

        /// <summary>
        /// Convertit un EAppLanguage en code ISO à 2 lettres.
        /// </summary>
        public static string ToLanguageCode(EAppLanguage language)
        {
            // Any value not listed falls back to "FR", which makes GetTranslatedName return the
            // original name.
            switch (language)
            {
                case EAppLanguage.FrLanguage:
                    return "FR";
                case EAppLanguage.EnLanguage:
                    return "EN";
                case EAppLanguage.EsLanguage:
                    return "ES";
                case EAppLanguage.DeLanguage:
                    return "DE";
                default:
                    return "FR";
            }
        }
    }
}
