using System;
using System.ComponentModel;
using System.Text;

namespace Brimera.Objects.Services
{
	/// <summary>
	/// Service de traduction des adjectifs entre langues.
	/// Le store est chargé via GetCachedStore() lors du premier accès et caché en mémoire.
	/// </summary>
	public static class AdjectiveTranslationService
	{
		/// <summary>
		/// _CacheLock guards every read and write of _CachedStore; _LoadLock only serialises
		/// loading.
		/// </summary>
		private static readonly object _CacheLock = new object();
		private static readonly object _LoadLock = new object();

		/// <summary>
		/// Code du BlobData contenant les traductions.
		/// </summary>
		public const string BlobDataCode = "AdjectiveTranslations";

		private static NameTranslationStore _CachedStore;

		/// <summary>
		/// Obtient le store depuis le cache. Le charge via la fonction fournie si nécessaire.
		/// Thread-safe : empêche les chargements multiples concurrents.
		/// </summary>
		public static NameTranslationStore GetCachedStore(Func<string, BlobData> loadFunc)
		{
			// Fast path: a cached store is returned without touching the loader lock.
			lock (_CacheLock)
			{
				if (_CachedStore != null)
					return _CachedStore;
			}

			// Only one thread runs loadFunc at a time; _CacheLock is released during the load so
			// translation lookups are not blocked.
			lock (_LoadLock)
			{
				lock (_CacheLock)
				{
					// Check again: another thread may have filled the cache while this one waited
					// on _LoadLock.
					if (_CachedStore != null)
						return _CachedStore;
				}

				// A missing blob or empty data yields an empty store, which is cached like any
				// other, so the loader is not called again until InvalidateCache.
				var store = FromBlobData(loadFunc(BlobDataCode));
				lock (_CacheLock)
				{
					_CachedStore = store;
					return _CachedStore;
				}
			}
		}

		/// <summary>Invalide le cache pour forcer un rechargement lors du prochain accès.</summary>
		public static void InvalidateCache()
		{
			lock (_CacheLock)
			{
				_CachedStore = null;
			}
		}

		/// <summary>Met à jour manuellement le cache (ex: après sauvegarde locale).</summary>
		public static void UpdateCache(NameTranslationStore store)
		{
			lock (_CacheLock)
			{
				_CachedStore = store;
			}
		}

		/// <summary>
		/// Convertit EAppLanguage en code langue string.
		/// </summary>
		public static string ToLanguageCode(Brimera.ApplicationObjects.EAppLanguage language)
		{
			// Every language not listed, French included, maps to "FR".
			switch (language)
			{
				case ApplicationObjects.EAppLanguage.English:
					return "EN";
				case ApplicationObjects.EAppLanguage.Spanish:
					return "ES";
				case ApplicationObjects.EAppLanguage.German:
					return "DE";
				default:
					return "FR";
			}
		}

		/// <summary>
		/// Traduit un nom depuis le cache de façon synchrone.
		/// </summary>
		public static string GetTranslatedName(string adjectiveId, string originalName)
		{
			return GetTranslatedName(adjectiveId, originalName, ApplicationObjects.BusinessContext.Current.CurrentLanguage);
		}

		/// <summary>
		/// Traduit un nom depuis le cache de façon synchrone, avec langue explicite.
		/// </summary>
		public static string GetTranslatedName(string adjectiveId, string originalName, ApplicationObjects.EAppLanguage language)
		{
			if (string.IsNullOrEmpty(adjectiveId))
				return originalName;

			var languageCode = ToLanguageCode(language);
			// French is the source language; the original name is returned without touching the
			// cache.
			if (languageCode == "FR")
				return originalName;

			lock (_CacheLock)
			{
				// Before the first GetCachedStore call, lookups return the original text instead
				// of loading.
				if (_CachedStore == null)
					return originalName;

				var translation = _CachedStore.Get(adjectiveId);
				if (translation == null)
					return originalName;

				var translatedName = translation.GetName(languageCode);
				// An empty translation falls back to the original rather than showing a blank
				// label.
				return string.IsNullOrEmpty(translatedName) ? originalName : translatedName;
			}
		}

		/// <summary>
		/// Traduit un nom depuis le cache en cherchant par le nom original français.
		/// </summary>
		public static string GetTranslatedNameByOriginalName(string originalName)
		{
			return GetTranslatedNameByOriginalName(originalName, ApplicationObjects.BusinessContext.Current.CurrentLanguage);
		}

