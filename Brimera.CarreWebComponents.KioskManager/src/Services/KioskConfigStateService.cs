using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Services
{
	/// <summary>
	/// Shared state for the kiosk settings screen. Setup fills it from the host and Clear empties
	/// it. Every host action is optional, so callers check each delegate for null before invoking
	/// it.
	/// </summary>
	public class KioskConfigStateService
	{
		// ═══ Propriétés exposées ═══

		public KioskAppConfig AppConfig { get; private set; }

		public KioskAppearanceConfig AppearanceConfig { get; private set; }

		public bool IsLittleBillLicensed { get; private set; }

		public string AppearanceModeLabel { get; private set; }

		public string DeviceName { get; set; }

		public string BrimeraCode { get; set; }

		public string LastError { get; set; }

		/// <summary>Taille (largeur x hauteur) de l'écran physique détecté par la page de réglages.</summary>
		public (int Width, int Height)? DetectedScreenSize { get; private set; }

		public bool AssistantIsMandatory { get; set; }

		public Task PendingSaveTask { get; set; }

		public Func<Task> FactoryReset { get; private set; }

		public Func<Task> ExportConfig { get; private set; }

		public Func<Task> ImportConfig { get; private set; }

		/// <summary>Réimporte une config directement depuis une chaîne JSON — utilisé par le stepper d'assistance (le fichier est déjà lu côté UI).</summary>
		public Func<string, Task> ProcessImportJson { get; private set; }

		/// <summary>Exporte le package dépôt (code, config, cache) dans un .zip pour transfert entre machines.</summary>
		public Func<Task> ExportPackage { get; private set; }

		/// <summary>Importe un package dépôt depuis un .zip.</summary>
		public Func<Task> ImportPackage { get; private set; }

		/// <summary>Liste les templates disponibles (descriptions + aperçus + tags) — null si non configuré.</summary>
		public Func<Task<System.Collections.Generic.IReadOnlyList<KioskTemplateInfo>>> ListTemplates { get; private set; }

		/// <summary>Télécharge puis applique un template.</summary>
		public Func<string, Task> ApplyTemplate { get; private set; }

		/// <summary>Charge l'image d'aperçu distante d'un template — null si non configuré.</summary>
		public Func<string, string, Task<string>> LoadTemplatePreview { get; private set; }

		/// <summary>Message d'overlay bloquant (null = aucun) — couvre l'écran pendant une opération longue irréversible (templates, import/export).</summary>
		public string PackageBusyMessage { get; private set; }

		public event Action OnPackageBusyChanged;

		/// <summary>
		/// Raises OnPackageBusyChanged even when the message is unchanged. Passing null removes the
		/// overlay.
		/// </summary>
		public void SetPackageBusy(string message)
		{
			PackageBusyMessage = message;
			OnPackageBusyChanged?.Invoke();
		}

		public Func<Task> SaveConfig { get; private set; }

		public Func<Task> CloseDialog { get; private set; }

		// ── Side dish pages / Keyboards ──

		public IReadOnlyList<(string Name, string Label)> SideDishPages { get; private set; } = Array.Empty<(string, string)>();

		public IReadOnlyList<string> KeyboardNames { get; private set; } = Array.Empty<string>();

		public IReadOnlyList<(string Category, string Value)> FilterTags { get; private set; } = Array.Empty<(string, string)>();

		// ── Image resolution ──

		private Func<string, string> _ImageUrlResolver;
		private Func<UIImageKey, byte[], string, Task<string>> _SaveImageAsync;
		private Func<string> _GetLocalWebPublishUrl;
		private Func<Task> _DeleteLocalWebPublishAsync;
		private Func<Task<string>> _ImportWebSiteAsync;
		private Func<Task<string>> _PublishWebSiteAsync;
		private Func<Task> _OpenWebSiteFolderAsync;
		private Func<string, Task> _CopyToClipboardAsync;
		private Func<Task<string>> _PasteFromClipboardAsync;
		private readonly Dictionary<string, string> _ImageCache = new();
		// Blob codes that were just uploaded — never invalidated by image selection
		private readonly Dictionary<string, string> _UploadCache = new();

		/// <summary>
		/// Raised by Setup, Clear and NotifyChanged so that subscribed components re-read the
		/// state.
		/// </summary>
		public event Action OnConfigChanged;

		/// <summary>
		/// Replaces every value and delegate on each call. Omitted delegates become null, and
		/// omitted lists become empty arrays rather than null.
		/// </summary>
		public void Setup(KioskAppConfig appConfig, KioskAppearanceConfig appearanceConfig,
			bool isLittleBillLicensed = false,
			Func<Task> factoryReset = null, Func<Task> exportConfig = null, Func<Task> importConfig = null,
			Func<string, Task> processImportJson = null, Func<Task> saveConfig = null, Func<Task> closeDialog = null,
			string appearanceModeLabel = null,
			Func<string, string> resolveImageUrl = null,
			Func<UIImageKey, byte[], string, Task<string>> saveImageAsync = null,
			IReadOnlyList<(string Name, string Label)> sideDishPages = null,
			IReadOnlyList<string> keyboardNames = null,
			IReadOnlyList<(string Category, string Value)> filterTags = null,
			Func<string, Task> deleteImageAsync = null,
			Func<Task> deleteAllImagesAsync = null,
			Func<string> getLocalWebPublishUrl = null,
			Func<Task> deleteLocalWebPublishAsync = null,
			Func<Task<string>> importWebSiteAsync = null,
			Func<Task<string>> publishWebSiteAsync = null,
			Func<string, Task> copyToClipboardAsync = null,
			Func<Task<string>> pasteFromClipboardAsync = null,
			(int Width, int Height)? detectedScreenSize = null,
			Func<Task> exportPackage = null,
			Func<Task> importPackage = null,
			Func<Task<IReadOnlyList<KioskTemplateInfo>>> listTemplates = null,
			Func<string, Task> applyTemplate = null,
			Func<string, string, Task<string>> loadTemplatePreview = null,
			Func<Task> openWebSiteFolderAsync = null,
			Func<Task<IReadOnlyList<BlobDataLine>>> getWebPublishFilesAsync = null,
			Func<string, Task> deleteWebPublishFileAsync = null,
			Func<UIImageKey, byte[], string, Task> saveWebPublishAsync = null,
			Func<string> getWebPublishBaseUrl = null)
		{
			GetWebPublishFilesAsync = getWebPublishFilesAsync;
			DeleteWebPublishFileAsync = deleteWebPublishFileAsync;
			SaveWebPublishAsync = saveWebPublishAsync;
			GetWebPublishBaseUrl = getWebPublishBaseUrl;
			ExportPackage = exportPackage;
			ImportPackage = importPackage;
			ListTemplates = listTemplates;
			ApplyTemplate = applyTemplate;
			LoadTemplatePreview = loadTemplatePreview;
			AppConfig = appConfig;
			AppearanceConfig = appearanceConfig;
			IsLittleBillLicensed = isLittleBillLicensed;
			AppearanceModeLabel = appearanceModeLabel;
			DetectedScreenSize = detectedScreenSize;
			FactoryReset = factoryReset;
			ExportConfig = exportConfig;
			ImportConfig = importConfig;
			ProcessImportJson = processImportJson;
			SaveConfig = saveConfig;
			CloseDialog = closeDialog;
			SideDishPages = sideDishPages ?? Array.Empty<(string, string)>();
			KeyboardNames = keyboardNames ?? Array.Empty<string>();
			FilterTags = filterTags ?? Array.Empty<(string, string)>();
			_ImageUrlResolver = resolveImageUrl;
			_SaveImageAsync = saveImageAsync;
			DeleteImageAsync = deleteImageAsync;
			DeleteAllImagesAsync = deleteAllImagesAsync;
			_GetLocalWebPublishUrl = getLocalWebPublishUrl;
			_DeleteLocalWebPublishAsync = deleteLocalWebPublishAsync;
			_ImportWebSiteAsync = importWebSiteAsync;
			_PublishWebSiteAsync = publishWebSiteAsync;
			_OpenWebSiteFolderAsync = openWebSiteFolderAsync;
			_CopyToClipboardAsync = copyToClipboardAsync;
			_PasteFromClipboardAsync = pasteFromClipboardAsync;
			// Clears the resolved URL cache because the new resolver may map the same sources
			// differently. The upload cache is kept, so images uploaded earlier still resolve.
			_ImageCache.Clear();
			OnConfigChanged?.Invoke();
		}

		/// <summary>
		/// Resolve an image source to a browser-displayable URL.
		/// Handles bare filenames (bundled default assets), blob file references
		/// (global-{key}) and data: URLs. Non-empty results are cached.
		/// </summary>
		public string ResolveImageUrl(string source)
		{
			if (string.IsNullOrWhiteSpace(source))
				return string.Empty;

			// Inline data URLs are already displayable and are never cached.
			if (source.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
				return source;

			// Uploaded URLs are checked first so they win over any resolution cached for the same
			// blob code.
			if (_UploadCache.TryGetValue(source, out var uploadUrl))
				return uploadUrl;

			if (_ImageCache.TryGetValue(source, out var cached))
				return cached;

			string resolved;
			// A name with no slash or backslash is treated as a bundled default. For example,
			// "logo.png" becomes "/_content/Brimera.CarreWebComponents/defaults/logo.png".
			if (!source.Contains('/') && !source.Contains('\\'))
			{
				resolved = $"/_content/Brimera.CarreWebComponents/defaults/{source}";
			}
			else
			{
				// When no resolver is set, the result is an empty string and nothing is cached, so
				// a later call can still resolve once a resolver exists.
				resolved = _ImageUrlResolver?.Invoke(source) ?? string.Empty;
			}

			if (!string.IsNullOrEmpty(resolved))
				_ImageCache[source] = resolved;
			return resolved;
		}

		/// <summary>
		/// Invalidate image resolution cache (e.g. after loading anonymous blobs asynchronously).
		/// </summary>
		public void InvalidateImageCache()
		{
			// Only the resolution cache is cleared here. Entries in the upload cache survive.
			_ImageCache.Clear();
		}

		/// <summary>
		/// Register an anonymously-loaded image so ResolveImageUrl returns it even if global pages reference the same blob code.
		/// </summary>
		public void CacheImageUrl(string blobCode, string resolvedUrl)
		{
			if (!string.IsNullOrEmpty(blobCode) && !string.IsNullOrEmpty(resolvedUrl))
			{
				// The URL is written to both caches so it survives InvalidateImageCache.
				_ImageCache[blobCode] = resolvedUrl;
				_UploadCache[blobCode] = resolvedUrl;
			}
		}

		/// <summary>
		/// Uploads image data and returns metadata URL. Null if upload is not available.
		/// </summary>
		public Func<UIImageKey, byte[], string, Task<string>> SaveImageAsync => _SaveImageAsync;

		public Func<string> GetLocalWebPublishUrl => _GetLocalWebPublishUrl;
		public Func<Task> DeleteLocalWebPublishAsync => _DeleteLocalWebPublishAsync;
		public Func<Task<string>> ImportWebSiteAsync => _ImportWebSiteAsync;
		public Func<Task<string>> PublishWebSiteAsync => _PublishWebSiteAsync;
		public Func<Task> OpenWebSiteFolderAsync => _OpenWebSiteFolderAsync;
		public Func<string, Task> CopyToClipboardAsync => _CopyToClipboardAsync;
		public Func<Task<string>> PasteFromClipboardAsync => _PasteFromClipboardAsync;

		/// <summary>
		/// Removes the source from both caches. Null or empty sources are ignored.
		/// </summary>
		public void RemoveImageFromCache(string source)
		{
			if (!string.IsNullOrEmpty(source))
			{
				_ImageCache.Remove(source);
				_UploadCache.Remove(source);
			}
		}

		public void Clear()
		{
			AppConfig = null;
			AppearanceConfig = null;
			IsLittleBillLicensed = false;
			LastError = null;
			DetectedScreenSize = null;
			AssistantIsMandatory = false;
			PendingSaveTask = null;
			FactoryReset = null;
			ExportConfig = null;
			ImportConfig = null;
			ProcessImportJson = null;
			ExportPackage = null;
			ImportPackage = null;
			ListTemplates = null;
			ApplyTemplate = null;
			LoadTemplatePreview = null;
			// Goes through SetPackageBusy so that listeners take down any overlay still shown.
			SetPackageBusy(null);
			SaveConfig = null;
			CloseDialog = null;
			SideDishPages = Array.Empty<(string, string)>();
			KeyboardNames = Array.Empty<string>();
			FilterTags = Array.Empty<(string, string)>();
			_ImageUrlResolver = null;
			_SaveImageAsync = null;
			_GetLocalWebPublishUrl = null;
			_DeleteLocalWebPublishAsync = null;
			_ImportWebSiteAsync = null;
			_PublishWebSiteAsync = null;
			_OpenWebSiteFolderAsync = null;
			_CopyToClipboardAsync = null;
			_PasteFromClipboardAsync = null;
			DeleteImageAsync = null;
			DeleteAllImagesAsync = null;
			GetWebPublishFilesAsync = null;
			DeleteWebPublishFileAsync = null;
			SaveWebPublishAsync = null;
			GetWebPublishBaseUrl = null;
			_ImageCache.Clear();
			_UploadCache.Clear();
			// The upload cache is cleared here too, unlike in Setup.
			OnConfigChanged?.Invoke();
		}

		public void NotifyChanged()
		{
			OnConfigChanged?.Invoke();
		}

		public Func<string, Task> DeleteImageAsync { get; private set; }

		public Func<Task> DeleteAllImagesAsync { get; private set; }

		// ── Web site publication (files of the published site, stored by the host) ──

		/// <summary>Lists the files of the published site — null if not configured.</summary>
		public Func<Task<IReadOnlyList<BlobDataLine>>> GetWebPublishFilesAsync { get; private set; }

		/// <summary>Deletes one file of the published site by its blob code.</summary>
		public Func<string, Task> DeleteWebPublishFileAsync { get; private set; }

		/// <summary>Stores one file of the site under the site's key.</summary>
		public Func<UIImageKey, byte[], string, Task> SaveWebPublishAsync { get; private set; }

		/// <summary>The address the published site is served from.</summary>
		public Func<string> GetWebPublishBaseUrl { get; private set; }
	}
}
