/*
 * Renders the device home screen as a hand-built render tree: either a kiosk layout or a pad
 * layout, both reusing the same header and establishment card, with overlays for the update badge,
 * power menu, what's-new panel and startup states drawn on top. Almost every value shown comes
 * from the injected MainViewModel, and each PropertyChanged it raises queues a re-render.
 * Alongside this, a polling loop started in OnInitialized probes the server, counts consecutive
 * failures and re-renders when reachability or the derived offline state flips. Those values feed
 * IsOffline and IsBlocked, which disable the tiles and raise an alert banner on guarded pads. The
 * first interactive render in the process writes the startup trace to the log, and Dispose unhooks
 * the view model and cancels the loop.
 */
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views.BlazorShared;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Build;
using Brimera.Objects;
using Brimera.Objects.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System.ComponentModel;

namespace SelvoLio.Views.PosHost
{
    /// <summary>Écran d'accueil du pad.</summary>
    public class PadHome : ComponentBase, IDisposable
    {
        /// <summary>
        /// Read only by the two footers, in dev mode, to show a build line when the build is known.
        /// </summary>
        [Inject] private Brimera.Blazor.Core.Build.BuildInfo Build { get; set; } = default!;
        [Inject] private BlazorHostSession Session { get; set; } = default!;
        [Inject] private INetworkInfoService NetworkInfo { get; set; } = default!;
        [Inject] private INetworkDiagnosticService Diagnostic { get; set; } = default!;
        [Inject] private IJSRuntime JS { get; set; } = default!;
        [Inject] private ILogger<PadHome> Logger { get; set; } = default!;
        [Inject] private MainViewModel Vm { get; set; } = default!;
        /// <summary>
        /// Its token stops both the server probe and the delay in WatchServerAsync; Dispose cancels
        /// it and then disposes it.
        /// </summary>
        private readonly CancellationTokenSource _WatchCts = new CancellationTokenSource();
        /// <summary>
        /// Static, so it is shared by every instance: once set, later home screens in the same
        /// process skip the startup-trace logging.
        /// </summary>
        private static bool S_IsInteractive;
        /// <summary>
        /// Null until the first probe, so the first result, true or false, always differs from it
        /// and forces a render.
        /// </summary>
        private bool? _IsServerReachable;
        /// <summary>
        /// The IsOffline value as of the last render the polling loop triggered, so the loop
        /// re-renders only when that value flips.
        /// </summary>
        private bool _WasOffline;
        /// <summary>
        /// Count of consecutive probes that were checked and failed. The first checked success
        /// resets it to 0, and unchecked probes leave it as it is.
        /// </summary>
        private int _Failures;

