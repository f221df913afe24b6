/*
 * Builds a menu overlay by hand in BuildRenderTree: a fixed dark veil that calls OnClose when
 * tapped, holding one panel whose clicks stop there, so taps on entries never reach the veil. Form
 * chooses the panel class through PanelClass and how ChildContent is wrapped: a scrolling
 * lmn-scroll box for Sheet, a flex lmn-grid followed by Footer for Full, and no wrapper for Page,
 * where the panel itself scrolls. Banner, the optional title row and Header always come before the
 * entries. The style block is written after the veil on each render, and it also styles entry
 * classes such as lmn-action, lmn-row and lmn-band that callers put in their fragments.
 */
#nullable enable

using SelvoLio.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Déroulé du menu du pad (Menu ☰). Il est posé sur un voile, et un toucher sur ce voile le referme. Trois formes :
/// <list type="bullet">
/// <item>Sheet (défaut) : feuille au bas du pad, jamais plus haute que l'écran. Le titre et la croix
/// restent fixes, seules les entrées défilent.</item>
/// <item>Page : volet sous l'en-tête, haut de son seul contenu. Le voile commence sous la barre, dont le ☰
/// reste touchable.</item>
/// <item>Full : panneau qui couvre toute la page. Seule la grille d'entrées défile, et le pied reste
/// sous elle.</item>
/// </list>
/// </summary>
public class PadMenuSheet : ComponentBase
{
    /// <summary>Les trois formes de déroulé, décrites au commentaire de cette classe.</summary>
    public enum EForm { Sheet, Page, Full }

    /// <summary>Forme du déroulé : feuille au bas du pad, volet sous la barre, ou plein écran.</summary>
    [Parameter] public EForm Form { get; set; }

    /// <summary>Titre du déroulé, affiché en tête quand il n'est pas vide.</summary>
    [Parameter] public string Title { get; set; } = string.Empty;

    /// <summary>Classe ajoutée au panneau.</summary>
    [Parameter] public string? Class { get; set; }

    /// <summary>Bandeau posé en tête du panneau, avant le titre.</summary>
    [Parameter] public RenderFragment? Banner { get; set; }

    /// <summary>Bandeau posé en tête du panneau, sous le titre et avant les entrées.</summary>
    [Parameter] public RenderFragment? Header { get; set; }

    /// <summary>Contenu posé à droite du titre, avant la croix.</summary>
    [Parameter] public RenderFragment? TitleAction { get; set; }

    /// <summary>Entrées du déroulé.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Contenu posé au pied du panneau, sous les entrées, dans la forme Full seulement.</summary>
    [Parameter] public RenderFragment? Footer { get; set; }

    /// <summary>Fermeture demandée par un toucher sur le voile ou sur la croix.</summary>
    [Parameter] public EventCallback OnClose { get; set; }

    /// <summary>Classe de forme appliquée au panneau.</summary>
    private string PanelClass => Form switch
    {
        EForm.Page => "lmn-page",
        EForm.Full => "lmn-full",
        _ => "lmn-bottom"
    };

    /// <summary>
    /// Sequence numbers are fixed literals tied to each call site, so the diff can match frames
    /// across renders. Each Form branch below uses its own range (18–21, 22–24, 25), so switching
    /// Form gives new frames rather than reusing those of another layout.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // For forms other than Page, concatenating null leaves just "lmn-veil " with a trailing
        // space. Page adds lmn-veil-page, which moves the veil's top down to the bar height so the
        // header and its ☰ stay uncovered and tappable.
        builder.AddAttribute(1, "class", "lmn-veil " + (Form == EForm.Page ? "lmn-veil-page" : null));
        // Any tap that reaches the veil asks for closing. Taps inside the panel are stopped at the
        // panel, so only the dark area around it closes the menu.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));

        builder.OpenElement(3, "div");
        // A null Class only leaves a trailing space. For example, Form Full with Class "lmn-tab"
        // gives "lmn-sheet lmn-full lmn-tab", which the styles use to raise the band height cap to
        // 160px.
        builder.AddAttribute(4, "class", "lmn-sheet " + PanelClass + " " + Class);
        // Stops click bubbling at the panel. Without it, each tap on an entry would bubble to the
        // veil and close the menu, and a tap on the cross would call OnClose twice.
        builder.AddEventStopPropagationAttribute(5, "onclick", true);
        // Banner comes first, above the title, in every form. A null fragment adds nothing.
        builder.AddContent(6, Banner);

