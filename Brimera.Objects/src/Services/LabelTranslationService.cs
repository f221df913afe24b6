using System;
using System.Text;
using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;

namespace Brimera.Objects.Services
{
    /// <summary>
    /// Service central pour charger, cacher et interroger les traductions de NOMS de produits (BlobData "LabelTranslations").
    /// Consomme le NameTranslationStore produit par la section Multilanguage de ContextManager.
    /// Thread-safe via double-locking pattern.
    /// </summary>
    public static class LabelTranslationService
    {
        public const string BlobDataCode = "LabelTranslations";

        private static readonly object _CacheLock = new object();
        private static readonly object _LoadLock = new object();

        private static NameTranslationStore _CachedStore = null;

        /// <summary>
        /// Charge le store depuis le BlobData (via le delegate loadFunc) s'il n'est pas encore en cache.
        /// </summary>
        /// <param name="loadFunc">Fonction qui prend le code du BlobData et retourne le BlobData (ex: code => BusinessCollections.Blobdatas.GetOneByCode(code))</param>
        public static NameTranslationStore GetCachedStore(Func<string, BlobData> loadFunc)
        {
            lock (_CacheLock)
            {
                if (_CachedStore != null)
                {
                    return _CachedStore;
                }
            }

            lock (_LoadLock)
            {
                lock (_CacheLock)
                {
                    if (_CachedStore != null)
                    {
                        return _CachedStore;
                    }
                }

                BlobData blobData = loadFunc(BlobDataCode);
                NameTranslationStore store = FromBlobData(blobData);

                lock (_CacheLock)
                {
                    _CachedStore = store;
                    return store;
                }
            }
        }

        /// <summary>Invalide le cache (à appeler après une sauvegarde depuis le ContextManager).</summary>
        public static void InvalidateCache()
        {
            lock (_CacheLock)
            {
                _CachedStore = null;
            }
        }

        /// <summary>Met à jour le cache directement avec un store déjà chargé.</summary>
        public static void UpdateCache(NameTranslationStore store)
        {
            lock (_CacheLock)
            {
                _CachedStore = store;
            }
        }

        private static string ToLanguageCode(EAppLanguage language)
        {
            switch (language)
            {
                case EAppLanguage.English: return "EN";
                case EAppLanguage.Spanish: return "ES";
                case EAppLanguage.German: return "DE";
                default: return "FR";
            }
        }

        /// <summary>
        /// Retourne le nom traduit d'un produit pour la langue courante de l'application.
        /// Fallback sur le nom original si pas de traduction.
        /// </summary>
        public static string GetTranslatedName(string labelCode, string originalName)
        {
            return GetTranslatedName(labelCode, originalName, BusinessContext.Current.CurrentLanguage);
        }

        /// <summary>
        /// Retourne le nom traduit d'un produit pour une langue donnée.
        /// Fallback sur le nom original si pas de traduction.
        /// </summary>
        public static string GetTranslatedName(string labelCode, string originalName, EAppLanguage language)
        {
            if (string.IsNullOrEmpty(labelCode))
                return originalName;

            string langCode = ToLanguageCode(language);
            if (langCode == "FR")
                return originalName;

            lock (_CacheLock)
            {
                if (_CachedStore == null) return originalName;

                NameTranslation translation = _CachedStore.Get(labelCode);
                if (translation == null) return originalName;

                string translated = translation.GetName(langCode);
                return string.IsNullOrEmpty(translated) ? originalName : translated;
            }
        }

        /// <summary>Désérialise un tableau de bytes JSON en NameTranslationStore.</summary>
        public static NameTranslationStore Deserialize(byte[] data)
        {
            if (data == null || data.Length == 0)
                return new NameTranslationStore();

            string json = Encoding.UTF8.GetString(data);
            return ObjectHelper.DeserializeObject<NameTranslationStore>(json, false);
        }

        /// <summary>Sérialise un NameTranslationStore en tableau de bytes JSON.</summary>
        public static byte[] Serialize(NameTranslationStore store)
        {
            if (store == null) return null;
            string json = ObjectHelper.SerializeObject(store, false);
            return Encoding.UTF8.GetBytes(json);
        }

        /// <summary>Construit un BlobData à partir d'un NameTranslationStore.</summary>
        public static BlobData ToBlobData(NameTranslationStore store)
        {
            return new BlobData
            {
                Code = BlobDataCode,
                Name = "Translations TAGs Produit",
                Category = "LabelTranslation",
                Description = "Translations multilingues des TAGs produit (Name)",
                Data = Serialize(store)
            };
        }

        /// <summary>Construit un NameTranslationStore à partir d'un BlobData. Retourne un store vide si blobData est null.</summary>
        public static NameTranslationStore FromBlobData(BlobData blobData)
        {
            if (blobData == null) return new NameTranslationStore();
            return Deserialize(blobData.Data);
        }
    }
}
