/*
 * Shows a full-screen dimmed overlay with a card holding a spinner and a bold wait message, so the
 * user can see the pad is working. The render tree emits a status region, then the card and its
 * text, then a style block carried with the component. The message falls back to
 * PadRes.BusyDefault when none is given. The CSS pins the overlay over the whole viewport and
 * delays its fade-in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Masque d'attente du pavé : assombrit l'écran et indique que le pavé travaille.
/// </summary>
public class PadBusy : ComponentBase
{
    /// <summary>Texte du bandeau. Vide : la phrase d'attente par défaut.</summary>
    [Parameter]
    public string? Message { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers 0 to 10 are fixed per source position; Blazor's diffing matches
        // elements by them, so they must not be renumbered per render.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pbz");
        // A status role with polite live announcing lets screen readers read the message without
        // interrupting what they are saying.
        __builder.AddAttribute(2, "role", "status");
        __builder.AddAttribute(3, "aria-live", "polite");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "pbz-card");
        __builder.AddMarkupContent(6, "<i class=\"pbz-spin\" aria-hidden=\"true\"></i>\r\n        ");
        __builder.OpenElement(7, "b");
        // A null, empty or whitespace-only Message shows the default phrase; for example, "  "
        // becomes PadRes.BusyDefault.
        __builder.AddContent(8, string.IsNullOrWhiteSpace(Message) ? PadRes.BusyDefault : Message);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(9, "\r\n\r\n");
        // The 0.15 s animation delay with fill mode both keeps the overlay at opacity 0 until the
        // delay ends, then fades it in over 0.2 s.
        __builder.AddMarkupContent(10, "<style>\r\n.pbz {\r\n    position: fixed;\r\n    top: 0;\r\n    right: 0;\r\n    bottom: 0;\r\n    left: 0;\r\n    z-index: 9400;\r\n    display: flex;\r\n    align-items: center;\r\n    justify-content: center;\r\n    background: rgba(15, 23, 42, .35);\r\n\r\n    /* Apparition retardée : une attente de moins d'un instant (la plupart) ne fait pas clignoter un masque. */\r\n    animation: pbz-fade .2s ease-out .15s both;\r\n}\r\n\r\n.pbz-card {\r\n    display: block;\r\n    box-sizing: border-box;\r\n    min-width: 180px;\r\n    max-width: 88%;\r\n    padding: 22px 28px 20px;\r\n    border-radius: 16px;\r\n    background: var(--p-surface, #ffffff);\r\n    box-shadow: 0 12px 32px rgba(0, 0, 0, .28);\r\n    color: var(--p-on-surface, #1c1c1e);\r\n    text-align: center;\r\n}\r\n\r\n.pbz-card b {\r\n    display: block;\r\n    margin-top: 14px;\r\n    font-size: 15px;\r\n    font-weight: 600;\r\n    line-height: 1.3;\r\n}\r\n\r\n/* Arc fin sur un anneau pâle, aux couleurs du texte : lisible en clair comme en sombre sans couleur en dur. */\r\n.pbz-spin {\r\n    display: block;\r\n    width: 36px;\r\n    height: 36px;\r\n    margin: 0 auto;\r\n    box-sizing: border-box;\r\n    border: 3.5px solid rgba(128, 128, 128, .25);\r\n    border-top-color: var(--p-on-surface, #1c1c1e);\r\n    border-radius: 50%;\r\n    animation: pbz-rotate .8s linear infinite;\r\n}\r\n\r\n@keyframes pbz-rotate {\r\n    to { transform: rotate(360deg); }\r\n}\r\n\r\n@keyframes pbz-fade {\r\n    from { opacity: 0; }\r\n    to { opacity: 1; }\r\n}\r\n</style>");
    }
}
