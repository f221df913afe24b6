using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Défauts des pages du back-office : mois choisi de la barre des mois au bleu de sélection de la caisse ;
/// en téléphone, le contenu défile dans la hauteur laissée par le clavier et chaque bloc garde au moins la hauteur de son contenu</summary>
[Authorize]
public class PageDefaults : ComponentBase
{
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// The month bar colours are set at :root, so they apply across the whole back office, not only
    /// under this component.
    /// </summary>
    private const string Styles =
        "<style>\r\n" +
        "    /* Le mois choisi de la barre des mois commune, du bleu de sélection de la caisse (SelectionBrush #0078D4), dans tout le back-office (décision de Lemaire du 15/11/2026) */\r\n" +
        "    :root { --month-bar-selected: #0078D4; --month-bar-selected-text: #FFFFFF; }\r\n" +
        "\r\n" +
        "    @media (max-width: 599px) {\r\n" +
        "        .app-content { height: var(--keyboard-viewport-height, 100vh) !important; max-height: var(--keyboard-viewport-height, 100vh) !important; overflow-y: auto !important; -webkit-overflow-scrolling: touch; }\r\n" +
        "        /* Chaque bloc prend au moins la hauteur de son contenu (base auto, jamais rétréci) et grandit encore pour remplir un écran court.\r\n" +
        "           Les blocs directs de la page, puis les zones en colonne imbriquées, que leur flex: 1 1 0 écraserait à zéro dans un parent devenu à sa taille. */\r\n" +
        "        .app-content > :not(.kb-layout):not(.la-table),\r\n" +
        "        .app-content .md-detail-body, .app-content .sr-content, .app-content .st-list, .app-content .mi-body,\r\n" +
        "        .app-content .cl-left, .app-content .cl-right, .app-content .ch-list, .app-content .ct-list, .app-content .cfp-list { flex-basis: auto !important; flex-shrink: 0 !important; min-height: auto; }\r\n" +
        "    }\r\n" +
        "</style>";

    /// <summary>
    /// Styles only; the phone rules apply to .app-content wherever this component is placed.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, Styles);
    }
}