		/// <summary>
		/// Traduit un nom depuis le cache en cherchant par le nom original français, avec langue explicite.
		/// </summary>
		public static string GetTranslatedNameByOriginalName(string originalName, ApplicationObjects.EAppLanguage language)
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

				// Linear scan over all entries; when several match, the first one with a
				// translation in the target language wins.
				foreach (var kvp in _CachedStore.Traductions)
				{
					var translation = kvp.Value;
					var frenchName = translation.GetName("FR");
					// An entry without a French name is matched on its key instead.
					if (string.Equals(frenchName, originalName, StringComparison.OrdinalIgnoreCase) ||
						(frenchName == null && string.Equals(kvp.Key, originalName, StringComparison.OrdinalIgnoreCase)))
					{
						var translatedName = translation.GetName(languageCode);
						if (!string.IsNullOrEmpty(translatedName))
							return translatedName;
					}
				}

				return originalName;
			}
		}

		/// <summary>
		/// Traduit une catégorie depuis le cache.
		/// </summary>
		public static string GetTranslatedCategory(string categoryName, string originalCategory)
		{
			return GetTranslatedCategory(categoryName, originalCategory, ApplicationObjects.BusinessContext.Current.CurrentLanguage);
		}

		/// <summary>
		/// Traduit une catégorie depuis le cache, avec langue explicite.
		/// </summary>
		public static string GetTranslatedCategory(string categoryName, string originalCategory, ApplicationObjects.EAppLanguage language)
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

				var catTranslations = _CachedStore.GetCategory(categoryName);
				if (catTranslations == null || !catTranslations.TryGetValue(languageCode, out string translatedCategory))
					return originalCategory;

				// A whitespace-only translation is treated as missing here, unlike
				// GetTranslatedName, which accepts it.
				return string.IsNullOrWhiteSpace(translatedCategory) ? originalCategory : translatedCategory;
			}
		}

		#region Sérialisation

		/// <summary>
		/// Désérialise depuis le format JSON UTF-8.
		/// </summary>
		public static NameTranslationStore Deserialize(byte[] data)
		{
			// Null or empty data gives an empty store rather than null, so callers can always
			// query the result.
			if (data == null || data.Length == 0)
				return new NameTranslationStore();
			var json = Encoding.UTF8.GetString(data);
			return ObjectHelper.DeserializeObject<NameTranslationStore>(json);
		}

		/// <summary>
		/// Sérialise en JSON UTF-8.
		/// </summary>
		public static byte[] Serialize(NameTranslationStore store)
		{
			// A null store serialises to null Data in ToBlobData.
			if (store == null) return null;
			var json = ObjectHelper.SerializeObject(store);
			return Encoding.UTF8.GetBytes(json);
		}

		/// <summary>
		/// Crée un BlobData contenant le store sérialisé.
		/// </summary>
		public static BlobData ToBlobData(NameTranslationStore store)
		{
			return new BlobData
			{
				Code = BlobDataCode,
				Name = "Translations Adjectifs",
				Category = "AdjectiveTranslation",
				Description = "Translations multilingues des adjectifs (Name, Category)",
				Data = Serialize(store)
			};
		}

		/// <summary>
		/// Crée un store depuis un BlobData.
		/// </summary>
		public static NameTranslationStore FromBlobData(BlobData blobData)
		{
			if (blobData == null)
				return new NameTranslationStore();
			return Deserialize(blobData.Data);
		}

		#endregion // Sérialisation
	}

	/// <summary>
	/// Item individuel pour la traduction batch (envoi séquentiel).
	/// </summary>
	public class AdjectiveBatchTranslationItem
	{
		public int Index { get; set; }
		public string AdjectiveId { get; set; }
		public string NameFR { get; set; }
		public string CategoryFR { get; set; }
	}

	/// <summary>
	/// Résultat de la traduction d'un item individuel.
	/// </summary>
	public class AdjectiveBatchTranslationResult
	{
		public int Index { get; set; }
		public string NameEN { get; set; }
		public string NameES { get; set; }
		public string NameDE { get; set; }
		public string CatEN { get; set; }
		public string CatES { get; set; }
		public string CatDE { get; set; }
	}
}
