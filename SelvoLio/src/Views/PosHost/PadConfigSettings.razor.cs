/*
 * Renders the settings page of a pad profile from a view model, building the whole render tree by
 * hand. Each time the view model raises PropertyChanged, the whole page is rendered again. Edits
 * go straight into Vm.Appearance, PadGestures or the rows of Vm.Rows through setter lambdas that
 * are handed to small fragment helpers for toggles, segmented choices, dimension fields and the
 * reorderable function list. Dragging a row's grip reorders Vm.Rows in place. A fixed row height
 * turns the vertical distance moved into a number of positions. The drag state fields are shared
 * by StartDrag, DragTo, EndDrag, FunctionList and ShouldRender, and disposal unhooks the listener
 * before calling Vm.SaveOnExit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Brimera.Objects;
using Brimera.Objects.Pad;
using Brimera.Objects.Services.Models;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Implements IDisposable so that Blazor calls Dispose when the component leaves the page, which
/// unhooks the view model listener and runs the exit save.
/// </summary>
public class PadConfigSettings : ComponentBase, IDisposable
{
    /// <summary>
    /// Every member dereferences Vm without a null check, so the parent must supply it before
    /// OnInitialized subscribes to it.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public PadConfigSettingsViewModel Vm { get; set; }

    /// <summary>
    /// Déconnecte les écouteurs.
    /// </summary>
    public void Dispose()
    {
        // Unhooking first means that any PropertyChanged raised during SaveOnExit no longer queues
        // a render on a component being torn down.
        Vm.PropertyChanged -= Changed;
        Vm.SaveOnExit();
    }

    /// <summary>
    /// Rafraîchit à chaque évolution. Toute la page se redessine.
    /// </summary>
    protected override void OnInitialized() =>
        Vm.PropertyChanged += Changed;

    /// <summary>
    /// An event callback normally triggers a render. When DragTo found nothing to move, it sets
    /// _SkipRender, and that one render is dropped. The flag is cleared at once, so the next render
    /// goes ahead.
    /// </summary>
    protected override bool ShouldRender()
    {
        if (_SkipRender)
        {
            _SkipRender = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Position in the row list of the row being dragged, or -1 when no drag is running. DragTo
    /// ignores pointer moves while it is negative, and FunctionList uses it to highlight the row.
    /// </summary>
    private int _Dragged = -1;
    /// <summary>
    /// Must equal the fixed 56px height of .pcs-fn in Styles, because DragTo turns pixel distance
    /// into positions by dividing by it.
    /// </summary>
    private const double RowHeight = 56;
    /// <summary>
    /// Pointer Y that matches the dragged row's current slot. It moves by whole rows after each
    /// move, so the fraction of a row left over carries into the next pointer move.
    /// </summary>
    private double _DragY;
    /// <summary>
    /// Set only by DragTo when a move lands on the same slot, and consumed by ShouldRender.
    /// </summary>
    private bool _SkipRender;

    /// <summary>
    /// Libellé du profil en cours d'édition.
    /// </summary>
    private string ProfileName =>
        !string.IsNullOrWhiteSpace(Vm.Appearance.Name) ? Vm.Appearance.Name : Vm.SelectedMode.DefaultName();

    /// <summary>
    /// Toggled by the options header button and cleared by the sheet's OnClose. While true,
    /// BuildRenderTree adds the profile sheet.
    /// </summary>
    private bool _OptionsOpen;

    /// <summary>
    /// Each tuple pairs a mode with its label, and the array order is the button order in the
    /// segment. Being expression-bodied, the property builds a new array on every access.
    /// </summary>
    private static (EMapStrictMode Mode, string Label)[] MapStrictModes =>
    [
        (EMapStrictMode.Prompt, PadRes.MapStrictPrompt),
        (EMapStrictMode.Deny, PadRes.MapStrictDeny),
        (EMapStrictMode.Allow, PadRes.MapStrictAllow),
    ];

    private static (ESetMode Mode, string Label)[] SetModes =>
    [
        (ESetMode.Default, PadRes.EntryLikePos),
        (ESetMode.Grouped, PadRes.EntryGrouped),
        (ESetMode.Individual, PadRes.EntryIndividual),
    ];

    private static (EPadUserLoginMode Mode, string Label)[] UserLoginModes =>
    [
        (EPadUserLoginMode.UserList, PadRes.UserLoginList),
        (EPadUserLoginMode.Code, PadRes.UserLoginCode),
    ];

    private static (EAdjectiveMode Mode, string Label)[] AdjectiveModes =>
    [
        (EAdjectiveMode.Grouped, PadRes.EntryGrouped),
        (EAdjectiveMode.Individual, PadRes.EntryIndividual),
    ];

    /// <summary>
    /// Emitted as raw markup after the section on every render. The .pcs-fn height is tied to
    /// RowHeight, and touch-action on the grip keeps dragging from scrolling the page.
    /// </summary>
    private const string Styles = """
        <style>
            .pcs { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }
            .pcs main { flex: 1; min-height: 0; overflow-y: auto; padding: 8px 12px; }
            .pcs h3 { margin: 14px 0 6px; font-size: 15px; }
            .pcs-note { margin: 0 0 10px; color: var(--p-muted, #808080); font-size: 12px; }
            .pcs-profile { margin: 4px 0 0; color: var(--p-muted, #808080); font-size: 15px; }
            .pcs-profile b { color: var(--p-on-surface, #1e1e2e); }
            .pcs-name { padding: 8px 18px 0; }
            .pcs-name .pcs-note { margin: 6px 0 4px; }
            /* Une ligne : libellé en petit, valeur dessous. Des blocs : Chromium 80 ne fait pas d'un bouton un conteneur flex. */
            .pcs-row { display: block; width: 100%; margin: 0 0 10px; padding: 8px 12px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 8px; background: var(--p-surface, #ffffff); color: inherit; font: inherit; text-align: left; cursor: pointer; touch-action: manipulation; }
            .pcs-row small { display: block; color: var(--p-muted, #808080); font-size: 12px; }
            .pcs-row b { display: block; min-height: 22px; font-size: 16px; font-weight: 700; }
            /* Une fonction : sa bande de couleur à gauche, telle qu'elle sortira. Hauteur fixe (constante RowHeight) : le glisser déduit la place visée de la distance parcourue. */
            .pcs-fn { box-sizing: border-box; height: 56px; padding: 6px 0 6px 12px; border-top: 1px solid var(--ps-line); border-left: 6px solid transparent; }
            .ps-card > .pcs-fn:first-child { border-top: 0; }
            .pcs-drag { background: var(--p-divider, #c9c9d0); }
            .pcs-fn-top { display: flex; align-items: center; height: 44px; }
            .pcs-fn-top b { flex: 1; min-width: 0; margin: 0 8px; }
            /* touch-action: none sur la poignée seule : le glisser n'y défile pas la page, le reste de la ligne la défile. */
            .pcs-grip { flex: 0 0 auto; width: 56px; height: 44px; line-height: 44px; text-align: center; font-size: 24px; font-style: normal; color: var(--p-muted, #808080); touch-action: none; user-select: none; }
            .pcs aside { position: absolute; top: 60px; right: 0; bottom: 0; left: 0; display: flex; align-items: center; justify-content: center; background: #ffffffcc; }
        </style>
        """;

    /// <summary>
    /// Called on pointerdown over a row's grip with that row's position and the pointer's ClientY.
    /// </summary>
    private void StartDrag(int position, double y)
    {
        _Dragged = position;
        _DragY = y;
    }

    /// <summary>
    /// Moves the dragged row toward the slot under the pointer, working out how many whole rows the
    /// pointer has travelled since _DragY.
    /// </summary>
    private void DragTo(List<PadFunctionRow> rows, double y)
    {
        if (_Dragged < 0)
            return;

        // Math.Round rounds midpoints to even. From _DragY 100 to y 190 the pointer travels 90 px,
        // 90/56 is about 1.61, and delta is 2. A travel of 28 px gives 0.5, which rounds to 0.
        var delta = (int)Math.Round((y - _DragY) / RowHeight);
        // Keeps the target inside the list. In a list of 5 rows, dragging from position 4 by +2
        // clamps the target to 4.
        var target = Math.Clamp(_Dragged + delta, 0, rows.Count - 1);
        // Delta is recomputed after clamping, so at either end of the list it shrinks, possibly to
        // zero.
        delta = target - _Dragged;
        if (delta == 0)
        {
            // Nothing moved, so the render this pointermove would cause is dropped, which keeps
            // frequent pointer events cheap.
            _SkipRender = true;
            return;
        }

        /* Un cran à la fois. */
        for (var step = 0; step < Math.Abs(delta); step++)
            PadFunctionRow.Move(rows, _Dragged + step * Math.Sign(delta), Math.Sign(delta));

        // The dragged index follows the row. _DragY advances by whole rows: from 100 with delta 2
        // it becomes 212, so the pointer at 190 is now -22 px away, and that rounds to 0 on the
        // next move.
        _Dragged += delta;
        _DragY += delta * RowHeight;
    }

    /// <summary>
    /// Runs on pointerup and pointercancel. It does not set _SkipRender, so the following render
    /// removes the drag highlight.
    /// </summary>
    private void EndDrag() =>
        _Dragged = -1;

    /// <summary>
    /// InvokeAsync marshals the render onto the component's dispatcher, because the view model may
    /// raise PropertyChanged from elsewhere.
    /// </summary>
    private void Changed(object? sender, PropertyChangedEventArgs e) =>
        InvokeAsync(StateHasChanged);

    /// <summary>
    /// Sequence numbers are fixed literals per call site so Blazor's diffing can match frames
    /// between renders. The section holds the header, the main content, the optional options sheet
    /// and the optional busy overlay, and Styles follows as a sibling.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "pcs");

        // The back button runs BackCommand, and both header buttons are disabled while Vm.IsBusy.
        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "phd phd-r");
        builder.OpenComponent<PadHeaderButton>(4);
        builder.AddComponentParameter(5, "Disabled", Vm.IsBusy);
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, () => Vm.BackCommand.Execute(null)));
        builder.AddComponentParameter(7, "AriaLabel", PadRes.SaveAndBack);
        builder.CloseComponent();
        builder.OpenElement(8, "b");
        // Double-clicking the title runs DisplayViewModelNameCommand. The small element below
        // shows Vm.ViewModelName only while IsViewModelNameVisible is true.
        builder.AddAttribute(9, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.DisplayViewModelNameCommand.Execute(null)));
        builder.AddContent(10, PadRes.GeneralSettingsTitle);
        builder.CloseElement();
        builder.OpenComponent<PadHeaderButton>(11);
        builder.AddComponentParameter(12, "Disabled", Vm.IsBusy);
        // Flipping a local field inside an event callback is enough to get a render that shows or
        // hides the options sheet.
        builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create(this, () => _OptionsOpen = !_OptionsOpen));
        builder.AddComponentParameter(14, "Path", PadHeaderButton.OptionsPath);
        builder.AddComponentParameter(15, "AriaLabel", PadRes.Options);
        builder.AddComponentParameter(16, "Label", PadHeaderButton.OptionsLabel);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(17, "main");
        if (Vm.IsViewModelNameVisible)
        {
            builder.OpenElement(18, "small");
            builder.AddContent(19, Vm.ViewModelName);
            builder.CloseElement();
        }
        builder.OpenElement(20, "p");
        builder.AddAttribute(21, "class", "pcs-profile");
        builder.AddContent(22, PadRes.PadProfile);
        builder.AddContent(23, " : ");
        builder.OpenElement(24, "b");
        builder.AddContent(25, ProfileName);
        builder.CloseElement();
        builder.CloseElement();

        /* Affichage */
        Heading(builder, 26, PadRes.SectionDisplay);

        builder.OpenElement(27, "button");
        builder.AddAttribute(28, "type", "button");
        builder.AddAttribute(29, "class", "pcs-row");
        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.SelectThemeCommand.Execute(null)));
        builder.OpenElement(31, "small");
        builder.AddContent(32, PadRes.ThemeMode);
        builder.CloseElement();
        builder.OpenElement(33, "b");
        // The theme row only shows the current label. Changing the theme goes through
        // SelectThemeCommand.
        builder.AddContent(34, PadConfigSettingsViewModel.ThemeLabel(Vm.Appearance.PadTheme));
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(35, "button");
        builder.AddAttribute(36, "type", "button");
        builder.AddAttribute(37, "class", "pcs-row");
        builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.SelectKeyboardStyleCommand.Execute(null)));
        builder.OpenElement(39, "small");
        builder.AddContent(40, PadRes.ProductKeyboardStyle);
        builder.CloseElement();
        builder.OpenElement(41, "b");
        builder.AddContent(42, Vm.KeyboardStyleLabel);
        builder.CloseElement();
        builder.OpenElement(43, "small");
        builder.AddContent(44, PadRes.ProductKeyboardStyleHint);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "ps-card");
        // Toggle setters write straight into Vm.Appearance. The render after the event shows the
        // new value, and any PropertyChanged from the view model queues another render.
        builder.AddContent(47, Toggle(PadRes.HideKeyboardImages, Vm.Appearance.HideKeyboardImages, value => Vm.Appearance.HideKeyboardImages = value));
        builder.CloseElement();

        // The arguments after the unit are minimum, maximum and default. Cart height here runs
        // from 0 to 100 percent with a default of 50, and the three calls with a trailing argument
        // also pass a step size.
        builder.AddContent(48, Dimension(PadRes.DimCartHeight, PadRes.DimCartHeightHint, "%", 0, 100, 50, Vm.Appearance.CartHeightPercent, v => Vm.Appearance.CartHeightPercent = v));
        builder.AddContent(49, Dimension(PadRes.DimCartRow, PadRes.DimCartRowHint, "px", 24, 64, 24, Vm.Appearance.CartRowHeight, v => Vm.Appearance.CartRowHeight = v));
        builder.AddContent(50, Dimension(PadRes.DimActionRow, PadRes.DimActionRowHint, "px", 40, 96, 56, Vm.Appearance.ActionRowHeight, v => Vm.Appearance.ActionRowHeight = v));
        builder.AddContent(51, Dimension(PadRes.DimCartFont, PadRes.DimCartFontHint, "px", 8, 28, 13, Vm.Appearance.CartFontSize, v => Vm.Appearance.CartFontSize = v));
        builder.AddContent(52, Dimension(PadRes.DimPageRow, PadRes.DimPageRowHint, "px", 0, 140, 38, Vm.Appearance.ProductPageRowHeight, v => Vm.Appearance.ProductPageRowHeight = v, 2));
        builder.AddContent(53, Dimension(PadRes.DimPageWidth, PadRes.DimPageWidthHint, "px", 0, 300, 90, Vm.Appearance.ProductPageButtonWidth, v => Vm.Appearance.ProductPageButtonWidth = v, 5));
        builder.AddContent(54, Dimension(PadRes.DimTileRow, PadRes.DimTileRowHint, "px", 40, 200, 56, Vm.Appearance.ProductItemRowHeight, v => Vm.Appearance.ProductItemRowHeight = v, 2));
        builder.AddContent(55, Dimension(PadRes.DimTileFont, PadRes.DimTileFontHint, "px", 8, 28, 13, Vm.Appearance.ProductItemFontSize, v => Vm.Appearance.ProductItemFontSize = v));

        // Gesture toggles appear only when PadGestures.IsAvailable, and they write to PadGestures
        // rather than to Vm.Appearance.
        if (PadGestures.IsAvailable)
        {
            Heading(builder, 56, PadRes.SectionGestures);
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "ps-card");
            builder.AddContent(59, Toggle(PadRes.SwipePages, PadGestures.SwipePages, value => PadGestures.SwipePages = value));
            builder.AddContent(60, Toggle(PadRes.SwipeFull, PadGestures.SwipeFull, value => PadGestures.SwipeFull = value));
            builder.AddContent(61, Toggle(PadRes.SwipeLines, PadGestures.SwipeLines, value => PadGestures.SwipeLines = value));
            builder.CloseElement();
        }

        Heading(builder, 62, PadRes.ActionButtons);

        // Passes the Vm.Rows list instance itself, which the drag handlers reorder in place.
        builder.AddContent(63, FunctionList(Vm.Rows));

        // The floor plan section is shown only when there is at least one room.
        if (Vm.Rooms.Count > 0)
        {
            Heading(builder, 64, PadRes.FloorPlan);
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "ps-card");
            builder.OpenElement(67, "label");
            builder.AddAttribute(68, "class", "ps-row");
            builder.OpenElement(69, "span");
            builder.AddContent(70, PadRes.DefaultRoom);
            builder.CloseElement();
            builder.OpenElement(71, "select");
            // The selected value is matched against the option values, which are room.OrderIndex.
            // The stored index is therefore an OrderIndex and not the position in Vm.Rooms.
            builder.AddAttribute(72, "value", Vm.Appearance.DefaultSalesLocationIndex);
            // A missing or non-numeric value falls back to 0.
            builder.AddAttribute(73, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Vm.Appearance.DefaultSalesLocationIndex = int.TryParse(e.Value?.ToString(), out var index) ? index : 0));
            // Reusing sequences 74 to 76 on each pass is allowed inside a loop, where Blazor
            // matches frames by order.
            foreach (SalesLocation room in Vm.Rooms)
            {
                builder.OpenElement(74, "option");
                builder.AddAttribute(75, "value", room.OrderIndex);
                builder.AddContent(76, room.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddContent(77, Toggle(PadRes.DrawingMapFirst, Vm.Appearance.ShowDrawingMapFirst, value => Vm.Appearance.ShowDrawingMapFirst = value));
            builder.AddContent(78, Toggle(PadRes.MapFirst, Vm.Appearance.IsMapFirst, value => Vm.Appearance.IsMapFirst = value));
            builder.CloseElement();
        }

        Heading(builder, 79, PadRes.OrdersSection);

        // Each hint paragraph sits directly above the segment it describes.
        Hint(builder, 80, PadRes.MapStrict);
        builder.AddContent(81, Segment(MapStrictModes, Vm.Appearance.MapStrictMode, strict => Vm.Appearance.MapStrictMode = strict));
        Hint(builder, 82, PadRes.SetMode);
        builder.AddContent(83, Segment(SetModes, Vm.Appearance.SetMode, mode => Vm.Appearance.SetMode = mode));
        Hint(builder, 84, PadRes.AdjectiveMode);
        builder.AddContent(85, Segment(AdjectiveModes, Vm.Appearance.AdjectiveMode, mode => Vm.Appearance.AdjectiveMode = mode));
        builder.OpenElement(86, "div");
        builder.AddAttribute(87, "class", "ps-card");
        builder.AddContent(88, Toggle(PadRes.AddNewSalesOrder, Vm.Appearance.IsAddNewSalesOrderVisible, value => Vm.Appearance.IsAddNewSalesOrderVisible = value));
        builder.CloseElement();

        Heading(builder, 89, PadRes.PaymentSection);

        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "ps-card");
        builder.AddContent(92, Toggle(PadRes.SplitNote, Vm.Appearance.IsSalesOrderSplitVisible, value => Vm.Appearance.IsSalesOrderSplitVisible = value));
        builder.AddContent(93, Toggle(PadRes.SplitPayment, Vm.Appearance.IsSalesOrderPaymentSplitVisible, value => Vm.Appearance.IsSalesOrderPaymentSplitVisible = value));
        builder.AddContent(94, Toggle(PadRes.PrintProof, Vm.Appearance.IsPrintProofVisible, value => Vm.Appearance.IsPrintProofVisible = value));
        builder.CloseElement();

        Heading(builder, 95, PadRes.UserLoginMode);
        builder.AddContent(96, Segment(UserLoginModes, Vm.Appearance.UserLoginMode, mode => Vm.Appearance.UserLoginMode = mode));
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "ps-card");
        builder.AddContent(99, Toggle(PadRes.ConfigProtected, Vm.Appearance.IsConfigProtected, value => Vm.Appearance.IsConfigProtected = value));
        builder.CloseElement();
        // Closes main, so the sheet and the busy overlay come after the scrolling content.
        builder.CloseElement();

        /* La fiche des options : la barre du haut reste visible, son bouton refermant la fiche. */
        if (_OptionsOpen)
        {
            // The wrapper sets --p-bar-height to 60px for the sheet inside it, matching the height
            // of the top bar.
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "style", "--p-bar-height: 60px");
            builder.OpenComponent<PadMenuSheet>(102);
            builder.AddComponentParameter(103, "Form", PadMenuSheet.EForm.Page);
            builder.AddComponentParameter(104, "Title", PadRes.PadProfile);
            builder.AddComponentParameter(105, "OnClose", EventCallback.Factory.Create(this, () => _OptionsOpen = false));
            // The method group is cast to RenderFragment so the sheet renders ProfileSheet as its
            // child content.
            builder.AddComponentParameter(106, "ChildContent", (RenderFragment)ProfileSheet);
            builder.CloseComponent();
            builder.CloseElement();
        }

        // The busy overlay is rendered last inside the section, after the sheet, with
        // Vm.BusyMessage.
        if (Vm.IsBusy)
        {
            builder.OpenComponent<PadBusy>(107);
            builder.AddComponentParameter(108, "Message", Vm.BusyMessage);
            builder.CloseComponent();
        }
        builder.CloseElement();

        // Styles is added after the section has closed, so the style block is a sibling of the
        // page rather than inside it.
        builder.AddMarkupContent(109, Styles);
    }

    /// <summary>
    /// Offsetting the inner sequence by 1000 keeps it clear of the caller's literals, which run
    /// from 0 to 109. Heading at 26 uses 1026 for its text.
    /// </summary>
    private static void Heading(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenElement(sequence, "h3");
        builder.AddContent(sequence + 1000, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Same offset scheme as Heading. Hint at 80 uses 1080 for the class and 2080 for the text.
    /// </summary>
    private static void Hint(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenElement(sequence, "p");
        builder.AddAttribute(sequence + 1000, "class", "ps-hint");
        builder.AddContent(sequence + 2000, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Profils au choix, puis le nom du profil.
    /// </summary>
    private void ProfileSheet(RenderTreeBuilder builder)
    {
        // Renders one radio-like button per profile. The selected one gets a filled circle and
        // aria-checked true.
        foreach (var (mode, text) in Vm.Profiles)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "lmn-row");
            builder.AddAttribute(3, "role", "radio");
            builder.AddAttribute(4, "aria-checked", Vm.SelectedMode == mode);
            // Each iteration of a foreach gets its own mode variable, so every button passes its
            // own mode to SelectModeCommand.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.SelectModeCommand.Execute(mode)));
            builder.AddContent(6, Vm.SelectedMode == mode ? "● " : "○ ");
            builder.AddContent(7, text);
            builder.CloseElement();
        }

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "pcs-name");
        builder.OpenComponent<PadField>(10);
        builder.AddComponentParameter(11, "Label", PadRes.Name);
        // The placeholder shows the selected mode's default name, which is also what ProfileName
        // displays when the name is blank.
        builder.AddComponentParameter(12, "Placeholder", Vm.SelectedMode.DefaultName());
        // A null name is shown as an empty field.
        builder.AddComponentParameter(13, "Value", Vm.Appearance.Name ?? string.Empty);
        // Clearing the field stores an empty string. ProfileName treats that as blank and falls
        // back to the default name.
        builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Vm.Appearance.Name = value));
        builder.CloseComponent();
        builder.OpenElement(15, "p");
        builder.AddAttribute(16, "class", "pcs-note");
        builder.AddContent(17, PadRes.SaveScopeProfile);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Returns a fragment that captures the arguments and renders a PadDimension whose ValueChanged
    /// runs the given setter.
    /// </summary>
    private RenderFragment Dimension(string label, string hint, string unit, double minimum, double maximum, double defaultValue, double? value, Action<double?> set, double? stepSize = null) =>
        builder =>
        {
            builder.OpenComponent<PadDimension>(0);
            builder.AddComponentParameter(1, "Label", label);
            builder.AddComponentParameter(2, "Hint", hint);
            builder.AddComponentParameter(3, "Unit", unit);
            builder.AddComponentParameter(4, "Minimum", minimum);
            builder.AddComponentParameter(5, "Maximum", maximum);
            // StepSize is passed only when the caller gives one, so otherwise PadDimension keeps
            // whatever default it has.
            if (stepSize is { } step)
                builder.AddComponentParameter(6, "StepSize", step);
            builder.AddComponentParameter(7, "Default", defaultValue);
            builder.AddComponentParameter(8, "Value", value);
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<double?>(this, set));
            builder.CloseComponent();
        };

    /// <summary>
    /// Segment d'état : un bouton par choix, celui en vigueur marqué.
    /// </summary>
    private RenderFragment Segment<TMode>((TMode Mode, string Label)[] modes, TMode current, Action<TMode> select) =>
        builder =>
        {
            // Renders one button per mode in array order.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "ps-seg");
            foreach (var (mode, text) in modes)
            {
                builder.OpenElement(2, "button");
                builder.AddAttribute(3, "type", "button");
                // EqualityComparer<TMode>.Default compares the generic modes. A null class value
                // makes Blazor leave the attribute out, so only the current choice gets "on".
                builder.AddAttribute(4, "class", EqualityComparer<TMode>.Default.Equals(current, mode) ? "on" : null);
                // Each iteration gets its own mode variable, so each button selects its own mode.
                builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => select(mode)));
                builder.AddContent(6, text);
                builder.CloseElement();
            }
            builder.CloseElement();
        };

    /// <summary>
    /// Returns a labelled checkbox switch whose onchange passes the new state to the setter.
    /// isReadOnly maps to the disabled attribute.
    /// </summary>
    private RenderFragment Toggle(string label, bool value, Action<bool> set, bool isReadOnly = false) =>
        builder =>
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "ps-row ps-tap");
            builder.OpenElement(2, "span");
            builder.AddContent(3, label);
            builder.CloseElement();
            builder.OpenElement(4, "input");
            builder.AddAttribute(5, "type", "checkbox");
            builder.AddAttribute(6, "class", "ps-switch");
            builder.AddAttribute(7, "checked", value);
            builder.AddAttribute(8, "disabled", isReadOnly);
            // Anything other than a boxed true, including null, is passed as false.
            builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => set(e.Value is true)));
            builder.CloseElement();
            builder.CloseElement();
        };

    /// <summary>
    /// Une fonction par ligne : visibilité, libellé, déplacement au doigt par la poignée.
    /// </summary>
    private RenderFragment FunctionList(List<PadFunctionRow> rows) =>
        builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "ps-card");
            // One row per function in list order, each with a visibility switch, the function's
            // label and a drag grip.
            for (var position = 0; position < rows.Count; position++)
            {
                var row = rows[position];
                // The loop counter is copied because a for variable is shared by all lambdas.
                // Without the copy, every grip would start a drag at rows.Count.
                var index = position;
                builder.OpenElement(2, "div");
                // The row at _Dragged gets pcs-drag, so the highlight follows the row as DragTo
                // moves it.
                builder.AddAttribute(3, "class", index == _Dragged ? "pcs-fn pcs-drag" : "pcs-fn");
                // The left border shows the row's effective colour.
                builder.AddAttribute(4, "style", "border-left-color: " + row.EffectiveColor);
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "pcs-fn-top");
                builder.OpenElement(7, "input");
                builder.AddAttribute(8, "type", "checkbox");
                builder.AddAttribute(9, "class", "ps-switch");
                builder.AddAttribute(10, "checked", row.IsVisible);
                // Writes the row's visibility directly on the row object in Vm.Rows.
                builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => row.IsVisible = e.Value is true));
                builder.CloseElement();
                builder.OpenElement(12, "b");
                builder.AddContent(13, PadFunctionDefaults.Label(row.Function));
                builder.CloseElement();
                builder.OpenElement(14, "i");
                builder.AddAttribute(15, "class", "pcs-grip");
                builder.AddAttribute(16, "aria-hidden", "true");
                // Only the grip carries the pointer handlers, and ClientY is the coordinate that
                // StartDrag and DragTo compare.
                builder.AddAttribute(17, "onpointerdown", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, e => StartDrag(index, e.ClientY)));
                // Every move goes through DragTo with the same list, which reorders it and may
                // suppress the render.
                builder.AddAttribute(18, "onpointermove", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, e => DragTo(rows, e.ClientY)));
                // The event arguments are ignored, and up and cancel both just end the drag.
                builder.AddAttribute(19, "onpointerup", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, EndDrag));
                builder.AddAttribute(20, "onpointercancel", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.PointerEventArgs>(this, EndDrag));
                builder.AddMarkupContent(21, "≡");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        };
}
