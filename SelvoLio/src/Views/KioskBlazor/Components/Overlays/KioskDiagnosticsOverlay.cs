/*
 * Renders the memory and CPU diagnostics panel from the model's text values. The panel has a
 * header, a definition list of eight measure rows built by AddRow, and a footer with two
 * KioskButtons wired to the model's CollectGarbage and Cancel. The component keeps no state of its
 * own: every value is read from Model at render time, so each re-render shows what the model holds
 * then.
 */
namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

/// <summary>
/// Overlay des diagnostics mémoire/CPU (<see cref="KioskDiagnosticsModel"/>) : une ligne par mesure,
/// relue chaque seconde par le modèle, un bouton de collecte mémoire et un bouton de fermeture.
/// </summary>
public class KioskDiagnosticsOverlay : KioskOverlayComponentBase<KioskDiagnosticsModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "k-panel k-diagnostics");
        builder.AddAttribute(4, "style", SurfaceFrame(null));

        builder.OpenElement(5, "header");
        builder.AddAttribute(6, "class", "k-receipt-head");
        builder.AddContent(7, "Diagnostic");
        builder.CloseElement();

        builder.OpenElement(8, "dl");
        builder.AddAttribute(9, "class", "k-diagnostics-body");
        // Each row gets its own outer sequence number, 10 to 17, and AddRow opens a region on it.
        // The inner numbers 0 to 5 can therefore repeat in every row without clashing when Blazor
        // compares renders.
        AddRow(builder, 10, "CPU", Model.Cpu, null);
        AddRow(builder, 11, "Mémoire de l'appareil", Model.DeviceTotalMemory, null);
        AddRow(builder, 12, "Mémoire disponible", Model.DeviceAvailableMemory, null);
        AddRow(builder, 13, "Mémoire utilisée", Model.DeviceUsedMemory, null);
        AddRow(builder, 14, "Mémoire du process", Model.ProcessMemory, null);
        AddRow(builder, 15, "Pic du process", Model.PeakProcessMemoryText, null);
        // Only the managed heap and WebView rows pass a hint; the other rows pass null, so their
        // dd holds the value alone.
        AddRow(builder, 16, "Tas managé", Model.ManagedHeap, Model.LastGarbageCollection);
        AddRow(builder, 17, "Mémoire WebView", Model.WebViewMemory, Model.WebViewHint);
        builder.CloseElement();

        builder.OpenElement(18, "footer");
        builder.AddAttribute(19, "class", "k-confirm-actions");
        builder.OpenComponent<KioskButton>(20);
        builder.AddComponentParameter(21, "Class", "k-btn");
        builder.AddComponentParameter(22, "Text", "Collecter la mémoire");
        // Both callbacks are created with this component as receiver, so Blazor re-renders it
        // after the handler runs and the rows show what the model changed.
        builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create(this, Model.CollectGarbage));
        builder.CloseComponent();
        builder.OpenComponent<KioskButton>(24);
        builder.AddComponentParameter(25, "Class", "k-btn k-btn-primary");
        builder.AddComponentParameter(26, "Text", "Fermer");
        builder.AddComponentParameter(27, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private static void AddRow(RenderTreeBuilder builder, int sequence, string label, string value, string? hint)
    {
        // The region gives each row a separate sequence space. The optional small element at 4 and
        // 5 comes after the fixed numbers, so leaving it out does not shift them.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "dt");
        builder.AddContent(1, label);
        builder.CloseElement();
        builder.OpenElement(2, "dd");
        builder.AddContent(3, value);
        // The hint line appears only when the model gives one.
        if (hint is not null)
        {
            builder.OpenElement(4, "small");
            builder.AddContent(5, hint);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseRegion();
    }
}
