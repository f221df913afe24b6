using System.Globalization;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.ApiClient.AppProfiles;
using Brimera.Objects.ApiClient.Simulation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Tuiles de la page d'accueil : une par application back-office accessible, ou les réglages d'une rubrique,
/// suivies des liens fournis par l'application cliente (en queue de page).
/// Autorisation : <see cref="BackOfficeAppFilterResult"/> fourni par le filtre (<see cref="IBackOfficeAppFilter"/>) s'il est enregistré,
/// sinon d'après les applications du profil</summary>
[Authorize]
[Route("/section/{Section}")]
public class AppTiles : ComponentBase, IDisposable
{
    /// <summary>Section des tuiles : les réglages de cette section, et rien d'autre ; sinon l'accueil (les applications)</summary>
    [Parameter] public string? Section { get; set; }

    /// <summary>Liens fournis par l'application cliente, montrés en queue de la page d'accueil, derrière les tuiles du catalogue</summary>
    [Parameter] public IReadOnlyList<AppTileLink>? Extra { get; set; }

    /// <summary>Grille défilant dans la hauteur disponible</summary>
    [Parameter] public bool Scrollable { get; set; } = true;

    /// <summary>Classes de la grille : rubrique, défilement</summary>
    private string NavClass => (Section is not null ? "bo-tiles bo-tiles-section" : "bo-tiles") + (Scrollable ? " bo-tiles-scroll" : "");

    /// <summary>Codes masqués et autorisés ; les tuiles ne s'affichent qu'une fois l'autorisation connue</summary>
    private IReadOnlySet<string>? _Hidden;
    private IReadOnlySet<string>? _Allowed;
    private bool _Ready;

    private readonly CancellationTokenSource _Cancellation = new();

    [Inject] private BackOfficeProfileService Profiles { get; set; } = null!;
    [Inject] private BackOfficeAppCatalog Catalog { get; set; } = null!;
    [Inject] private IStringLocalizer<ShellText> L { get; set; } = null!;
    [Inject] private IServiceProvider Services { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Grille déjà autorisée : affichée d'office, à la place d'un appel à l'API</summary>
    [Parameter] public BackOfficeAppFilterResult? Result { get; set; }

    /// <summary>
    /// Overwrites both sets together, so a grid that arrives later replaces an earlier one whole;
    /// it does not change _Ready, so callers decide when the tiles may show.
    /// </summary>
    private void Apply(BackOfficeAppFilterResult result)
    {
        _Hidden = result.HiddenCodes;
        _Allowed = result.AllowedCodes;
    }

    /// <summary>
    /// A grid passed as a parameter wins over the filter, and the filter wins over the profile;
    /// only one of the three paths runs.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Grille passée par le paramètre : affichée sans le moindre appel
        if (Result is { } granted)
        {
            Apply(granted);
            _Ready = true;
            return;
        }

        // Filtre serveur présent : la dernière grille mémorisée pour ce poste s'affiche d'emblée,
        // puis la réponse du filtre la remplace et est mémorisée
        if (Services.GetService<IBackOfficeAppFilter>() is { } filter)
        {
            // The memory is optional: with none registered, Recall and Remember are skipped and
            // the page waits for the filter.
            var memory = Services.GetService<BackOfficeVerdictMemory>();
            // Without a POS context the empty code is used as the key, so every such station
            // shares one remembered grid.
            var posCode = Services.GetService<IPosContext>()?.PosId ?? string.Empty;
            // A remembered grid shows the tiles at once, before the filter answers; a null recall
            // leaves the page blank until then.
            var remembered = memory?.Recall(posCode);
            if (remembered is not null)
            {
                Apply(remembered);
                _Ready = true;
            }

            try
            {
                // The grid is remembered before it is applied, so the next visit opens on the most
                // recent answer.
                var result = await filter.GetAsync(_Cancellation.Token);
                memory?.Remember(posCode, result);
                Apply(result);
            }
            catch (OperationCanceledException) when (_Cancellation.IsCancellationRequested)
            {
                // Leaving here skips the final _Ready = true, which matters only because the
                // component is already disposed.
                return; // Page quittée en pleine requête : rien à publier sur une page disposée
            }
            catch (Exception)
            {
                // Filtre injoignable : la grille mémorisée, s'il y en a une, reste appliquée
            }
        }
        else
        {
            // Sans filtre : codes autorisés d'après les applications du profil
            _Allowed = AppProfileAccess.AllowedCodes(await Profiles.GetApplicationsAsync(_Cancellation.Token));
        }

        // Also reached when the filter fails with nothing remembered: _Hidden and _Allowed stay
        // null and the catalog receives nulls.
        _Ready = true;
    }

    /// <summary>
    /// Read again on every render, so machine settings tiles follow the host as it is when the grid
    /// is drawn.
    /// </summary>
    private bool IncludeMachine
        => Services.GetService<IMachineSettingsHost>() is { AllowsMachineSettings: true };

    /// <summary>Accueil (<c>null</c>) : tuiles triées par libellé ; section : les tuiles dans l'ordre du catalogue</summary>
    private IEnumerable<(BackOfficeApp App, string Label)> Tiles => Section is null
        ? Labelled.OrderBy(tile => tile.Label, StringComparer.Create(CultureInfo.CurrentUICulture, true))
        : Labelled;

