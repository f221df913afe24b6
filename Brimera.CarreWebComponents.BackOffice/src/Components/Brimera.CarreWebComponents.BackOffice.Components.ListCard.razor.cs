/*
 * Renders one card as a div: a main column with the title, an optional subtitle and an optional
 * Info fragment, then on the right, in this order, an optional badge, value, Actions and Trailing.
 * A click anywhere raises OnClick, except where inner parts stop propagation: Actions always, the
 * badge when OnBadgeClick is bound, and Info when MetaInteractive is true. The class names match
 * those ListStyles defines.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Carte de la liste mobile : elle remplace les lignes de tableau. Titre et méta
// à gauche ; badge, valeur, actions et fin de ligne à droite.
[Authorize]
public class ListCard : ComponentBase
{
    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;
    [Parameter] public string? Subtitle { get; set; }
    [Parameter] public RenderFragment? Trailing { get; set; }
    [Parameter] public RenderFragment? Info { get; set; }
    [Parameter] public bool MetaInteractive { get; set; }
    [Parameter] public string? Badge { get; set; }
    [Parameter] public bool BadgeMuted { get; set; }
    [Parameter] public bool? BadgeOn { get; set; }
    [Parameter] public EventCallback OnBadgeClick { get; set; }
    [Parameter] public string? Value { get; set; }
    [Parameter] public RenderFragment? Actions { get; set; }
    [Parameter] public EventCallback OnClick { get; set; }
    [Parameter] public bool Selected { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    /// <summary>
    /// BadgeOn wins over BadgeMuted: true or false gives the outlined on/off pill, and only null
    /// looks at BadgeMuted; an empty string leaves the plain primary pill. The leading space lets
    /// the result append to "bo-pill", for example "bo-pill bo-pill-off".
    /// </summary>
    private string BadgeClass => BadgeOn switch
    {
        true => " bo-pill-on",
        false => " bo-pill-off",
        null => BadgeMuted ? " bo-pill-muted" : string.Empty,
    };

    private string Css => "bo-card" + (Selected ? " bo-selected" : string.Empty);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Css);
        // Blazor omits an attribute whose value is null, so without an OnClick binding the card
        // gets neither role nor tabindex and cannot take keyboard focus.
        builder.AddAttribute(2, "role", OnClick.HasDelegate ? "button" : null);
        builder.AddAttribute(3, "tabindex", OnClick.HasDelegate ? 0 : null);
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "bo-card-main");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "bo-card-title");
        builder.AddContent(9, Title);
        builder.CloseElement();
        // The subtitle uses IsNullOrWhiteSpace, while the badge and value use IsNullOrEmpty. A
        // whitespace-only subtitle is hidden, but a badge of " " still renders a pill.
        if (!string.IsNullOrWhiteSpace(Subtitle))
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "bo-card-meta");
            builder.AddContent(12, Subtitle);
            builder.CloseElement();
        }
        if (Info != null)
        {
            builder.OpenElement(13, "div");
            // By default a click on Info bubbles up and raises the card's OnClick; setting
            // MetaInteractive stops that.
            builder.AddEventStopPropagationAttribute(14, "onclick", MetaInteractive);
            builder.AddContent(15, Info);
            builder.CloseElement();
        }
        builder.CloseElement();

        if (!string.IsNullOrEmpty(Badge))
        {
            builder.OpenElement(16, "span");
            builder.AddAttribute(17, "class", "bo-pill" + BadgeClass);
            builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBadgeClick));
            // The badge handler is attached regardless, but propagation stops only when
            // OnBadgeClick is bound, so a click on an unbound badge reaches the card.
            builder.AddEventStopPropagationAttribute(19, "onclick", OnBadgeClick.HasDelegate);
            builder.AddContent(20, Badge);
            builder.CloseElement();
        }
        if (!string.IsNullOrEmpty(Value))
        {
            builder.OpenElement(21, "span");
            builder.AddAttribute(22, "class", "bo-card-value");
            builder.AddContent(23, Value);
            builder.CloseElement();
        }
        if (Actions != null)
        {
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "bo-card-actions");
            builder.AddEventStopPropagationAttribute(26, "onclick", true);
            builder.AddContent(27, Actions);
            builder.CloseElement();
        }
        // Trailing does not stop propagation, so clicks on it also raise the card's OnClick.
        if (Trailing != null)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "bo-card-trail");
            builder.AddContent(30, Trailing);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
