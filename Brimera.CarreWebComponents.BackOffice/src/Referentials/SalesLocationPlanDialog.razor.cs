/*
 * Shows one room of a sales location as a full-screen floor plan that can be edited, and writes
 * table and decoration changes through the API services. OnInitializedAsync copies the parameters.
 * ReloadRoomsAsync then fetches fresh rooms, tables and decorations, and SelectRoom filters them
 * down to the room on screen. Dragging, resizing and nudging happen in the imported planEditor.js
 * module, which reports selection and zoom through the JSInvokable methods; this class reads the
 * pending moves from it only in SaveChangesAsync. Changing room, opening bulk edit and closing the
 * dialog all save first, and each canvas rebuild bumps _CanvasVersion so that OnAfterRenderAsync
 * re-initialises the module on the new element.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.TechnicalServices;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>
/// Plan d'une salle en plein écran, inspiré de la saisie v3.
/// Toute la manipulation (déplacer, dimensionner) passe par le module JS du canvas.
/// </summary>
[Authorize]
public class SalesLocationPlanDialog : ComponentBase, IAsyncDisposable
{
    /// <summary>Type de table et image de représentation associés.</summary>
    private static readonly (string Code, string TextKey, string Image)[] s_TableTypes =
    [
        ("SP", "PlanAddTableSP", "V4/TableCarreBleu"),
        ("EMP", "PlanAddTableEMP", "V4/EMP"),
        ("LIV", "PlanAddTableLIV", "V4/LIV"),
        ("LIM", "PlanAddTableLIM", "V4/LIM"),
        ("UBER EATS", "PlanAddTableUBE", "V4/UBE"),
        ("DELIVEROO", "PlanAddTableDLV", "V4/DLV"),
    ];

    /// <summary>
    /// Image names offered as plants in the add menu. AddPlantAsync turns each into a 64 by 64
    /// decoration, and SalesLocationDecorationDialog.ImageUrl resolves its preview.
    /// </summary>
    private static readonly string[] s_PlantImages = ["Plante0164", "Plante0264", "Plante0364"];

    /// <summary>
    /// Each Icon constant holds inline SVG path markup that MudIcon renders as the button icon;
    /// IconBack also serves as the left nudge arrow.
    /// </summary>
    private const string IconBack = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
    private const string IconRoom = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C8.13 2 5 5.13 5 9c0 5.25 7 13 7 13s7-7.75 7-13c0-3.87-3.13-7-7-7zm0 9.5c-1.38 0-2.5-1.12-2.5-2.5s1.12-2.5 2.5-2.5 2.5 1.12 2.5 2.5-1.12 2.5-2.5 2.5z\"/>";
    private const string IconOptions = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>";
    private const string IconAdd = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 13h-6v6h-2v-6H5v-2h6V5h2v6h6v2z\"/>";
    private const string IconCopy = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M16 1H4c-1.1 0-2 .9-2 2v14h2V3h12V1zm3 4H8c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h11c1.1 0 2-.9 2-2V7c0-1.1-.9-2-2-2zm0 16H8V7h11v14z\"/>";
    private const string IconUp = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M4 12l1.41 1.41L11 7.83V20h2V7.83l5.58 5.59L20 12l-8-8-8 8z\"/>";
    private const string IconRight = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 4l-1.41 1.41L16.17 11H4v2h12.17l-5.58 5.59L12 20l8-8z\"/>";
    private const string IconDown = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M20 12l-1.41-1.41L13 16.17V4h-2v12.17l-5.58-5.59L4 12l8 8 8-8z\"/>";
    private const string IconEdit = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 17.25V21h3.75L17.81 9.94l-3.75-3.75L3 17.25zM20.71 7.04c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.39-.39-1.02-.39-1.41 0l-1.83 1.83 3.75 3.75 1.83-1.83z\"/>";
    private const string IconDelete = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";
    private const string IconZoomOut = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14zM7 9h5v1H7z\"/>";
    private const string IconZoomIn = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/><path d=\"M12 10h-2v2H9v-2H7V9h2V7h1v2h2v1z\"/>";

    /// <summary>
    /// Stylesheet added as markup after the dialog; its class names match the ones
    /// BuildDialogContent emits. The plan-selected, plan-active and plan-changed states are never
    /// added by this class's render code, and the resize handle is displayed only under
    /// plan-selected.
    /// </summary>
    private const string PlanStyle = """
        <style>
            .plan-screen { height: 100%; max-height: 100%; display: flex; flex-direction: column; }
            .plan-screen .mud-dialog-content { display: flex; flex-direction: column; flex: 1; min-height: 0; padding: 0; overflow: hidden; }
            .plan-top { display: flex; align-items: center; flex-shrink: 0; background: var(--mud-palette-surface); border-bottom: 1px solid var(--mud-palette-divider); }
            .plan-tabs { display: flex; flex: 1; min-width: 0; overflow-x: auto; white-space: nowrap; }
            .plan-body { display: flex; flex: 1; min-height: 0; }
            .plan-wrap { flex: 1; min-width: 0; overflow: auto; touch-action: pan-x pan-y; }
            .plan-side { display: flex; flex-direction: column; align-items: center; width: 88px; flex-shrink: 0; overflow-y: auto; border-left: 1px solid var(--mud-palette-divider); background: var(--mud-palette-surface); }
            .plan-side > .mud-menu { flex-shrink: 0; }
            .plan-btn { display: flex; flex-direction: column; align-items: center; justify-content: center; flex-shrink: 0; width: 76px; height: 60px; margin: 4px; padding: 4px; border: 0; border-radius: 6px; background: var(--mud-palette-background-gray, #e4e4e7); color: var(--mud-palette-text-primary); cursor: pointer; font: inherit; }
            .plan-btn .mud-icon-root { width: 28px; height: 28px; font-size: 28px; }
            .plan-btn span { font-size: 11px; font-weight: bold; text-transform: uppercase; }
            .plan-btn:disabled { opacity: .4; cursor: default; }
            .plan-btn:focus { outline: 2px solid var(--mud-palette-primary); }
            .plan-top .plan-btn { background: var(--mud-palette-surface); }
            .plan-top .plan-btn span { font-size: 12px; }
            .plan-top .plan-room { width: auto; min-width: 76px; padding: 4px 12px; border-bottom: 3px solid transparent; border-radius: 0; }
            .plan-top .plan-room-current { border-bottom-color: var(--mud-palette-primary); }
            .plan-nudges { display: flex; flex-direction: column; align-items: center; flex-shrink: 0; margin: 4px 0; }
            .plan-nudge-row { display: flex; }
            .plan-arrow { width: 32px; height: 32px; margin: 2px; padding: 0; touch-action: none; }
            .plan-delete { color: var(--mud-palette-error); }
            .plan-foot { display: flex; align-items: center; flex-shrink: 0; min-height: 36px; padding: 4px 12px; border-top: 1px solid var(--mud-palette-divider); background: var(--mud-palette-surface); }
            .plan-foot [data-plan-xy] { flex: 1; white-space: pre; }
            .plan-zoom { width: 28px; height: 28px; margin: 0 4px; padding: 0; }
            .plan-zoom .mud-icon-root { width: 20px; height: 20px; font-size: 20px; }
            .plan-zoom-value { min-width: 42px; text-align: center; font-size: 12px; }
            .plan-menu-image { margin-right: 8px; vertical-align: middle; }
            .plan-canvas { position: relative; outline: none; }
            .plan-item { position: absolute; box-sizing: border-box; display: flex; align-items: center; justify-content: center; cursor: grab; touch-action: none; user-select: none; -webkit-user-select: none; }
            .plan-table-image { position: absolute; top: 0; left: 0; width: 100%; height: 100%; object-fit: contain; border-radius: 10px; pointer-events: none; }
            .plan-table-image.plan-filled { object-fit: cover; }
            .plan-deco-image { position: absolute; top: 0; left: 0; width: 100%; height: 100%; object-fit: contain; pointer-events: none; }
            .plan-item.plan-selected { z-index: 1; }
            /* Une bordure suit les coins, même sur Chromium 80. */
            .plan-item.plan-selected::after { content: ""; position: absolute; top: -4px; left: -4px; right: -4px; bottom: -4px; border: 3px solid blue; border-radius: 12px; pointer-events: none; }
            .plan-item.plan-active { cursor: grabbing; box-shadow: 0 0 0 3px var(--mud-palette-primary); z-index: 2; }
            .plan-item.plan-changed { outline: 2px dashed var(--mud-palette-warning); }
            .plan-name { position: relative; font-family: "Segoe UI", Roboto, "Helvetica Neue", Arial, sans-serif; max-width: 100%; font-weight: bold; font-size: 24px; text-align: center; overflow-wrap: break-word; pointer-events: none; }
            .plan-handle { position: absolute; right: 0; bottom: 0; width: 22px; height: 22px; background: var(--mud-palette-text-secondary); cursor: nwse-resize; touch-action: none; display: none; }
            .plan-item.plan-selected .plan-handle { display: block; }
        </style>
        """;

    /// <summary>Modification remontée par le canvas : position et taille d'un élément.</summary>
    private sealed record PlanChange(string Kind, Guid Id, int Top, int Left, int Width, int Height);

    /// <summary>Salle du plan affichée — défaut : la salle ouverte.</summary>
    [Parameter, EditorRequired]
    public SalesLocation Location { get; set; } = null!;

    /// <summary>Tables de l'établissement ; le plan n'affiche que celles de la salle.</summary>
    [Parameter, EditorRequired]
    public IReadOnlyList<SalesLocationItem> Items { get; set; } = [];

    /// <summary>Décorations de l'établissement ; le plan n'affiche que celles de la salle.</summary>
    [Parameter]
    public IReadOnlyList<SalesLocationDecoration> Decorations { get; set; } = [];

    /// <summary>Types de table disponibles sur l'établissement.</summary>
    [Parameter]
    public IReadOnlyList<SalesType> SalesTypes { get; set; } = [];

    /// <summary>Menus de préparation affectables au détail d'une table.</summary>
    [Parameter]
    public IReadOnlyList<PreparationProfil> Profils { get; set; } = [];

    /// <summary>
    /// Cascaded by the enclosing MudBlazor dialog; BackAsync closes it with _Changed as the result
    /// data, so the caller learns whether anything was written.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// JS loads planEditor.js in OnAfterRenderAsync; the other services open dialogs, reload the
    /// configuration, write decorations and tables, show toasts and localize text.
    /// </summary>
    [Inject]
    private IJSRuntime JS { get; set; } = null!;
    [Inject]
    private IDialogService DialogService { get; set; } = null!;
    [Inject]
    private ConfigApiService ConfigApi { get; set; } = null!;
    [Inject]
    private SalesLocationDecorationApiService DecorationApi { get; set; } = null!;
    [Inject]
    private SalesLocationItemApiService SalesLocationItemApi { get; set; } = null!;
    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;
    [Inject]
    private IStringLocalizer<ReferentialsText> L { get; set; } = null!;
    [Inject]
    private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>Toutes les salles ; restent non vide grâce à la salle ouverte.</summary>
    private List<SalesLocation> _Rooms = [];
    /// <summary>Tables de tout l'établissement, toutes salles confondues.</summary>
    private List<SalesLocationItem> _AllItems = [];
    /// <summary>
    /// Decorations of every room; ReloadRoomsAsync refreshes them, and ReplaceDecoration and the
    /// delete paths keep them in step.
    /// </summary>
    private List<SalesLocationDecoration> _AllDecorations = [];
    /// <summary>
    /// _Items and _Decorations hold only the objects of the room on screen and drive rendering,
    /// FreeSpot and the plan size; SelectRoom rebuilds them from the establishment-wide lists.
    /// </summary>
    private List<SalesLocationItem> _Items = [];
    private List<SalesLocationDecoration> _Decorations = [];
    /// <summary>
    /// Room currently on screen; it starts as the Location parameter and changes only through
    /// SelectRoom.
    /// </summary>
    private SalesLocation _Location = null!;
    /// <summary>
    /// Kind is "table" or "deco", matching the data-kind attributes on the canvas, and Id is the
    /// object's Guid; null means nothing is selected.
    /// </summary>
    private (string Kind, Guid Id)? _Selected;
    /// <summary>
    /// Set around API calls; it disables buttons and menus and makes SaveChangesAsync return false,
    /// so room changes, closing and bulk edit wait until the call ends.
    /// </summary>
    private bool _Busy;
    /// <summary>
    /// Set after any successful write and returned to the caller when the dialog closes.
    /// </summary>
    private bool _Changed;
    /// <summary>
    /// Zoom factor kept between 0.5 and 2.0, shown in the footer as a percentage.
    /// </summary>
    private double _Zoom = 1.0;
    /// <summary>
    /// Captured from the canvas div on each render; the div is keyed by _CanvasVersion, so after a
    /// rebuild this refers to the latest canvas.
    /// </summary>
    private ElementReference _Canvas;
    /// <summary>
    /// _Module stays null until the first render has imported planEditor.js, and every JS call
    /// checks it. _Self lets the module call OnZoom and OnSelected.
    /// </summary>
    private IJSObjectReference? _Module;
    private DotNetObjectReference<SalesLocationPlanDialog>? _Self;
    /// <summary>Incrémenté à chaque reconstruction du canvas, pour le réinitialiser.</summary>
    private int _CanvasVersion;
    /// <summary>Incrémenté à chaque changement de sélection — remet à zéro l'affichage de la position.</summary>
    private int _PlaceVersion;
    /// <summary>Version du canvas déjà initialisée côté JS.</summary>
    private int _InitializedCanvasVersion = -1;

    /// <summary>Le plan est toujours au moins aussi grand que l'écran.</summary>
    private int Width => Math.Max(936, _Items.Select(t => t.Left + t.Width).Concat(_Decorations.Select(d => d.Left + d.Width)).DefaultIfEmpty(0).Max() + 100);
    /// <summary>
    /// Both sizes add a 100-pixel margin to the farthest edge of any table or decoration, and have
    /// a floor. For example, a table with Left 900 and Width 120 gives 1020 + 100 = 1120 for Width.
    /// An empty room gives 0 + 100, raised to 936 by 560.
    /// </summary>
    private int Height => Math.Max(560, _Items.Select(t => t.Top + t.Height).Concat(_Decorations.Select(d => d.Top + d.Height)).DefaultIfEmpty(0).Max() + 100);
    /// <summary>
    /// Both properties resolve the selection against the lists on screen. Each returns null when
    /// the selection is of the other kind or the object is no longer in the room, so callers test
    /// them in turn.
    /// </summary>
    private SalesLocationDecoration? SelectedDecoration => _Selected is { Kind: "deco", Id: var id } ? _Decorations.FirstOrDefault(d => d.SalesLocationDecorationId == id) : null;
    private SalesLocationItem? SelectedTable => _Selected is { Kind: "table", Id: var id } ? _Items.FirstOrDefault(t => t.SalesLocationItemId == id) : null;

    /// <summary>
    /// Rendering can start while the reload is still awaited, so the working lists are filled from
    /// the parameters first and the opened room is drawn straight away.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        _Location       = Location;
        _Rooms          = [Location];
        _AllItems       = Items.ToList();      // le paramètre ne doit pas être muté
        _AllDecorations = Decorations.ToList();
        // Before the reload, the displayed lists hold only the items of the opened room.
        // SelectRoom filters them again once the reload succeeds.
        _Items          = Items.Where(i => i.SalesLocationId == Location.SalesLocationId).ToList();      // copie de travail de la salle affichée
        _Decorations    = Decorations.Where(d => d.SalesLocationId == Location.SalesLocationId).ToList();

        // On success the reload replaces these lists and bumps _CanvasVersion, so a canvas already
        // initialised from the parameters is initialised again with server data.
        await ReloadRoomsAsync();
    }

    /// <summary>Recharge les salles et les tables : d'autres stations ont pu les modifier depuis l'ouverture.</summary>
    private async Task ReloadRoomsAsync()
    {
        // Requests only the SalesLocation flag of the configuration; the response's room, table
        // and decoration arrays are read below.
        ApiResult<ConfigObject> result = await ConfigApi.GetConfigObjectAsync(
            new ConfigObjectFilter
            {
                Flags = ETransferConfigDataFlag.SalesLocation,
            });

        // A failed call and a successful call without rooms both keep the current lists. Only the
        // failure is reported, using the generic load message when ApiMessages gives nothing.
        if (result is not { IsSuccess: true, Data.SalesLocations: { Length: > 0 } rooms })
        {
            if (result is { IsSuccess: false })
                Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
            return;
        }

        _Rooms = rooms.ToList();
        // Re-adds the opened room when the server list lacks it; this keeps _Rooms non-empty and
        // guarantees that the First lookup below finds it.
        if (_Rooms.All(r => r.SalesLocationId != _Location.SalesLocationId))
            _Rooms.Add(_Location);

        // Tabs follow OrderIndex; LINQ OrderBy is stable, so rooms with equal OrderIndex keep the
        // server order.
        _Rooms = _Rooms.OrderBy(r => r.OrderIndex).ToList();
        // Tables and decorations are replaced only when the response includes them; a missing
        // array leaves the earlier copy in place.
        if (result.Data.SalesLocationItems is { } items) _AllItems = items.ToList();
        if (result.Data.SalesLocationDecorations is { } decorations) _AllDecorations = decorations.ToList();

        // Reselects the current room by id so that _Location points at the fresh server object,
        // then filters again and rebuilds the canvas.
        SelectRoom(_Rooms.First(r => r.SalesLocationId == _Location.SalesLocationId));
    }

    /// <summary>Affiche une salle ; un nouveau canvas est monté pour la dessiner.</summary>
    private void SelectRoom(SalesLocation room)
    {
        // Filters from the establishment-wide lists, so objects created or deleted while another
        // room was on screen are already reflected.
        _Location     = room;
        _Items        = _AllItems.Where(i => i.SalesLocationId == room.SalesLocationId).ToList();
        _Decorations  = _AllDecorations.Where(d => d.SalesLocationId == room.SalesLocationId).ToList();

        // The bumped canvas version makes the next render drop the old canvas element, and the
        // module is initialised again on the new one.
        RestartCanvas();
    }

    /// <summary>Efface la sélection et remet à zéro l'affichage de la position.</summary>
    private void ClearSelection()
    {
        _Selected = null;
        // The footer span is keyed by _PlaceVersion; bumping it recreates the span, which drops
        // the position text the module wrote into it.
        _PlaceVersion++;
    }

    /// <summary>Nouveau canvas : réinitialisé côté JS au prochain rendu.</summary>
    private void RestartCanvas()
    {
        ClearSelection();
        // A new key value makes Blazor discard the canvas div and create a fresh one.
        // OnAfterRenderAsync then calls init on it, because the version now differs from
        // _InitializedCanvasVersion.
        _CanvasVersion++;
    }

    /// <summary>Les positions ne sont pas enregistrées : on demande avant de quitter la salle.</summary>
    private async Task ChangeRoomAsync(SalesLocation room)
    {
        // Clicking the current tab, or any tab during an API call, does nothing. Otherwise unsaved
        // moves are sent first, and a failed save keeps the user in the current room.
        if (_Busy || room.SalesLocationId == _Location.SalesLocationId) return;
        if (!await SaveChangesAsync())
            return;

        SelectRoom(room);
    }

    /// <summary>Enregistre les positions si besoin, puis retourne à la liste. Annulation si l'enregistrement a échoué.</summary>
    private async Task BackAsync()
    {
        // The dialog stays open when saving fails or another operation holds _Busy, so unsaved
        // moves are kept.
        if (await SaveChangesAsync())
            MudDialog.Close(DialogResult.Ok(_Changed));
    }

    /// <summary>Modification groupée des tables de la salle affichée.</summary>
    private async Task BulkEditAsync()
    {
        // Pending moves are saved first so the bulk dialog works on the positions the server
        // holds.
        if (!await SaveChangesAsync())
            return;

        // Passes the tables of the room on screen, plus every sales type except the one coded DIR;
        // EditSelectedAsync applies the same filter.
        DialogParameters<SalesLocationItemsBulkDialog> parameters = new()
        {
            { x => x.Items, _Items },
            { x => x.Location, _Location },
            { x => x.SalesTypes, new List<SalesType>(SalesTypes.Where(t => t.Code != "DIR")) },
            { x => x.Profils, Profils },
        };

        // The inner await opens the full-screen dialog; the outer await waits for it to close and
        // yields its result.
        DialogResult? result = await (await DialogService.ShowAsync<SalesLocationItemsBulkDialog>(
            string.Empty,
            parameters,
            new DialogOptions
            {
                FullScreen     = true,
                NoHeader       = true,
                CloseButton    = false,
                CloseOnEscapeKey = false,
            })).Result;

        // Only a closed dialog whose data is true means something was written; a cancel or any
        // other result leaves the plan untouched.
        if (result is not { Canceled: false, Data: true })
            return;

        _Changed = true;
        // The bulk changes were made by the other dialog, so everything is reloaded from the
        // server instead of patched locally; the reload also rebuilds the canvas.
        await ReloadRoomsAsync();
        StateHasChanged();
    }

    /// <summary>Couleur appliquée comme fond uniquement ; <see cref="string.Empty"/> sans couleur.</summary>
    private static string Fill(string? color)
    {
        // Returns the declaration with a leading space so it can be appended straight after
        // another declaration. When ColorSelect.Css yields null, nothing is added and the
        // background stays the stylesheet default.
        string? css = ColorSelect.Css(color);
        return css is null ? string.Empty : $" background-color: {css};";
    }

    /// <summary>Fond et couleur du texte d'une décoration, libres.</summary>
    private static string DecorationStyle(SalesLocationDecoration decoration)
    {
        // For Top 10, Left 20, Width 100, Height 8 the base is "top: 10px; left: 20px; width:
        // 100px; height: 8px;". The background from Fill follows, then a text colour only when
        // ForeColor maps to a CSS value.
        string style = $"top: {decoration.Top}px; left: {decoration.Left}px; width: {decoration.Width}px; height: {decoration.Height}px;" + Fill(decoration.BackColor);
        string? foreColor = ColorSelect.Css(decoration.ForeColor);
        return style + (foreColor is null ? string.Empty : $" color: {foreColor};");
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // The module import and the .NET reference are made once, after the first render, when the
        // DOM exists for JS interop.
        if (firstRender)
        {
            _Self = DotNetObjectReference.Create(this);
            _Module = await JS.InvokeAsync<IJSObjectReference>("import", "./_content/Brimera.CarreWebComponents.BackOffice/planEditor.js");
        }

        // Nothing happens until the module is loaded, or when this canvas version is already
        // initialised, so renders that do not rebuild the canvas skip init.
        if (_Module is null || _InitializedCanvasVersion == _CanvasVersion)
            return;

        // Recorded before the awaits, so a render that happens during them does not initialise the
        // same canvas a second time.
        _InitializedCanvasVersion = _CanvasVersion;
        // Copied to a local so both calls target the same element, even if a render during the
        // first await captures a newer reference.
        ElementReference canvas = _Canvas;
        await _Module.InvokeVoidAsync("init", canvas, _Self);
        // Lets the new canvas show the zoom level already chosen.
        await _Module.InvokeVoidAsync("setZoom", canvas, _Zoom);
    }

    /// <summary>Zoom modifié côté canvas : le niveau est repris ici.</summary>
    [JSInvokable]
    public void OnZoom(double zoom)
    {
        // Rounded to one decimal and clamped like SetZoomAsync: 2.34 becomes 2.3 and 2.7 becomes
        // 2.0. StateHasChanged is needed because the call comes from JS, not from a Blazor event
        // handler.
        _Zoom = Math.Clamp(Math.Round(zoom, 1), 0.5, 2.0);
        StateHasChanged();
    }

    /// <summary>50 à 200 % par pas de 10 %. Le canvas grossit, la page défile.</summary>
    private async Task SetZoomAsync(double zoom)
    {
        // Rounding removes floating drift from the ±0.1 buttons: 0.7 + 0.1 gives
        // 0.7999999999999999, rounded to 0.8. The 0.5 and 2.0 limits that disable the buttons are
        // therefore reached exactly, and 0.5 - 0.1 is clamped back to 0.5.
        _Zoom = Math.Clamp(Math.Round(zoom, 1), 0.5, 2.0);

        if (_Module is not null)
            await _Module.InvokeVoidAsync("setZoom", _Canvas, _Zoom);
    }

    [JSInvokable]
    public void OnSelected(string kind, string id)
    {
        // An empty kind, or an id that does not parse as a Guid, clears the selection. Otherwise
        // the pair is stored as given, and SelectedTable or SelectedDecoration resolves it.
        _Selected = kind.Length > 0 && Guid.TryParse(id, out Guid guid)
            ? (kind, guid)
            : null;

        // Re-renders so the side buttons enable or disable with the new selection; the call
        // arrives from JS, outside any Blazor event.
        StateHasChanged();
    }

    /// <summary>
    /// Starts moving the selected element on the canvas in the given direction, where dx and dy are
    /// -1, 0 or 1 as passed by RenderNudge; StopNudgeAsync ends the move.
    /// </summary>
    private async Task StartNudgeAsync(int dx, int dy)
    {
        if (_Module is not null)
            await _Module.InvokeVoidAsync("startNudge", _Canvas, dx, dy);
    }

    /// <summary>
    /// stopNudge takes no canvas argument. It is also called before changes are read and on
    /// disposal, so no move keeps running past those points.
    /// </summary>
    private async Task StopNudgeAsync()
    {
        if (_Module is not null)
            await _Module.InvokeVoidAsync("stopNudge");
    }

    /// <summary>
    /// Stops any nudge and lets the module reset the canvas, then rebuilds it from _Items and
    /// _Decorations. Those lists still hold the last saved positions, so unsaved moves are dropped.
    /// </summary>
    private async Task ResetAsync()
    {
        if (_Module is not null)
        {
            await StopNudgeAsync();
            await _Module.InvokeVoidAsync("reset", _Canvas);
            RestartCanvas();
        }
    }

    /// <summary>Premier emplacement libre, balayage par pas de 10.</summary>
    private (int Top, int Left) FreeSpot(int width, int height)
    {
        // Rectangles of every table and decoration in the room on screen.
        var placed = _Items.Select(t => (t.Top, t.Left, t.Width, t.Height))
                      .Concat(_Decorations.Select(d => (d.Top, d.Left, d.Width, d.Height)))
                      .ToList();

        // Scans rows from top to bottom and left to right in steps of 10, and returns the first
        // spot whose rectangle overlaps none. With one 100 by 100 table at 10,10, a 64 by 64
        // request fails at left 10 and succeeds at left 110, because 110 < 10 + 100 is false;
        // edges that only touch do not count as overlap.
        for (int top = 10; top <= Height; top += 10)
            for (int left = 10; left <= Width - width; left += 10)
                if (!placed.Any(p => left < p.Left + p.Width && left + width > p.Left && top < p.Top + p.Height && top + height > p.Top))
                    return (top, left);

        // Fallback when no free spot is found within the current plan size.
        return (10, 10);
    }

    private async Task AddTableAsync(SalesType type, string image)
    {
        // The request carries an id made here, the room, the chosen type and image, and an empty
        // name; the object the server returns, not this request, is what gets drawn.
        _Busy = true;
        try
        {
            ApiResult<SalesLocationItem> result = await SalesLocationItemApi.CreateSalesLocationItemApiAsync(
                new SalesLocationItem
                {
                    SalesLocationItemId = Guid.NewGuid(),
                    SalesLocationId     = _Location.SalesLocationId,
                    SalesTypeId         = type.SalesTypeId,
                    ImageSource         = image,
                    Name                = string.Empty,
                });

            // A failure or empty data shows the API message, or the generic one, and leaves the
            // plan unchanged; the finally clears _Busy either way.
            if (!result.IsSuccess || result.Data is null)
            {
                Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
                return;
            }

            // ReplaceTable appends the new table to the establishment list, and to _Items when its
            // room is the one on screen, so the next render draws it.
            ReplaceTable(result.Data);
            _Changed = true;
            Snackbar.Add(L["TableCreated"], Severity.Success);
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Plants are created directly, without a dialog, as 64 by 64 objects at 10,10 with a
    /// transparent background; FreeSpot is not used, so a plant may cover an existing element.
    /// </summary>
    private Task AddPlantAsync(string image) =>
        CreateDecorationAsync(new SalesLocationDecoration
        {
            SalesLocationDecorationId = Guid.NewGuid(),
            SalesLocationId           = _Location.SalesLocationId,
            Top                       = 10,
            Left                      = 10,
            Width                     = 64,
            Height                    = 64,
            Text                      = string.Empty,
            ImageSource               = image,
            BackColor                 = "Transparent",
            ForeColor                 = string.Empty,
        });

    /// <summary>Remplace ou ajoute une table dans la liste de son établissement ; la sélection la suit dans la salle affichée.</summary>
    private void ReplaceTable(SalesLocationItem table)
    {
        // Upserts by id into the establishment-wide list first, so the table survives room
        // switches even when it belongs to another room.
        int i = _AllItems.FindIndex(t => t.SalesLocationItemId == table.SalesLocationItemId);
        if (i < 0) _AllItems.Add(table); else _AllItems[i] = table;

        // Tables of other rooms are not drawn and need no further work.
        if (table.SalesLocationId != _Location.SalesLocationId)
            return;

        i = _Items.FindIndex(t => t.SalesLocationItemId == table.SalesLocationItemId);
        // A table new to the room is appended; there is no earlier geometry to compare.
        if (i < 0) { _Items.Add(table); return; }

        // The render key includes Top, Left, Width and Height, so a change in any of them
        // recreates the element; the selection is cleared along with it.
        SalesLocationItem old = _Items[i];
        // Déplacement pris en compte par l'API : saisie non enregistrée annulée.
        if (_Selected is { Kind: "table", Id: var id }
            && id == table.SalesLocationItemId
            && (old.Top != table.Top || old.Left != table.Left || old.Width != table.Width || old.Height != table.Height))
        {
            ClearSelection();
        }

        // Replaced in place, so the table keeps its drawing order.
        _Items[i] = table;
    }

    /// <summary>Remplace ou ajoute une décoration dans la liste de son établissement ; la sélection la suit dans la salle affichée.</summary>
    private void ReplaceDecoration(SalesLocationDecoration decoration)
    {
        // Same upsert as ReplaceTable, but for decorations: the establishment list first, then the
        // list for the room on screen.
        int i = _AllDecorations.FindIndex(d => d.SalesLocationDecorationId == decoration.SalesLocationDecorationId);
        if (i < 0) _AllDecorations.Add(decoration); else _AllDecorations[i] = decoration;

        if (decoration.SalesLocationId != _Location.SalesLocationId)
            return;

        i = _Decorations.FindIndex(d => d.SalesLocationDecorationId == decoration.SalesLocationDecorationId);
        if (i < 0) { _Decorations.Add(decoration); return; }

        SalesLocationDecoration old = _Decorations[i];
        // As for tables, a change of geometry on the selected decoration recreates its keyed
        // element, so the selection is cleared.
        if (_Selected is { Kind: "deco", Id: var id }
            && id == decoration.SalesLocationDecorationId
            && (old.Top != decoration.Top || old.Left != decoration.Left || old.Width != decoration.Width || old.Height != decoration.Height))
        {
            ClearSelection();
        }

        _Decorations[i] = decoration;
    }

    private async Task AddDecorationAsync()
    {
        (int top, int left) = FreeSpot(64, 64);

        // A free-form decoration at the first free 64 by 64 spot, with no text, image or colours
        // yet; it reaches the API only through the dialog's save callback.
        SalesLocationDecoration decoration = new()
        {
            SalesLocationDecorationId = Guid.NewGuid(),
            SalesLocationId           = _Location.SalesLocationId,
            Top                       = top,
            Left                      = left,
            Width                     = 64,
            Height                    = 64,
            Text                      = string.Empty,
            ImageSource               = string.Empty,
            BackColor                 = string.Empty,
            ForeColor                 = string.Empty,
        };

        // The callback returns null on success and an error message otherwise, which is an empty
        // string when the API gave none; ShowDecorationAsync sets _Changed once the dialog reports
        // success.
        await ShowDecorationAsync(decoration, async created =>
        {
            ApiResult<SalesLocationDecoration> result = await DecorationApi.CreateSalesLocationDecorationApiAsync(created);
            if (!result.IsSuccess || result.Data is null)
                return ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty;

            ReplaceDecoration(result.Data);
            Snackbar.Add(L["DecorationCreated"], Severity.Success);
            return null;
        });
    }

    /// <summary>
    /// A line is a black decoration created without a dialog at 10,10: a horizontal line is 100
    /// wide and 10 high, a vertical one 8 wide and 100 high.
    /// </summary>
    private Task AddLineAsync(bool vertical) =>
        CreateDecorationAsync(new SalesLocationDecoration
        {
            SalesLocationDecorationId = Guid.NewGuid(),
            SalesLocationId           = _Location.SalesLocationId,
            Top                       = 10,
            Left                      = 10,
            Width                     = vertical ? 8 : 100,
            Height                    = vertical ? 100 : 10,
            Text                      = string.Empty,
            ImageSource               = string.Empty,
            BackColor                 = "Black",
            ForeColor                 = "Black",
        });

    /// <summary>
    /// Shared by plants, lines and decoration copies. It posts the object, merges the server's copy
    /// through ReplaceDecoration, and reports a failure with the API message or the generic one.
    /// </summary>
    private async Task CreateDecorationAsync(SalesLocationDecoration decoration)
    {
        _Busy = true;
        try
        {
            ApiResult<SalesLocationDecoration> result = await DecorationApi.CreateSalesLocationDecorationApiAsync(decoration);
            if (!result.IsSuccess || result.Data is null)
            {
                Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
                return;
            }

            ReplaceDecoration(result.Data);
            _Changed = true;
            Snackbar.Add(L["DecorationCreated"], Severity.Success);
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Tables are checked before decorations, and only one branch can run because the selection has
    /// a single kind.
    /// </summary>
    private async Task CopyAsync()
    {
        _Busy = true;
        try
        {
            // For a table, the server builds the duplicate from a new id and the source id, and
            // the returned copy is inserted like a new table.
            if (SelectedTable is { } table)
            {
                // Copie créée par l'API.
                ApiResult<SalesLocationItem> copy = await SalesLocationItemApi.DuplicateSalesLocationItemApiAsync(Guid.NewGuid(), table.SalesLocationItemId);

                if (!copy.IsSuccess || copy.Data is null)
                {
                    Snackbar.Add(ApiMessages.ForDisplay(copy.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
                    return;
                }

                ReplaceTable(copy.Data);
                _Changed = true;
                Snackbar.Add(L["TableCopied"], Severity.Success);
                return;
            }

            // A decoration is cloned through a serialize and deserialize round trip, so the object
            // on screen is not touched. The clone gets a new id and is shifted 10 pixels right and
            // down so it does not sit exactly on its source, then it is created like any new
            // decoration.
            if (SelectedDecoration is { } decoration)
            {
                SalesLocationDecoration copy = ObjectHelper.DeserializeObject<SalesLocationDecoration>(ObjectHelper.SerializeObject(decoration, false), false);
                copy.SalesLocationDecorationId = Guid.NewGuid();
                copy.Top                       += 10;
                copy.Left                      += 10;
                // CreateDecorationAsync clears _Busy in its own finally before this method's
                // finally runs; both leave it false.
                await CreateDecorationAsync(copy);
            }
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>Supprime les objets visuels du plan, un par un comme la suppression unitaire.</summary>
    private async Task ClearPlanAsync()
    {
        // Yes picks tables, No picks decorations and Cancel returns null, so a single message box
        // chooses the kind to clear.
        bool? tables = await DialogService.ShowMessageBoxAsync(L["PlanClear"],
                                                               L["PlanClearChoose"],
                                                               yesText: L["PlanClearTables"],
                                                               noText: L["PlanClearDecorations"],
                                                               cancelText: L["Cancel"]);

        // A second confirmation names the chosen kind in lower case; anything but Yes stops before
        // any deletion.
        if (tables is null
            || await DialogService.ShowMessageBoxAsync(L["Confirm"], L["PlanClearConfirm", L[tables.Value ? "PlanClearTables" : "PlanClearDecorations"].Value.ToLower()], yesText: L["Yes"], cancelText: L["No"]) != true)
            return;

        _Busy = true;
        int count = 0;
        try
        {
            // Each object is deleted by its own call, iterating over a snapshot because the live
            // lists shrink inside the loop. The first failure stops the loop, and objects already
            // deleted stay deleted.
            if (tables.Value)
            {
                // Tables de la salle affichée uniquement.
                foreach (SalesLocationItem table in _Items.ToList())
                {
                    ApiResult<bool> result = await SalesLocationItemApi.DeleteSalesLocationItemApiAsync(table);
                    if (!result.IsSuccess)
                    {
                        // Table failures go through ReportTableDeleteFailure, so a refused method
                        // shows the dedicated message.
                        ReportTableDeleteFailure(ApiMessages.ForDisplay(result.ErrorMessage));
                        break;
                    }

                    _Items.Remove(table);
                    _AllItems.RemoveAll(i => i.SalesLocationItemId == table.SalesLocationItemId);
                    // count feeds the success message and tells whether anything changed.
                    count++;
                }
            }
            else
            {
                foreach (SalesLocationDecoration decoration in _Decorations.ToList())
                {
                    ApiResult<bool> result = await DecorationApi.DeleteSalesLocationDecorationApiAsync(decoration);
                    if (!result.IsSuccess)
                    {
                        Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty, Severity.Error);
                        break;
                    }

                    _Decorations.Remove(decoration);
                    _AllDecorations.RemoveAll(d => d.SalesLocationDecorationId == decoration.SalesLocationDecorationId);
                    count++;
                }
            }
        }
        finally
        {
            _Busy = false;
        }

        // When the first deletion already failed, nothing changed and the error toast is the only
        // feedback.
        if (count == 0)
            return;

        // Cleared because the selected object may be among the deleted ones; the next render drops
        // the removed elements from the canvas.
        ClearSelection();
        _Changed = true;
        Snackbar.Add(L["PlanCleared", count], Severity.Success);
    }

    /// <summary>Modification de l'élément sélectionné : table dans le détail v3, décoration par le formulaire.</summary>
    private async Task EditSelectedAsync()
    {
        // Table editing hands saving to EditTableAsync through the Save parameter. The dialog's
        // result is not awaited, because the callback updates the plan itself.
        if (SelectedTable is { } table)
        {
            await DialogService.ShowAsync<SalesLocationItemDialog>(
                string.Empty,
                new DialogParameters<SalesLocationItemDialog>
                {
                    { x => x.Item, table },
                    { x => x.SalesTypes, new List<SalesType>(SalesTypes.Where(t => t.Code != "DIR")) },
                    { x => x.Profils, Profils },
                    { x => x.Save, edited => EditTableAsync(table, edited) },
                },
                new DialogOptions
                {
                    MaxWidth        = MaxWidth.Small,
                    FullWidth       = true,
                    CloseOnEscapeKey = true,
                });
            return;
        }

        // Decorations go through EditDecorationAsync, which reads the selection again.
        if (SelectedDecoration is { } decoration)
            await EditDecorationAsync();
    }

    /// <summary>Enregistre l'état v3 du détail pour la table éditée ; <see langword="null"/> en cas de succès.</summary>
    private async Task<string?> EditTableAsync(SalesLocationItem previous, SalesLocationItem edited)
    {
        // La référence locale peut être remplacée par un déplacement : on relit la dernière.
        previous = _Items.First(i => i.SalesLocationItemId == previous.SalesLocationItemId);

        (string? denied, SalesLocationItem item) = await PlanTableSave.RunAsync(SalesLocationItemApi, previous, edited);

        // Whenever RunAsync returns an instance other than previous, that instance is merged and
        // drawn, even if a refusal message comes with it. The message is then returned to the
        // dialog instead of showing the success toast.
        if (!ReferenceEquals(item, previous))
        {
            ReplaceTable(item);
            _Changed = true;
            StateHasChanged();
        }

        if (denied is not null)
            return denied;

        Snackbar.Add(L["TableSaved"], Severity.Success);
        return null;
    }

    private async Task EditDecorationAsync()
    {
        // Nothing happens when the selection is not a decoration.
        if (SelectedDecoration is not { } decoration)
            return;

        // The callback sends the edited copy by PUT and merges the server's answer; returning a
        // message instead of null reports the failure to the dialog.
        await ShowDecorationAsync(decoration, async edited =>
        {
            ApiResult<SalesLocationDecoration> result = await DecorationApi.UpdateSalesLocationDecorationApiAsync(edited);
            if (!result.IsSuccess || result.Data is null)
                return ApiMessages.ForDisplay(result.ErrorMessage) ?? string.Empty;

            ReplaceDecoration(result.Data);
            Snackbar.Add(L["DecorationSaved"], Severity.Success);
            return null;
        });
    }

    /// <summary>
    /// Shared by creation and editing. The save callback does the API work while the dialog is
    /// open, and this method only records _Changed and re-renders when the dialog closes with true.
    /// </summary>
    private async Task ShowDecorationAsync(SalesLocationDecoration decoration, Func<SalesLocationDecoration, Task<string?>> save)
    {
        DialogResult? result = await (await DialogService.ShowAsync<SalesLocationDecorationDialog>(
            string.Empty,
            new DialogParameters<SalesLocationDecorationDialog>
            {
                { x => x.Decoration, decoration },
                { x => x.Save, save },
            },
            new DialogOptions
            {
                MaxWidth         = MaxWidth.Small,
                FullWidth        = true,
                CloseOnEscapeKey = true,
            })).Result;

        if (result is not { Canceled: false, Data: true })
            return;

        _Changed = true;
        StateHasChanged();
    }

    private async Task DeleteDecorationAsync()
    {
        // Needs a selected decoration and a confirmed Yes; a closed box or No leaves it in place.
        if (SelectedDecoration is not { } current
            || await DialogService.ShowMessageBoxAsync(L["Confirm"], L["DecorationDeleteConfirm"], yesText: L["Yes"], cancelText: L["No"]) != true)
            return;

        _Busy = true;
        try
        {
            ApiResult<bool> result = await DecorationApi.DeleteSalesLocationDecorationApiAsync(current);
            if (!result.IsSuccess)
            {
                Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
                return;
            }

            // Removed from the list on screen by reference and from the establishment list by id;
            // the selection is then cleared because its object is gone.
            _Decorations.Remove(current);
            _AllDecorations.RemoveAll(d => d.SalesLocationDecorationId == current.SalesLocationDecorationId);
            ClearSelection();
            _Changed = true;
            Snackbar.Add(L["DecorationDeleted"], Severity.Success);
        }
        finally
        {
            _Busy = false;
        }
    }

    private async Task DeleteTableAsync()
    {
        // The confirmation text includes the table's name.
        if (SelectedTable is not { } table
            || await DialogService.ShowMessageBoxAsync(L["Confirm"], L["TableDeleteConfirm", table.Name], yesText: L["Yes"], cancelText: L["No"]) != true)
            return;

        _Busy = true;
        try
        {
            ApiResult<bool> result = await SalesLocationItemApi.DeleteSalesLocationItemApiAsync(table);
            if (!result.IsSuccess)
            {
                ReportTableDeleteFailure(ApiMessages.ForDisplay(result.ErrorMessage));
                return;
            }

            // Same removal pattern as for decorations: by reference from _Items and by id from
            // _AllItems.
            _Items.Remove(table);
            _AllItems.RemoveAll(i => i.SalesLocationItemId == table.SalesLocationItemId);
            ClearSelection();
            _Changed = true;
            Snackbar.Add(L["TableDeleted"], Severity.Success);
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>Échec de suppression d'une table : un refus de méthode (405) est remplacé par un message explicite.</summary>
    private void ReportTableDeleteFailure(string? reason)
    {
        // A null reason becomes empty so the checks below always run. A reason containing 405, or
        // "method" in any letter case, shows TableDeleteUnsupported; any other reason is shown as
        // given, even when empty.
        reason ??= string.Empty;
        Snackbar.Add(reason.Contains("405") || reason.Contains("Method", StringComparison.OrdinalIgnoreCase) ? L["TableDeleteUnsupported"] : reason, Severity.Error);
    }

    /// <summary>
    /// With no selected table this falls through to DeleteDecorationAsync, which itself returns
    /// when no decoration is selected either.
    /// </summary>
    private Task DeleteSelectedAsync() => SelectedTable is null ? DeleteDecorationAsync() : DeleteTableAsync();

    /// <summary>Enregistrement demandé depuis le menu des options.</summary>
    private async Task SaveAsync() => await SaveChangesAsync();

    /// <summary>
    /// Envoie les positions modifiées : les tables en une requête groupée,
    /// les décorations par PUT. Reconstruit le canvas — ses positions serviront de référence.
    /// <see langword="true"/> si rien n'était modifié ou si tout a été enregistré.
    /// </summary>
    private async Task<bool> SaveChangesAsync()
    {
        // Returning false while busy makes callers that save before leaving treat a running
        // operation like a failed save.
        if (_Busy)
            return false;

        // Without the module nothing can have moved on the canvas, so there is nothing to send.
        if (_Module is null)
            return true;

        _Busy = true;
        try
        {
            // A running nudge is stopped first so the positions read next no longer change.
            await StopNudgeAsync();

            // The module returns the moved or resized elements; an empty array ends here with
            // true, without rebuilding the canvas.
            PlanChange[] changes = await _Module.InvokeAsync<PlanChange[]>("changes", _Canvas);
            if (changes.Length == 0)
                return true;

            // Une seule requête pour toutes les tables modifiées.
            PlanChange[] tables = [.. changes.Where(c => c.Kind == "table")];
            // All table changes go in one move request built from the reported geometry.
            if (tables.Length > 0)
            {
                ApiResult<SalesLocationItem[]> moved = await SalesLocationItemApi.MoveSalesLocationItemsApiAsync(
                    tables.Select(c => new Brimera.Objects.Api.Universal.Payloads.SalesLocationItemPlacement
                    {
                        SalesLocationItemId = c.Id,
                        Top                 = c.Top,
                        Left                = c.Left,
                        Width               = c.Width,
                        Height              = c.Height,
                    }));

                // The save fails if the call fails or if any changed table is missing from the
                // answer. In that case no table is updated locally and the canvas keeps its
                // unsaved moves.
                if (!moved.IsSuccess || moved.Data is null || tables.Any(c => moved.Data.All(t => t.SalesLocationItemId != c.Id)))
                {
                    Snackbar.Add(ApiMessages.ForDisplay(moved.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
                    return false;
                }

                // Each returned table replaces its local copy, which also re-keys its element with
                // the new geometry.
                foreach (SalesLocationItem table in moved.Data)
                    ReplaceTable(table);

                _Changed = true;
            }

            // Une requête PUT par décoration déplacée.
            foreach (PlanChange change in changes.Where(c => c.Kind == "deco"))
            {
                // Each decoration is cloned from the list on screen and given the reported
                // geometry, so the displayed object changes only once the PUT succeeds and
                // ReplaceDecoration merges the answer.
                SalesLocationDecoration decoration = ObjectHelper.DeserializeObject<SalesLocationDecoration>(ObjectHelper.SerializeObject(_Decorations.First(d => d.SalesLocationDecorationId == change.Id), false), false);

                decoration.Top    = change.Top;
                decoration.Left   = change.Left;
                decoration.Width  = change.Width;
                decoration.Height = change.Height;

                ApiResult<SalesLocationDecoration> result = await DecorationApi.UpdateSalesLocationDecorationApiAsync(decoration);
                // A failed PUT stops the loop and returns false. Tables and decorations already
                // saved stay saved, and the canvas is not rebuilt.
                if (!result.IsSuccess || result.Data is null)
                {
                    Snackbar.Add(ApiMessages.ForDisplay(result.ErrorMessage) ?? L["LoadFailed"], Severity.Error);
                    return false;
                }

                ReplaceDecoration(result.Data);
                _Changed = true;
            }

            // The canvas is rebuilt from the saved lists so the module starts again from the
            // stored positions; the toast counts every change, tables and decorations together.
            RestartCanvas();
            Snackbar.Add(L["PlanSavedMessage", changes.Length], Severity.Success);

            return true;
        }
        finally
        {
            _Busy = false;
        }
    }

    public async ValueTask DisposeAsync()
    {
        // The .NET reference is released first, so later calls from the module can no longer reach
        // this disposed component.
        _Self?.Dispose();

        if (_Module is not null)
        {
            try
            {
                // Any running nudge is stopped before the module is disposed; if the circuit is
                // already gone, these calls throw JSDisconnectedException, which is caught below.
                await _Module.InvokeVoidAsync("stopNudge");
                await _Module.DisposeAsync();
            }
            catch (JSDisconnectedException)
            {
                // Circuit déjà fermé : rien à libérer.
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The whole plan is the MudDialog's content; the stylesheet markup is added after the
        // dialog as a sibling, not inside it.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "plan-screen");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)BuildDialogContent);
        builder.CloseComponent();
        builder.AddMarkupContent(3, PlanStyle);
    }

    /// <summary>Barre des salles, canvas, panneau latéral d'outils et pied de page avec le zoom.</summary>
    private void BuildDialogContent(RenderTreeBuilder builder)
    {
        // Tools that act on the selection are disabled during any API call as well as when nothing
        // is selected.
        bool noSelection = _Busy || _Selected is null;

        // Barre du haut : retour, onglets des salles, options.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "plan-top");
        // Back saves before closing.
        RenderButton(builder, 2, "plan-btn", _Busy, BackAsync, IconBack, L["Back"]);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "plan-tabs");
        builder.AddAttribute(5, "role", "tablist");
        // One tab per room, in _Rooms order; the current room carries the highlight class and
        // aria-selected true. Sequence numbers repeat on each iteration, which Blazor allows
        // inside a loop.
        foreach (SalesLocation room in _Rooms)
        {
            bool current = room.SalesLocationId == _Location.SalesLocationId;

            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "type", "button");
            builder.AddAttribute(8, "class", "plan-btn plan-room" + (current ? " plan-room-current" : string.Empty));
            builder.AddAttribute(9, "role", "tab");
            builder.AddAttribute(10, "aria-selected", current ? "true" : "false");
            builder.AddAttribute(11, "disabled", _Busy);
            // Each foreach iteration has its own room variable, so each tab's lambda switches to
            // its own room.
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeRoomAsync(room)));
            builder.OpenComponent<MudIcon>(13);
            builder.AddComponentParameter(14, "Icon", IconRoom);
            builder.CloseComponent();
            builder.OpenElement(15, "span");
            builder.AddContent(16, room.Name);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        // The options menu sits at the right end of the top bar.
        RenderMenu(builder, 17, Origin.BottomRight, IconOptions, L["Options"], BuildOptionsMenu);
        builder.CloseElement();

        // Corps : canvas du plan et panneau latéral.
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "plan-body");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "plan-wrap");

        // The canvas div gets an explicit pixel size from Width and Height, the room background
        // through Fill, and a tabindex so it can take keyboard focus.
        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "plan-canvas");
        builder.AddAttribute(24, "tabindex", "0");
        builder.AddAttribute(25, "style", $"width: {Width}px; height: {Height}px;{Fill(_Location.BackColor)}");
        // Keyed by _CanvasVersion, so RestartCanvas forces a new element, which OnAfterRenderAsync
        // then passes to init.
        builder.SetKey(_CanvasVersion);
        // Captures the current element for the JS calls.
        builder.AddElementReferenceCapture(26, reference => _Canvas = reference);

        // Each table is an absolutely positioned div; its data-* attributes carry the kind, id and
        // starting geometry, the same fields a PlanChange holds.
        foreach (SalesLocationItem table in _Items)
        {
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "plan-item plan-table");
            builder.AddAttribute(29, "data-kind", "table");
            builder.AddAttribute(30, "data-id", table.SalesLocationItemId);
            builder.AddAttribute(31, "data-top", table.Top);
            builder.AddAttribute(32, "data-left", table.Left);
            builder.AddAttribute(33, "data-width", table.Width);
            builder.AddAttribute(34, "data-height", table.Height);
            builder.AddAttribute(35, "style", $"top: {table.Top}px; left: {table.Left}px; width: {table.Width}px; height: {table.Height}px;");
            // The key includes the geometry, so after a save or reload with a new position the
            // element is recreated at that position instead of patched in place.
            builder.SetKey((table.SalesLocationItemId, table.Top, table.Left, table.Width, table.Height));

            // The image is drawn only when PlanImages.Url gives a non-empty URL; IsFilled switches
            // it to the cover fit.
            string? image = PlanImages.Url(table.ImageSource);
            if (!string.IsNullOrEmpty(image))
            {
                builder.OpenElement(36, "img");
                builder.AddAttribute(37, "class", "plan-table-image" + (PlanImages.IsFilled(table.ImageSource) ? " plan-filled" : string.Empty));
                builder.AddAttribute(38, "src", image);
                builder.AddAttribute(39, "alt");
                builder.AddAttribute(40, "draggable", "false");
                builder.CloseElement();
            }

            builder.OpenElement(41, "span");
            builder.AddAttribute(42, "class", "plan-name");
            // Table names use ForeColor when it maps to CSS, otherwise the palette's primary text
            // colour.
            builder.AddAttribute(43, "style", "color: " + (ColorSelect.Css(table.ForeColor) ?? "var(--mud-palette-text-primary)") + ";");
            builder.AddContent(44, table.Name);
            builder.CloseElement();
            // Resize handle, which the stylesheet shows only on an item that has plan-selected.
            builder.AddMarkupContent(45, "<span class=\"plan-handle\"></span>");
            builder.CloseElement();
        }

        // Decorations follow the table layout, with their colours in the inline style from
        // DecorationStyle and their image URL from SalesLocationDecorationDialog.ImageUrl.
        foreach (SalesLocationDecoration decoration in _Decorations)
        {
            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "plan-item plan-deco");
            builder.AddAttribute(48, "data-kind", "deco");
            builder.AddAttribute(49, "data-id", decoration.SalesLocationDecorationId);
            builder.AddAttribute(50, "data-top", decoration.Top);
            builder.AddAttribute(51, "data-left", decoration.Left);
            builder.AddAttribute(52, "data-width", decoration.Width);
            builder.AddAttribute(53, "data-height", decoration.Height);
            builder.AddAttribute(54, "style", DecorationStyle(decoration));
            builder.SetKey((decoration.SalesLocationDecorationId, decoration.Top, decoration.Left, decoration.Width, decoration.Height));

            if (!string.IsNullOrEmpty(decoration.ImageSource))
            {
                builder.OpenElement(55, "img");
                builder.AddAttribute(56, "class", "plan-deco-image");
                builder.AddAttribute(57, "src", SalesLocationDecorationDialog.ImageUrl(decoration.ImageSource));
                builder.AddAttribute(58, "alt");
                builder.AddAttribute(59, "draggable", "false");
                builder.CloseElement();
            }

            builder.OpenElement(60, "span");
            builder.AddAttribute(61, "class", "plan-name");
            // Decoration text inherits the ForeColor set on the div.
            builder.AddContent(62, decoration.Text);
            builder.CloseElement();
            builder.AddMarkupContent(63, "<span class=\"plan-handle\"></span>");
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        // Side panel: add menu, copy, a cross of nudge arrows, edit and delete.
        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "plan-side");
        RenderMenu(builder, 66, Origin.BottomLeft, IconAdd, L["AddMenu"], BuildAddMenu);
        RenderButton(builder, 67, "plan-btn", noSelection, CopyAsync, IconCopy, L["CopyElement"]);

        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "plan-nudges");
        // dx and dy are the direction passed to startNudge: up is 0,-1, left -1,0, right 1,0 and
        // down 0,1.
        RenderNudge(builder, 70, L["MoveUp"], IconUp, 0, -1, noSelection);
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "plan-nudge-row");
        RenderNudge(builder, 73, L["Left"], IconBack, -1, 0, noSelection);
        RenderNudge(builder, 74, L["Right"], IconRight, 1, 0, noSelection);
        builder.CloseElement();
        RenderNudge(builder, 75, L["MoveDown"], IconDown, 0, 1, noSelection);
        builder.CloseElement();

        RenderButton(builder, 76, "plan-btn", noSelection, EditSelectedAsync, IconEdit, L["Edit"]);
        // The delete button dispatches on the kind of the selection through DeleteSelectedAsync.
        RenderButton(builder, 77, "plan-btn plan-delete", noSelection, DeleteSelectedAsync, IconDelete, L["Delete"]);
        builder.CloseElement();
        builder.CloseElement();

        // Pied : position de l'élément (écrite par le JS) et zoom.
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "plan-foot");
        builder.OpenElement(80, "span");
        builder.AddAttribute(81, "data-plan-xy");
        // Keyed by _PlaceVersion, so ClearSelection empties the text the module writes into this
        // span.
        builder.SetKey(_PlaceVersion);
        builder.CloseElement();

        // The zoom buttons are disabled at the limits; at 0.5, for example, zoom-out is off. They
        // show only an icon, so the localized text goes to title and aria-label.
        RenderButton(builder, 82, "plan-btn plan-zoom", _Busy || _Zoom <= 0.5, () => SetZoomAsync(_Zoom - 0.1), IconZoomOut, null, L["ZoomOut"]);

        builder.OpenElement(83, "span");
        builder.AddAttribute(84, "class", "plan-zoom-value");
        // Shown as a whole percentage: 1.1 renders as 110%.
        builder.AddContent(85, $"{_Zoom * 100:0}%");
        builder.CloseElement();

        RenderButton(builder, 86, "plan-btn plan-zoom", _Busy || _Zoom >= 2.0, () => SetZoomAsync(_Zoom + 0.1), IconZoomIn, null, L["ZoomIn"]);
        builder.CloseElement();
    }

    /// <summary>Bouton à icône, avec libellé sous l'icône et/ou infobulle.</summary>
    private void RenderButton(RenderTreeBuilder builder, int sequence, string cssClass, bool disabled, Func<Task> onClick, string icon, string? text, string? title = null)
    {
        // A region gives the button its own sequence numbers, so this helper can be called several
        // times under different parent sequence numbers.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", cssClass);
        // title and aria-label are set only when a title is given; buttons with a visible label
        // skip them.
        if (title is not null)
        {
            builder.AddAttribute(3, "title", title);
            builder.AddAttribute(4, "aria-label", title);
        }
        // disabled is passed as a bool, and Blazor leaves the attribute out when it is false.
        builder.AddAttribute(5, "disabled", disabled);
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.OpenComponent<MudIcon>(7);
        builder.AddComponentParameter(8, "Icon", icon);
        builder.CloseComponent();
        if (text is not null)
        {
            builder.OpenElement(9, "span");
            builder.AddContent(10, text);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>Flèche de déplacement fin : le déplacement dure tant que le bouton est enfoncé.</summary>
    private void RenderNudge(RenderTreeBuilder builder, int sequence, string label, string icon, int dx, int dy, bool disabled)
    {
        // pointerup, pointerleave and pointercancel all call StopNudgeAsync, so releasing outside
        // the button or losing the pointer also ends the move.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "plan-btn plan-arrow");
        builder.AddAttribute(3, "title", (string)L["NudgeHint"]);
        builder.AddAttribute(4, "aria-label", label);
        builder.AddAttribute(5, "disabled", disabled);
        builder.AddAttribute(6, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, () => StartNudgeAsync(dx, dy)));
        builder.AddAttribute(7, "onpointerup", EventCallback.Factory.Create<PointerEventArgs>(this, StopNudgeAsync));
        builder.AddAttribute(8, "onpointerleave", EventCallback.Factory.Create<PointerEventArgs>(this, StopNudgeAsync));
        builder.AddAttribute(9, "onpointercancel", EventCallback.Factory.Create<PointerEventArgs>(this, StopNudgeAsync));
        builder.OpenComponent<MudIcon>(10);
        builder.AddComponentParameter(11, "Icon", icon);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>Menu ouvert par un bouton du plan.</summary>
    private void RenderMenu(RenderTreeBuilder builder, int sequence, Origin anchorOrigin, string icon, string text, RenderFragment items)
    {
        // The activator is drawn with RenderButton and toggles the menu through its context; both
        // the menu and its activator follow _Busy.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudMenu>(0);
        builder.AddComponentParameter(1, "Disabled", _Busy);
        builder.AddComponentParameter(2, "AnchorOrigin", anchorOrigin);
        // Menus open from their top-right corner, placed against the anchor origin the caller
        // chooses.
        builder.AddComponentParameter(3, "TransformOrigin", Origin.TopRight);
        builder.AddAttribute(4, "ActivatorContent", (RenderFragment<MenuContext>)(context => activator =>
            RenderButton(activator, 0, "plan-btn", _Busy, () => context.ToggleAsync(null), icon, text)));
        builder.AddAttribute(5, "ChildContent", items);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderMenuItem(RenderTreeBuilder builder, int sequence, Func<Task> onClick, RenderFragment content)
    {
        // The click runs the given task through an EventCallback bound to this component, so
        // Blazor re-renders the component when the task completes.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudMenuItem>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddAttribute(2, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// A 24-pixel preview image with an empty alt, followed by the label text.
    /// </summary>
    private static void RenderMenuImage(RenderTreeBuilder builder, string? source, string text)
    {
        builder.OpenElement(0, "img");
        builder.AddAttribute(1, "class", "plan-menu-image");
        builder.AddAttribute(2, "src", source);
        builder.AddAttribute(3, "alt");
        builder.AddAttribute(4, "width", "24");
        builder.AddAttribute(5, "height", "24");
        builder.CloseElement();
        builder.AddContent(6, text);
    }

    /// <summary>
    /// Bulk edit saves first, reset discards unsaved moves, and Save writes them without leaving
    /// the room.
    /// </summary>
    private void BuildOptionsMenu(RenderTreeBuilder builder)
    {
        RenderMenuItem(builder, 0, BulkEditAsync, item => item.AddContent(0, (string)L["BulkEdit"]));
        RenderMenuItem(builder, 1, ClearPlanAsync, item => item.AddContent(0, (string)L["PlanClear"]));
        RenderMenuItem(builder, 2, ResetAsync, item => item.AddContent(0, (string)L["PlanReset"]));
        RenderMenuItem(builder, 3, SaveAsync, item => item.AddContent(0, (string)L["Save"]));
    }

    /// <summary>Tables par type disponible, lignes, plantes et décoration libre.</summary>
    private void BuildAddMenu(RenderTreeBuilder builder)
    {
        // Only types present in SalesTypes get an entry, in s_TableTypes order; a code that
        // matches several sales types yields several entries, and a code with no match yields
        // none.
        foreach ((string code, string textKey, string image) in s_TableTypes)
            foreach (SalesType type in SalesTypes.Where(t => t.Code == code))
                RenderMenuItem(builder, 0, () => AddTableAsync(type, image), item => RenderMenuImage(item, PlanImages.Url(image), L[textKey]));

        // Both lines are created straight away, without a dialog.
        RenderMenuItem(builder, 1, () => AddLineAsync(false), item => item.AddContent(0, (string)L["HorizontalLine"]));
        RenderMenuItem(builder, 2, () => AddLineAsync(true), item => item.AddContent(0, (string)L["VerticalLine"]));

        // One entry per plant image, each labelled with the same localized text.
        foreach (string plant in s_PlantImages)
            RenderMenuItem(builder, 3, () => AddPlantAsync(plant), item => RenderMenuImage(item, SalesLocationDecorationDialog.ImageUrl(plant), L["PlanPlant"]));

        // The only entry in the add menu that opens a dialog before anything is created.
        RenderMenuItem(builder, 4, AddDecorationAsync, item => item.AddContent(0, (string)L["AddDecoration"]));
    }
}
