/*
 * Emits a style element that turns MudBlazor simple tables marked bo-stack or bo-stack-md into
 * stacked cards on narrow screens. The rule template is expanded once into a static string and
 * written as raw markup on every render.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Components;

[Authorize]
public class StackedTableStyles : ComponentBase
{
    /// <summary>
    /// Each § is later replaced with a class name. In the card layout, headers are hidden, each row
    /// becomes a column, and each cell shows its data-label attribute as a caption before its
    /// value. Cells marked bo-stack-last move to the end, and empty or bo-stack-hide cells
    /// disappear.
    /// </summary>
    private const string Card =
        ".§.mud-simple-table table, .§.mud-simple-table tbody, .§.mud-simple-table tfoot { display: block; width: 100%; }\r\n" +
        ".§.mud-simple-table thead { display: none; }\r\n" +
        ".§.mud-simple-table tbody tr, .§.mud-simple-table tfoot tr { display: flex; flex-direction: column; padding: 6px 8px; border-bottom: 1px solid var(--mud-palette-lines-default); }\r\n" +
        ".§.mud-simple-table tbody td, .§.mud-simple-table tfoot td { display: flex; justify-content: space-between; align-items: center; height: auto; padding: 2px 0; border: 0; text-align: right !important; }\r\n" +
        ".§.mud-simple-table tbody td[data-label]::before, .§.mud-simple-table tfoot td[data-label]::before { content: attr(data-label); flex: none; margin-right: 12px; font-size: 11px; text-align: left; color: var(--mud-palette-text-secondary); }\r\n" +
        ".§.mud-simple-table tbody td:not([data-label]), .§.mud-simple-table tfoot td:not([data-label]) { justify-content: flex-start; text-align: left !important; }\r\n" +
        ".§.mud-simple-table tbody td.bo-stack-last { order: 9; justify-content: flex-end; }\r\n" +
        ".§.mud-simple-table tbody td:empty, .§.mud-simple-table tbody td.bo-stack-hide, .§.mud-simple-table tfoot td:empty { display: none; }";

    /// <summary>
    /// bo-stack tables stack below 600px and bo-stack-md tables below 960px. For example,
    /// ".§.mud-simple-table thead" becomes ".bo-stack.mud-simple-table thead" in the first media
    /// query. Doubled braces produce literal braces in the interpolated string.
    /// </summary>
    private static readonly string S_Rules =
        $"@media (max-width: 599px) {{ {Card.Replace("§", "bo-stack")} }} @media (max-width: 959px) {{ {Card.Replace("§", "bo-stack-md")} }}";

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "style");
        builder.AddMarkupContent(1, "@media (max-width: 959px) { .bo-stack .mud-icon-button-size-small, .bo-stack-md .mud-icon-button-size-small { padding: 12px; } }\r\n    ");
        // Casting to MarkupString writes the CSS as-is instead of as HTML-encoded text.
        builder.AddContent(2, (MarkupString)S_Rules);
        builder.CloseElement();
    }
}