        /// <summary>
        /// Appended as raw markup at the end of every render, so the component carries its own
        /// stylesheet. Class names built in code, such as ph-tab and the pk-lic-* states, must
        /// match the selectors here.
        /// </summary>
        private const string Styles = "<style>\r\n    .ph { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--pad-paper, #fff); color: var(--pad-ink, #1e1e2e); }\r\n    /* iOS : pad.html est en viewport-fit=cover, l'accueil ne passe pas sous l'encoche. Ailleurs, env() vaut 0. */\r\n    .ph { padding: env(safe-area-inset-top) env(safe-area-inset-right) env(safe-area-inset-bottom) env(safe-area-inset-left); }\r\n    .ph-bar { display: flex; align-items: center; height: 60px; padding: 8px 8px 0 16px; }\r\n    .ph-title { flex: 1; font-size: 20px; overflow: hidden; white-space: nowrap; text-overflow: ellipsis; }\r\n    .ph-ico { width: 40px; height: 40px; margin-left: 4px; border: 0; border-radius: 20px; background: transparent; }\r\n    .ph-ico svg { width: 24px; height: 24px; fill: #1e1e2e; }\r\n    .ph-card { display: flex; flex-direction: column; align-items: center; width: 340px; max-width: calc(100% - 40px); margin: 8px auto 0; padding: 10px 24px; border-top: 1px solid #f0f0f2; }\r\n    .ph-card > * { margin-bottom: 4px; }\r\n    .ph-card hr { width: 100%; margin: 6px 0; border: 0; border-top: 1px solid var(--pad-rule, #e0e0e4); }\r\n    .ph-store { font-size: 20px; text-align: center; }\r\n    .ph-row { display: flex; justify-content: space-between; width: 100%; }\r\n    .ph-ip { align-self: flex-start; overflow: hidden; white-space: nowrap; text-overflow: ellipsis; max-width: 100%; }\r\n    .ph-dim { color: #8e8e93; }\r\n    .ph-ok { color: var(--pad-on-success, #2e7d32); }\r\n    .ph-ko { color: var(--pad-on-danger, #c62828); }\r\n    .ph-tiles { flex: 1; display: flex; flex-direction: column; align-items: center; justify-content: center; overflow: auto; }\r\n    .ph-pos { display: flex; flex-direction: column; align-items: center; justify-content: center; width: 170px; height: 170px; margin-bottom: 12px; border: 0; border-radius: 44px; background: #eb5775; color: #fff; }\r\n    .ph-pos img { width: 60px; height: 60px; margin-bottom: 4px; }\r\n    .ph-pos b { font-size: 22px; }\r\n    .ph-pos small { opacity: .75; font-weight: bold; }\r\n    /* Fond transparent : la tuile homeapp porte déjà sa forme, un cadre d'un autre arrondi que le bouton PAD jurait. */\r\n    .ph-launch { display: flex; flex-direction: column; align-items: center; justify-content: center; width: 140px; height: 112px; border: 0; background: transparent; color: var(--pad-ink, #1e1e2e); font-size: 16px; }\r\n    .ph-launch img { width: 72px; height: 72px; }\r\n    /* Pad : le logo bleu de l'ancien CarrePAD sur une tuile claire — le vert de l'icône est celui du bouton ACCUEIL, les deux se confondaient. La Tab garde sa tuile rouge. Le logo ne fait que 128 px : à 64 px CSS il tombe pile sur les pixels d'un écran de densité 2 (A920Pro), net ; plus grand, il serait agrandi et flou. */\r\n    .ph:not(.ph-tab) .ph-pos { background: var(--pad-paper-2, #f2f2f4); color: var(--pad-ink, #1e1e2e); }\r\n    .ph:not(.ph-tab) .ph-pos img { width: 84px; height: 84px; margin-bottom: 10px; }\r\n    .ph:not(.ph-tab) .ph-pos small { opacity: .6; }\r\n    /* Les icônes de l'en-tête réagissent comme la tuile ACCÉDER (D8) : surbrillance d'Android à chaque appui, et rétrécissement. */\r\n    .ph-pos:active, .ph-launch:active, .ph-ico:active { transform: scale(.96); }\r\n    .ph-pos:disabled, .ph-launch:disabled { opacity: .35; }\r\n    .ph-pos:disabled:active, .ph-launch:disabled:active { transform: none; }\r\n    .ph-off { flex: 0 0 auto; margin: 0 16px 8px; padding: 12px; border-radius: var(--pad-radius, 12px); background: var(--pad-tint-danger, #fdecea); color: var(--pad-on-danger, #b42318); text-align: center; }\r\n    .ph-off b { display: block; margin-bottom: 8px; font-size: 17px; }\r\n    .ph-off button { min-height: 44px; margin: 0 4px; padding: 0 18px; border: 0; border-radius: var(--pad-radius, 12px); background: #b42318; color: #ffffff; font: inherit; font-weight: 700; }\r\n    .ph-off button + button { background: var(--pad-paper, #ffffff); color: var(--pad-on-danger, #b42318); box-shadow: inset 0 0 0 1px #b42318; }\r\n    .ph-foot { padding: 0 0 4px; text-align: center; font-size: 10px; color: #8e8e93; }\r\n    .ph-scrim { position: fixed; top: 0; right: 0; bottom: 0; left: 0; z-index: 800; background: rgba(0,0,0,.4); }\r\n    .ph-sheet { position: absolute; top: 68px; right: 8px; min-width: 240px; padding: 8px; border-radius: 12px; background: var(--pad-paper, #fff); }\r\n    .ph-sheet button { display: block; width: 100%; padding: 14px; border: 0; background: transparent; font-size: 16px; text-align: left; }\r\n    .ph-check { display: flex; align-items: center; padding: 14px; font-size: 16px; }\r\n    .ph-check input { width: 20px; height: 20px; margin: 0 12px 0 0; }\r\n    .ph-init { position: fixed; top: 0; right: 0; bottom: 0; left: 0; z-index: 900; background: var(--pad-paper, #fff); }\r\n    /* Tab : fond.png à 50 % sur blanc, tuile CAISSE bleue, pastille de mise à jour. */\r\n    .ph-tab { background: linear-gradient(rgba(255,255,255,.5), rgba(255,255,255,.5)), url(img/fond.png) center / 100% 100%; }\r\n    .ph-tab .ph-pos { background: #d32f2f; }\r\n    .ph-auto { padding-bottom: 4px; text-align: center; }\r\n    .ph-update { position: fixed; right: 16px; bottom: 16px; z-index: 700; display: flex; align-items: center; padding: 10px 14px; border: 0; border-radius: 24px; background: #f59e0b; color: #fff; font-size: 13px; font-weight: bold; }\r\n    .ph-update svg { width: 20px; height: 20px; margin-right: 8px; fill: #fff; }\r\n    @media (min-width: 600px) { .ph-tab .ph-launch img { width: 80px; height: 80px; } }\r\n    /* Borne : la grille de MainView.xaml (20 / 100 / * / 160 / Auto) sur fond blanc. */\r\n    .pk { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--pad-paper, #fff); color: var(--pad-ink, #1e1e2e); padding: env(safe-area-inset-top) env(safe-area-inset-right) env(safe-area-inset-bottom) env(safe-area-inset-left); }\r\n    .pk-logo { flex: 0 1 auto; min-height: 0; max-width: min(600px, calc(100% - 20px)); max-height: 600px; margin: auto; object-fit: contain; }\r\n    .pk-tiles { display: flex; justify-content: center; height: 160px; }\r\n    .pk-tile { display: flex; flex-direction: column; align-items: center; justify-content: center; width: 140px; height: 140px; margin: 10px; border: 0; border-radius: 10px; background: transparent; color: var(--pad-ink, #1e1e2e); font-size: 18px; }\r\n    .pk-tile img { width: 100px; height: 100px; margin-bottom: 4px; }\r\n    .pk-tile:active { transform: scale(.96); opacity: .6; }\r\n    .pk .ph-auto { display: block; }\r\n    /* État de la licence (borne) : petite pastille sous « Local / En ligne » de la carte établissement. */\r\n    .pk-lic { padding: .15em .7em; border-radius: 2em; font-size: max(11px, 1.2vmin); font-weight: 600; }\r\n    .pk-lic::before { content: \"\"; display: inline-block; width: .5em; height: .5em; margin-right: .45em; border-radius: 50%; background: currentColor; }\r\n    .pk-lic-active { background: var(--pad-tint-success, #e8f5e9); color: var(--pad-on-success, #2e7d32); }\r\n    .pk-lic-inactive { background: var(--pad-tint-danger, #fdecea); color: var(--pad-on-danger, #c62828); }\r\n    .pk-lic-unknown { background: var(--pad-paper-2, #f2f2f4); color: #8e8e93; }\r\n    /* Les marges auto du logo se partagent la place libre : logo centré entre la carte et les tuiles, tuiles et pied de page calés en bas. */\r\n    @media (max-width: 599px) { .pk-tile img { width: 80px; height: 80px; } }\r\n</style>";

