/*
 * Renders the configuration toolbar: one div holding three KioskButtons, each drawn by AddButton
 * and handing its click to a Session method (forced refresh, diagnostics, configuration). Its Mask
 * names only the Theme change.
 */
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.KioskBlazor.Components.Shared;

/// <summary>
/// Barre d'outils du mode configuration (KioskApp ne la rend qu'en mode configuration) :
/// actualisation forcée, diagnostic de l'appareil et ouverture du paramétrage de la borne.
/// </summary>
public class KioskConfigToolbar : KioskComponentBase
{
    protected override EKioskChange Mask => EKioskChange.Theme;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "k-config-toolbar");
        AddButton(__builder, 2, "Actualiser", Session.ForceRefreshAsync);
        AddButton(__builder, 3, "Diagnostic", Session.OpenDiagnosticsAsync);
        AddButton(__builder, 4, "Paramètres", Session.OpenConfigurationAsync);
        __builder.CloseElement();
    }

    private void AddButton(RenderTreeBuilder builder, int sequence, string text, Func<Task> action)
    {
        // Each button sits in a region opened on its outer sequence, 2 to 4, so the inner numbers
        // 0 to 3 repeat for the three buttons without clashing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<KioskButton>(0);
        builder.AddComponentParameter(1, "Class", "k-btn k-config-btn");
        builder.AddComponentParameter(2, "Text", text);
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create(this, action));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
