using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace Brimera.Infrastructure.Web.Localization
{
    /// <summary>
    /// Fournit la culture actuelle et persiste le choix dans localStorage
    /// </summary>
    public class CultureProvider
    {
        private readonly IJSRuntime _JsRuntime;
        /// <summary>
        /// Case-insensitive, so "?lang=EN" is accepted. Only these three codes pass
        /// IsValidLanguageCode.
        /// </summary>
        private static readonly HashSet<string> SupportedLanguages = new(StringComparer.OrdinalIgnoreCase) { "fr", "en", "es" };
        private bool _IsInitialized;
        private const string StorageKey = "ZalneRex.Culture";
        private const string DefaultCulture = "fr-FR";

        // Code langue actuel (2 lettres seulement: fr, en, es) - STATIQUE pour accès depuis StringLocalizer sans DI
        private static string S_CurrentCultureCode = "fr";

        /// <summary>
        /// The backing field is static, so every CultureProvider instance shares one language, and
        /// JsonStringLocalizer can read it without injection.
        /// </summary>
        public static string CurrentCultureCode => S_CurrentCultureCode;
        public CultureProvider(IJSRuntime jsRuntime)
        {
            _JsRuntime = jsRuntime;
        }
        /// <summary>
        /// Culture actuelle (code 2 lettres)
        /// </summary>
        public CultureInfo CurrentCulture => S_CurrentCultureCode switch
        {
            "fr" => new CultureInfo(DefaultCulture),
            "en" => new CultureInfo("en-US"),
            "es" => new CultureInfo("es-ES"),
            _ => new CultureInfo(DefaultCulture)
        };

        /// <summary>
        /// Code langue actuel (fr, en, es)
        /// </summary>
        public string CurrentLanguage => S_CurrentCultureCode;

        /// <summary>
        /// Événement déclenché quand la culture change
        /// </summary>
        public event EventHandler? CultureChanged;

        /// <summary>
        /// Initialise la culture depuis l'URL ou localStorage (à appeler une fois depuis MainLayout)
        /// </summary>
        /// <param name="currentUrl">URL actuelle (peut contenir ?lang=xx)</param>
        public async Task InitializeAsync(string? currentUrl = null)
        {
            bool cultureChanged = false;

            // 1. Vérifier si l'URL contient un paramètre lang
            if (!string.IsNullOrWhiteSpace(currentUrl))
            {
                string? langFromUrl = ExtractLangFromUrl(currentUrl);
                // A supported lang in the address wins over storage. It is applied even after
                // initialization, so a later call with a new ?lang= switches the language.
                if (IsValidLanguageCode(langFromUrl))
                {
                    // URL prioritaire : applique et sauvegarde
                    await SaveToLocalStorageAsync(langFromUrl!);
                    cultureChanged = SetCultureInternalWithResult(langFromUrl!);
                    if (cultureChanged)
                    {
                        // Subscribers are notified only when the two-letter code actually changed.
                        CultureChanged?.Invoke(this, EventArgs.Empty);
                    }
                    _IsInitialized = true;
                    return;
                }
            }

            // 2. Si déjà initialisé sans URL lang, on ne fait rien
            if (_IsInitialized)
                return;

            // 3. Lire depuis localStorage
            string? savedCulture = await ReadFromLocalStorageAsync();
            // A stored value may be a full culture such as "en-US", which SetCultureAsync writes,
            // or a two-letter code, which this method writes. SetCultureInternalWithResult reduces
            // both to the two-letter part.
            if (!string.IsNullOrWhiteSpace(savedCulture))
            {
                cultureChanged = SetCultureInternalWithResult(savedCulture);
                if (cultureChanged)
                {
                    CultureChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            // Sinon langue par défaut (Français)

            _IsInitialized = true;
        }

        /// <summary>
        /// Extrait et décode le paramètre lang depuis une URL (query string)
        /// </summary>
        private static string? ExtractLangFromUrl(string? url)
        {
            try
            {
                // Any parse failure returns null, and the method then falls through to storage.
                var uri = new Uri(url!, UriKind.RelativeOrAbsolute);
                if (!uri.IsAbsoluteUri)
                    uri = new Uri("http://localhost" + url);
                var query = System.Web.HttpUtility.ParseQueryString(uri.Query);
                return query["lang"];
            }
            catch
            {
                return null;
            }
        }

        private static bool IsValidLanguageCode(string? code) => !string.IsNullOrWhiteSpace(code) && SupportedLanguages.Contains(code);
        private async Task<string?> ReadFromLocalStorageAsync()
        {
            try
            {
                // Any interop failure is treated as nothing stored, and the default language
                // stays.
                return await _JsRuntime.InvokeAsync<string?>("localStorage.getItem", StorageKey);
            }
            catch
            {
                return null;
            }
        }

        private async Task SaveToLocalStorageAsync(string culture)
        {
            try
            {
                await _JsRuntime.InvokeVoidAsync("localStorage.setItem", StorageKey, culture);
            }
            catch
            {
                // Ignore les erreurs de localStorage
            }
        }

        /// <summary>
        /// Change la culture (async pour pouvoir déclencher Blazor re-render)
        /// </summary>
        /// <param name="culture">Code culture (fr-FR, en-US, es-ES)</param>
        public async Task SetCultureAsync(string culture)
        {
            SetCultureInternal(culture);

            // Sauvegarder dans localStorage
            try
            {
                await _JsRuntime.InvokeVoidAsync("localStorage.setItem", StorageKey, culture);
            }
            catch
            {
                // Ignore les erreurs de localStorage (SSR ou JS désactivé)
            }

            // Déclencher l'événement synchrone
            CultureChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Change la culture (méthode synchrone pour compatibilité)
        /// </summary>
        /// <param name="culture">Code culture (fr-FR, en-US, es-ES)</param>
        public void SetCulture(string culture)
        {
            SetCultureInternal(culture);

            // Sauvegarder dans localStorage (fire and forget)
            _ = Task.Run(async () =>
            {
                try
                {
                    await _JsRuntime.InvokeVoidAsync("localStorage.setItem", StorageKey, culture);
                }
                catch { }
            });

            // Déclencher l'événement
            CultureChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetCultureInternal(string culture)
        {

            SetCultureInternalWithResult(culture);
        }

        private bool SetCultureInternalWithResult(string culture)
        {
            // "en-US" gives "en" and "FR" gives "fr". Only the part before the first '-' is kept.
            string lang = (culture.Contains('-') ? culture.Split('-')[0] : culture).ToLowerInvariant();
            // Returning false lets callers skip CultureChanged when the language is unchanged; the
            // formatting culture below is set either way.
            bool changed = S_CurrentCultureCode != lang;

            S_CurrentCultureCode = lang;
            // An unrecognised code is still stored as the current code, but formatting falls back
            // to fr-FR.
            string cultureCode = lang switch
            {
                "fr" => DefaultCulture,
                "en" => "en-US",
                "es" => "es-ES",
                _ => DefaultCulture
            };
            var cultureInfo = new CultureInfo(cultureCode);
            // Both values are set so that number and date formatting and UI resource lookups
            // follow the new language.
            CultureInfo.CurrentCulture = cultureInfo;
            CultureInfo.CurrentUICulture = cultureInfo;
            return changed;
        }
        /// <summary>
        /// Cultures supportées
        /// </summary>
        public IEnumerable<CultureInfo> GetSupportedCultures()
        {
            return new[]
            {
                new CultureInfo("fr-FR"),
                new CultureInfo("en-US"),
                new CultureInfo("es-ES")
            };
        }
    }
}
