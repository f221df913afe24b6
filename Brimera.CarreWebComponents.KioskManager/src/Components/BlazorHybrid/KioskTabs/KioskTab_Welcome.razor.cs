/*
 * Binds the kiosk welcome screen's editable settings to the appearance configuration held by
 * ConfigService, and runs the site import, publish and delete actions. Each text property reads
 * the French text from the welcome config. When the target object exists, a write stores the value
 * and calls Save. With no config loaded, reads return empty strings and writes are dropped. Site
 * actions go through optional delegates on ConfigService, and _IsImportingSite stays raised while
 * an import or publish is running.
 */
using Brimera.CarreWebComponents.KioskManager.KioskManager;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Microsoft.Extensions.Logging;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid.KioskTabs
{
    public partial class KioskTab_Welcome : KioskTabBase
    {
        [Inject] private ILogger<KioskTab_Welcome> Logger { get; set; } = null!;
        [Inject] private WebPublishJsInterop WpJsInterop { get; set; } = null!;

        /// <summary>
        /// Because this is evaluated on each access, edits always go to whatever Welcome object the
        /// config service holds at that moment.
        /// </summary>
        protected KioskWelcomeConfig? W => ConfigService.AppearanceConfig?.Welcome;

        private bool _IsImportingSite = false;
        private string? _SiteMessage = null;

        protected bool s0 = true;
        protected bool s1 = true;
        protected bool s2 = true;
        protected bool s3 = true;
        protected bool s4 = true;
        protected bool s5 = true;
        protected bool s6 = true;

        protected string TitleText
        {
            get => W?.Title?.TextFR ?? string.Empty;
            // When Title is null the write is dropped without saving, because the setter never
            // creates the missing text object.
            set { var t = W?.Title; if (t != null) { t.TextFR = value; Save(); } }
        }

        protected string MessageText
        {
            get => W?.Message?.TextFR ?? string.Empty;
            set { var t = W?.Message; if (t != null) { t.TextFR = value; Save(); } }
        }

        protected string OrderButtonText
        {
            get => W?.OrderButton?.Text?.TextFR ?? string.Empty;
            set { var t = W?.OrderButton?.Text; if (t != null) { t.TextFR = value; Save(); } }
        }

        protected string UrlLinkText
        {
            get => W?.UrlLink ?? string.Empty;
            set { if (W != null) { W.UrlLink = value; Save(); } }
        }

        protected void OnBgModeChanged(string mode)
        {
            // An empty mode is ignored, so clearing the selection leaves the current mode
            // unchanged.
            if (string.IsNullOrEmpty(mode)) return;
            // The task returned by Toggle is discarded, so this handler does not wait for the
            // change to finish.
            _ = Toggle(() =>
            {
                if (W == null) return;
                // "webview" enables the web view and disables the carousel, "carousel" does the
                // reverse, and any other value disables both.
                W.IsWebViewEnabled = (mode == "webview");
                if (W.Carousel != null) W.Carousel.IsEnabled = (mode == "carousel");
            });
        }

        private async Task PasteUrlAsync()
        {
            string? text = null;
            try
            {
                // A clipboard delegate set on ConfigService takes precedence over the JS interop.
                if (ConfigService.PasteFromClipboardAsync != null)
                    text = await ConfigService.PasteFromClipboardAsync();
                else
                    text = await WpJsInterop.PasteFromClipboardAsync();
            }
            catch (Exception ex)
            {
                // A clipboard failure is only logged at debug level and leaves text null, so the
                // URL stays as it was.
                Logger.LogDebug(ex, "Lecture du presse-papiers ignorée");
            }

            // Assigning through UrlLinkText means the pasted value is saved.
            if (!string.IsNullOrEmpty(text))
                UrlLinkText = text;
        }

        /// <summary>
        /// True only when the delegate exists and returns a non-null URL.
        /// </summary>
        private bool HasLocalSite => ConfigService.GetLocalWebPublishUrl?.Invoke() is not null;

        private async Task ImportWebSiteAsync()
        {
            _IsImportingSite = true;
            // A null result keeps the previous message, and the finally block clears the busy flag
            // even if the import throws.
            try { _SiteMessage = await ConfigService.ImportWebSiteAsync!.Invoke() ?? _SiteMessage; }
            finally { _IsImportingSite = false; }
        }

        private async Task PublishWebSiteAsync()
        {
            // With no publish delegate set, the method returns before raising the busy flag.
            if (ConfigService.PublishWebSiteAsync is null) return;
            _IsImportingSite = true;
            try { _SiteMessage = await ConfigService.PublishWebSiteAsync(); }
            finally { _IsImportingSite = false; }
        }

        private async Task DeleteWebSiteAsync()
        {
            if (ConfigService.DeleteLocalWebPublishAsync is not null)
                await ConfigService.DeleteLocalWebPublishAsync();
            // The message is cleared even when no delete delegate is set.
            _SiteMessage = null;
        }
    }
}