    /// <summary>Tuiles du catalogue pour la section, avec leur libellé localisé</summary>
    private IEnumerable<(BackOfficeApp App, string Label)> Labelled
        => Catalog.Tiles(Section, _Hidden, _Allowed, IncludeMachine)
            .Select(app => (App: app, Label: L[app.LabelKey].Value));

    private const string Styles =
        "<style>\r\n" +
        "    .bo-sim { flex: 0 0 auto; padding: 2px 8px; text-align: center; font-size: 12px; font-weight: bold;\r\n" +
        "              background: var(--mud-palette-warning); color: var(--mud-palette-warning-text); }\r\n" +
        "    /* Grille alignée (choix de Lemaire) : colonnes de 168 px (tuile de 160 et ses marges), centrées en bloc ; une dernière rangée incomplète\r\n" +
        "       commence sous la première colonne au lieu de se centrer entre les colonnes du dessus. Grille sans gap : plancher Chromium 80. */\r\n" +
        "    .bo-tiles { display: grid; grid-template-columns: repeat(auto-fill, 168px); justify-content: center; align-content: start; padding: 30px 0 40px; }\r\n" +
        "    .bo-tile { width: 160px; height: 100px; margin: 4px 4px 14px; display: flex; flex-direction: column; align-items: center;\r\n" +
        "               color: var(--mud-palette-text-primary); text-decoration: none; user-select: none; -webkit-tap-highlight-color: transparent; }\r\n" +
        "    .bo-tile img { width: 64px; height: 64px; margin: 2px 0; }\r\n" +
        "    .bo-tile span { width: 100%; max-height: 2.4em; overflow: hidden; font-weight: bold; font-size: 13px; line-height: 1.2;\r\n" +
        "                    text-align: center; text-transform: uppercase; }\r\n" +
        "    .bo-tile:hover { opacity: .85; }\r\n" +
        "    .bo-tile:active { opacity: .7; }\r\n" +
        "    /* Les tuiles défilent dans la hauteur que l'en-tête leur laisse (AppContent est de hauteur fixe, overflow caché) :\r\n" +
        "       sans cela, une rubrique de plus de quatre rangées (Paramétrage caisse) perd ses dernières tuiles. */\r\n" +
        "    .bo-tiles-scroll, .bo-scroll { flex: 1 1 auto; min-height: 0; overflow-y: auto; -webkit-overflow-scrolling: touch; }\r\n" +
        "    /* Une rubrique a EXACTEMENT la grille et les tuiles de l'accueil (colonnes de 168 px centrées, tuile 160 x 100, icône 64) ; seule sa\r\n" +
        "       largeur est bornée à cinq colonnes (840 px), en marges intérieures et non en largeur max, pour que la barre de défilement reste au\r\n" +
        "       bord de la page. Sur un téléphone, la grille est donc centrée comme l'accueil, sans tiers vide à droite. */\r\n" +
        "    .bo-tiles-section { box-sizing: border-box; padding: 30px max(0px, calc(50% - 420px)) 40px; }\r\n" +
        "</style>";

    /// <summary>
    /// Sequence numbers are fixed per position and must stay stable, since Blazor diffs on them;
    /// the two loops use separate ranges (5 to 13 and 14 to 22).
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The simulation banner is drawn even while authorization is pending, so it is never
        // hidden behind the wait.
        if (Services.GetService<ISimulationNotice>() is { } notice)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "bo-sim");
            builder.AddContent(2, notice.Text);
            builder.CloseElement();
        }

        // No nav is emitted until access is known, so tiles are never shown and then taken away by
        // a late filter answer.
        if (_Ready)
        {
            builder.OpenElement(3, "nav");
            builder.AddAttribute(4, "class", NavClass);

            foreach (var (app, label) in Tiles)
            {
                builder.OpenElement(5, "a");
                builder.AddAttribute(6, "class", "bo-tile");
                // The leading slash is trimmed so the href resolves against the base URI rather
                // than the site root.
                builder.AddAttribute(7, "href", app.Route.TrimStart('/'));
                builder.OpenElement(8, "img");
                builder.AddAttribute(9, "src", app.IconUrl);
                builder.AddAttribute(10, "alt");
                builder.CloseElement();
                builder.AddMarkupContent(11, "\r\n                ");
                builder.OpenElement(12, "span");
                builder.AddContent(13, label);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Extra links follow the catalog tiles and are never sorted or filtered by the access
            // codes.
            foreach (var link in Extra ?? Array.Empty<AppTileLink>())
            {
                builder.OpenElement(14, "a");
                builder.AddAttribute(15, "class", "bo-tile");
                builder.AddAttribute(16, "href", link.Href);
                builder.OpenElement(17, "img");
                // Icon is a bare name: for example "stock" gives
                // _content/Brimera.CarreWebComponents/images/apps/stock.png.
                builder.AddAttribute(18, "src", "_content/Brimera.CarreWebComponents/images/apps/" + link.Icon + ".png");
                builder.AddAttribute(19, "alt");
                builder.CloseElement();
                builder.AddMarkupContent(20, "\r\n                ");
                builder.OpenElement(21, "span");
                builder.AddContent(22, link.Label);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // The styles are emitted on every render, after the grid, including before the grid is
        // ready.
        builder.AddMarkupContent(23, Styles);
    }

    /// <summary>
    /// Cancelling first ends a pending filter or profile call, which then takes the early return
    /// instead of publishing to a disposed page.
    /// </summary>
    public void Dispose()
    {
        _Cancellation.Cancel();
        _Cancellation.Dispose();
    }
}
