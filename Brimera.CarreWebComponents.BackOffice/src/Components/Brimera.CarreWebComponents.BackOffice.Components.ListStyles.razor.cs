/*
 * Emits one fixed style block as raw markup for the card list. The bo-card classes match the
 * markup ListCard renders and bo-empty matches ListEmpty, while neither of those components sets
 * bo-list or bo-footer. The rules apply to the whole document while this component is rendered.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Liste mobile : une carte par élément à la place des lignes de tableau. Liste
// scrollable, pied fixe non scrollable, état vide centré.
[Authorize]
public class ListStyles : ComponentBase
{
    /// <summary>
    /// bo-list grows from a zero basis with min-height 0, so inside a flex column it takes the
    /// leftover height and scrolls instead of stretching the page, while bo-footer and the input
    /// control keep their own size with flex none. The min-width 0 on bo-card-main lets long titles
    /// wrap anywhere rather than push the value, pill and actions off the card. The on/off pill
    /// variants override the base pill with a transparent fill and a currentColor border, coloured
    /// success or error. The muted pill falls back to #e0e0e0 when the gray variable is missing.
    /// </summary>
    private const string Styles =
        "<style>\r\n" +
        "    .app-content > .mud-input-control { flex: none; }\r\n" +
        "    .bo-list { flex: 1 1 0; min-height: 0; overflow-y: auto; -webkit-overflow-scrolling: touch; padding: 6px 8px 2px; }\r\n" +
        "    .bo-card { display: flex; align-items: center; min-height: 64px; margin: 0 0 6px; padding: 8px 12px; box-sizing: border-box; cursor: pointer; user-select: none; -webkit-user-select: none;\r\n" +
        "               -webkit-tap-highlight-color: transparent; touch-action: manipulation; background: var(--mud-palette-surface); border: 1px solid var(--mud-palette-lines-default);\r\n" +
        "               border-radius: 8px; box-shadow: 0 1px 2px rgba(0, 0, 0, .08); }\r\n" +
        "    .bo-card:active { background: var(--mud-palette-action-default-hover); }\r\n" +
        "    .bo-card.bo-selected { border-color: var(--mud-palette-primary); }\r\n" +
        "    .bo-card-trail { display: flex; flex: none; margin-left: 10px; }\r\n" +
        "    .bo-card-main { flex: 1 1 auto; min-width: 0; }\r\n" +
        "    .bo-card-title { font-size: 15px; font-weight: 700; line-height: 1.25; overflow-wrap: anywhere; }\r\n" +
        "    .bo-card-meta { font-size: 12px; line-height: 1.3; color: var(--mud-palette-text-secondary); overflow-wrap: anywhere; }\r\n" +
        "    .bo-card-value { flex: none; margin-left: 8px; font-size: 16px; font-weight: 600; }\r\n" +
        "    .bo-pill { flex: none; margin-left: 8px; padding: 1px 8px; border-radius: 999px; font-size: 11px; font-weight: 700; text-transform: uppercase; white-space: nowrap;\r\n" +
        "               background: var(--mud-palette-primary); color: var(--mud-palette-primary-text); }\r\n" +
        "    .bo-pill-muted { background: var(--mud-palette-gray-lighter, #e0e0e0); color: var(--mud-palette-text-secondary); }\r\n" +
        "    .bo-pill-on, .bo-pill-off { padding: 0 7px; border: 1px solid currentColor; background: transparent; font-weight: 600; }\r\n" +
        "    .bo-pill-on { color: var(--mud-palette-success); }\r\n" +
        "    .bo-pill-off { color: var(--mud-palette-error); }\r\n" +
        "    .bo-card-actions { flex: none; margin-left: 4px; }\r\n" +
        "    .bo-footer { flex: none; padding: 2px 12px 4px; font-size: 11px; color: var(--mud-palette-text-secondary); }\r\n" +
        "    .bo-empty { display: flex; flex-direction: column; align-items: center; justify-content: center; padding: 32px 16px; text-align: center; color: var(--mud-palette-text-disabled); }\r\n" +
        "    .bo-empty .mud-icon-root { width: 48px; height: 48px; margin-bottom: 8px; }\r\n" +
        "</style>";

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, Styles);
    }
}
