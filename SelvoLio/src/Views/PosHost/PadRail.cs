/*
 * Renders a column of configurable action buttons for the point-of-sale order view. Each slot
 * holds an action code that RailCatalog resolves to an action; the action's label, enabled state
 * and "on" state are computed from the view model and the selected cart line on every render. A
 * tap runs the action. For admin users, holding a pointer still for half a second opens a
 * PadMenuSheet picker for that slot, where another function, an empty slot, a default reset or a
 * fixed button height can be chosen and saved through RailStore. OnParametersSet loads codes and
 * height once per RailId, the pointer handlers and picker callbacks change _Codes, _Height and
 * _Picking, and BuildRenderTree draws from those fields. The static S_Picker points at the rail
 * whose picker was opened last, so TryClosePicker can close it from elsewhere.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PointerEventArgs = Microsoft.AspNetCore.Components.Web.PointerEventArgs;

namespace SelvoLio.Views.PosHost;

/// <summary>Le rail latéral du pavé d'accès rapide : colonne compacte, ou tuiles (<see cref="Tiles"/>).<para/>
/// Les boutons sont configurables : appui long, un menu propose les fonctions disponibles pour cet emplacement (cf. RailStore).</summary>
public class PadRail : ComponentBase, IDisposable
{
    /// <summary>
    /// Hold time in milliseconds before a press counts as long; StartPressAsync waits this long on
    /// a cancellable delay.
    /// </summary>
    private const int LongPressMs = 500;
    /// <summary>
    /// Largest pointer drift allowed on each axis during a hold, in the client coordinates of the
    /// pointer events; moving 13 on either axis cancels the pending long press.
    /// </summary>
    private const double LongPressSlop = 12d;

    /// <summary>
    /// Sections of the picker menu in display order, with French and English headings and the codes
    /// offered in each; codes that RailCatalog.Find returns null for, or that IsOffered rejects,
    /// are left out when the menu renders.
    /// </summary>
    private static readonly (string Fr, string En, string[] Codes)[] S_Groups =
    {
        ("Quantité", "Quantity", new[] { "MinusOne", "PlusOne", "LevelUp", "LevelDown", "AddLevel" }),
        ("Ligne", "Line", new[] { "Edit", "EditConfig", "Delete", "Discount", "Free", "Extras" }),
        ("Ajout", "Add", new[] { "AddByPlu", "ScanProduct" }),
        ("Commande", "Order", new[] { "Send", "Hold", "Cancel", "CashDrawer" }),
        ("Paiement", "Payment", new[] { "Pay" }),
    };

    /// <summary>
    /// Static, so shared by every PadRail instance: the one whose picker was opened most recently,
    /// read by TryClosePicker and cleared by Dispose only for its own instance.
    /// </summary>
    private static PadRail S_Picker;

    /// <summary>
    /// RailId that _Codes and _Height were last loaded for, so a parameter update that keeps the
    /// same id does not reload and discard edits held in memory.
    /// </summary>
    private string _LoadedFor;
    /// <summary>
    /// One action code per slot; its length sets the number of buttons, and PickAsync edits entries
    /// in place.
    /// </summary>
    private string[] _Codes = Array.Empty<string>();
    /// <summary>
    /// Slot index whose picker sheet is open, or null when none is; any value makes BuildRenderTree
    /// render the sheet.
    /// </summary>
    private int? _Picking;
    /// <summary>
    /// Chosen button height in pixels; 0 means Auto, leaving the stylesheet default of 44px compact
    /// or 66px in tiles.
    /// </summary>
    private int _Height;
    private double _PressX;
    private double _PressY;
    /// <summary>
    /// Source of the pending long-press delay; non-null only while a press is being timed, which
    /// MovePress uses as its test for an active press.
    /// </summary>
    private CancellationTokenSource _PressCts;
    /// <summary>
    /// Set when a long press opens the picker, so the click that follows releasing that same press
    /// is swallowed instead of running the slot's action.
    /// </summary>
    private bool _JustOpened;

    [Parameter]
    [EditorRequired]
    public PosOrderViewModel Vm { get; set; }

    [Parameter]
    [EditorRequired]
    public string RailId { get; set; } = string.Empty;

    [Parameter]
    [EditorRequired]
    public string[] Defaults { get; set; } = Array.Empty<string>();

    [Parameter]
    public bool Tiles { get; set; }

    private bool IsFixedHeight => _Height > 0;

    private static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    /// <summary>
    /// Null when nothing is selected or the item is not an editable line; actions receive it to
    /// decide enablement and to act on that line.
    /// </summary>
    private PosSalesOrderDetailModel SelectedLine
    {
        get
        {
            PosSalesOrderItemModel item = Vm.SelectedCartItem;
            if (item == null || !item.IsEditableLine)
            {
                return null;
            }
            return item.PosSalesOrderDetail;
        }
    }

    /// <summary>
    /// Only admins may open the picker; for anyone else a press is never timed.
    /// </summary>
    private bool CanConfigure => NormalizedRoles.Of(Vm.CurrentUserLogin) == ENormalizedRole.Admin;

    /// <summary>
    /// Returns true only when some rail had its picker open; the instance is read once into a
    /// local, and the re-render is queued through InvokeAsync with its task discarded.
    /// </summary>
    public static bool TryClosePicker()
    {
        PadRail picker = S_Picker;
        if (picker?._Picking == null)
        {
            return false;
        }
        picker._Picking = null;
        _ = picker.InvokeAsync(picker.StateHasChanged);
        return true;
    }

    public void Dispose()
    {
        if (S_Picker == this)
        {
            S_Picker = null;
        }
    }

    protected override void OnParametersSet()
    {
        // Defaults only serve as the fallback handed to RailStore.Load; they are reread only when
        // RailId changes.
        if (_LoadedFor == RailId)
        {
            return;
        }
        _LoadedFor = RailId;
        _Codes = RailStore.Load(RailId, Defaults);
        _Height = RailStore.LoadHeight(RailId);
    }

    private string Label(RailAction action)
    {
        // A Dynamic label function, when present, replaces the fixed French or English text; the
        // result is upper-cased with the invariant culture, so "Pay" becomes "PAY".
        string label = action.Dynamic?.Invoke(Vm) ?? (French ? action.Fr : action.En);
        return label.ToUpperInvariant();
    }

    private async Task StartPressAsync(int slot, PointerEventArgs e)
    {
        // Ends any earlier pending press first, so only one timer runs; this also runs for
        // non-admins, clearing stale state.
        CancelPress();
        if (!CanConfigure)
        {
            return;
        }
        _PressX = e.ClientX;
        _PressY = e.ClientY;
        // The token is kept in a local because CancelPress may null or replace _PressCts while the
        // delay is awaited.
        var cts = new CancellationTokenSource();
        _PressCts = cts;
        try
        {
            // MovePress, pointer up, pointer cancel or a new press cancel the token first, which
            // throws here and ends the press quietly.
            await Task.Delay(LongPressMs, cts.Token);
        }
        catch (TaskCanceledException)
        {
            return;
        }
        // The hold lasted the full 500 ms: mark the next click as consumed, open the sheet for
        // this slot and register this rail as the open picker.
        _JustOpened = true;
        _Picking = slot;
        S_Picker = this;
        StateHasChanged();
    }

    private void MovePress(PointerEventArgs e)
    {
        if (_PressCts == null)
        {
            return;
        }
        // Each axis is checked separately against the pointer-down position: from (100, 100), a
        // move to (110, 113) cancels because 13 exceeds 12 vertically.
        if (Math.Abs(e.ClientX - _PressX) > LongPressSlop || Math.Abs(e.ClientY - _PressY) > LongPressSlop)
        {
            CancelPress();
        }
    }

    private void CancelPress()
    {
        // Works with no pending press; cancelling makes StartPressAsync's delay throw, and
        // clearing the field stops MovePress from tracking.
        _PressCts?.Cancel();
        _PressCts?.Dispose();
        _PressCts = null;
    }

    /// <summary>
    /// The enabled flag comes from the render that built the button, not from the state at click
    /// time.
    /// </summary>
    private Task ClickAsync(RailAction action, bool enabled)
    {
        if (_JustOpened)
        {
            _JustOpened = false;
            return Task.CompletedTask;
        }
        if (action != null && enabled)
        {
            action.Run(Vm, SelectedLine);
        }
        return Task.CompletedTask;
    }

    private void SetHeight(int height)
    {
        // Kept in memory and saved at once; 0 selects Auto.
        _Height = height;
        RailStore.SaveHeight(RailId, height);
    }

    private Task PickAsync(int slot, string code)
    {
        // "None" skips the search, so several slots may be empty, while any other code found in a
        // different slot is swapped there: with [Pay, Send, Hold], picking Pay for slot 2 yields
        // [Hold, Send, Pay].
        int existing = code == "None" ? -1 : Array.IndexOf(_Codes, code);
        if (existing >= 0 && existing != slot)
        {
            _Codes[existing] = _Codes[slot];
        }
        _Codes[slot] = code;
        // The whole array is saved and the sheet closed; the EventCallback re-renders afterwards.
        RailStore.Save(RailId, _Codes);
        _Picking = null;
        return Task.CompletedTask;
    }

    private Task ResetAsync()
    {
        // Codes are reloaded from the store with Defaults as fallback, while the height goes back
        // to Auto only in memory here.
        RailStore.Reset(RailId);
        _Codes = RailStore.Load(RailId, Defaults);
        _Height = 0;
        _Picking = null;
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        // Always "pr" plus one layout class, and "pr-fixed" with a set height: tiles at 80px give
        // "pr pr-tiles pr-fixed".
        builder.AddAttribute(1, "class", "pr " + (Tiles ? "pr-tiles" : "pr-compact") + " " + (IsFixedHeight ? "pr-fixed" : null));
        // Sets the --pr-h custom property that fixes every button's height; a null value omits the
        // attribute so the CSS default applies.
        builder.AddAttribute(2, "style", IsFixedHeight ? $"--pr-h:{_Height}px" : null);
        for (int i = 0; i < _Codes.Length; i++)
        {
            // Per-iteration copy captured by the pointer-down lambda, so each button reports its
            // own slot.
            int index = i;
            // A code with no catalog entry gives a null action, drawn as a "pr-void" slot with no
            // title, icon or label that does nothing when tapped.
            RailAction action = RailCatalog.Find(_Codes[index]);
            bool enabled = action != null && action.IsEnabled(Vm, SelectedLine);
            string tone = action?.Tone;
            // IsOn is optional; without it the button is never shown as on.
            bool on = action?.IsOn?.Invoke(Vm, SelectedLine) ?? false;

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "role", "button");
            builder.AddAttribute(5, "aria-disabled", enabled ? null : "true");
            // Null pieces drop out but their separating spaces stay: an enabled, red-toned action
            // that is off gets "pr-b   pr-red ".
            builder.AddAttribute(6, "class", string.Concat(
                "pr-b ",
                action == null ? "pr-void" : null,
                " ",
                enabled ? null : "pr-off",
                " ",
                !string.IsNullOrEmpty(tone) ? "pr-" + tone : null,
                " ",
                on ? "pr-on" : null));
            builder.AddAttribute(7, "title", action == null ? null : Label(action));
            // Captures the action and enabled flag computed in this render.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ClickAsync(action, enabled)));
            builder.AddAttribute(9, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, (PointerEventArgs e) => StartPressAsync(index, e)));
            builder.AddAttribute(10, "onpointermove", EventCallback.Factory.Create<PointerEventArgs>(this, MovePress));
            // Releasing or losing the pointer before 500 ms ends the hold, so an ordinary tap
            // never opens the picker.
            builder.AddAttribute(11, "onpointerup", EventCallback.Factory.Create<PointerEventArgs>(this, CancelPress));
            builder.AddAttribute(12, "onpointercancel", EventCallback.Factory.Create<PointerEventArgs>(this, CancelPress));
            // Buttons are keyed by slot index, so diffing matches them by position.
            builder.SetKey(index);
            if (action != null && !string.IsNullOrEmpty(action.Icon))
            {
                builder.OpenElement(13, "svg");
                builder.AddAttribute(14, "viewBox", "0 0 24 24");
                builder.AddAttribute(15, "fill", action.Filled ? "currentColor" : "none");
                builder.AddAttribute(16, "stroke", action.Filled ? "none" : "currentColor");
                builder.AddAttribute(17, "stroke-width", "2.2");
                builder.AddAttribute(18, "stroke-linecap", "round");
                builder.AddAttribute(19, "stroke-linejoin", "round");
                builder.AddAttribute(20, "aria-hidden", "true");
                // Icon is raw SVG markup placed inside the svg element; Filled switches between
                // filled and stroked drawing.
                builder.AddContent(21, (MarkupString)action.Icon);
                builder.CloseElement();
            }
            // Tiles always show the text label, the compact column only for actions without an
            // icon; labels over six characters, such as a seven-letter one, get the smaller
            // pr-long font.
            if (action != null && (Tiles || string.IsNullOrEmpty(action.Icon)))
            {
                builder.OpenElement(22, "span");
                builder.AddAttribute(23, "class", Label(action).Length > 6 ? "pr-long" : null);
                builder.AddContent(24, Label(action));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        // The sheet renders after the nav whenever a slot is being picked; the pattern copies the
        // slot into a local for the lambdas below.
        if (_Picking is int picking)
        {
            builder.OpenComponent<PadMenuSheet>(25);
            builder.AddComponentParameter(26, "Title", French ? "BOUTON À CET EMPLACEMENT" : "BUTTON FOR THIS SLOT");
            // Closing from the sheet itself only clears _Picking; nothing is saved.
            builder.AddComponentParameter(27, "OnClose", EventCallback.Factory.Create(this, () => { _Picking = null; }));
            builder.AddAttribute(28, "Header", (RenderFragment)(header =>
            {
                header.OpenElement(29, "div");
                header.AddAttribute(30, "class", "pr-set");
                header.OpenElement(31, "span");
                header.AddContent(32, French ? "Hauteur" : "Height");
                header.CloseElement();
                // One toggle per height from RailStore.Heights, with 0 shown as "Auto" and the
                // current height marked "on".
                foreach (int height in RailStore.Heights)
                {
                    header.OpenElement(33, "button");
                    header.AddAttribute(34, "type", "button");
                    header.AddAttribute(35, "class", _Height == height ? "on" : null);
                    header.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetHeight(height)));
                    header.AddContent(37, height == 0 ? "Auto" : height.ToString());
                    header.CloseElement();
                }
                header.CloseElement();
            }));
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(content =>
            {
                foreach (var group in S_Groups)
                {
                    content.OpenElement(39, "h4");
                    content.AddAttribute(40, "class", "pr-grp");
                    content.AddContent(41, French ? group.Fr : group.En);
                    content.CloseElement();
                    // Unknown codes are dropped by OfType after Find, then entries IsOffered
                    // rejects.
                    foreach (RailAction choice in group.Codes.Select(RailCatalog.Find).OfType<RailAction>().Where(RailCatalog.IsOffered))
                    {
                        content.OpenElement(42, "button");
                        content.AddAttribute(43, "type", "button");
                        // The function currently in this slot is highlighted here and ticked after
                        // its label.
                        content.AddAttribute(44, "class", "lmn-action pr-choice " + (_Codes[picking] == choice.Code ? "pr-current" : null));
                        content.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PickAsync(picking, choice.Code)));
                        content.OpenElement(46, "svg");
                        content.AddAttribute(47, "class", "pr-ci");
                        content.AddAttribute(48, "viewBox", "0 0 24 24");
                        content.AddAttribute(49, "fill", choice.Filled ? "currentColor" : "none");
                        content.AddAttribute(50, "stroke", choice.Filled ? "none" : "currentColor");
                        content.AddAttribute(51, "stroke-width", "2.2");
                        content.AddAttribute(52, "stroke-linecap", "round");
                        content.AddAttribute(53, "stroke-linejoin", "round");
                        content.AddAttribute(54, "aria-hidden", "true");
                        content.AddContent(55, (MarkupString)choice.Icon);
                        content.CloseElement();
                        content.AddMarkupContent(56, "\r\n                        ");
                        content.AddContent(57, French ? choice.Fr : choice.En);
                        content.AddContent(58, _Codes[picking] == choice.Code ? " ✓" : null);
                        content.CloseElement();
                    }
                }
                content.OpenElement(59, "h4");
                content.AddAttribute(60, "class", "pr-grp");
                content.AddContent(61, French ? "Autre" : "Other");
                content.CloseElement();
                content.AddMarkupContent(62, "\r\n            ");
                content.OpenElement(63, "button");
                content.AddAttribute(64, "type", "button");
                // The "None" choice empties the slot and takes part in no swap in PickAsync.
                content.AddAttribute(65, "class", "lmn-action pr-choice " + (_Codes[picking] == "None" ? "pr-current" : null));
                content.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PickAsync(picking, "None")));
                content.AddMarkupContent(67, "<svg class=\"pr-ci\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\" aria-hidden=\"true\"><rect x=\"4\" y=\"4\" width=\"16\" height=\"16\" rx=\"3\" stroke-dasharray=\"3 3\"></rect></svg>\r\n                ");
                content.AddContent(68, French ? "Vide" : "Empty");
                content.AddContent(69, _Codes[picking] == "None" ? " ✓" : null);
                content.CloseElement();
                content.AddMarkupContent(70, "\r\n            ");
                content.OpenElement(71, "button");
                content.AddAttribute(72, "type", "button");
                content.AddAttribute(73, "class", "lmn-action pr-choice");
                // Restores the default buttons for this rail via ResetAsync, which also closes the
                // sheet.
                content.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetAsync));
                content.AddMarkupContent(75, "<svg class=\"pr-ci\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2.2\" stroke-linecap=\"round\" stroke-linejoin=\"round\" aria-hidden=\"true\"><path d=\"M4 12a8 8 0 1 0 2.6-5.9L4 8\"></path><path d=\"M4 3v5h5\"></path></svg>\r\n                ");
                content.AddContent(76, French ? "Revenir aux boutons par défaut" : "Back to the default buttons");
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        // The stylesheet is emitted as markup with the component on every render, after the picker
        // sheet.
        builder.AddMarkupContent(77, @"<style>
    .pr { display: flex; flex-direction: column; overflow-y: auto; min-height: 0; }

    /* Défile quand les boutons ne tiennent pas : barre fine toujours visible, pour qu'on voie qu'il y a une suite. */
    .pr::-webkit-scrollbar { width: 4px; }
    .pr::-webkit-scrollbar-thumb { border-radius: 2px; background: rgba(255, 255, 255, .45); }
    .pr-tiles::-webkit-scrollbar-thumb { background: rgba(0, 0, 0, .35); }

    /* Chaque case a une hauteur CONSTANTE (--pr-h : 44 px en Auto, ou la hauteur réglée) : elle ne rétrécit ni ne grandit avec l'écran, le panier ou le clavier ;
       ce qui ne tient pas défile. */
    .pr .pr-b { flex: 0 0 var(--pr-h, 44px); height: var(--pr-h, 44px); min-height: var(--pr-h, 44px); max-height: var(--pr-h, 44px); }

    .pr-set { display: flex; align-items: center; padding: 0 4px 6px; font-weight: 700; }
    .pr-set span { flex: 0 0 84px; color: var(--p-muted, #808080); font-size: 13px; }
    .pr-set b { min-width: 36px; text-align: center; }
    .pr-set button { flex: 1 1 0; min-height: 44px; margin-right: 6px; border: 1px solid var(--p-divider, #c9c9d0); border-radius: 8px; background: var(--p-control, #f2f2f4); color: inherit; font: inherit; touch-action: manipulation; }
    .pr-set button.on { border-color: var(--p-primary, #1a1a2e); background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); }
    .pr-set button:disabled { opacity: .4; }

    .pr-b {
        display: flex;
        flex-direction: column;
        align-items: center;
        justify-content: center;
        font-size: 11px;
        font-weight: 700;
        text-align: center;
        user-select: none;
        -webkit-user-select: none;
        -webkit-touch-callout: none;
        -webkit-tap-highlight-color: transparent;
        touch-action: manipulation;
        cursor: pointer;
    }

    .pr-off { opacity: .4; }

    /* Feuille de choix du geste : rangée haute (56 px), icône de 30 px à gauche, libellé, fonction actuelle teintée. L'icône et le texte sont en ligne (un bouton n'est pas flex sous Chromium 80). */
    .pr-grp { margin: 14px 4px 4px; color: var(--p-muted, #808080); font-size: 12px; letter-spacing: .06em; text-transform: uppercase; }
    .lmn-action.pr-choice { min-height: 56px; padding: 0 14px; text-align: left; font-size: 16px; }
    .pr-ci { width: 30px; height: 30px; margin-right: 14px; vertical-align: middle; color: var(--p-primary, #1a1a2e); }
    .lmn-action.pr-current { background: var(--p-selection, #e4e8f5); box-shadow: inset 0 0 0 2px var(--p-primary, #1a1a2e); }

    .pr-long { font-size: 9px; }

    /* Téléphone : la colonne sombre de la saisie, douze emplacements de hauteur constante ; le rail défile, les cases libres (en dernier) sont sous le pli. */
    .pr-compact { background: #3f4048; }
    /* Cases arrondies (--pad-radius), séparées par des marges et non un gap (Chromium 80) ; leur taille, elle, reste fixe (--pr-h). */
    .pr-compact { padding: 1px 0; }
    .pr-compact .pr-b { margin: 2px 3px; border-radius: var(--pad-radius, 12px); background: rgba(255, 255, 255, .1); color: #fff; }
    .pr-compact .pr-void { background: none; color: rgba(255, 255, 255, .3); box-shadow: inset 0 0 0 1px rgba(255, 255, 255, .12); }
    .pr-compact .pr-plus { font-size: 18px; font-weight: 400; }
    .pr-compact .pr-b:active { background: rgba(255, 255, 255, .16); }
    .pr-compact .pr-off { color: #b4b5bd; opacity: 1; }
    .pr-compact .pr-on { background: rgba(255, 255, 255, .24); }
    .pr-compact svg { width: 24px; height: 24px; }

    /* Tablette : les tuiles du ticket (ScrollView WidthRequest=92 du XAML), qui défilent si elles ne tiennent pas. */
    .pr-tiles { --pr-h: 66px; width: 92px; padding: 4px 2px; }
    .pr-tiles .pr-b { margin-bottom: 6px; border-radius: var(--pad-radius, 12px); background: var(--pad-paper-3, #e6e6e6); color: var(--pad-ink, #1e1e2e); }
    .pr-tiles .pr-on { box-shadow: inset 0 0 0 2px #1e1e2e; }
    .pr-tiles svg { width: 18px; height: 18px; margin-bottom: 3px; }
    .pr-tiles .pr-dark { background: #404040; color: #fff; }
    .pr-tiles .pr-red { background: #e2534a; color: #fff; }
    .pr-tiles .pr-pay { background: #43A047; color: #fff; }
    .pr-tiles .pr-void { background: transparent; box-shadow: inset 0 0 0 1px #d4d4da; color: #b0b0b8; }
    .pr-tiles .pr-plus { font-size: 22px; font-weight: 400; }
</style>");
    }
}
