// CarreLogin.razor.cs
using global::RenriLia.Hub.Objects.Contracts;
using global::System.Net;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Components;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

using Microsoft.Extensions.Configuration;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Web;
using System.ComponentModel.DataAnnotations;

using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.Components.Shared
{
    public partial class CarreLogin : ComponentBase
    {
        /// <summary>
        /// Form state for the login page. Only PosMachineId and ApiKey carry Required rules. Every
        /// field starts as an empty string, so the Trim calls in HandleLogin work even on fields
        /// the user never filled in.
        /// </summary>
        private class LoginModel
        {
            [Required(ErrorMessage = "Le PosId est requis")]
            public string PosMachineId { get; set; } = "";
            [Required(ErrorMessage = "La clé Api est requise")]
            public string ApiKey { get; set; } = "";
            public string CloudUserName { get; set; } = "";
            public string CloudPassword { get; set; } = "";
        }

        private LoginModel _LoginModel = new();

        private bool _IsAdvancedVisible = false;
        /// <summary>
        /// Set at the start of HandleLogin and cleared on every failure path. On success it stays
        /// true, because the page is replaced by a full navigation.
        /// </summary>
        private bool _IsLoggingIn = false;
        /// <summary>
        /// In closing mode, OnInitialized returns before reading returnUrl. _ReturnUrl then stays
        /// null, and HandleLogin falls back to "/home".
        /// </summary>
        private bool _IsClosingMode = false;
        private string? _ErrorMessage = null;
        private string? _ReturnUrl;

        [Parameter]
        public IStringLocalizer? Localizer { get; set; }

        [Parameter] public string Title { get; set; } = "CarréPOS";
        [Parameter] public string Subtitle { get; set; } = "Terminal d'accès sécurisé";

        /// <summary>
        /// Receives the trimmed PosMachineId and ApiKey. Returning null means success, and any
        /// other string is shown as the error. When no delegate is given, login goes ahead after a
        /// fixed 800 ms wait.
        /// </summary>
        [Parameter] public System.Func<string, string, System.Threading.Tasks.Task<string?>>? Verify { get; set; }

        /// <summary>
        /// Uses the localizer's value for the key when a localizer is supplied, otherwise the given
        /// fallback text.
        /// </summary>
        private string Text(string key, string fallback) => Localizer != null ? Localizer[key].Value : fallback;

        protected override void OnInitialized()
        {
            Uri uri = new Uri(Nav.Uri);
            NameValueCollection collection = HttpUtility.ParseQueryString(uri.Query);
            string? mode = collection["mode"];
            // The comparison ignores case, so "?mode=Closing" also turns on closing mode.
            _IsClosingMode = string.Equals(mode, "closing", StringComparison.OrdinalIgnoreCase);
            if (_IsClosingMode) return;

            _ReturnUrl = collection["returnUrl"];
            if (string.IsNullOrWhiteSpace(_ReturnUrl) || !Uri.IsWellFormedUriString(_ReturnUrl, UriKind.Relative))
            {
                _ReturnUrl = "/home";
            }
        }

        private void ClearPosMachineId()
        {
            _LoginModel.PosMachineId = string.Empty;
        }

        private async Task HandleLogin()
        {
            _IsLoggingIn = true;
            _ErrorMessage = null;

            // Validation stricte de la clé avant tout appel réseau
            if (!RenriLia.Hub.Objects.Contracts.ApiKeyValidator.IsValidApiKey(_LoginModel.ApiKey))
            {
                _ErrorMessage = "La clé Api saisie est incorrecte (format ou checksum invalide). Veuillez vérifier votre saisie.";
                _IsLoggingIn = false;
                return;
            }

            // Any exception from Verify or from link generation ends up in the catch block with
            // one generic message.
            try
            {
                if (Verify != null)
                {
                    string? errorMsg = await Verify(_LoginModel.PosMachineId.Trim(), _LoginModel.ApiKey.Trim());
                    if (errorMsg != null)
                    {
                        _ErrorMessage = errorMsg;
                        _IsLoggingIn = false;
                        return;
                    }
                }
                else
                {
                    // Simulation de délai réseau standard
                    await Task.Delay(800);
                }

                // The two trimmed checks above do not change the stored fields, so the untrimmed
                // ApiKey and PosMachineId go into the link along with the return URL and a
                // five-minute lifetime. Only the token is used.
                var (token, _) = await MagicLinkService.GenerateAndSaveLinkAsync(
                    _LoginModel.CloudUserName.Trim(),
                    _LoginModel.CloudPassword,
                    "INVITE",
                    "WEB-TERMINAL",
                    "INVITE",
                    _LoginModel.ApiKey,
                    _LoginModel.PosMachineId,
                    null,
                    _ReturnUrl ?? "/home",
                    TimeSpan.FromMinutes(5)
                );

                // forceLoad makes the browser request this URL from the server instead of routing
                // inside the app.
                Nav.NavigateTo($"/auth/magic?token={token}", forceLoad: true);
            }
            catch (Exception ex)
            {
                _ErrorMessage = "Identifiants invalides ou erreur serveur.";
                // The exception text goes only to the console; the user sees the generic message.
                Console.WriteLine("Login Error: " + ex.Message);
                _IsLoggingIn = false;
            }
        }

        [Inject]
        private IThemeService ThemeService { get; set; } = default!;

        [Inject]
        private NavigationManager Nav { get; set; } = default!;

        [Inject]
        private IMagicLinkService MagicLinkService { get; set; } = default!;

        private async Task ToggleTheme()
        {
            // Any current theme other than Dark switches to Dark.
            var newTheme = ThemeService.CurrentTheme == Theme.Dark ? Theme.Light : Theme.Dark;
            await ThemeService.SetThemeAsync(newTheme);
        }
    }
}