        // The whole title row, including TitleAction and the cross, exists only when Title is
        // non-empty. With an empty title, a Sheet has no cross and closes only through the veil.
        if (!string.IsNullOrEmpty(Title))
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "lmn-title");
            builder.AddContent(9, Title);
            builder.AddContent(10, TitleAction);
            // The cross is drawn only for Sheet. In Full, the panel spans the veil edge to edge
            // and leaves no dark area to tap, so closing there has to come from the supplied
            // content.
            if (Form == EForm.Sheet)
            {
                builder.OpenElement(11, "button");
                builder.AddAttribute(12, "type", "button");
                // lmn-close places a 44px square button in the top-right corner of the title row.
                // The 44px side padding of .lmn-bottom .lmn-title keeps the centred title text
                // clear of it.
                builder.AddAttribute(13, "class", "lmn-close");
                // The button shows only a glyph, so its accessible name comes from the PadRes.Back
                // resource.
                builder.AddAttribute(14, "aria-label", PadRes.Back);
                // Uses the same OnClose as the veil. The panel's stopPropagation keeps this click
                // from also reaching the veil, so one tap calls OnClose once.
                builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
                builder.AddMarkupContent(16, "✕");
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // Header follows the title row. It stays outside the scrolling box in Sheet and outside
        // the grid in Full, so it remains in place while the entries scroll.
        builder.AddContent(17, Header);

        // In Full, the entries go into lmn-grid, which takes the height left in the column panel
        // and scrolls by itself. Footer comes after the grid and outside its scroll area, so it
        // stays below the list. No other form renders Footer.
        if (Form == EForm.Full)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "lmn-grid");
            builder.AddContent(20, ChildContent);
            builder.CloseElement();
            builder.AddContent(21, Footer);
        }
        else if (Form == EForm.Sheet)
        {
            // In Sheet, lmn-scroll fills the space under the title (flex 1 1 auto, min-height 0).
            // The panel is capped at the screen height minus 16px, which leaves an 8px margin at
            // top and bottom, so a long list scrolls inside this box while the title and cross
            // stay put.
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "lmn-scroll");
            builder.AddContent(24, ChildContent);
            builder.CloseElement();
        }
        else
        {
            // In Page, the entries sit directly in the panel. The panel is as tall as its content
            // up to the veil's height (max-height 100%), then scrolls as a whole.
            builder.AddContent(25, ChildContent);
        }

        // Closes the panel first, then the veil. The style block below is a sibling of the veil,
        // not inside it.
        builder.CloseElement();
        builder.CloseElement();

        // Every instance writes the style element on every render. Its rules are global, so they
        // also reach the entry classes used in caller fragments.
        builder.AddMarkupContent(26, Styles);
    }

    /// <summary>
    /// Besides the veil and panel forms, these rules define the entry styles that callers use:
    /// lmn-action, lmn-row, lmn-info, lmn-band, lmn-icon and lmn-danger. A veil z-index of 9500
    /// stacks this menu above the payment choice drawn at 9000. In Full, the grid background pairs
    /// surface-coloured covers that scroll with the content (local) with fixed shadows (scroll), so
    /// a shadow shows at an edge only while more entries lie beyond it.
    /// </summary>
    private const string Styles = """
        <style>
        .lmn-veil {
            position: fixed;
            top: 0;
            right: 0;
            bottom: 0;
            left: 0;
            z-index: 9500;
            background: rgba(0, 0, 0, 0.45);
        }

        /*  Le voile commence sous l'en-tête : celui-ci reste net, et son ☰ reste touchable pour refermer
            d'où l'on a ouvert. La hauteur vient de pad.css, qui la donne aussi aux rangées de .pos.  */
        .lmn-veil-page {
            top: var(--p-bar-height, 52px);
        }

        .lmn-sheet {
            position: absolute;
            right: 8px;
            bottom: 8px;
            left: 8px;
            box-sizing: border-box;
            padding: 10px;
            border-radius: 16px;
            background: var(--p-surface, #ffffff);
        }

        /*  Déroulé sous l'en-tête, haut de son seul contenu : ce qui reste de page en dessous montre la
            commande et referme au doigt.  */
        .lmn-page {
            top: 0;
            right: 0;
            bottom: auto;
            left: 0;
            max-height: 100%;
            padding: 6px 0;
            border-radius: 0 0 16px 16px;
            overflow-y: auto;
        }

        /*  Colonne, pour que la grille prenne la hauteur restante et défile elle-même plutôt que de
            pousser le titre hors de l'écran.  */
        .lmn-full {
            top: 0;
            right: 0;
            bottom: 0;
            left: 0;
            display: flex;
            flex-direction: column;
            border-radius: 0;
        }

        /*  Titre, en-tête et pied gardent leur hauteur : sans cela, une liste plus haute que l'écran les écrasait avec elle et coupait la ligne
            d'information (D1). Seule la grille défile, comme la ScrollView sous les informations fixes du PAD X.  */
        .lmn-full > :not(.lmn-grid) {
            flex: none;
        }

        /*  Feuille du bas : jamais plus haute que l'écran. Le titre et la croix restent fixes, seules les entrées défilent (barre fine, toujours
            visible : sans elle rien n'indique qu'il y a une suite).  */
        .lmn-bottom {
            display: flex;
            flex-direction: column;
            max-height: calc(100% - 16px);
        }

        .lmn-bottom .lmn-title {
            flex: none;
            padding-right: 44px;
            padding-left: 44px;
        }

        .lmn-scroll {
            flex: 1 1 auto;
            min-height: 0;
            overflow-y: auto;
            -webkit-overflow-scrolling: touch;
        }

        .lmn-scroll::-webkit-scrollbar { width: 6px; }

        .lmn-scroll::-webkit-scrollbar-thumb { border-radius: 3px; background: rgba(0, 0, 0, .35); }

        .lmn-close {
            position: absolute;
            top: 0;
            right: 0;
            width: 44px;
            height: 44px;
            border: 0;
            border-radius: 22px;
            background: transparent;
            color: inherit;
            font-size: 18px;
            font-weight: 700;
            cursor: pointer;
            touch-action: manipulation;
        }

        .lmn-title {
            position: relative;
            padding: 6px 6px 12px;
            font-size: 20px;
            font-weight: 700;
            color: var(--p-on-surface, #1e1e2e);
            text-align: center;
        }

        /*  Une entrée par ligne, quelle que soit la largeur : ces libellés sont des phrases courtes, pas
            des mots, et deux colonnes les couperaient sur 360 dp.  */
        .lmn-grid {
            display: grid;
            grid-template-columns: 1fr;
            grid-gap: 8px;
            /*  Les entrées gardent leur hauteur au lieu de s'étirer pour combler le vide. En feuille et en
                page, elles se posent en haut : le menu se lit depuis le bord d'où il sort.  */
            align-content: start;
            flex: 1 1 auto;
            /*  min-height:auto empêcherait un élément flex de descendre sous la hauteur de son contenu :
                la grille déborderait le panneau au lieu de défiler.  */
            min-height: 0;
            overflow-y: auto;
        }

        /*  Plein écran : les bandes sont en colonne flex et se partagent la hauteur utile — chacune de 56 px au moins (jamais écrasée : flex-shrink 0), de 96 px au plus. Passé
            ce que la hauteur permet, la liste défile (au moins 5 bandes visibles sur un PAX) et une ombre au bord signale la suite. Pas de gap flexbox (Chromium 80) :
            la marge basse de chaque bande porte l'espacement. Une hauteur réglée (ActionRowHeight) est écrite en ligne sur chaque bande et l'emporte.  */
        .lmn-full .lmn-grid {
            display: flex;
            flex-direction: column;
            background:
                linear-gradient(var(--p-surface, #ffffff) 30%, transparent) center top,
                linear-gradient(transparent, var(--p-surface, #ffffff) 70%) center bottom,
                radial-gradient(farthest-side at 50% 0, rgba(0, 0, 0, .3), transparent) center top,
                radial-gradient(farthest-side at 50% 100%, rgba(0, 0, 0, .3), transparent) center bottom;
            background-repeat: no-repeat;
            background-size: 100% 28px, 100% 28px, 100% 10px, 100% 10px;
            background-attachment: local, local, scroll, scroll;
        }

        /* Sur un téléphone haut (Pixel), six bandes ne remplissent pas l'écran : deux entretoises les centrent dans la hauteur (zone du pouce) au lieu de les coller en haut. Elles ne
           grandissent qu'après les bandes (flex-grow quasi nul) et se réduisent à rien quand la liste déborde : le défilement reste intact. */
        .lmn-full .lmn-grid::before,
        .lmn-full .lmn-grid::after {
            content: "";
            flex: 0.01 1 0;
            min-height: 0;
        }

        .lmn-full .lmn-band {
            flex: 1 0 56px;
            min-height: 56px;
            max-height: 96px;
            margin-bottom: 4px;
        }

        /* Tablette (lmn-tab, posé par l'appelant sous PadLayout.IsTablet) : plafond relevé, les bandes comblent la hauteur au lieu de laisser ~450 px vides en portrait. */
        .lmn-tab.lmn-full .lmn-band {
            max-height: 160px;
        }

        .lmn-action,
        .lmn-row,
        .lmn-band {
            border: none;
            font-family: inherit;
            font-weight: 700;
            cursor: pointer;
            touch-action: manipulation;
        }

        .lmn-action,
        .lmn-row {
            color: var(--p-on-surface, #1e1e2e);
        }

        /*  Rangs de la forme Page : un filet de 1 px entre eux, et sous une ligne d'information. Pas entre les boutons pleins du menu Options (fo-act). */
        .lmn-row:not(.fo-act) + .lmn-row:not(.fo-act),
        .lmn-info + .lmn-row {
            border-top: 1px solid var(--p-line, #dcdcdf);
        }

        /*  Information en lecture seule, en tête d'un menu : libellé gris à gauche, valeur en gras à droite, ni carte ni fond. */
        .lmn-info {
            display: flex;
            align-items: center;
            justify-content: space-between;
            padding: 12px 18px;
            color: var(--p-muted, #808080);
            font-size: 14px;
        }

        .lmn-info b {
            color: var(--p-on-surface, #1e1e2e);
        }

        .lmn-action {
            display: block;
            width: 100%;
            min-height: 52px;
            margin-bottom: 8px;
            border-radius: 12px;
            /*  Aucun jeton de la palette ne porte cette teinte claire : la mapper sur SurfaceVariant, qui
                peut être sombre, donnerait pire que littéral.  */
            background: var(--p-control, #f2f2f4);
            font-size: 16px;
        }

        /* Dernier de la liste : rien en dessous dont se séparer. */
        .lmn-action:last-child {
            margin-bottom: 0;
        }

        /*  Rang plein cadre, sans pavé ni filet : le panneau est déjà une surface, et une liste courte se
            lit mieux aérée qu'encadrée.  */
        .lmn-row {
            display: block;
            width: 100%;
            min-height: 52px;
            padding: 0 18px;
            background: none;
            font-size: 16px;
            text-align: left;
        }

        /*  Bande du CarrePAD historique : 54 px de haut, icône et libellé groupés au centre, capitales,
            texte blanc. Blanc en dur et non un jeton de palette : la bande est toujours posée sur l'aplat
            de couleur que son contenu lui donne, jamais sur la surface du panneau.
            Les capitales sont mises ici et pas dans les libellés, pour qu'un libellé venu d'une
            configuration les prenne aussi sans qu'on ait à y penser.  */
        .lmn-band {
            position: relative;
            display: flex;
            align-items: center;
            justify-content: center;
            width: 100%;
            min-height: 54px;
            /*  Libellé centré entre deux retraits égaux : l'icône, posée à gauche dans sa colonne, ne le recouvre jamais.  */
            padding: 0 56px;
            border-radius: 12px;
            color: #ffffff;
            font-size: 18px;
            line-height: 1.15;
            text-transform: uppercase;
        }

        .lmn-icon {
            flex: 0 0 auto;
            width: 26px;
            height: 26px;
            /*  Pas de gap flexbox : Chromium 80 ne le connaît pas.  */
            margin-right: 16px;
            fill: none;
            stroke: currentColor;
            stroke-width: 2;
            stroke-linecap: round;
            stroke-linejoin: round;
        }

        .lmn-band .lmn-icon {
            position: absolute;
            top: 50%;
            left: 16px;
            margin: -13px 0 0;
        }

        .lmn-danger {
            color: var(--p-danger, #a34a35);
        }

        /*  Teinte claire du primaire : aucun jeton ne la porte, elle reste littérale. Ni le rang de page ni
            la bande n'en prennent : le premier n'a pas de pavé à teinter, la seconde porte déjà le sien.  */
        .lmn-action.lmn-danger {
            background: var(--p-accent-soft, #f5e3e0);
        }
        </style>
        """;
}
