/*
 * Renders the point-of-sale cart from the view model's CartDisplayItems as a scrolling list of
 * rows. Unless the list is read-only, it also renders a side column: a PadRail in compact mode, or
 * else two discount buttons followed by eleven action slots. Each gesture row wires a click to
 * selection, and its pointer events to a long-press timer that selects the row and raises
 * OnLongPress. A hidden input brings back swipe results as a sign plus a display index, which
 * Swipe turns into plus, minus or level-removal commands. All selection and edits go through
 * view-model commands. After each render, a JS call scrolls the selected row into view when the
 * selection moved.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using PointerEventArgs = Microsoft.AspNetCore.Components.Web.PointerEventArgs;

namespace SelvoLio.Views.PosHost;

public class PadCartList : ComponentBase
{
    /// <summary>
    /// Number of positions in the non-compact action column, numbered 0 to 10. A configured command
    /// position outside that range never gets a button, and an unused position renders a gap so the
    /// other buttons keep their places.
    /// </summary>
    private const int SlotCount = 11;

    /// <summary>
    /// The selected item as seen at the end of the last render. OnAfterRenderAsync compares against
    /// it so the reveal script runs only when the selection lands on a different row, not on every
    /// re-render.
    /// </summary>
    private SelvoLio.ViewModels.PosSalesOrderItemModel? _Revealed;

    /// <summary>
    /// Time in milliseconds a pointer must stay down before the long press fires. Pointer up,
    /// pointer cancel, movement past the slop, a new press or a swipe all cancel it first.
    /// </summary>
    private const int LongPressMs = 500;
    /// <summary>
    /// Allowed drift per axis, in client pixels, while waiting for a long press. A press at (100,
    /// 200) that moves to (110, 205) keeps its timer, while one that moves to (113, 200) cancels
    /// it, because 13 &gt; 12.
    /// </summary>
    private const double LongPressSlop = 12;

    /// <summary>
    /// Pointer position at the start of the pending press; written by StartPressAsync and read by
    /// MovePress.
    /// </summary>
    private double _PressX, _PressY;
    /// <summary>
    /// Token source of the one pending long press, or null when none is waiting. CancelPress is the
    /// only place that clears it.
    /// </summary>
    private CancellationTokenSource? _PressCts;

    /// <summary>Une ligne vient de s'ouvrir en menu : le « clic » du geste qui a déclenché le menu ne doit pas refermer ce menu juste après.</summary>
    private bool _MenuJustOpened;

    /// <summary>
    /// Builds three parts in this order: the lines container (hidden swipe input, then one row per
    /// display item), then the action column when not read-only, then a style block. Sequence
    /// numbers inside the loop repeat for every item, which is why each row is a fixed,
    /// self-contained run of calls.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null from either test concatenates as an empty string, so Compact = false and ReadOnly
        // = true yields "cart  cart-ro".
        builder.AddAttribute(1, "class", "cart " + (this.Compact ? "cart-compact" : null) + " " + (this.ReadOnly ? "cart-ro" : null));
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "cart-lines");
        // Hidden input marked data-swipe-sync. Its change event carries the swipe result, a sign
        // followed by a row's display index such as "+3", and hands it to Swipe.
        builder.OpenElement(4, "input");
        builder.AddAttribute(5, "type", "hidden");
        builder.AddAttribute(6, "data-swipe-sync");
        builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, this.Swipe));
        builder.CloseElement();

        // An empty cart shows only the placeholder text, so no row and no data-swipe index exist.
        if (this.Vm.CartDisplayItems.Count == 0)
        {
            builder.AddMarkupContent(8, "<p class=\"cart-empty\">Panier vide</p>");
        }
        else
        {
            // Index is the item's position in CartDisplayItems. It is written into data-swipe and
            // comes back through the hidden input, so Swipe can look the row up in the same list.
            for (var Index = 0; Index < this.Vm.CartDisplayItems.Count; Index++)
            {
                var Item = this.Vm.CartDisplayItems[Index];

                // Level separators, special offers and adjectives each render their own row and
                // `continue`. Every other item type drops through to the detail-line rendering
                // below the switch.
                switch (Item.Type)
                {
                    case ESalesOrderItemType.SalesOrderDetailLevel:
                        builder.OpenElement(9, "div");
                        // A separator gets the selection class, plus cart-lvl-cur when it is the
                        // level that will receive the next product (see IsEntryLevel).
                        builder.AddAttribute(10, "class", "cart-lvl " + this.Selected(Item) + " " + (this.IsEntryLevel(Item) ? "cart-lvl-cur" : null));
                        // Blazor omits an attribute whose value is null, so separators are
                        // swipeable only while PadGestures.SwipeLines is on.
                        builder.AddAttribute(11, "data-swipe", PadGestures.SwipeLines ? Index.ToString() : null);
                        // Item is declared inside the loop body, so each closure captures its own
                        // row rather than the last one.
                        builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.Click(Item)));
                        // The four pointer handlers form the long-press cycle: down starts the
                        // timer, move checks the slop, and up or cancel stops it.
                        builder.AddAttribute(13, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, e => this.StartPressAsync(Item, e)));
                        builder.AddAttribute(14, "onpointermove", EventCallback.Factory.Create<PointerEventArgs>(this, this.MovePress));
                        builder.AddAttribute(15, "onpointerup", EventCallback.Factory.Create<PointerEventArgs>(this, this.CancelPress));
                        builder.AddAttribute(16, "onpointercancel", EventCallback.Factory.Create<PointerEventArgs>(this, this.CancelPress));
                        builder.OpenElement(17, "span");
                        // A separator without level data is shown as level 0.
                        builder.AddContent(18, SalesOrderDetailLevel.GetLevelDisplayName(Item.PosSalesOrderDetailLevel?.Level ?? 0, true));
                        builder.CloseElement();
                        builder.CloseElement();
                        continue;

                    // Offer rows have no pointer handlers and no data-swipe, so a click can select
                    // them but no long press or swipe targets them. The two empty spans fill the
                    // first and last grid columns.
                    case ESalesOrderItemType.SalesOrderDetailSpecialOffer:
                        builder.OpenElement(19, "div");
                        builder.AddAttribute(20, "class", "cart-row cart-off " + this.Selected(Item));
                        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.Click(Item)));
                        builder.AddMarkupContent(22, "<span></span>");
                        builder.OpenElement(23, "span");
                        builder.AddAttribute(24, "class", "cart-name");
                        builder.AddContent(25, Item.SpecialOffer?.Name);
                        builder.CloseElement();
                        builder.OpenElement(27, "span");
                        builder.AddAttribute(28, "class", "cart-price");
                        // Shown with two decimals; a null SpecialOffer leaves the cell empty.
                        builder.AddContent(29, Item.SpecialOffer?.DiscountValue.ToString("N2"));
                        builder.CloseElement();
                        builder.AddMarkupContent(30, "<span></span>");
                        builder.CloseElement();
                        continue;

                    // Comment rows take a long press but are never marked swipeable. Their dots
                    // come from the attached detail, and Dot draws nothing when there is none.
                    case ESalesOrderItemType.SalesOrderDetailAdjective:
                        builder.OpenElement(31, "div");
                        builder.AddAttribute(32, "class", "cart-row cart-adj " + this.Selected(Item));
                        builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.Click(Item)));
                        builder.AddAttribute(34, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, e => this.StartPressAsync(Item, e)));
                        builder.AddAttribute(35, "onpointermove", EventCallback.Factory.Create<PointerEventArgs>(this, this.MovePress));
                        builder.AddAttribute(36, "onpointerup", EventCallback.Factory.Create<PointerEventArgs>(this, this.CancelPress));
                        builder.AddAttribute(37, "onpointercancel", EventCallback.Factory.Create<PointerEventArgs>(this, this.CancelPress));
                        builder.OpenElement(38, "span");
                        builder.AddAttribute(39, "class", "cart-c0");
                        builder.AddContent(40, this.Dot(Item, false));
                        builder.CloseElement();
                        builder.OpenElement(42, "span");
                        builder.AddAttribute(43, "class", "cart-name");
                        builder.AddContent(44, "# ");
                        builder.AddContent(45, Item.Label);
                        builder.CloseElement();
                        builder.AddMarkupContent(46, "<span></span>");
                        builder.OpenElement(47, "span");
                        builder.AddAttribute(48, "class", "cart-c3");
                        builder.AddContent(49, this.Dot(Item, true));
                        builder.CloseElement();
                        builder.CloseElement();
                        continue;
                }

                // Any remaining item without a detail renders nothing at all.
                if (Item.PosSalesOrderDetail is not { } Detail)
                {
                    continue;
                }

                // Only SalesOrderDetailItem rows are marked as sub rows and indented through
                // cart-sub; all other types reaching here render as top-level lines.
                var IsSub = Item.Type == ESalesOrderItemType.SalesOrderDetailItem;

                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "cart-row " + (IsSub ? "cart-sub" : null) + " " + this.Selected(Item));
                // Components of a set are never marked swipeable, and Swipe rejects them too, so
                // their quantity cannot be changed by a gesture.
                builder.AddAttribute(52, "data-swipe", Detail.IsSetDetailElement || !PadGestures.SwipeLines ? null : Index.ToString());
                builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.Click(Item)));
                builder.AddAttribute(54, "onpointerdown", EventCallback.Factory.Create<PointerEventArgs>(this, e => this.StartPressAsync(Item, e)));
                builder.AddAttribute(55, "onpointermove", EventCallback.Factory.Create<PointerEventArgs>(this, this.MovePress));
                builder.AddAttribute(56, "onpointerup", EventCallback.Factory.Create<PointerEventArgs>(this, this.CancelPress));
                builder.AddAttribute(57, "onpointercancel", EventCallback.Factory.Create<PointerEventArgs>(this, this.CancelPress));
                builder.OpenElement(58, "span");
                builder.AddAttribute(59, "class", "cart-c0");

                // The M mark sits in the same grid cell as the quantity, aligned left, so it does
                // not shift the digits.
                if (Detail.IsSetDetailElement)
                {
                    builder.AddMarkupContent(60, "<b class=\"cart-m\">M</b>");
                }

                builder.OpenElement(61, "span");
                builder.AddAttribute(62, "class", "cart-qty");
                // The "0.##" format drops trailing zeros and keeps at most two decimals: 2 gives
                // "2", 1.5 gives "1.5", 0.333 gives "0.33".
                builder.AddContent(63, Detail.EffectiveQty.ToString("0.##"));
                builder.CloseElement();
                builder.AddContent(65, this.Dot(Item, false));
                builder.CloseElement();
                builder.OpenElement(67, "span");
                builder.AddAttribute(68, "class", "cart-name");
                builder.AddContent(69, Detail.TranslatedName);
                builder.CloseElement();

                // A free line shows "OFFERT" instead of a price, except on sub rows where the cell
                // stays empty. A missing SalesOrderDetail counts as not free and leaves the price
                // cell blank.
                if (Detail.SalesOrderDetail?.IsFree ?? false)
                {
                    builder.OpenElement(70, "span");
                    builder.AddAttribute(71, "class", "cart-price cart-free");
                    builder.AddContent(72, IsSub ? null : "OFFERT");
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(73, "span");
                    builder.AddAttribute(74, "class", "cart-price");
                    builder.AddContent(75, Detail.SalesOrderDetail?.TotalDue.ToString("N2"));
                    builder.CloseElement();
                }

                builder.OpenElement(76, "span");
                builder.AddAttribute(77, "class", "cart-c3");
                builder.AddContent(78, this.Dot(Item, true));
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        builder.CloseElement();

        // Read-only lists get no action column; the cart-ro class switches the grid to a single
        // column.
        if (!this.ReadOnly)
        {
            if (this.Compact)
            {
                // In compact mode the rail replaces the slot column. PadDefaults supplies its
                // default entries.
                builder.OpenComponent<PadRail>(79);
                builder.AddComponentParameter(80, "Vm", this.Vm);
                builder.AddComponentParameter(81, "RailId", "pad");
                builder.AddComponentParameter(82, "Defaults", this.PadDefaults);
                // Keyed on the current sales order, so switching to another order builds a fresh
                // rail instead of reusing the previous one's component state.
                builder.SetKey(this.Vm.OpSalesOrder?.SalesOrder);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(83, "nav");
                builder.AddAttribute(84, "class", "cart-acts");
                // Discount and Free always take the first two places, ahead of the configured
                // slots.
                builder.AddContent(85, this.DiscountActions);

                // Every position from 0 to 10 is emitted, either as a button or as an equal-height
                // gap.
                foreach (var Slot in Enumerable.Range(0, SlotCount))
                {
                    var SlotAction = this.ActionAt(Slot);

                    if (SlotAction is not null)
                    {
                        builder.OpenElement(86, "button");
                        builder.AddAttribute(87, "class", "cart-act");
                        // A false value removes the disabled attribute, so an enabled button
                        // carries no disabled attribute at all.
                        builder.AddAttribute(88, "disabled", !SlotAction.IsEnabled);
                        builder.AddAttribute(89, "title", SlotAction.Title);
                        // The foreach variable is fresh on each iteration, so each button runs its
                        // own slot's action.
                        builder.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SlotAction.Run()));
                        builder.OpenComponent<PadGlyph>(91);
                        builder.AddComponentParameter(92, "Name", SlotAction.Icon);
                        builder.CloseComponent();
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddMarkupContent(93, "<span class=\"cart-gap\"></span>");
                    }
                }

                builder.CloseElement();
            }
        }

        builder.CloseElement();

        // The style block is emitted after the root element on every render. The sw-on, sw-arm and
        // sw-arm-r classes it styles are not set anywhere in this class's C#; the C# only supplies
        // the data-swipe markers and the hidden input.
        builder.AddMarkupContent(95, """
            <style>
                .cart {
                    display: grid;
                    grid-template-columns: 1fr 56px;
                    min-height: 0;
                    background: var(--p-surface, #fff);
                }

                /* overflow-x: hidden n'est pas de precaution : overflow-y seul rend l'axe X « auto », et le
                   fond rouge du glissement, pose hors de la ligne, ouvrirait un defilement horizontal. */
                .cart-lines {
                    overflow-x: hidden;
                    overflow-y: auto;
                    -webkit-overflow-scrolling: touch;
                }

                /* Glissement vers la DROITE = +1 : la ligne suit le doigt et découvre à sa gauche son ::before, une bande verte « +1 » ; vers la GAUCHE = −1 : son ::after, une bande
                   orange « −1 » (à 0 la ligne disparaît). Au-delà de 35 % de la largeur la bande se fonce : relâcher exécute. Sur un séparateur « À SUIVRE », la gauche garde la
                   suppression (bande rouge, poubelle). Le menu de la ligne est à l'appui long. Aucun nœud de plus par ligne : tout est en pseudo-éléments. pan-y laisse le défilement
                   vertical au navigateur et nous garde l'horizontal. Le retour en place est animé, le suivi du doigt ne l'est pas (.sw-on). */
                [data-swipe] {
                    position: relative;
                    touch-action: pan-y;
                    transition: transform .15s ease-out;
                }

                /* Pendant le geste : pas d'animation, et la seule ligne qui bouge est promue en couche —
                   son deplacement ne repeint pas le panier. Poser will-change sur toutes les lignes
                   couterait une couche par ligne au repos. */
                [data-swipe].sw-on { transition: none; will-change: transform; }

                [data-swipe]::after {
                    content: "";
                    position: absolute;
                    top: 0;
                    bottom: 0;
                    left: 100%;
                    width: 100%;
                    display: none;
                    background: #ef6c00;
                    color: #ffffff;
                    content: "−1";
                    padding: 0 0 0 16px;
                    font-size: 18px;
                    font-weight: 700;
                    line-height: var(--pad-cart-row-h, 24px);
                }

                [data-swipe].sw-on::after { display: block; }

                /* Séparateur « À SUIVRE » : la suppression d'avant (rouge, poubelle). */
                .cart-lvl[data-swipe]::after {
                    content: "";
                    background: var(--p-danger, #e53935) url("data:image/svg+xml,%3Csvg xmlns='http://www.w3.org/2000/svg' viewBox='0 0 24 24' fill='%23fff'%3E%3Cpath d='M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z'/%3E%3C/svg%3E") no-repeat 12px center;
                    background-size: 22px 22px;
                }

                /* Niveau où entrera le prochain produit : le séparateur actif est en gras, avec une barre à gauche. */
                .cart-lvl-cur { font-weight: 700; box-shadow: inset 4px 0 0 var(--p-accent, #1e1e2e); }

                [data-swipe]::before {
                    content: "";
                    position: absolute;
                    top: 0;
                    bottom: 0;
                    right: 100%;
                    width: 100%;
                    display: none;
                    background: #2e7d32;
                    color: #ffffff;
                    content: "+1";
                    padding: 0 16px 0 0;
                    font-size: 18px;
                    font-weight: 700;
                    line-height: var(--pad-cart-row-h, 24px);
                    text-align: right;
                }

                /* Séparateur « À SUIVRE » : rien à ajouter, la bande de droite ne s'affiche pas. */
                .cart-lvl[data-swipe]::before { content: ""; background: var(--p-control, #e6e6ea); }

                [data-swipe].sw-on::before { display: block; }

                /* Seuil franchi : la bande se fonce, relâcher exécute. */
                [data-swipe].sw-arm-r::before { background-color: #1b5e20; }

                [data-swipe].sw-arm::after { background-color: #d84315; }

                .cart-lvl[data-swipe].sw-arm::after { background-color: #b71c1c; }

                .cart-empty { margin: 24px 0; color: #9a9aa2; text-align: center; }

                /* 52 | * | 80 | 16 : les largeurs de la source. Hauteur et corps de texte sont eux reglables
                   par l'apparence — 24px et 13px sont les mesures de CarrePAD, et restent le repli. */
                .cart-row {
                    display: grid;
                    grid-template-columns: 52px 1fr 80px 16px;
                    align-items: center;
                    min-height: var(--pad-cart-row-h, 24px);
                    padding: 0 2px 0 0;
                    border-bottom: 1px solid var(--p-divider, #f1f1f4);
                    color: var(--p-on-surface, #1e1e2e);
                    font-size: var(--pad-cart-font, 13px);
                }

                /* Intercalaire de niveau : bandeau plein, comme la source. Arrondi et teinte plus douce que
                   le LightGray d'origine, pour qu'il separe sans trancher. */
                .cart-lvl {
                    display: flex;
                    align-items: center;
                    justify-content: space-between;
                    min-height: var(--pad-cart-row-h, 24px);
                    padding: 0 10px;
                    border-bottom: 1px solid var(--p-divider, #f1f1f4);
                    color: var(--p-muted, #808080);
                    font-size: var(--pad-cart-font, 13px);
                    letter-spacing: .04em;
                }

                .cart-lvl > span { flex: 1; text-align: center; }

                /* Selection : c'est elle qui designe la cible de la barre d'actions. Un gris neutre de la
                   palette, texte inchange, et un liseret d'accent qui la tient meme sur un ecran lave par le
                   soleil. */
                .cart-row.on {
                    background: var(--p-selection, #dddddd);
                    box-shadow: inset 3px 0 0 var(--p-accent, #1e1e2e);
                    font-weight: 700;
                }

                /* Sélectionné : la même marque qu'une ligne de produit — fond de sélection et barre d'accent à gauche, texte normal, aucune forme de bouton. */
                .cart-lvl.on { background: var(--p-selection, #dddddd); box-shadow: inset 3px 0 0 var(--p-accent, #1e1e2e); color: var(--p-on-surface, #1e1e2e); }

                /* Colonnes FIXES, comme la source (SalesOrderMainView : la quantité à droite de la colonne de 52, un retrait de 12 à sa droite, la pastille de statut
                   au bout de ce retrait). La pastille a sa place réservée qu'elle soit là ou non : sans elle la quantité reculait de sa largeur et les chiffres
                   dansaient d'une ligne à l'autre. Le M d'un composant de formule est à gauche, hors de la quantité. */
                .cart-c0 {
                    display: grid;
                    grid-template-columns: 1fr 12px;
                    align-items: center;
                    padding-right: 2px;
                }

                /* Pas de `gap` : Chromium 80 sur A920Pro ne le connait pas, la regle serait ignoree en
                   silence et les elements se toucheraient. Marges explicites. */
                .cart-m { grid-column: 1; grid-row: 1; justify-self: start; margin-left: 2px; color: #8a8a94; font-size: 11px; font-weight: 700; }

                /* Largeur de trois chiffres : « 10 » ou « 100 » ne pousse ni le nom ni la pastille. */
                .cart-qty { grid-column: 1; grid-row: 1; justify-self: end; min-width: 3ch; text-align: right; font-weight: 700; }

                .cart-c0 > .cart-dot { grid-column: 2; grid-row: 1; justify-self: center; }

                .cart-name {
                    overflow: hidden;
                    padding-left: 6px;
                    white-space: nowrap;
                    text-overflow: ellipsis;
                }

                /* Composant de formule et commentaire : décalés sous la ligne qui les porte. */
                .cart-sub .cart-name { padding-left: var(--p-sub-indent, 22px); color: #55555f; }
                .cart-adj .cart-name { padding-left: var(--p-sub-indent, 22px); color: #55555f; font-style: italic; }

                /* Remise ou supplément : une ligne propre sous la ligne remisée, à l'accent (le rouge est celui de la suppression). */
                .cart-off .cart-name { padding-left: var(--p-sub-indent, 22px); color: var(--p-accent, #2f6fed); }
                .cart-off .cart-price { color: var(--p-accent, #2f6fed); font-weight: 400; }

                .cart-price { padding-right: 4px; text-align: right; font-weight: 700; }
                .cart-free { color: var(--p-accent, #2f6fed); font-size: 11px; }

                .cart-c3 { display: flex; justify-content: center; }

                .cart-dot {
                    display: inline-block;
                    width: 8px;
                    height: 8px;
                    border-radius: 50%;
                }

                /* Colonne d'actions : sombre, pour se detacher du panier blanc et se lire comme une barre
                   d'outils plutot que comme une suite de lignes. */
                .cart-acts {
                    display: flex;
                    flex-direction: column;
                    overflow-y: auto;
                    background: #3f4048;
                }

                .cart-act {
                    display: flex;
                    flex: 0 0 46px;
                    align-items: center;
                    justify-content: center;
                    border: 0;
                    border-bottom: 1px solid rgba(255, 255, 255, .07);
                    background: none;
                    color: #fff;
                    font-size: 11px;
                    font-weight: 700;
                    -webkit-tap-highlight-color: transparent;
                }

                .cart-act:active { background: rgba(255, 255, 255, .16); }

                /* Aucune ligne modifiable selectionnee : le bouton reste visible mais inerte — le retirer
                   ferait bouger la colonne a chaque selection. */
                .cart-act[disabled] { color: #b4b5bd; }

                .cart-gap { flex: 0 0 46px; }

                /* Allure CarrePAD (PadSaisie) : la colonne de droite est le rail paramétrable (PadRail), 52 px de large. */
                .cart-compact { grid-template-columns: 1fr 52px; }
                /* Lecture seule : pas de colonne d'actions, les lignes prennent toute la largeur. */
                .cart-ro { grid-template-columns: 1fr; }
            </style>
            """);
    }

    /// <summary>
    /// Source of every row, of the selection and of every command run by this list.
    /// </summary>
    [Parameter, EditorRequired] public required SelvoLio.ViewModels.PosOrderViewModel Vm { get; set; }

    /// <summary>
    /// Allure CarrePAD : la colonne d'actions laisse la place au rail paramétrable.
    /// </summary>
    [Parameter] public bool Compact { get; set; }

    /// <summary>
    /// Lecture seule : aucune sélection, aucun geste sur les lignes, aucune colonne d'actions.
    /// </summary>
    [Parameter] public bool ReadOnly { get; set; }

    /// <summary>
    /// Runs after every render, the first one included. A null selection skips the reveal but still
    /// resets _Revealed. Example: selecting A reveals A, a re-render with A selected does nothing,
    /// deselecting sets _Revealed to null, and selecting A again reveals it once more.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        var Selected = this.SelectedItem;
        var Changed = Selected is not null && !Selected.IsSameCartRow(_Revealed);
        _Revealed = Selected;

        if (Changed)
        {
            // Asks the page script to reveal the row carrying the on class inside the lines
            // container, which is the row marked by Selected.
            await JS.InvokeVoidAsync("padReveal", ".cart-lines .on");
        }
    }

    [Parameter] public EventCallback OnSearch { get; set; }

    /// <summary>Appui long sur une ligne → le POD affiche le menu de cette ligne.</summary>
    [Parameter] public EventCallback<SelvoLio.ViewModels.PosSalesOrderItemModel> OnLongPress { get; set; }

    [Inject] IJSRuntime JS { get; set; } = default!;
    /// <summary>
    /// Supplies the configured command positions used by ActionAt and PadDefaults.
    /// </summary>
    [Inject] ISettingsService Settings { get; set; } = default!;

    /// <summary>
    /// Starts the long-press timer for one row. The whole ordering matters: an earlier pending
    /// press is cancelled first, then the press origin is recorded, then the method waits. If the
    /// delay completes uncancelled, the method flags the menu as just opened, selects the row and
    /// raises OnLongPress.
    /// </summary>
    private async Task StartPressAsync(SelvoLio.ViewModels.PosSalesOrderItemModel item, PointerEventArgs e)
    {
        // Cancelling first means two quick presses cannot both fire; only the latest timer
        // survives.
        CancelPress();

        if (ReadOnly)
        {
            return;
        }

        _PressX = e.ClientX;
        _PressY = e.ClientY;

        // The local Cts is awaited rather than the field, so this press still sees its own
        // cancellation even after another press has replaced _PressCts.
        var Cts = new CancellationTokenSource();
        _PressCts = Cts;

        try
        {
            await Task.Delay(LongPressMs, Cts.Token);
        }
        catch (TaskCanceledException)
        {
            return;
        }

        // Set before selecting so that the click the browser sends when the finger lifts is
        // swallowed by Click instead of acting on the row again.
        _MenuJustOpened = true;
        this.Select(item);
        await this.OnLongPress.InvokeAsync(item);
    }

    /// <summary>Un doigt qui glisse n'est pas une pression : on annule l'appui long.</summary>
    private void MovePress(PointerEventArgs e)
    {
        // With no pending press, movements are ignored, which covers ordinary hovering and
        // scrolling.
        if (_PressCts is null)
        {
            return;
        }

        // Each axis is tested on its own against the slop, not the diagonal distance.
        if (Math.Abs(e.ClientX - _PressX) > LongPressSlop || Math.Abs(e.ClientY - _PressY) > LongPressSlop)
        {
            CancelPress();
        }
    }

    /// <summary>
    /// Cancels, disposes and forgets the pending press. It does nothing when none is pending.
    /// Cancelling makes the awaiting StartPressAsync return at its catch.
    /// </summary>
    private void CancelPress()
    {
        _PressCts?.Cancel();
        _PressCts?.Dispose();
        _PressCts = null;
    }

    /// <summary>
    /// Glissement latéral d'une ligne : « + » ajoute une quantité, « − » en retire une ; sur un séparateur de niveau, « − » supprime le niveau.
    /// La valeur (signe suivi de l'index de la ligne affichée) arrive par le champ caché de la liste.
    /// </summary>
    private void Swipe(ChangeEventArgs e)
    {
        // Parses the swipe value. For "-4" the sign is '-' and the index is 4. "+", "x3" and
        // "+abc" fail the length, sign or parse tests. "+-1" parses to -1 and is rejected by the
        // range check, as is any index at or past the list's count.
        var Raw = e.Value?.ToString() ?? string.Empty;

        if (ReadOnly || Raw.Length < 2 || Raw[0] is not ('+' or '-') || !int.TryParse(Raw[1..], out var Index)
            || Index < 0 || Index >= this.Vm.CartDisplayItems.Count)
        {
            return;
        }

        var Sign = Raw[0];
        var Item = this.Vm.CartDisplayItems[Index];

        // A swipe also stops any long-press timer started by the same pointer, so the menu does
        // not open after the gesture.
        this.CancelPress();

        // Separators are tested before detail lines. On a separator '+' does nothing, and '-'
        // removes that level by its level number.
        if (Item.PosSalesOrderDetailLevel is { } DetailLevel)
        {
            if (Sign != '+')
            {
                this.Vm.RemoveLevelCommand.Execute(DetailLevel.Level);
            }

            return;
        }

        // Only a row with a detail that is not a set component can change quantity. Offer rows and
        // detail-less rows stop here.
        if (Item.PosSalesOrderDetail is not { IsSetDetailElement: false } Line)
        {
            return;
        }

        // Selecting before running the command makes the swiped row the current target for the
        // action column as well.
        this.Select(Item);

        if (Sign == '+')
        {
            this.Vm.PlusCommand.Execute(Line);
        }
        else
        {
            this.Vm.MinusCommand.Execute(Line);
        }
    }

    /// <summary>Séparateur du niveau où sera posé le prochain article, sur un panier à niveaux.</summary>
    private bool IsEntryLevel(SelvoLio.ViewModels.PosSalesOrderItemModel item)
    {
        // True only on an order with level sales, for a separator whose level number equals the
        // view model's EntryLevel.
        var SalesOrder = this.Vm.OpSalesOrder?.SalesOrder;
        return SalesOrder is { IsLevelSales: true } && item.PosSalesOrderDetailLevel is { } DetailLevel && DetailLevel.Level == this.Vm.EntryLevel;
    }

    /// <summary>Un appui sélectionne la ligne.</summary>
    private void Click(SelvoLio.ViewModels.PosSalesOrderItemModel item)
    {
        // Read-only lists ignore clicks entirely.
        if (ReadOnly)
        {
            return;
        }

        // Only the one click after a long press is swallowed, because the flag is reset here; the
        // next click selects normally.
        if (_MenuJustOpened)
        {
            // Le clic « partant » de la pression longue : le menu vient de s'ouvrir, le laisser en vie.
            _MenuJustOpened = false;

            return;
        }

        this.Select(item);
    }

    private SelvoLio.ViewModels.PosSalesOrderItemModel? SelectedItem
    {
        // Selection lives in the view model; this list only reads it and changes it through
        // SelectCartItemCommand.
        get => this.Vm.SelectedCartItem;
    }

    /// <summary>Ligne de la grille de détail, si elle est modifiable.</summary>
    private SelvoLio.ViewModels.PosSalesOrderDetailModel? SelectedLine
    {
        get
        {
            // Null when nothing is selected or the selected item is not an editable line. Line
            // actions use this both to enable their buttons and to choose their target.
            return this.SelectedItem is { IsEditableLine: true } ? this.SelectedItem.PosSalesOrderDetail : null;
        }
    }

    /// <summary>Bascule Offert sur la ligne sélectionnée.</summary>
    private void ChangeFree()
    {
        // Acts only on an editable line that is not a set component.
        var Line = this.SelectedLine;
        if (Line is null || Line.IsSetDetailElement)
        {
            return;
        }

        // Toggles: a free line gets RemoveFreeCommand, any other line gets FreeCommand.
        var Command = Line.SalesOrderDetail.IsFree ? this.Vm.RemoveFreeCommand : this.Vm.FreeCommand;

        Command.Execute(Line);
    }

    private void Select(SelvoLio.ViewModels.PosSalesOrderItemModel item)
    {
        // Selection goes through the view-model command, which owns the selected state and
        // IsSelected.
        this.Vm.SelectCartItemCommand.Execute(item);
    }

    private string? Selected(SelvoLio.ViewModels.PosSalesOrderItemModel item)
    {
        // Returns "on" only for a selected row in an editable list. The CSS keys both the
        // selection look and the reveal selector on that class.
        return !item.IsSelected || ReadOnly ? null : "on";
    }

    /// <summary>Pastille de couleur : état de la ligne ou état d'envoi cuisine.</summary>
    private RenderFragment Dot(SelvoLio.ViewModels.PosSalesOrderItemModel item, bool isSend)
    {
        // The fragment is evaluated while the row renders. isSend chooses the send-status colour
        // instead of the line-status colour. No element is produced when the row has no detail or
        // the status has no colour, while the surrounding cell keeps its reserved width.
        return builder =>
        {
            var Detail = item.PosSalesOrderDetail?.SalesOrderDetail;

            if (Detail is null)
            {
                return;
            }

            // SendStatus is cast to ESendStatus before lookup, so any value outside the mapped
            // cases yields no dot.
            var Color = isSend ? SendColor((Brimera.Objects.ESendStatus)Detail.SendStatus) : StatusColor(Detail.Status);

            if (Color is null)
            {
                return;
            }

            builder.OpenElement(0, "i");
            builder.AddAttribute(1, "class", "cart-dot");
            builder.AddAttribute(2, "style", "background:" + Color);
            builder.CloseElement();
        };
    }

    /// <summary>
    /// Every non-default status shares one grey dot; the default status draws none.
    /// </summary>
    private static string? StatusColor(Brimera.Objects.ESalesStatus status) => status != default ? "#d3d3d3" : null;

    /// <summary>
    /// Each listed send status has its own dot colour; any other value, the default one included
    /// unless listed, draws no dot.
    /// </summary>
    private static string? SendColor(Brimera.Objects.ESendStatus status) => status switch
    {
        Brimera.Objects.ESendStatus.Deleted => "#ffc0cb",
        Brimera.Objects.ESendStatus.Sent => "#ff6347",
        Brimera.Objects.ESendStatus.Prepared => "#ffd700",
        Brimera.Objects.ESendStatus.InPreparation => "#adff2f",
        Brimera.Objects.ESendStatus.Served => "#32cd32",
        Brimera.Objects.ESendStatus.Billed => "#008000",
        _ => null
    };

    /// <summary>Emplacements par défaut du rail, dans l'ordre des positions réglées.</summary>
    private string?[] PadDefaults
    {
        // On AppHost.IsPeltarix the layout is fixed. Otherwise the four configurable actions are
        // sorted by their configured position, then four fixed entries follow. For example,
        // Minus=2, Plus=0, Edit=1 and AddLevel=3 give PlusOne, Edit, MinusOne, AddLevel, Discount,
        // Free, Extras, EditConfig. OrderBy is stable, so equal positions keep the order written
        // here.
        get => AppHost.IsPeltarix
            ? ["PlusOne", "MinusOne", "Delete", "Edit", "AddByPlu", "ScanProduct"]
            :
            [
                .. new (int Slot, string? Action)[]
                {
                    (Settings.RemoveSalesOrderDetailCommandPosition, "MinusOne"),
                    (Settings.AddSalesOrderDetailCommandPosition, "PlusOne"),
                    (Settings.EditAdjectivesCommandPosition, "Edit"),
                    (Settings.AddLevelCommandPosition, "AddLevel")
                }.OrderBy(slot => slot.Slot).Select(slot => slot.Action),
                "Discount",
                "Free",
                "Extras",
                "EditConfig"
            ];
    }

    /// <summary>Une case de la colonne d'actions.</summary>
    private sealed record SideAction(string Title, string? Icon, bool IsEnabled, Action Run);

    /// <summary>Case de la colonne d'actions à la position demandée ; null laisse un emplacement vide.</summary>
    private SideAction? ActionAt(int slot)
    {
        // Positions are checked in a fixed order: minus, plus, comments, then next level. If two
        // settings share a position, the earlier check wins and the later action gets no button.
        // For example, with minus and plus both at 2, slot 2 shows minus and plus appears nowhere.
        if (slot == this.Settings.RemoveSalesOrderDetailCommandPosition)
        {
            return this.LineAction("Enlever une quantité", "minus", line => this.Vm.MinusCommand.Execute(line));
        }

        if (slot == this.Settings.AddSalesOrderDetailCommandPosition)
        {
            return this.LineAction("Ajouter une quantité", "plus", line => this.Vm.PlusCommand.Execute(line));
        }

        if (slot == this.Settings.EditAdjectivesCommandPosition)
        {
            return this.LineAction("Commentaires", "comment", line => this.Vm.EditItemCommand.Execute(line));
        }

        if (slot == this.Settings.AddLevelCommandPosition)
        {
            // The next-level button depends on IsAddLevelVisible, not on a selected line, and runs
            // its command with no argument.
            return new SideAction("À suivre", "arrow", this.Vm.IsAddLevelVisible, () => this.Vm.AddLevelCommand.Execute(null));
        }

        return null;
    }

    /// <summary>Action d'une ligne : grisée tant qu'aucune ligne modifiable n'est sélectionnée.</summary>
    private SideAction LineAction(string title, string? icon, Action<SelvoLio.ViewModels.PosSalesOrderDetailModel> run)
    {
        // Enabled state is fixed at render time. Run reads SelectedLine again when clicked, so it
        // acts on whatever editable line is selected at that moment and does nothing if there is
        // none.
        return new SideAction(title, icon, this.SelectedLine is not null, () =>
        {
            if (this.SelectedLine is { } Line)
            {
                run(Line);
            }
        });
    }

    /// <summary>Boutons Remise et Offert en tête de la colonne d'actions.</summary>
    private RenderFragment DiscountActions => builder =>
    {
        // Both buttons are enabled by RailCatalog.OnProductAllowed for the selected line and the
        // matching role flag: CanDiscount here, CanFree below.
        builder.OpenElement(97, "button");
        builder.AddAttribute(98, "class", "cart-act");
        builder.AddAttribute(99, "disabled", !RailCatalog.OnProductAllowed(this.Vm, this.SelectedLine, ESalesTypeRoleFlag1.CanDiscount));
        // French gets the French text; every other language gets English.
        builder.AddAttribute(100, "title", BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "Remise de 0 à 100 % (0 retire la remise)" : "Discount from 0 to 100 % (0 removes the discount)");
        builder.AddAttribute(101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
        {
            // The click checks the selection again and skips set components, so it still does
            // nothing on them even when the button is enabled.
            if (this.SelectedLine is { IsSetDetailElement: false } Line)
            {
                this.Vm.DiscountCommand.Execute(Line);
            }
        }));
        builder.AddContent(102, BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "REMISE" : "DISCOUNT");
        builder.CloseElement();

        builder.OpenElement(104, "button");
        builder.AddAttribute(105, "class", "cart-act");
        builder.AddAttribute(106, "disabled", !RailCatalog.OnProductAllowed(this.Vm, this.SelectedLine, ESalesTypeRoleFlag1.CanFree));
        builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.ChangeFree));
        // The label follows the selected line's current IsFree value. With no editable line
        // selected it reads as plain Free.
        builder.AddContent(108, this.SelectedLine?.SalesOrderDetail.IsFree ?? false
            ? BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "RETIRER OFFERT" : "REMOVE FREE"
            : BusinessContext.Current.CurrentLanguage == EAppLanguage.French ? "OFFERT" : "FREE");
        builder.CloseElement();
    };

    public PadCartList()
    {
    }
}
