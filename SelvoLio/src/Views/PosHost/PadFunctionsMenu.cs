/*
 * Builds the point-of-sale FUNCTIONS sheet by hand through a render tree. It also builds an
 * Options panel that opens over the sheet. Each function band gets its visibility, colour, height
 * and order from the Pad appearance configuration that OnInitializedAsync loads, through StyleOf
 * and BandStyle; the band is still rendered, and only hidden with display:none. Every band and
 * every option action first invokes OnClose through Run, then performs its action. Battery events
 * and a five-second PeriodicTimer refresh the battery and data-usage fields and request a
 * re-render through InvokeAsync; Dispose must unhook the event and stop the timer.
 */
using Brimera.Objects.Pad;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using SelvoLio.Services;
using Brimera.ApplicationObjects;
using Brimera.Objects.Licences;
using System.Globalization;
using System.Linq;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Le menu FONCTIONS du poste de vente : une feuille de bandes (ventes en attente, ventes closes, encaissement, note, types de vente,
/// niveau suivant, BackOffice, commandes des terminaux externes), chacune dans la couleur et l'ordre réglés dans la configuration du Pad,
/// et un panneau Options (informations du poste et actions).
/// </summary>
public class PadFunctionsMenu : ComponentBase, IDisposable
{
    /// <summary>Les fonctions réglées dans la configuration du Pad. <c>null</c> sans configuration : l'ordre et les couleurs par défaut
    /// s'appliquent (<see cref="PadFunctionDefaults"/>).</summary>
    private List<PadFunctionConfig>? _Functions;

    /// <summary>Le niveau de charge du terminal et son état, pour la ligne « Batterie » des Options. <see cref="Battery.BatteryInfoChanged"/> en maintient la valeur à jour.</summary>
    private (double Level, BatteryState State) _Battery;

    /// <summary>Les octets envoyés et reçus, relus toutes les 5 secondes.</summary>
    private DataUsage? _DataToday;

    /// <summary>
    /// Flipped by the options button in the title bar. It is cleared by every Options action, by
    /// CloseOptions and by TryCloseOptions, and BuildRenderTree reads it to decide whether the
    /// Options panel is rendered at all.
    /// </summary>
    private bool _OptionsOpen;

    /// <summary>La hauteur des bandes réglée dans la configuration du Pad, bornée entre 40 et 96 px.</summary>
    private double? _ActionHeight;

    /// <summary>
    /// TickAsync and Dispose share this timer. Disposing it makes the pending WaitForNextTickAsync
    /// return false, which is the only way the refresh loop ends.
    /// </summary>
    private readonly PeriodicTimer _Ticks = new(TimeSpan.FromSeconds(5));

    /// <summary>
    /// Each icon string is injected verbatim with AddMarkupContent. The lmn-icon class is what the
    /// tablet rules in MenuStyles resize to 32 px.
    /// </summary>
    private const string ClosedSalesIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M3 12a9 9 0 1 0 2.6-6.3L3 8\"></path> <path d=\"M3 3v5h5\"></path> <path d=\"M12 7v5l3.5 2\"></path></svg>";
    private const string CashInIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M17.5 6.5A7 7 0 1 0 17.5 17.5\"></path> <path d=\"M4 10h9M4 14h9\"></path></svg>";
    private const string PrintNoteIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M7 9V3h10v6\"></path> <path d=\"M7 18H5a2 2 0 0 1-2-2v-4a2 2 0 0 1 2-2h14a2 2 0 0 1 2 2v4a2 2 0 0 1-2 2h-2\"></path> <path d=\"M7 15h10v6H7z\"></path></svg>";
    private const string LimitIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M6 5h12l-1.4 14.2a2 2 0 0 1-2 1.8H9.4a2 2 0 0 1-2-1.8z\"></path> <path d=\"M8.4 10h7.2\"></path> <path d=\"M15 5l2.5-3\"></path></svg>";
    private const string CashierIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M12 5v14M5 12h14\"></path></svg>";
    private const string PendingSalesIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><circle cx=\"4.5\" cy=\"6\" r=\"1.5\" fill=\"currentColor\" stroke=\"none\"></circle> <circle cx=\"4.5\" cy=\"12\" r=\"1.5\" fill=\"currentColor\" stroke=\"none\"></circle> <circle cx=\"4.5\" cy=\"18\" r=\"1.5\" fill=\"currentColor\" stroke=\"none\"></circle> <path d=\"M9 6h11M9 12h11M9 18h11\"></path></svg>";
    private const string ClaimNextLevelIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M6 16V11a6 6 0 0 1 12 0v5l2 2H4z\"></path> <path d=\"M10 21h4\"></path></svg>";
    private const string BackOfficeIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><circle cx=\"12\" cy=\"12\" r=\"9\"></circle> <path d=\"M3 12h18M12 3a14 14 0 0 1 0 18M12 3a14 14 0 0 0 0 18\"></path></svg>";
    private const string ExternalTerminalsIcon = "<svg class=\"lmn-icon\" viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M4 5h16v11H8l-4 4z\"></path> <path d=\"M8 9h8M8 12h5\"></path></svg>";
    /// <summary>
    /// Unlike the band icons, this one has no lmn-icon class. It is sized by the .fo-act svg rule,
    /// because it only appears in an Options action row.
    /// </summary>
    private const string HomeIcon = "<svg viewBox=\"0 0 24 24\" aria-hidden=\"true\"><path d=\"M10 20v-6h4v6h5v-8h3L12 3 2 12h3v8z\"></path></svg>";

    /// <summary>
    /// Emitted as raw markup at the end of every render. The .lmn-tab rules only take effect when
    /// BuildRenderTree passes the lmn-tab class on tablets; the fo- rules target the Options panel
    /// wrapper, and fnc-low marks values that call for attention.
    /// </summary>
    private const string MenuStyles = @"<style>
/*  Sortie à gauche, options à droite, de part et d'autre du titre. Les deux boutons d'en-tête sont
    dans le flux de la ligne, pas posés en absolu : leur zone de toucher de 52 px reste entière,
    sans décalage négatif ni recouvrement par l'horloge ou le libellé. Le libellé reste centré
    parce que les deux boutons ont la même largeur. Plein écran n'a que ce menu : la règle ne
    touche aucune autre feuille.  */
.lmn-full .lmn-title {
    display: flex;
    align-items: center;
    justify-content: space-between;
    padding: 0 0 6px;
}

.lmn-full .fnc-quit.phb {
    order: -1;
}

/*  Le déroulant est ancré sous le ⋮ : le conteneur est le repère, le voile transparent attrape l'appui
    dehors. Les deux passent devant la grille des bandes, dans le contexte du voile de la feuille.  */
.lmn-full .fnc-opt {
    order: 1;
    position: relative;
}

/*  Tablette (lmn-tab) : la fenêtre FONCTIONS de CarréPOS, centrée, 600 px au plus, de la hauteur de son contenu : RETOUR, le titre, OPTIONS, puis les touches en cinq colonnes,
    l'icône au-dessus du libellé. Les touches sont celles de la feuille plein écran, dans le même ordre, avec les mêmes couleurs réglées ; rien n'est ajouté. Le Pad garde sa feuille.  */
.lmn-tab.lmn-full {
    top: 50%;
    right: auto;
    bottom: auto;
    left: 50%;
    width: min(600px, calc(100% - 16px));
    max-height: calc(100% - 16px);
    padding: 0 6px 6px;
    border-radius: 12px;
    overflow: hidden;
    transform: translate(-50%, -50%);
}

.lmn-tab.lmn-full .lmn-title {
    text-transform: uppercase;
}

.lmn-tab.lmn-full .lmn-grid {
    display: grid;
    grid-template-columns: repeat(5, 1fr);
    grid-auto-rows: 88px;
    grid-gap: 4px;
    padding: 4px 0;
    overflow-y: auto;
    background: none;
}

.lmn-tab.lmn-full .lmn-grid::before,
.lmn-tab.lmn-full .lmn-grid::after {
    display: none;
}

.lmn-tab.lmn-full .lmn-band {
    flex-direction: column;
    min-height: 0;
    max-height: none;
    margin: 0;
    padding: 6px 4px;
    font-size: 11px;
    text-align: center;
}

.lmn-tab.lmn-full .lmn-band .lmn-icon {
    position: static;
    width: 32px;
    height: 32px;
    margin: 0 0 6px;
}





/*  De la lecture pure, pas un bouton : ni carte ni fond, le libellé gris à gauche, la valeur en gras à droite, un filet fin entre les lignes
    (les bandes d'action restent les seuls aplats de l'écran). Une grille plutôt que des lignes, pour que les valeurs s'alignent sans qu'une
    largeur soit écrite nulle part.  */
/*  Identité du poste sur UNE ligne (établissement · machine · utilisateur), pour garder la hauteur aux bandes ; le pied de la liste porte la licence.  */
.fnc-line {
    margin: 0 0 6px;
    overflow: hidden;
    color: var(--p-muted, #808080);
    font-size: 13px;
    text-align: center;
    text-overflow: ellipsis;
    white-space: nowrap;
}

.fnc-line b { color: var(--p-on-surface, #1e1e2e); }

.fnc-foot {
    margin: 0;
    padding: 4px 0 2px;
    color: var(--p-muted, #808080);
    font-size: 12px;
    text-align: center;
}

.fnc-id {
    display: grid;
    grid-template-columns: auto 1fr;
    grid-gap: 0 10px;
    margin: 0 0 10px;
    font-size: 13px;
}

.fnc-id dt, .fnc-id dd {
    padding: 6px 0;
    border-bottom: 1px solid var(--p-line, #dcdcdf);
}

.fnc-id dt {
    color: var(--p-muted, #808080);
}

.fnc-id dd {
    margin: 0;
    overflow: hidden;
    color: var(--p-on-surface, #1e1e2e);
    font-weight: 700;
    text-align: right;
    text-overflow: ellipsis;
    white-space: nowrap;
}

/*  Sous 15 % et débranché : la seule valeur de ce bloc qui appelle un geste. Sélecteur à deux
    classes pour passer devant `.fnc-id dd` sans !important.  */
.fnc-id .fnc-low {
    color: var(--p-danger, #c62828);
}

/*  Tablette : la carte Établissement / Machine / Utilisateur prend la largeur de son texte (au lieu de la largeur de l'écran)
    et un corps de 15 px lisible à bout de bras.  */
@media (min-width: 900px) {
    .fnc-id {
        box-sizing: border-box;
        width: fit-content;
        min-width: 360px;
        max-width: 100%;
        margin-right: auto;
        margin-left: auto;
        font-size: 15px;
    }
}

/*  Panneau Options : toute la hauteur, de bord à bord. Les informations se lisent (carte grise, pas de flèche), les actions se touchent
    (rangées à fond et flèche).  */
.fo-wrap .lmn-page { bottom: 0; max-height: none; padding: 0 0 12px; border-radius: 0; }
.fo-close { position: absolute; top: 0; right: 0; width: 44px; height: 44px; border: 0; border-radius: 22px; background: transparent; color: inherit; font-size: 18px; font-weight: 700; cursor: pointer; touch-action: manipulation; }
.fo-h { margin: 14px 16px 6px; color: var(--p-muted, #808080); font-size: 12px; font-weight: 700; letter-spacing: .06em; text-transform: uppercase; }
.fo-info + .fo-h { margin-top: 24px; }
/*  Informations : de la lecture pure — ni carte ni fond, libellé gris à gauche, valeur à droite, un filet fin entre les lignes. La valeur passe à la
    ligne plutôt que de se tronquer (l'abonnement : niveau, jours restants, échéance).  */
.fo-wrap .fo-info { width: auto; min-width: 0; max-width: none; margin: 0 16px; padding: 0; border-radius: 0; background: none; font-size: 14px; grid-gap: 0; }
.fo-info dt, .fo-info dd { padding: 9px 0; border-bottom: 1px solid var(--p-line, #dcdcdf); }
.fo-info dt { padding-right: 12px; }
.fo-info dd { overflow: visible; text-align: right; text-overflow: clip; white-space: normal; }
/*  Actions : de vrais boutons, pleine largeur, tous identiques — la couleur d'accent du Pad (comme « Valider » des réglages), libellé à gauche.  */
.fo-wrap .fo-act { box-sizing: border-box; width: calc(100% - 32px); margin: 0 16px 8px; padding: 0 18px; border-radius: 8px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); }
.fo-act svg { width: 22px; height: 22px; margin-right: 12px; vertical-align: middle; fill: currentColor; }
</style>";

    /// <summary>
    /// Supplies almost everything the menu shows or runs: licences, user, machine, commands, the
    /// sales-type service and the navigation service.
    /// </summary>
    [Parameter, EditorRequired]
    public PosOrderViewModel Vm { get; set; } = null!;

    /// <summary>
    /// Like the other required callbacks, it is invoked only through Run, so OnClose always
    /// completes before the parent reacts.
    /// </summary>
    [Parameter, EditorRequired]
    public EventCallback OnShowPending { get; set; }

    [Parameter, EditorRequired]
    public EventCallback OnShowClosed { get; set; }

    [Parameter, EditorRequired]
    public EventCallback OnCashIn { get; set; }

    [Parameter, EditorRequired]
    public EventCallback OnPrintNote { get; set; }

    [Parameter, EditorRequired]
    public EventCallback OnClaimNextLevel { get; set; }

    /// <summary>
    /// Optional: when the parent leaves it unset, invoking the default EventCallback does nothing,
    /// so the band only closes the menu.
    /// </summary>
    [Parameter]
    public EventCallback OnShowCartRequests { get; set; }

    /// <summary>
    /// Invoked before every band or option action. Dismiss invokes it only when a sale is in
    /// progress.
    /// </summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Used to show the launcher over the sale and to open the network diagnostic.
    /// </summary>
    [Inject]
    private BlazorHostSession Session { get; set; } = null!;

    /// <summary>
    /// Provides the current Wi-Fi name, the last Wi-Fi where the server answered, and the time of
    /// the last server contact.
    /// </summary>
    [Inject]
    private INetworkInfoService NetworkInfo { get; set; } = null!;

    [Inject]
    private PadConfigBlobService PadConfig { get; set; } = null!;

    /// <summary>
    /// Formats both counters with the localised byte, kilo and mega units, then places them in the
    /// localised sent/received sentence.
    /// </summary>
    private static string DataTodayText(DataUsage usage)
        => string.Format(PadRes.DataSentReceived,
            DataUsage.Format(usage.Sent, PadRes.UnitByte, PadRes.UnitKilo, PadRes.UnitMega, null),
            DataUsage.Format(usage.Received, PadRes.UnitByte, PadRes.UnitKilo, PadRes.UnitMega, null));

    protected override void OnInitialized()
    {
        // The event handler only copies the new values. Dispose removes it again, because the
        // battery object outlives this component and would otherwise keep calling into it.
        Battery.Default.BatteryInfoChanged += OnBatteryInfoChanged;
        // Reads the current values once, so the Battery row is filled before any change event
        // fires.
        _Battery = (Battery.Default.ChargeLevel, Battery.Default.State);
        // Takes an immediate sample, so the data row does not stay empty for the first five
        // seconds.
        _DataToday = DataUsageCounter.Sample();
        // Started without being awaited: the loop runs for the component's lifetime and stops when
        // Dispose disposes the timer.
        _ = TickAsync();
    }

    public void Dispose()
    {
        Battery.Default.BatteryInfoChanged -= OnBatteryInfoChanged;
        _Ticks.Dispose();
    }

    /// <summary>
    /// Every five seconds it resamples the data counters and asks for a re-render. The Options rows
    /// that depend on elapsed time, such as the server silence, are recomputed on those same
    /// renders.
    /// </summary>
    private async Task TickAsync()
    {
        while (await _Ticks.WaitForNextTickAsync())
        {
            _DataToday = DataUsageCounter.Sample();
            // The timer continuation may resume outside the renderer's context, so StateHasChanged
            // has to be marshalled through InvokeAsync.
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// May be raised from a platform thread, hence the marshalled re-render. The call is not
    /// awaited, so the event source is not blocked.
    /// </summary>
    private void OnBatteryInfoChanged(object? sender, BatteryInfoChangedEventArgs e)
    {
        _Battery = (e.ChargeLevel, e.State);
        _ = InvokeAsync(StateHasChanged);
    }

    /// <summary>Lit la configuration du Pad : les fonctions réglées et la hauteur des bandes.</summary>
    protected override async Task OnInitializedAsync()
    {
        // Blazor renders once while this call is pending. Until it completes, _Functions is null
        // and the bands use the default visibility, colour and order.
        PadAppearanceConfig appearance = await PadConfig.GetCurrentPadAppearanceConfigAsync(false);

        List<PadFunctionConfig>? functions = appearance.Functions;
        // An empty list counts the same as no configuration, so an empty setting never hides every
        // band.
        _Functions = functions is { Count: > 0 } ? functions : null;
        // Clamps the configured row height. For example, 120 becomes 96 and 30 becomes 40; with no
        // height set, bands keep their stylesheet size.
        _ActionHeight = appearance.ActionRowHeight is { } height ? Math.Clamp(height, 40d, 96d) : null;
    }

    /// <summary>
    /// Returns the inline style of one band, and hidden bands get display:none. Data-saver mode is
    /// checked first and overrides the configuration entirely. After that, the rules are: missing
    /// sales types, a locked BackOffice and absent cart requests always hide their band; with no
    /// configuration the defaults decide; otherwise a function hides unless it appears in the
    /// configured list.
    /// </summary>
    private string StyleOf(EPadFunction function)
    {
        if (DataSaver.IsEnabled)
        {
            // With the data saver on, only the direct-sale band can show, and only when that sales
            // type exists. It uses its default colour and no configured order.
            if (function != EPadFunction.NewDirectSalesOrder || IsSalesTypeAbsent(function))
                return "display:none";
            return BandStyle(PadFunctionDefaults.Color(function));
        }

        // These conditions hide a band whatever the configuration says. A configured band still
        // hides when its prerequisite is missing.
        if (IsSalesTypeAbsent(function)
            || (function == EPadFunction.BackOffice && BackOfficeUrl == null)
            || (function == EPadFunction.CartRequests && !AppHost.HasCartRequests))
            return "display:none";

        string color = PadFunctionDefaults.Color(function);

        if (_Functions == null)
        {
            // Without configuration there is no position, so the bands keep the order in which
            // RenderBands emits them.
            return PadFunctionDefaults.IsShownByDefault(function) ? BandStyle(color) : "display:none";
        }

        PadFunctionConfig? setting = _Functions.FirstOrDefault(item => item.Function == function);
        if (setting == null)
        {
            // Once a configuration exists, it acts as an allow-list: any function missing from it
            // is hidden.
            return "display:none";
        }

        // The configured colour wins when the theme can resolve it. Otherwise the default colour
        // applies, and the configured position becomes the flex order.
        return BandStyle(Theming.PadStyle.Color(setting.Color) ?? color, setting.Position);
    }

    /// <summary>Style d'une bande : la couleur de la case, la hauteur réglée et le rang (flex order).</summary>
    private string BandStyle(string color, int? position = null)
    {
        // Example: for #ffffff with height 56 and position 3, the result is
        // background:#ffffff;color:#1e1e2e;flex:0 0 56px;min-height:56px;max-height:56px;order:3.
        string style = $"background:{color}";
        // Light backgrounds get a dark text colour; otherwise the text keeps the colour inherited
        // from the stylesheet.
        if (IsLight(color))
        {
            style += ";color:#1e1e2e";
        }

        if (_ActionHeight is { } height)
        {
            // Uses the invariant culture so that a height like 56.5 prints as 56.5. Under a French
            // culture it would print as 56,5, which CSS would not accept.
            string px = height.ToString(CultureInfo.InvariantCulture);
            // Setting the flex basis, the minimum and the maximum to the same value pins the band
            // to exactly that height inside its flex container.
            style += $";flex:0 0 {px}px;min-height:{px}px;max-height:{px}px";
        }

        if (position is { } index)
        {
            style += $";order:{index}";
        }

        return style;
    }

    /// <summary>Vrai quand une couleur #rrggbb ou #aarrggbb est assez claire pour appeler un texte foncé.</summary>
    private static bool IsLight(string color)
    {
        // Any other form, such as a named colour, a short #rgb or a var() reference, is treated as
        // dark. For #aarrggbb, the last six digits skip the alpha.
        if (color.Length is not (7 or 9) || color[0] != '#'
            || !int.TryParse(color[^6..], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
        {
            return false;
        }

        // Splits the 24-bit value into its channels. For example, 0x80C0FF gives r=128, g=192 and
        // b=255.
        int r = (rgb >> 16) & 0xFF, g = (rgb >> 8) & 0xFF, b = rgb & 0xFF;
        // Weighted luminance above 0.7 counts as light. For #80C0FF: 38.272 + 112.704 + 29.07 =
        // 180.046, and 180.046 / 255 ≈ 0.706, so the text turns dark; #1a1a2e gives about 0.11 and
        // stays light-on-dark.
        return (0.299 * r + 0.587 * g + 0.114 * b) / 255 > 0.7;
    }

    /// <summary>Vrai quand la fonction ouvre un type de vente (LIM ou DIR) que le point de vente ne définit pas.
    /// En cas d'erreur de lecture, la case reste affichée.</summary>
    private bool IsSalesTypeAbsent(EPadFunction function)
    {
        // Only the two sales-order functions map to a sales type code; every other function is
        // never considered absent.
        string? code = function switch
        {
            EPadFunction.NewLimonadeSalesOrder => "LIM",
            EPadFunction.NewDirectSalesOrder => "DIR",
            _ => null,
        };

        if (code == null)
        {
            return false;
        }
        try
        {
            List<SalesType> types = Vm.ViewModelService.SalesTypeService.GetSalesTypes();
            // An empty list of sales types does not hide the band. The band is hidden only when
            // types are known and none of them carries the code.
            return types.Count > 0 && types.All(salesType => salesType.Code != code);
        }
        catch (Exception)
        {
            // A failed lookup keeps the band visible instead of hiding it.
            return false;
        }
    }

    /// <summary>Lien du BackOffice quand la licence du serveur ou du poste le débloque, null sinon (la case est alors masquée).</summary>
    private string? BackOfficeUrl => Vm.ServerLicence.IsBackOfficeDeblocked || Vm.CurrentLicence.IsBackOfficeDeblocked
        ? PosSaleSettings.BackOfficeUrl()
        : null;

    /// <summary>
    /// Fired without being awaited from the BackOffice band after the menu has closed. It re-reads
    /// the link, so a licence that changed in the meantime simply stops the navigation.
    /// </summary>
    private async Task OpenBackOffice()
    {
        string? url = BackOfficeUrl;
        if (url == null)
        {
            return;
        }

        // The page title reuses the band's configured label, so the web view is named like the
        // band that opened it.
        await Vm.ViewModelService.GotoAsync("WebViewView", new Dictionary<string, object>
        {
            { "WebViewUrl", new WebViewUrl { Url = url, Title = LabelOf(EPadFunction.BackOffice) } },
        }, true);
    }

    /// <summary>Le libellé réglé pour la fonction, ou le libellé par défaut quand il est vide.</summary>
    private string LabelOf(EPadFunction function)
    {
        // A configured label that is blank or whitespace falls back to the default label, the same
        // as an unconfigured function.
        string? label = _Functions?.FirstOrDefault(setting => setting.Function == function)?.Label;
        return !string.IsNullOrWhiteSpace(label) ? label : PadFunctionDefaults.Label(function);
    }

    private string UserName
    {
        get
        {
            // Shows the user's description when present; otherwise it shows the login.
            User user = Vm.CurrentUserLogin;
            return !string.IsNullOrWhiteSpace(user.Description) ? user.Description : user.Login;
        }
    }

    /// <summary>
    /// Text of the Subscription row: level, remaining days and end date. Without an encrypted
    /// licence, it shows the no-licence text.
    /// </summary>
    private string Licence
    {
        get
        {
            LicenceReader licence = Vm.CurrentLicence;
            if (string.IsNullOrEmpty(licence.EncrytedLicence))
            {
                return PadRes.NoLicence;
            }
            // Joins the three licence values with middle dots. The end date is preceded by a
            // literal French "au" that is not localised.
            return $"{licence.LicenceLevel} · {licence.RemainingDaysAsString} · au {licence.EndDateAsString}";
        }
    }

    /// <summary>
    /// Footer of the main sheet. It is only shown when a licence is present, and then only with its
    /// remaining days.
    /// </summary>
    private string? LicenceFooter => !string.IsNullOrEmpty(Vm.CurrentLicence.EncrytedLicence)
        ? string.Format(PadRes.LicenceLine, Vm.CurrentLicence.RemainingDaysAsString)
        : null;

    /// <summary>
    /// Checks the connection in a fixed order: no access first, then Wi-Fi, wired and mobile. If
    /// several profiles are active at once, Wi-Fi wins.
    /// </summary>
    private string NetworkText
    {
        get
        {
            NetworkAccess access = Connectivity.Current.NetworkAccess;
            if (access is NetworkAccess.Unknown or NetworkAccess.None)
            {
                return PadRes.None;
            }

            IEnumerable<ConnectionProfile> profiles = Connectivity.Current.ConnectionProfiles;
            if (profiles.Contains(ConnectionProfile.WiFi))
            {
                // Falls back to the generic Wi-Fi label when the network name cannot be read.
                return NetworkInfo.ReadCurrentSsid() ?? "Wi-Fi";
            }
            if (profiles.Contains(ConnectionProfile.Ethernet))
            {
                return PadRes.Wired;
            }
            if (profiles.Contains(ConnectionProfile.Cellular))
            {
                return PadRes.MobileNetwork;
            }
            // Reached when there is access but no recognised profile. It shows the same text as no
            // access, so the row is flagged low.
            return PadRes.None;
        }
    }

    /// <summary>Le dernier Wi-Fi où le serveur répondait, quand le poste est maintenant sur un autre.</summary>
    private string? StrayedSsid
    {
        get
        {
            string? lastWorking = NetworkInfo.LastWorkingWifiSsid;
            // If the current Wi-Fi name cannot be read, any recorded last Wi-Fi counts as
            // different and is shown.
            return lastWorking != null && lastWorking != NetworkInfo.ReadCurrentSsid() ? lastWorking : null;
        }
    }

    /// <summary>
    /// Server row text, graded by the time since the last contact: under 15 seconds it shows
    /// reachable, under a minute it shows seconds of silence, beyond that minutes. With no contact
    /// at all, it shows that the server does not reply.
    /// </summary>
    private string ServerText
    {
        get
        {
            // A blank server address shows as a dash rather than an empty slot in the sentence.
            string address = Or(Vm.ViewModelService.SettingsService.RenriLiaIp);
            if (NetworkInfo.LastServerContactUtc is not { } lastContact)
            {
                return string.Format(PadRes.ServerNoReply, address);
            }

            // Uses UTC on both sides, matching the UTC contact time, so a time-zone change does
            // not skew the gap.
            TimeSpan silence = DateTime.UtcNow - lastContact;
            if (silence < TimeSpan.FromSeconds(15))
            {
                return string.Format(PadRes.ServerReachable, address);
            }
            if (silence < TimeSpan.FromMinutes(1))
            {
                // For example, 40 seconds of silence prints as 40 seconds.
                return string.Format(PadRes.ServerSilentSeconds, address, $"{silence.TotalSeconds:F0}");
            }
            // For example, 200 seconds is 3.33 minutes, which prints as 3.
            return string.Format(PadRes.ServerSilentMinutes, address, $"{silence.TotalMinutes:F0}");
        }
    }

    /// <summary>
    /// Keeps the same 15-second threshold as ServerText, so the row turns red exactly when its text
    /// stops saying reachable.
    /// </summary>
    private bool IsServerSilent => NetworkInfo.LastServerContactUtc is not { } lastContact
        || DateTime.UtcNow - lastContact >= TimeSpan.FromSeconds(15);

    /// <summary>
    /// The level is a fraction from 0 to 1 that P0 turns into a whole percentage; for example, 0.42
    /// gives 42 percent in the current culture's format. Full and NotCharging both count as running
    /// on mains.
    /// </summary>
    private string BatteryText => _Battery.State switch
    {
        BatteryState.NotPresent => PadRes.NoBattery,
        BatteryState.Unknown => "—",
        BatteryState.Charging => string.Format(PadRes.BatteryCharging, $"{_Battery.Level:P0}"),
        BatteryState.Full or BatteryState.NotCharging => string.Format(PadRes.BatteryOnMains, $"{_Battery.Level:P0}"),
        _ => string.Format(PadRes.BatteryOnBattery, $"{_Battery.Level:P0}"),
    };

    /// <summary>
    /// Flags the row only when the battery is both at or below 15% and discharging. A low battery
    /// on charge is not flagged.
    /// </summary>
    private bool IsBatteryLow => _Battery.Level <= 0.15 && _Battery.State == BatteryState.Discharging;

    /// <summary>
    /// Replaces null, empty or whitespace with a dash, so the header and information rows never
    /// show an empty value.
    /// </summary>
    private static string Or(string? value) => !string.IsNullOrWhiteSpace(value) ? value : "—";

    /// <summary>
    /// Closing the sheet itself only closes the menu when a sale order is in progress. Without one,
    /// the close request is ignored and the menu stays up.
    /// </summary>
    private async Task Dismiss()
    {
        if (Vm.PosContext?.OpSalesOrder == null)
        {
            return;
        }

        await OnClose.InvokeAsync();
    }

    private void CloseOptions()
    {
        _OptionsOpen = false;
    }

    /// <summary>Bascule l'économie de données : l'activer arrête la relève des messages ; la désactiver la relance
    /// et resynchronise les images en arrière-plan.</summary>
    private void ToggleDataSaver()
    {
        DataSaver.IsEnabled = !DataSaver.IsEnabled;
        // The polling service is optional here; if it is not registered, only the flag and the
        // image sync react.
        IMessagePollingService? polling = Vm.ViewModelService.ServiceProvider.GetService<IMessagePollingService>();
        if (DataSaver.IsEnabled)
        {
            polling?.Stop();
            return;
        }

        polling?.Start();
        BlobDataService blobs = Vm.ViewModelService.BlobDataService;
        // The image sync runs off the UI thread and is not awaited. The blob service is captured
        // before the task starts, and any failure is only logged as a warning.
        _ = Task.Run(async () =>
        {
            try
            {
                await blobs.SyncAll(false);
            }
            catch (Exception ex)
            {
                Vm.ViewModelService.Logger.LogWarning(ex, "[Économie de données] synchronisation des images à la désactivation");
            }
        });
    }

    /// <summary>
    /// Tries to show the launcher over the current sale. If the session refuses, the menu closes
    /// and the backward navigation command runs instead.
    /// </summary>
    private void GoHome()
    {
        _OptionsOpen = false;
        if (!Session.TryShowLauncherOverSale(() => Vm.ViewModelService.ServiceProvider.GetRequiredService<LaunchViewModel>()))
        {
            _ = Run(() => Vm.GoBackwardCommand.Execute(null));
        }
    }

    /// <summary>
    /// Closes the Options panel only when it is open, and returns whether there was one to close.
    /// The re-render is marshalled because the call may come from outside the renderer.
    /// </summary>
    public bool TryCloseOptions()
    {
        if (!_OptionsOpen)
        {
            return false;
        }

        _OptionsOpen = false;
        _ = InvokeAsync(StateHasChanged);
        return true;
    }

    private void ReprintTicket()
    {
        _OptionsOpen = false;
        _ = Run(() => Vm.ReprintTicketCommand.Execute(null));
    }

    private void DailyClosure()
    {
        _OptionsOpen = false;
        _ = Run(() => Vm.DailyClosureCommand.Execute(null));
    }

    /// <summary>
    /// Unlike the other actions, this one does not go through Run: the diagnostic opens through the
    /// session while the FUNCTIONS sheet stays open.
    /// </summary>
    private void OpenDiagnostic()
    {
        _OptionsOpen = false;
        Session.ShowNetworkDiagnostic();
    }

    /// <summary>Ferme le menu, puis lance l'action.</summary>
    private async Task Run(Action action)
    {
        // The menu closes first; then the action runs synchronously, so a command that navigates
        // no longer finds the sheet on top.
        await OnClose.InvokeAsync();
        action();
    }

    /// <summary>
    /// Same order for parent callbacks: both calls are awaited, so the parent's close handling
    /// finishes before the requested view opens.
    /// </summary>
    private async Task Run(EventCallback callback)
    {
        await OnClose.InvokeAsync();
        await callback.InvokeAsync();
    }

    /// <summary>
    /// Renders the FUNCTIONS sheet. When the Options panel is open, it renders that panel after the
    /// sheet, followed by the style block. Sequence numbers are constant literals, so Blazor can
    /// match elements across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PadMenuSheet>(0);
        // Tablets title the sheet Functions; other devices title it Actions.
        builder.AddComponentParameter(1, "Title", PadLayout.IsTablet ? PadRes.Functions : PadRes.Actions);
        builder.AddComponentParameter(2, "Form", PadMenuSheet.EForm.Full);
        // On tablets, lmn-tab switches on the centred, five-column layout in MenuStyles. A null
        // value leaves the class parameter unset.
        builder.AddComponentParameter(3, "Class", PadLayout.IsTablet ? "lmn-tab" : null);
        // The sheet's own close goes through Dismiss, not straight to OnClose, so the no-sale rule
        // applies.
        builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, Dismiss));
        builder.AddAttribute(5, "TitleAction", (RenderFragment)RenderTitleActions);
        builder.AddAttribute(6, "Header", (RenderFragment)RenderHeader);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderBands);
        builder.AddAttribute(8, "Footer", (RenderFragment)RenderFooter);
        builder.CloseComponent();

        // The panel is a second sheet in page form, with its own close handler. Closing it only
        // clears the flag and leaves the FUNCTIONS sheet open.
        if (_OptionsOpen)
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "fo-wrap");
            // Sets the custom property to zero inside the wrapper, so every rule of the panel that
            // reads it sees no bar height.
            builder.AddAttribute(11, "style", "--p-bar-height: 0px");
            builder.OpenComponent<PadMenuSheet>(12);
            builder.AddComponentParameter(13, "Form", PadMenuSheet.EForm.Page);
            builder.AddComponentParameter(14, "Title", PadRes.Options);
            builder.AddComponentParameter(15, "OnClose", EventCallback.Factory.Create(this, CloseOptions));
            builder.AddAttribute(16, "TitleAction", (RenderFragment)RenderOptionsClose);
            builder.AddAttribute(17, "Header", (RenderFragment)RenderOptionsInformation);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)RenderOptionsActions);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.AddMarkupContent(19, MenuStyles);
    }

    /// <summary>Quitter à gauche du titre, Options à droite.</summary>
    private void RenderTitleActions(RenderTreeBuilder builder)
    {
        // The Quit button runs backward navigation after closing the menu. Its fnc-quit class
        // moves it before the title through the order rule.
        builder.OpenComponent<PadHeaderButton>(0);
        builder.AddComponentParameter(1, "Class", "phb fnc-quit");
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create(this, () => Run(() => Vm.GoBackwardCommand.Execute(null))));
        builder.AddComponentParameter(3, "AriaLabel", PadRes.Quit);
        builder.AddComponentParameter(4, "Label", PadHeaderButton.BackLabel);
        builder.CloseComponent();

        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", "fnc-opt");
        builder.OpenComponent<PadHeaderButton>(7);
        // The options button only toggles the flag. The re-render that follows the event shows or
        // removes the Options panel.
        builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, () => { _OptionsOpen = !_OptionsOpen; }));
        builder.AddComponentParameter(9, "Path", PadHeaderButton.OptionsPath);
        builder.AddComponentParameter(10, "AriaLabel", PadRes.Options);
        builder.AddComponentParameter(11, "Label", PadHeaderButton.OptionsLabel);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>Horloge, identité du poste (établissement · machine · utilisateur), file d'attente et relance cuisine.</summary>
    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PadClock>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "p");
        builder.AddAttribute(2, "class", "fnc-line");
        // Each part of the identity line goes through Or, so a missing name shows as a dash and
        // the separators stay in place.
        builder.AddContent(3, Or(Vm.BusinessEntityName));
        builder.AddMarkupContent(4, " · ");
        builder.AddContent(5, Or(Vm.CurrentPosMachine?.Name));
        builder.AddMarkupContent(6, " · ");
        builder.OpenElement(7, "b");
        builder.AddContent(8, Or(UserName));
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<PadQueueBanner>(9);
        builder.CloseComponent();

        // The kitchen resend button appears only when preparation is enabled and reprints are
        // pending. It closes the menu before resending.
        if (AppHost.HasPreparation && Vm.HasPendingKitchenReprints)
        {
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "type", "button");
            builder.AddAttribute(12, "class", "lmn-action");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Run(() => Vm.ReprintPendingKitchenLineCommand.Execute(null))));
            builder.AddContent(14, PadRes.ResendKitchenLine);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Emits the bands in a fixed source order, which is the visual order when no configured
    /// position applies. Each band is given its own region number.
    /// </summary>
    private void RenderBands(RenderTreeBuilder builder)
    {
        // Region numbers stay fixed per function, so Blazor's diff keeps each band matched to the
        // same button across renders.
        RenderBand(builder, 0, EPadFunction.ClosedSalesOrders, () => Run(OnShowClosed), ClosedSalesIcon);
        RenderBand(builder, 1, EPadFunction.Pay, () => Run(OnCashIn), CashInIcon);
        RenderBand(builder, 2, EPadFunction.PrintNote, () => Run(OnPrintNote), PrintNoteIcon);
        RenderBand(builder, 3, EPadFunction.NewLimonadeSalesOrder, () => Run(() => Vm.NewSalesOrderOfTypeCommand.Execute("LIM")), LimitIcon);
        RenderBand(builder, 4, EPadFunction.NewDirectSalesOrder, () => Run(() => Vm.NewSalesOrderOfTypeCommand.Execute("DIR")), CashierIcon);
        RenderBand(builder, 5, EPadFunction.PendingSalesOrders, () => Run(OnShowPending), PendingSalesIcon);
        // Without preparation, the next-level band is not rendered at all; StyleOf never sees it.
        // Region 6 is then skipped, and the other bands keep their numbers.
        if (AppHost.HasPreparation)
        {
            RenderBand(builder, 6, EPadFunction.ClaimNextLevel, () => Run(OnClaimNextLevel), ClaimNextLevelIcon);
        }
        // The BackOffice navigation starts without being awaited once the menu has closed.
        RenderBand(builder, 7, EPadFunction.BackOffice, () => Run(() => { _ = OpenBackOffice(); }), BackOfficeIcon);
        RenderBand(builder, 8, EPadFunction.CartRequests, () => Run(OnShowCartRequests), ExternalTerminalsIcon);
    }

    /// <summary>
    /// Wraps one band in a region, so the inner sequence numbers 0 to 6 can repeat for every band.
    /// The style is recomputed on each render, so configuration or data-saver changes apply at the
    /// next render.
    /// </summary>
    private void RenderBand(RenderTreeBuilder builder, int sequence, EPadFunction function, Func<Task> onClick, string icon)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "lmn-band");
        builder.AddAttribute(3, "style", StyleOf(function));
        // Each band's click handler is built with this component as receiver, so Blazor re-renders
        // this menu after the handler completes.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddMarkupContent(5, icon);
        builder.AddContent(6, LabelOf(function));
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders nothing when there is no licence, leaving the sheet's footer empty.
    /// </summary>
    private void RenderFooter(RenderTreeBuilder builder)
    {
        string? footer = LicenceFooter;
        if (footer != null)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "fnc-foot");
            builder.AddContent(2, footer);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Closes only the Options panel and leaves the FUNCTIONS sheet underneath.
    /// </summary>
    private void RenderOptionsClose(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "fo-close");
        builder.AddAttribute(3, "aria-label", PadRes.Back);
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseOptions));
        builder.AddMarkupContent(5, "✕");
        builder.CloseElement();
    }

    /// <summary>Informations du poste : abonnement, réseau, données, serveur et batterie.</summary>
    private void RenderOptionsInformation(RenderTreeBuilder builder)
    {
        // The Information heading comes first, then the definition list. The Actions heading
        // closes this header fragment, and the action rows that follow in the panel's child
        // content appear under it.
        builder.OpenElement(0, "h3");
        builder.AddAttribute(1, "class", "fo-h");
        builder.AddContent(2, PadRes.Information);
        builder.CloseElement();

        builder.OpenElement(3, "dl");
        builder.AddAttribute(4, "class", "fnc-id fo-info");

        RenderInformationRow(builder, 5, PadRes.Subscription, Licence, null);
        // The network row turns red only when the text is the "none" text, which covers both no
        // access and an unrecognised profile.
        RenderInformationRow(builder, 6, PadRes.Network, NetworkText, NetworkText == PadRes.None ? "fnc-low" : null);

        // The data row appears only once a sample exists.
        if (_DataToday is { } usage)
        {
            RenderInformationRow(builder, 7, PadRes.DataToday, DataTodayText(usage), null);
        }

        // This row appears only when the last Wi-Fi where the server answered differs from the
        // current one. It is always flagged red.
        string? strayedSsid = StrayedSsid;
        if (strayedSsid != null)
        {
            RenderInformationRow(builder, 8, PadRes.ServerSeenOn, strayedSsid, "fnc-low");
        }

        RenderInformationRow(builder, 9, PadRes.Server, ServerText, IsServerSilent ? "fnc-low" : null);
        // The server and battery rows are coloured by the same rules that pick their texts.
        RenderInformationRow(builder, 10, PadRes.Battery, BatteryText, IsBatteryLow ? "fnc-low" : null);
        builder.CloseElement();

        builder.OpenElement(11, "h3");
        builder.AddAttribute(12, "class", "fo-h");
        builder.AddContent(13, PadRes.Actions);
        builder.CloseElement();
    }

    /// <summary>
    /// Emits one label/value pair of the definition list inside its own region. A null class leaves
    /// the attribute out of the rendered dd.
    /// </summary>
    private static void RenderInformationRow(RenderTreeBuilder builder, int sequence, string label, string value, string? valueClass)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "dt");
        builder.AddContent(1, label);
        builder.CloseElement();
        builder.OpenElement(2, "dd");
        builder.AddAttribute(3, "class", valueClass);
        builder.AddContent(4, value);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Home and diagnostic rows are always present. The data-saver row appears only off tablets,
    /// and the two extra rows appear only when the system configuration flag is set.
    /// </summary>
    private void RenderOptionsActions(RenderTreeBuilder builder)
    {
        RenderOptionRow(builder, 0, GoHome, PadRes.BackToHome, HomeIcon);
        RenderOptionRow(builder, 1, OpenDiagnostic, PadRes.ConnectionDiagnostic);

        if (!PadLayout.IsTablet)
        {
            // The label shows the current yes/no state, and aria-pressed carries the same value
            // for assistive tools.
            RenderOptionRow(builder, 2, ToggleDataSaver,
                string.Format(PadRes.DataSaverLine, DataSaver.IsEnabled ? PadRes.Yes : PadRes.No),
                pressed: DataSaver.IsEnabled);
        }

        if (SystemConfig.IsPeltarix)
        {
            // The two extra labels are chosen in code from the current application language:
            // French or English, with no other language handled.
            bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            RenderOptionRow(builder, 3, ReprintTicket, french ? "Réimprimer un ticket" : "Reprint a receipt");
            RenderOptionRow(builder, 4, DailyClosure, french ? "Clôture du jour (Z)" : "Daily closure (Z)");
        }
    }

    /// <summary>
    /// Emits one full-width action button inside its own region, so inner sequence numbers restart
    /// for each row. The icon and pressed state are optional.
    /// </summary>
    private void RenderOptionRow(RenderTreeBuilder builder, int sequence, Action onClick, string label, string? icon = null, bool? pressed = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "lmn-row fo-act");
        builder.AddAttribute(3, "role", "menuitem");
        // aria-pressed is added only for rows that pass a state. Other rows render without it, and
        // sequence 4 is simply absent for them.
        if (pressed is { } isPressed)
        {
            builder.AddAttribute(4, "aria-pressed", isPressed);
        }
        // The handler is a plain Action wrapped in an EventCallback owned by this component, so
        // closing the panel shows up in the re-render after the click.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        if (icon != null)
        {
            builder.AddMarkupContent(6, icon);
        }
        builder.AddContent(7, label);
        builder.CloseElement();
        builder.CloseRegion();
    }
}
