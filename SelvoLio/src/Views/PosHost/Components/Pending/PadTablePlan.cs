/*
 * Hosts the room view of the pending-orders modal. It shows a room selector when there is more
 * than one room, then PadPendingMap or PadPendingGrid for the current room, then a bar with an
 * optional mode toggle and a leave button. The allowed modes are read once in OnInitialized, which
 * also picks the starting mode. The chosen room and the current mode live in private fields
 * changed by clicks. Table picks from either child are relayed through OnPick. IsOffered lets a
 * caller check in advance that there is a room and a mode to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Brimera.Objects;
using Brimera.Objects.Pad;

using SelvoLio.ViewModels;

using static Brimera.Objects.Pad.EPadPendingViewModes;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
/// Salles d'une modale des commandes en attente : choix de la salle, puis son plan dessine ou sa
/// grille selon les modes permis par PAD_PENDING_VIEWMODE (masque binaire). Quand les deux modes
/// sont permis, un bouton bascule de l'un a l'autre.
/// </summary>
public class PadTablePlan : ComponentBase
{
    [Parameter, EditorRequired] public PendingSalesOrdersViewModel Vm { get; set; }

    [Parameter, EditorRequired] public EventCallback<SalesLocationItem> OnPick { get; set; }

    [Parameter, EditorRequired] public EventCallback OnLeave { get; set; }

    [Parameter, EditorRequired] public string LeaveLabel { get; set; }

    /// <summary>
    /// Offert s'il existe au moins une salle et que la grille ou le plan dessine est permis.
    /// </summary>
    public static bool IsOffered(PendingSalesOrdersViewModel vm, PadConfigBlobService padConfig)
    {
        // The config is read at each call, while the component keeps the modes it captured at
        // initialisation.
        var modes = padConfig.GetCurrentPadAppearanceConfig().PendingViewModes;

        // For example, one room with only Map allowed gives true, and rooms with neither mode
        // allowed give false.
        return PadPendingRooms.Locations(vm).Count > 0
               && (modes.Allows(EPadPendingViewModes.Grid) || modes.Allows(EPadPendingViewModes.Map));
    }

    /// <summary>
    /// Les salles, reevaluees au rendu.
    /// </summary>
    private IReadOnlyList<SalesLocation> Rooms => PadPendingRooms.Locations(Vm);

    /// <summary>
    /// La salle choisie, a defaut la salle par defaut.
    /// </summary>
    private SalesLocation Room
        => Rooms.FirstOrDefault(room => room.SalesLocationId == _RoomId) ?? PadPendingRooms.DefaultLocation(Vm);

    /// <summary>
    /// The modes are captured once; a config change shows only after the component is created
    /// again.
    /// </summary>
    private EPadPendingViewModes _Modes;
    /// <summary>
    /// True shows PadPendingMap and false shows PadPendingGrid. Only initialisation and the toggle
    /// button change it.
    /// </summary>
    private bool _IsDrawnMap;
    /// <summary>
    /// This stays null until a room button is clicked, so Room falls back to DefaultLocation. An id
    /// no longer in Rooms falls back the same way.
    /// </summary>
    private Guid? _RoomId;

    protected override void OnInitialized()
    {
        // Injected properties are set before OnInitialized runs, so PadConfig is usable here.
        // Without Grid the map opens. With both modes, ShowDrawingMapFirst decides. With Grid
        // alone the grid opens.
        _Modes = PadConfig.GetCurrentPadAppearanceConfig().PendingViewModes;

        // Sans grille, le plan dessine ; sinon, le plan seulement s'il est permis et demande en premier.
        _IsDrawnMap = !_Modes.Allows(EPadPendingViewModes.Grid)
                    || (_Modes.Allows(EPadPendingViewModes.Map) && PosSaleSettings.ShowDrawingMapFirst(Vm.ViewModelService));
    }

    [Inject] private PadConfigBlobService PadConfig { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "ptp");

        // With one room or none, no selector is drawn.
        if (Rooms.Count > 1)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "ptp-rooms");

            foreach (var room in Rooms)
            {
                builder.OpenElement(4, "button");
                builder.AddAttribute(5, "type", "button");
                // A null class value makes Blazor omit the attribute, so only the current room is
                // marked "on".
                builder.AddAttribute(6, "class", room.SalesLocationId == Room?.SalesLocationId ? "on" : null);
                builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    // The callback's receiver is this component, so the click re-renders it, which
                    // moves the "on" class and passes the new Room to the child.
                    _RoomId = room.SalesLocationId;
                }));
                builder.AddContent(8, room.Name);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        if (_IsDrawnMap)
        {
            builder.OpenComponent<PadPendingMap>(9);
            builder.AddComponentParameter(10, nameof(PadPendingMap.Vm), Vm);
            builder.AddComponentParameter(11, nameof(PadPendingMap.Room), Room);
            // Both branches relay the same OnPick, so the parent receives a SalesLocationItem
            // whichever mode is showing.
            builder.AddComponentParameter(12, nameof(PadPendingMap.OnPick), EventCallback.Factory.Create<SalesLocationItem>(this, OnPick));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<PadPendingGrid>(13);
            // These names are plain strings, checked only at runtime, and must match
            // PadPendingGrid's parameter properties.
            builder.AddComponentParameter(14, "Vm", Vm);
            builder.AddComponentParameter(15, "Room", Room);
            builder.AddComponentParameter(16, "OnPick", EventCallback.Factory.Create<SalesLocationItem>(this, OnPick));
            builder.CloseComponent();
        }

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "ptp-bar");

        // The label names the mode the toggle switches to.
        if (_Modes.Allows(EPadPendingViewModes.Grid) && _Modes.Allows(EPadPendingViewModes.Map))
        {
            builder.OpenElement(19, "button");
            builder.AddAttribute(20, "type", "button");
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                _IsDrawnMap = !_IsDrawnMap;
            }));
            builder.AddContent(22, _IsDrawnMap ? "GRILLE" : "PLAN");
            builder.CloseElement();
        }

        builder.OpenElement(23, "button");
        builder.AddAttribute(24, "type", "button");
        builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnLeave));
        builder.AddContent(26, LeaveLabel);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(28, Styles);
    }

    private const string Styles = """
<style>
.ptp {
    display: flex;
    flex-direction: column;
    flex: 1;
    min-height: 0;
}

.ptp-rooms {
    display: flex;
    flex-shrink: 0;
    gap: 4px;
    overflow-x: auto;
    padding: 4px 0;
}

.ptp-rooms button,
.ptp-bar button {
    flex-shrink: 0;
    min-height: 36px;
    padding: 0 14px;
    border: 1px solid var(--p-divider, #e5e5ea);
    border-radius: 18px;
    background: var(--p-surface, #ffffff);
    color: var(--p-on-surface, #1e1e2e);
    font-family: inherit;
    font-size: 13px;
    font-weight: 700;
    cursor: pointer;
    touch-action: manipulation;
}

.ptp-rooms button.on {
    border-color: var(--p-primary, #2f6fed);
    background: var(--p-primary, #2f6fed);
    color: var(--p-on-primary, #ffffff);
}

.ptp-bar {
    display: flex;
    flex-shrink: 0;
    justify-content: space-between;
    padding: 6px 0;
}
</style>
""";
}
