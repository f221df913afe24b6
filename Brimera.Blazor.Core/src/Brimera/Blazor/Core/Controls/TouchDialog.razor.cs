/*
 * Renders a touch-oriented modal as a full-screen dimmed overlay holding a panel with a title, an
 * optional message, caller content and an optional row of cancel and confirm buttons. Visible
 * alone decides whether the overlay exists, while the layout flags Centered and Floating only pick
 * CSS classes through the computed class properties. BuildRenderTree draws the frame and hands the
 * title and the button row to two helpers, which share one sequence-number range with it. OnCancel
 * can be raised from two places, a tap on the backdrop and the cancel button, while OnConfirm is
 * raised only by the confirm button. The embedded style block defines the --td-* colour tokens on
 * the panel, so any content placed inside inherits them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Conteneur modal tactile : titre, message, contenu variable et actions de confirmation/annulation.
/// Le contenu intérieur ne fixe ni sa palette ni sa typo : chaque jeton part du thème MudBlazor de l'hôte quand il y en a un, avec un repli clair/sombre.
/// </summary>
public class TouchDialog : ComponentBase
{
    /// <summary>
    /// When false, only the style block is rendered. The component never changes this flag itself,
    /// even on cancel or confirm, so the caller must reset it to close the dialog.
    /// </summary>
    [Parameter]
    public bool Visible { get; set; }

    /// <summary>
    /// Titre du dialogue, rendu dans un bandeau plein de la couleur donnée quand <see cref="AccentColor"/> est renseigné.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Fond du bandeau de titre, couleur CSS quelconque (conseil : la couleur Primary du thème de l'application).
    /// Laisser vide garde le titre court historique, sans bandeau.
    /// </summary>
    [Parameter]
    public string? AccentColor { get; set; }

    /// <summary>
    /// Centre le panneau au lieu de l'ancrer en bas de l'écran, avec une largeur bornée : un message court n'occupe plus que sa hauteur
    /// au lieu de ressembler à une feuille de saisie. Les dialogues avec contenu clavier gardent le comportement historique.
    /// </summary>
    [Parameter]
    public bool Centered { get; set; }

    /// <summary>
    /// Centre verticalement sans reprendre la largeur fixe du modal centré : le panneau prend une largeur proche du plein écran.
    /// Destiné aux claviers virtuels, qui ont besoin de toute la largeur mais pas d'être collés au bas de l'écran.
    /// Sans effet quand <see cref="Centered"/> est renseigné.
    /// </summary>
    [Parameter]
    public bool Floating { get; set; }

    /// <summary>
    /// Shown under the title in small muted text, and skipped when null, empty or whitespace only.
    /// </summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>
    /// Placed in the scrolling body area. The body div is rendered even when this is null.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// When false, no button row is rendered, so a tap on the backdrop is the only way left to
    /// raise OnCancel.
    /// </summary>
    [Parameter]
    public bool ShowActions { get; set; } = true;

    /// <summary>
    /// Hiding the cancel button also lets the confirm button fill the whole row, through
    /// ConfirmCssClass.
    /// </summary>
    [Parameter]
    public bool ShowCancel { get; set; } = true;

    [Parameter]
    public string ConfirmText { get; set; } = "Valider";

    [Parameter]
    public string CancelText { get; set; } = "Annuler";

    /// <summary>
    /// Extra classes appended after the layout classes. With null, the class string simply ends in
    /// a trailing space.
    /// </summary>
    [Parameter]
    public string? PanelClass { get; set; }

    /// <summary>
    /// Grise le bouton de validation tant que le contenu n'admet pas de réponse.
    /// </summary>
    [Parameter]
    public bool ConfirmDisabled { get; set; }

    /// <summary>
    /// Raised both by a tap on the dimmed backdrop and by the cancel button.
    /// </summary>
    [Parameter]
    public EventCallback OnCancel { get; set; }

    /// <summary>
    /// Raised only by the confirm button. A disabled button fires no clicks, so ConfirmDisabled
    /// also blocks this callback.
    /// </summary>
    [Parameter]
    public EventCallback OnConfirm { get; set; }

    /// <summary>
    /// Either non-bottom layout adds td-overlay-center, which changes the flex alignment from
    /// flex-end (panel stuck to the bottom) to center.
    /// </summary>
    private string OverlayCssClass => Centered || Floating ? "td-overlay td-overlay-center" : "td-overlay";

    private string PanelCssClass
    {
        get
        {
            // Centered is tested first, so it wins when both flags are set: Centered=true with
            // Floating=true gives "td-panel td-panel-center".
            string layout = Centered ? "td-panel td-panel-center" : Floating ? "td-panel td-panel-floating" : "td-panel";
            // For example, with PanelClass "wide" and only Floating set, the result is "td-panel
            // td-panel-floating wide".
            return layout + " " + PanelClass;
        }
    }

    /// <summary>
    /// td-btn-alone cancels the left margin that separates the primary button from its cancel
    /// neighbour, so a lone confirm button is not shifted to the right.
    /// </summary>
    private string ConfirmCssClass => ShowCancel ? "td-btn td-btn-primary" : "td-btn td-btn-primary td-btn-alone";

    /// <summary>
    /// Sequence numbers are literal and unique across this method and its two helpers: title 6–12,
    /// message 13–15, body 16–18, actions 19–31 and styles 32. The diff matches frames by these
    /// numbers, so a new frame needs an unused number and existing numbers must not move.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Visible)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", OverlayCssClass);
            // A tap on the dimmed backdrop cancels the dialog. A tap inside the panel does not,
            // because the panel stops the click from bubbling up to here.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", PanelCssClass);
            // Without this, every tap inside the panel would also bubble to the overlay, so
            // pressing confirm would raise both OnConfirm and OnCancel. Only propagation is
            // stopped, so taps still reach their own targets inside the panel.
            builder.AddEventStopPropagationAttribute(5, "onclick", true);

            // Emitted before the message so the header sits on top. Its frames use numbers 6 to
            // 12, between the panel attributes and the message.
            RenderTitle(builder);

            // A whitespace-only message is treated like a missing one and leaves no empty line.
            if (!string.IsNullOrWhiteSpace(Message))
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "td-message");
                builder.AddContent(15, Message);
                builder.CloseElement();
            }

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "td-body");
            // A null ChildContent adds nothing, leaving an empty div that still takes the
            // remaining flex space.
            builder.AddContent(18, ChildContent);
            builder.CloseElement();

            if (ShowActions)
            {
                RenderActions(builder);
            }

            // Closes the panel and then the overlay, in the reverse order of opening.
            builder.CloseElement();
            builder.CloseElement();
        }

        // This sits outside the Visible check, so the style block is in the DOM whether or not the
        // dialog is shown. Each instance writes its own copy.
        builder.AddMarkupContent(32, Styles);
    }

    /// <summary>
    /// Uses two mutually exclusive branches with distinct sequence numbers. Without an accent
    /// colour it draws a compact bold title. With one it draws a full-width coloured header whose
    /// text colour comes from --td-on-primary.
    /// </summary>
    private void RenderTitle(RenderTreeBuilder builder)
    {
        if (string.IsNullOrWhiteSpace(AccentColor))
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "td-title");
            builder.AddContent(8, Title);
            builder.CloseElement();
            return;
        }

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "td-head");
        // The colour is inserted as given into the inline style, so any CSS colour value works;
        // for example, "#1e88e5" yields background-color:#1e88e5.
        builder.AddAttribute(11, "style", "background-color:" + AccentColor);
        builder.AddContent(12, Title);
        builder.CloseElement();
    }

    /// <summary>
    /// The row is a flex container. Both buttons use a zero flex basis and a zero minimum width, so
    /// they get equal widths whatever the length of their labels.
    /// </summary>
    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "td-actions");

        if (ShowCancel)
        {
            // type="button" keeps the button from acting as a form submit button if the dialog
            // sits inside a form.
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "type", "button");
            builder.AddAttribute(23, "class", "td-btn td-btn-ghost");
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
            builder.AddContent(25, CancelText);
            builder.CloseElement();
        }

        builder.OpenElement(26, "button");
        builder.AddAttribute(27, "type", "button");
        builder.AddAttribute(28, "class", ConfirmCssClass);
        // Blazor renders a boolean attribute only when its value is true, so false produces no
        // disabled attribute at all.
        builder.AddAttribute(29, "disabled", ConfirmDisabled);
        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnConfirm));
        builder.AddContent(31, ConfirmText);
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// The overlay is sized to --keyboard-viewport-top and --keyboard-viewport-height when they are
    /// set, and otherwise to the full viewport. The panel caps its height at 95% of that area minus
    /// the top safe inset. Each --td-* token reads the matching MudBlazor palette variable, falling
    /// back to a light value, with dark fallbacks under prefers-color-scheme: dark. Only .td-body
    /// scrolls; the title, message and actions are flex-shrink:0, so they stay reachable.
    /// </summary>
    private const string Styles = """
        <style>
            /* Calé sur la zone visible : sous le clavier iOS, elle défile (--keyboard-viewport-top) et ne commence plus en haut de la page.
               Les marges de sécurité gardent le panneau hors de l'encoche et de la barre d'état (0 hors iOS). */
            .td-overlay {
                position: fixed;
                top: var(--keyboard-viewport-top, 0px);
                right: 0;
                height: var(--keyboard-viewport-height, 100vh);
                left: 0;
                box-sizing: border-box;
                padding-top: env(safe-area-inset-top);
                z-index: 9999;
                display: flex;
                align-items: flex-end;
                justify-content: center;
                background: rgba(0, 0, 0, 0.55);
            }

            .td-panel {
                width: 100%;
                max-width: 900px;
                max-height: calc((var(--keyboard-viewport-height, 100vh) - env(safe-area-inset-top)) * .95);
                box-sizing: border-box;
                display: flex;
                flex-direction: column;
                padding: 12px 8px 8px;
                border-top-left-radius: 16px;
                border-top-right-radius: 16px;
                font-family: inherit;

                /* Jetons partagés par tout ce que le panneau contient — TouchChoiceDialog et
                   VirtualKeyboardDialog les héritent, ils n'ont donc pas leur propre palette.

                   Chacun reprend la variable du thème MudBlazor si l'hôte en pose une, sinon la valeur
                   de repli. C'est une résolution de variable CSS, pas une dépendance à MudBlazor.

                   Clair et sombre : avec un thème MudBlazor, la bascule est automatique puisque ce sont
                   ses variables qui changent. Sans, le repli suit la préférence système (bloc plus bas).
                   Un hôte au thème explicite peut redéfinir ces jetons sur n'importe quel ancêtre. */
                --td-bg: var(--mud-palette-background, #f4f4f5);
                --td-fg: var(--mud-palette-text-primary, #111111);
                --td-muted: var(--mud-palette-text-secondary, #52525b);
                --td-surface: var(--mud-palette-surface, #ffffff);
                --td-border: var(--mud-palette-lines-default, #d4d4d8);
                --td-primary: var(--mud-palette-primary, #18181b);
                --td-on-primary: var(--mud-palette-primary-text, #ffffff);
                --td-error: var(--mud-palette-error, #dc2626);

                background-color: var(--td-bg);
                color: var(--td-fg);
            }

            @media (prefers-color-scheme: dark) {
                .td-panel {
                    --td-bg: var(--mud-palette-background, #09090b);
                    --td-fg: var(--mud-palette-text-primary, #fafafa);
                    --td-muted: var(--mud-palette-text-secondary, #a1a1aa);
                    --td-surface: var(--mud-palette-surface, #18181b);
                    --td-border: var(--mud-palette-lines-default, #3f3f46);
                    --td-primary: var(--mud-palette-primary, #e2e8f0);
                    --td-on-primary: var(--mud-palette-primary-text, #09090b);
                    --td-error: var(--mud-palette-error, #f87171);
                }
            }

            /* Variante alignee sur les overlays XAML du terminal : panneau centre, largeur bornee,
               bandeau de titre colore. Le pouce n'atteint plus le bas de l'ecran d'une main, mais un
               message court cesse de ressembler a une feuille de saisie. Reservee aux dialogues sans
               clavier — VirtualKeyboardDialog garde l'ancrage bas, qui lui donne ses dix colonnes. */
            .td-overlay-center {
                align-items: center;
            }

            .td-panel-center {
                width: 92%;
                max-width: 360px;
                min-height: 240px;
                padding: 0 0 8px;
                border-radius: 10px;
            }

            /* Centré verticalement mais large : la saisie au clavier garde ses dix colonnes sans coller au bas de l'écran. */
            .td-panel-floating {
                width: 94%;
                border-radius: 16px;
            }

            .td-panel-center .td-body {
                display: flex;
                flex-direction: column;
                margin-top: 0;
                padding: 16px 24px;
            }

            /* Le titre décolle du bord, et le contenu se centre verticalement dans la place laissée par la hauteur minimale du panneau. Marges
               automatiques plutôt que justify-content : un contenu plus haut que le panneau défile encore depuis son début. */
            .td-panel-center .td-title {
                padding: 16px 16px 0;
            }

            .td-panel-center .td-body > :first-child {
                margin-top: auto;
            }

            .td-panel-center .td-body > :last-child {
                margin-bottom: auto;
            }

            .td-panel-center .td-actions {
                margin-top: 0;
                padding: 0 12px;
            }

            .td-panel-center .td-btn {
                min-height: 55px;
                font-size: 16px;
                border-radius: 10px;
            }

            /* Bandeau de titre : hauteur et graisse du header XAML, couleur donnee par l'appelant.
               Le texte suit --td-on-primary, jamais du blanc en dur : AccentColor vaut la couleur Primary
               de la palette, qui peut etre claire — un #DDDDDD mesure sur le Pad rendait le titre blanc
               illisible, a 1,2:1 de contraste. Le repli garde le blanc pour les hotes sans palette. */
            .td-head {
                flex-shrink: 0;
                min-height: 60px;
                display: flex;
                align-items: center;
                justify-content: center;
                padding: 10px 8px;
                box-sizing: border-box;
                border-top-left-radius: inherit;
                border-top-right-radius: inherit;
                font-size: 18px;
                font-weight: 700;
                text-align: center;
                color: var(--td-on-primary, #ffffff);
            }

            .td-title {
                flex-shrink: 0;
                font-size: 16px;
                font-weight: 700;
                text-align: center;
            }

            .td-message {
                flex-shrink: 0;
                margin-top: 2px;
                font-size: 12px;
                text-align: center;
                color: var(--td-muted);
            }

            /* Seul le contenu défile : le titre et les actions restent atteignables quelle que soit
               la longueur de la liste. min-height:0 est indispensable, sans lui un enfant flex refuse
               de rétrécir sous sa taille intrinsèque et le panneau déborde de l'écran. */
            .td-body {
                flex: 1;
                min-height: 0;
                overflow-y: auto;
                margin-top: 8px;
            }

            .td-actions {
                flex-shrink: 0;
                display: flex;
                margin-top: 8px;
            }

            /* Largeurs égales, jamais asymétriques (décision de Léon) : base 0 et min-width 0, un libellé
               long ne gagne pas de place sur son voisin. */
            .td-btn {
                flex: 1 1 0;
                min-width: 0;
                min-height: 46px;
                border-radius: 8px;
                font-family: inherit;
                font-size: 15px;
                font-weight: 700;
                cursor: pointer;
                touch-action: manipulation;
            }

            .td-btn-ghost {
                border: 1px solid var(--td-border);
                background-color: var(--td-surface);
                color: var(--td-muted);
            }

            .td-btn-primary {
                /* Marge plutôt que gap : le gap flexbox demande Chromium 84. */
                margin-left: 8px;
                border: none;
                background-color: var(--td-primary);
                color: var(--td-on-primary);
            }

            /* Seul, il n'a pas de voisin : pas de marge. */
            .td-btn-alone {
                margin-left: 0;
            }

            .td-btn-primary[disabled] {
                opacity: 0.4;
                cursor: default;
            }

            /* Retour à l'appui : sans lui, rien ne confirme que le doigt a porté. */
            .td-btn-ghost:active {
                background-color: var(--td-border);
                color: var(--td-fg);
            }

            /* L'appui estompe le bouton comme sur les boutons XAML du Pad (PressTouchBehavior, opacité 0,4) ; prendre la couleur du texte
               (--td-fg) le rendait noir sous un libellé noir avec une Primary claire. */
            .td-btn-primary:not([disabled]):active {
                opacity: 0.4;
            }
        </style>
        """;
}