        /// <summary>
        /// Order matters here: the main layout comes first, then the overlays in rising stacking
        /// order, and the stylesheet last.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder b)
        {
            if (IsKiosk) KioskHome(b);
            else PadHomeView(b);

            // The update badge appears only on the Tab home, and only while the view model flags a
            // pending update.
            if (AppHost.IsTabHome && Vm.IsUpdateBadgeVisible)
            {
                b.OpenElement(0, "button"); b.AddAttribute(0, "class", "ph-update"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.UpdateBadgeTappedCommand.Execute(null)));
                b.AddMarkupContent(0, "<svg viewBox=\"0 0 24 24\"><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zM5 18v2h14v-2H5z\"></path></svg>\r\n        Mise à jour v");
                b.AddContent(0, Vm.PendingUpdateVersion);
                b.AddMarkupContent(0, " détectée\r\n    ");
                b.CloseElement();
            }
            if (Vm.PowerMenuVisible)
            {
                // Tapping the scrim runs the toggle command, so a tap outside the sheet closes the
                // menu.
                b.OpenElement(0, "div"); b.AddAttribute(0, "class", "ph-scrim"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.TogglePowerMenuCommand.Execute(null)));
                // Stops click propagation, so taps inside the sheet, its buttons included, do not
                // also reach the scrim and close the menu.
                b.OpenElement(0, "div"); b.AddAttribute(0, "class", "ph-sheet"); b.AddEventStopPropagationAttribute(0, "onclick", true);
                // Restart is offered everywhere except on a Tab home where the view model says
                // restart is unsupported.
                if (!AppHost.IsTabHome || Vm.IsRestartAppSupported)
                {
                    b.OpenElement(0, "button"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.PowerRestartAppCommand.Execute(null)));
                    b.AddMarkupContent(0, "Redémarrer l'application");
                    b.CloseElement();
                }
                b.OpenElement(0, "button"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.PowerCloseAppCommand.Execute(null)));
                b.AddContent(0, "Quitter l'application");
                b.CloseElement();
                // The what's-new entry exists only in kiosk mode, where the KioskWhatsNew overlay
                // below displays it.
                if (IsKiosk)
                {
                    b.OpenElement(0, "button"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.ShowKioskWhatsNewCommand.Execute(null)));
                    b.AddMarkupContent(0, "Nouveautés de la V2");
                    b.CloseElement();
                }
                // The autostart checkbox appears only on the Tab home outside kiosk mode. Each
                // change runs the toggle command rather than writing the box's value back, so the
                // box follows AutostartEnabled on the next render.
                if (AppHost.IsTabHome && !IsKiosk && Vm.IsAutoStartMenuVisible)
                {
                    b.OpenElement(0, "label"); b.AddAttribute(0, "class", "ph-check");
                    // Blazor drops a boolean attribute whose value is false, so checked is present
                    // only while autostart is enabled.
                    b.OpenElement(0, "input"); b.AddAttribute(0, "type", "checkbox"); b.AddAttribute(0, "checked", Vm.AutostartEnabled);
                    b.AddAttribute(0, "onchange", EventCallback.Factory.Create(this, () => Vm.ToggleAutostartCommand.Execute(null)));
                    b.CloseElement();
                    b.AddMarkupContent(0, "\r\n                    Démarrage automatique\r\n                ");
                    b.CloseElement();
                }
                b.CloseElement();
                b.CloseElement();
            }
            // Closing goes through the command. Dispose also clears this flag, so the panel does
            // not reappear on the next home screen.
            if (Vm.KioskWhatsNewVisible)
            {
                b.OpenComponent<KioskWhatsNew>(0);
                b.AddComponentParameter(0, "OnClose", EventCallback.Factory.Create(this, () => Vm.CloseKioskWhatsNewCommand.Execute(null)));
                b.CloseComponent();
            }
            // The init overlay takes precedence: while initializing, the startup-blocking overlay
            // is not drawn even if that flag is also set.
            if (Vm.IsInitializing)
            {
                b.AddMarkupContent(0, "<div class=\"ph-init\"><div class=\"p-boot\"><div class=\"p-boot-ring\"></div></div></div>");
            }
            else if (Vm.IsStartupBlocking)
            {
                b.OpenComponent<PadBusy>(0);
                b.AddComponentParameter(0, "Message", Vm.StartupBlockingMessage);
                b.CloseComponent();
            }
            // The stylesheet is rendered last on every pass, whichever layout and overlays came
            // before it.
            b.AddMarkupContent(0, Styles);
        }

        /// <summary>
        /// Shared by both layouts. The title is a fixed name on the Tab home outside kiosk mode,
        /// and the view model's app name everywhere else.
        /// </summary>
        private RenderFragment Header => b =>
        {
            b.OpenElement(0, "header"); b.AddAttribute(0, "class", "ph-bar");
            b.OpenElement(0, "b"); b.AddAttribute(0, "class", "ph-title"); b.AddContent(0, AppHost.IsTabHome && !IsKiosk ? "CarreTAB" : Vm.AppName); b.CloseElement();
            b.AddMarkupContent(0, "\r\n    ");
            // Runs the same refresh command as the banner's retry button.
            b.OpenElement(0, "button"); b.AddAttribute(0, "class", "ph-ico"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.RefreshCommand.Execute(null))); b.AddAttribute(0, "aria-label", "Actualiser");
            b.AddMarkupContent(0, "<svg viewBox=\"0 0 24 24\"><path d=\"M17.65 6.35A7.96 7.96 0 0 0 12 4a8 8 0 1 0 7.73 10h-2.08A6 6 0 1 1 12 6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"></path></svg>");
            b.CloseElement();
            b.AddMarkupContent(0, "\r\n    ");
            b.OpenElement(0, "button"); b.AddAttribute(0, "class", "ph-ico"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.GotoDeviceInfoCommand.Execute(null))); b.AddAttribute(0, "aria-label", "Fiche technique");
            b.AddMarkupContent(0, "<svg viewBox=\"0 0 24 24\"><path d=\"M11 17h2v-6h-2v6zm1-15a10 10 0 1 0 0 20 10 10 0 0 0 0-20zm0 18a8 8 0 1 1 0-16 8 8 0 0 1 0 16zM11 9h2V7h-2v2z\"></path></svg>");
            b.CloseElement();
            b.AddMarkupContent(0, "\r\n    ");
            b.OpenElement(0, "button"); b.AddAttribute(0, "class", "ph-ico"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.TogglePowerMenuCommand.Execute(null))); b.AddAttribute(0, "aria-label", "Alimentation");
            b.AddMarkupContent(0, "<svg viewBox=\"0 0 24 24\"><path d=\"M13 3h-2v10h2V3zm4.83 2.17-1.42 1.42A6.92 6.92 0 0 1 19 12a7 7 0 1 1-11.42-5.42L6.17 5.17A8.93 8.93 0 0 0 3 12a9 9 0 0 0 18 0c0-2.74-1.23-5.18-3.17-6.83z\"></path></svg>");
            b.CloseElement();
            b.CloseElement();
        };

        /// <summary>
        /// Establishment card shared by both layouts. It shows the store name, date, machine,
        /// connection mode with its live status, address line and licence chip.
        /// </summary>
        private RenderFragment Card => b =>
        {
            b.OpenElement(0, "section"); b.AddAttribute(0, "class", "ph-card");
            b.AddMarkupContent(0, "<small class=\"ph-dim\">ÉTABLISSEMENT</small>\r\n    ");
            b.OpenElement(0, "b"); b.AddAttribute(0, "class", "ph-store"); b.AddContent(0, Vm.BusinessDisplayName); b.CloseElement();
            b.AddMarkupContent(0, "\r\n    ");
            b.OpenElement(0, "span"); b.AddAttribute(0, "class", "ph-dim"); b.AddContent(0, Vm.DisplayDate); b.CloseElement();
            b.AddMarkupContent(0, "\r\n    <hr>\r\n    ");
            b.OpenElement(0, "div"); b.AddAttribute(0, "class", "ph-row");
            b.OpenElement(0, "b"); b.AddContent(0, Vm.MachineName); b.CloseElement();
            b.AddMarkupContent(0, "\r\n        ");
            b.OpenElement(0, "span"); b.AddContent(0, Vm.ApiConnectionMode.GetDisplayName());
            // Status precedence: a pending connection shows the connecting text first, then
            // offline, else online. IsOffline is itself false while a connection is pending, so
            // the first two never compete.
            if (Vm.IsConnectionPending) { b.AddMarkupContent(0, "<span class=\"ph-dim\"> Connexion…</span>"); }
            else if (IsOffline) { b.AddMarkupContent(0, "<span class=\"ph-ko\"> Hors ligne</span>"); }
            else { b.AddMarkupContent(0, "<span class=\"ph-ok\"> En ligne</span>"); }
            b.CloseElement();
            b.CloseElement();
            b.AddMarkupContent(0, "            \r\n    ");
            b.OpenElement(0, "small"); b.AddAttribute(0, "class", "ph-dim ph-ip"); b.AddContent(0, Vm.RenriLiaIp); b.CloseElement();
            b.AddMarkupContent(0, "\r\n\r\n    ");
            // Builds pk-lic-active, pk-lic-inactive or pk-lic-unknown from LicenceState, matching
            // the chip colours in Styles.
            b.OpenElement(0, "small"); b.AddAttribute(0, "class", "pk-lic pk-lic-" + LicenceState); b.AddAttribute(0, "role", "status"); b.AddContent(0, LicenceText); b.CloseElement();
            b.CloseElement();
        };

        /// <summary>
        /// Kiosque borne : la grille de MainView.xaml (20 / 100 / * / 160 / Auto) sur fond blanc.
        /// </summary>
        private RenderFragment KioskHome => b =>
        {
            // Unlike the pad view, the kiosk tiles are never disabled and no offline banner is
            // shown. The auto-start line appears whenever the view model asks for it, not only on
            // the Tab home.
            b.OpenElement(0, "div"); b.AddAttribute(0, "class", "pk");
            b.AddContent(0, Header);
            b.AddMarkupContent(0, "\r\n        ");
            b.AddContent(0, Card);
            b.AddMarkupContent(0, "\r\n\r\n        <img class=\"pk-logo\" src=\"img/kiosk/logo_borne.png\" alt=\"CarréPOS\">\r\n\r\n        ");
            b.OpenElement(0, "main"); b.AddAttribute(0, "class", "pk-tiles");
            b.OpenElement(0, "button"); b.AddAttribute(0, "class", "pk-tile"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.GotoPosPageCommand.Execute(null)));
            // Same tile image rule as the pad view, through PosTileImage.
            b.OpenElement(0, "img"); b.AddAttribute(0, "src", PosTileImage); b.AddAttribute(0, "alt"); b.CloseElement();
            b.AddMarkupContent(0, "\r\n                ");
            b.OpenElement(0, "span"); b.AddContent(0, Vm.PosAppName); b.CloseElement();
            b.CloseElement();
            b.AddMarkupContent(0, "\r\n            ");
            b.OpenElement(0, "button"); b.AddAttribute(0, "class", "pk-tile"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.GotoLaunchPageCommand.Execute(null)));
            b.AddMarkupContent(0, "<img src=\"img/apps/homeapp.png\" alt>\r\n                <span>ACCUEIL</span>");
            b.CloseElement();
            b.CloseElement();
            b.AddMarkupContent(0, "\r\n\r\n        ");
            b.OpenElement(0, "footer"); b.AddAttribute(0, "class", "ph-foot");
            b.AddMarkupContent(0, "<b>BRIMERA SYSTEM</b>");
            b.AddContent(0, " · v" + Vm.AppVersion);
            // In dev mode, adds the build line when the build info is known, and otherwise the
            // build configuration name. Outside dev mode the null content renders nothing.
            b.AddContent(0, Vm.IsDevMode ? " · " + (Build.IsKnown ? Build.Line("modifié") : Vm.BuildConfiguration) : null);
            b.CloseElement();
            if (Vm.IsAutoStartVisible) { b.OpenElement(0, "b"); b.AddAttribute(0, "class", "ph-auto"); b.AddContent(0, Vm.AutoStartText); b.CloseElement(); }
            b.CloseElement();
        };

        /// <summary>Pad et Tab : tuile caisse, tuile accueil et bandeau d'alerte quand la caisse ne répond pas.</summary>
        private RenderFragment PadHomeView => b =>
        {
            // On the Tab home the root gets ph-tab, which Styles uses for the background and the
            // red tile. On other devices the :not(.ph-tab) rules apply.
            b.OpenElement(0, "div"); b.AddAttribute(0, "class", "ph " + (AppHost.IsTabHome ? "ph-tab" : null));
            b.AddContent(0, Header);
            b.AddMarkupContent(0, "\r\n\r\n    ");
            b.AddContent(0, Card);
            b.AddMarkupContent(0, "\r\n\r\n    ");
            b.OpenElement(0, "main"); b.AddAttribute(0, "class", "ph-tiles");
            // IsBlocked disables both tiles. Blazor writes the disabled attribute only when the
            // value is true.
            b.OpenElement(0, "button"); b.AddAttribute(0, "class", "ph-pos"); b.AddAttribute(0, "disabled", IsBlocked); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.GotoPosPageCommand.Execute(null)));
            b.OpenElement(0, "img"); b.AddAttribute(0, "src", PosTileImage); b.AddAttribute(0, "alt"); b.CloseElement();
            b.AddMarkupContent(0, "\r\n            ");
            b.OpenElement(0, "b"); b.AddContent(0, Vm.PosAppName); b.CloseElement();
            b.AddMarkupContent(0, "\r\n            ");
            b.AddMarkupContent(0, "<small>&gt;  ACCÉDER</small>");
            b.CloseElement();
            b.AddMarkupContent(0, "\r\n        ");
            b.OpenElement(0, "button"); b.AddAttribute(0, "class", "ph-launch"); b.AddAttribute(0, "disabled", IsBlocked); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.GotoLaunchPageCommand.Execute(null)));
            b.AddMarkupContent(0, "<img src=\"img/apps/homeapp.png\" alt>\r\n            <span>ACCUEIL</span>");
            b.CloseElement();
            b.CloseElement();
            // The health line is shown only on the Tab home.
            if (AppHost.IsTabHome) { b.OpenComponent<PadHealthLine>(0); b.CloseComponent(); }
            // The banner keys on IsOffline, not IsBlocked, so a pending connection disables the
            // tiles without showing the banner.
            if (IsGuarded && IsOffline)
            {
                b.OpenElement(0, "div"); b.AddAttribute(0, "class", "ph-off"); b.AddAttribute(0, "role", "alert");
                b.AddMarkupContent(0, "<b>La caisse ne répond pas</b>\r\n            ");
                b.OpenElement(0, "div");
                b.OpenElement(0, "button"); b.AddAttribute(0, "type", "button"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, () => Vm.RefreshCommand.Execute(null)));
                b.AddMarkupContent(0, "Réessayer");
                b.CloseElement();
                b.AddMarkupContent(0, "\r\n                ");
                // Diagnostic opens straight through the session, not through a view-model command.
                b.OpenElement(0, "button"); b.AddAttribute(0, "type", "button"); b.AddAttribute(0, "onclick", EventCallback.Factory.Create(this, Session.ShowNetworkDiagnostic));
                b.AddContent(0, "Diagnostic");
                b.CloseElement();
                b.CloseElement();
                b.CloseElement();
            }
            b.OpenElement(0, "footer"); b.AddAttribute(0, "class", "ph-foot");
            b.AddMarkupContent(0, "<b>BRIMERA SYSTEM</b>");
            b.AddContent(0, " · v" + Vm.AppVersion);
            b.AddContent(0, Vm.IsDevMode ? " · " + (Build.IsKnown ? Build.Line("modifié") : Vm.BuildConfiguration) : null);
            b.CloseElement();
            // In the pad view the auto-start line is limited to the Tab home.
            if (AppHost.IsTabHome && Vm.IsAutoStartVisible) { b.OpenElement(0, "b"); b.AddAttribute(0, "class", "ph-auto"); b.AddContent(0, Vm.AutoStartText); b.CloseElement(); }
            b.CloseElement();
        };

        /// <summary>
        /// Subscribes before starting the watcher so that every view-model change from then on
        /// re-renders. The watcher task is discarded, and only Dispose stops it, through the token.
        /// </summary>
        protected override void OnInitialized()
        {
            StartupTrace.Mark("Accueil Blazor : OnInitialized");
            Vm.PropertyChanged += OnChanged;
            _ = WatchServerAsync();
            // Dispose sets this back to false.
            Vm.IsHomeShown = true;
        }

        /// <summary>
        /// False when no server contact has ever been recorded. Example: with contact 12 s ago,
        /// HasContactWithin(10) is false and HasContactWithin(30) is true.
        /// </summary>
        private bool HasContactWithin(int seconds) =>
            NetworkInfo.LastServerContactUtc is DateTime p && DateTime.UtcNow - p < TimeSpan.FromSeconds(seconds);

        /// <summary>
        /// The server counts as down only in RenriLia mode, after at least two checked failures in a
        /// row and with no server contact in the last 10 seconds. One failed probe, or a reply seen
        /// 9 seconds ago, keeps the card "En ligne".
        /// </summary>
        private bool IsProbeDown => Vm.ApiConnectionMode == EApiConnectionMode.Local && _Failures >= 2 && !HasContactWithin(10);

        /// <summary>
        /// Never offline while a connection is pending. Otherwise the card is offline by the probe
        /// rule, or when the view model reports offline with no contact in 30 s. Example: the view
        /// model is offline and the last reply came 20 s ago, so the card stays online; at 31 s it
        /// turns offline.
        /// </summary>
        private bool IsOffline => !Vm.IsConnectionPending && (IsProbeDown || Vm.IsOffline && !HasContactWithin(30));

        private static bool IsKiosk => SystemConfig.IsCarreKiosk;

        /// <summary>État de la licence affiché sur la carte établissement.</summary>
        private string LicenceState
        {
            get
            {
                // The state is unknown while connecting, or when no licence text is available.
                if (Vm.IsConnectionPending || string.IsNullOrWhiteSpace(Vm.LicenceInfo)) return "unknown";
                // Text naming an absent licence overrides every other check. It is matched
                // case-insensitively against the trimmed resource string.
                if (Vm.LicenceInfo.Contains(AppRes.LicenceAbsent.Trim(), StringComparison.OrdinalIgnoreCase)) return "inactive";
                var m = Vm.CurrentPosMachine;
                // Only an active machine whose service the current licence does not cover yields
                // inactive. No current machine, or an inactive one, counts as active. Example: an
                // active machine whose ServiceId fails IsValid gives "inactive".
                return m == null || !m.IsActive || Vm.CurrentLicence.IsValid(m.ServiceId) ? "active" : "inactive";
            }
        }

        /// <summary>
        /// Any state other than active or inactive falls to the unknown text.
        /// </summary>
        private string LicenceText => LicenceState switch
        {
            "active" => "Licence active",
            "inactive" => "Licence inactive",
            _ => "Licence inconnue"
        };

        /// <summary>
        /// Picks the tile image: one for kiosk mode, one for the Tab home, one for every other pad.
        /// </summary>
        private static string PosTileImage => IsKiosk ? "img/launcher/kiosknativeapp.png" : (AppHost.IsTabHome ? "img/apps/caisseapp.png" : "img/apps/carrepad.png");

        /// <summary>
        /// Only the pad outside Peltarix is guarded: the Tab home and Peltarix never get disabled tiles or
        /// the "La caisse ne répond pas" banner.
        /// </summary>
        private static bool IsGuarded => !AppHost.IsTabHome && !SystemConfig.IsPeltarix;

        /// <summary>
        /// A pending connection alone blocks guarded pads, so their tiles stay disabled until the
        /// first connection settles.
        /// </summary>
        private bool IsBlocked => IsGuarded && (Vm.IsConnectionPending || IsOffline);

        /// <summary>
        /// Loops until _WatchCts is cancelled: probe, update the failure count and reachability,
        /// re-render if needed, then wait 4 or 8 s.
        /// </summary>
        private async Task WatchServerAsync()
        {
            var token = _WatchCts.Token;
            try
            {
                for (; ; )
                {
                    var probe = await Diagnostic.ProbeServerAsync(token, false);
                    if (probe.WasChecked)
                    {
                        // Recovery step: the first reachable checked probe after failures runs a
                        // refresh, on a guarded pad the view model still reports offline and that
                        // is not busy. This test reads _Failures before the next line resets it;
                        // swapping the two lines would stop the refresh.
                        if (probe.IsReachable && _Failures > 0 && IsGuarded && Vm.IsOffline && !Vm.IsBusy)
                            Vm.RefreshCommand.Execute(null);
                        // Example: fail, fail, succeed gives counts of 1, 2, 0.
                        _Failures = probe.IsReachable ? 0 : _Failures + 1;
                    }
                    // Reachability is compared on every probe, checked or not.
                    var changed = _IsServerReachable != probe.IsReachable;
                    _IsServerReachable = probe.IsReachable;
                    // Re-renders only when reachability changes or the derived offline state
                    // flips. InvokeAsync is used because, after the awaits, the loop may run
                    // outside the renderer's context.
                    if (changed || IsOffline != _WasOffline) { _WasOffline = IsOffline; await InvokeAsync(StateHasChanged); }
                    // Polls every 4 s while offline or after any failure, and every 8 s otherwise.
                    // Cancellation from Dispose surfaces here as an OperationCanceledException
                    // caught below.
                    await Task.Delay(TimeSpan.FromSeconds(IsOffline || _Failures > 0 ? 4 : 8), token);
                }
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Every view-model property change re-renders. InvokeAsync moves the call onto the
        /// renderer's context, whatever thread raised the event.
        /// </summary>
        private void OnChanged(object? sender, PropertyChangedEventArgs e) => _ = InvokeAsync(StateHasChanged);

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Gated by the static flag rather than firstRender, so trace logging runs once per
            // process. While startup is blocking it is put off, and a later render after the block
            // clears does it.
            if (S_IsInteractive || Vm.IsStartupBlocking) return;
            S_IsInteractive = true;
            StartupTrace.Mark("Accueil interactif");
            UiThreadProbe.Stop();
            // Awaited before logging, so the page's marks are part of the lines written below.
            await ReadPageMarksAsync();
            foreach (var ligne in StartupTrace.Lines()) Logger.LogInformation("[accueil] {Jalon}", ligne);
        }

        /// <summary>Ajoute à la trace de démarrage les jalons posés par la page (padBootMarks).</summary>
        private async Task ReadPageMarksAsync()
        {
            try
            {
                // Expects the JS function padBootMarks to return names mapped to Unix-epoch
                // milliseconds. Each entry becomes a trace mark prefixed "Page : ".
                foreach (var (nom, ms) in await JS.InvokeAsync<Dictionary<string, double>>("padBootMarks"))
                    StartupTrace.MarkAtUnixMs("Page : " + nom, ms);
            }
            catch (Exception ex) { Logger.LogWarning(ex, "[accueil] jalons de la page illisibles"); }
        }

        public void Dispose()
        {
            // Unhooks first, so view-model changes no longer queue re-renders for this disposed
            // component.
            Vm.PropertyChanged -= OnChanged;
            Vm.IsHomeShown = false;
            // Clears the what's-new flag so the panel is closed when another home screen is
            // created.
            Vm.KioskWhatsNewVisible = false;
            // Cancel comes before Dispose: cancelling ends the polling loop through its token, and
            // disposing first would make Cancel throw.
            _WatchCts.Cancel();
            _WatchCts.Dispose();
        }
    }
}
