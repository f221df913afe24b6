/*
 * Emits one fixed style block as raw markup. A style element applies to the whole document, so
 * these MudBlazor tab overrides reach every tab set on the page while this component is rendered.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Styles des dialogues de formulaire : le ruban d'onglets passe sur plusieurs
// lignes, l'onglet actif est souligné, et le bloc d'onglets .fd-tabs scrolle
// lui-même au lieu d'agrandir le dialogue.
[Authorize]
public class FormDialogStyles : ComponentBase
{
    /// <summary>
    /// Tab bars wrap onto several lines, the slider is hidden and the active tab is underlined by
    /// an inset shadow. .fd-tabs is a column whose panels take the remaining height and scroll, and
    /// min-height 0 lets them shrink. From 600px wide, .fd-tabs is capped at 85vh minus 64px.
    /// </summary>
    private const string Styles =
        "<style>\r\n" +
        "    .mud-tabs-tabbar-content { overflow: visible; white-space: normal; }\r\n" +
        "    .mud-tabs-tabbar-content .mud-tabs-tabbar-wrapper { width: auto; flex-wrap: wrap; transform: none !important; }\r\n" +
        "    .mud-tabs-tabbar-wrapper > * { flex: 0 0 auto; }\r\n" +
        "    .mud-tabs-tabbar-wrapper .mud-tab { width: auto !important; min-width: 0 !important; }\r\n" +
        "    .mud-tab-slider { display: none; }\r\n" +
        "    .mud-tab.mud-tab-active { box-shadow: inset 0 -2px 0 currentColor; }\r\n" +
        "\r\n" +
        "    .fd-tabs { display: flex; flex-direction: column; }\r\n" +
        "    .fd-tabs > .mud-tabs-panels { flex: 1 1 auto; min-height: 0; overflow-y: auto; -webkit-overflow-scrolling: touch; }\r\n" +
        "\r\n" +
        "    @media (min-width: 600px) {\r\n" +
        "        .fd-tabs { max-height: calc(85vh - 64px); }\r\n" +
        "    }\r\n" +
        "</style>";

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, Styles);
    }
}
