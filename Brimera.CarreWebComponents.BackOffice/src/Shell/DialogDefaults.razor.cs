using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Géométrie des dialogues en téléphone : occupent tout l'écran, le titre a des marges réduites, le contenu défile dans
/// la hauteur du dialogue et les boutons d'action se partagent la ligne ; les boîtes de message et les dialogues compacts sont exemptés</summary>
[Authorize]
public class DialogDefaults : ComponentBase
{
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// At 599 px and below, any dialog not marked mud-message-box or dlg-compact is forced to full
    /// screen; !important overrides MudBlazor's own sizing.
    /// </summary>
    private const string Styles =
        "<style>@media (max-width: 599px) {\r\n" +
        "        .mud-dialog-container .mud-dialog:not(.mud-message-box):not(.dlg-compact) { margin: 0 !important; width: 100% !important; max-width: 100% !important; height: 100% !important; max-height: 100% !important; border-radius: 0 !important; }\r\n" +
        "        .mud-dialog-container .mud-dialog:not(.mud-message-box):not(.dlg-compact) .mud-dialog-title { padding: 8px 12px; }\r\n" +
        "        .mud-dialog-container .mud-dialog:not(.mud-message-box):not(.dlg-compact) .mud-dialog-content { flex: 1 1 auto; min-height: 0; overflow-y: auto; overflow-x: hidden; padding: 0 12px; }\r\n" +
        "        .mud-dialog-container .mud-dialog:not(.mud-message-box):not(.dlg-compact) .mud-dialog-actions { flex-wrap: nowrap; padding: 8px 4px; }\r\n" +
        "        .mud-dialog-container .mud-dialog:not(.mud-message-box):not(.dlg-compact) .mud-dialog-actions > .mud-button-root { flex: 1 1 0; min-width: 0; min-height: 44px; margin: 0 4px; border-radius: 8px; white-space: normal; line-height: 1.1; }\r\n" +
        "    }\r\n" +
        "</style>";

    /// <summary>
    /// Styles only, with no markup of its own, so placing it once in the layout covers every
    /// dialog.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, Styles);
    }
}
