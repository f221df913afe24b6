/*
 * Shows a full-screen sheet where the user picks order lines and quantities to split off, with all
 * state held by PosOrderSplitOverlayViewModel. Redraws come from two sources. PropertyChanged on
 * the view model is one, and a PadCollectionWatcher built on Vm.Items with Invalidate as its
 * callback is the other. When the Items property itself changes, the watcher is disposed and
 * rebuilt on the new collection. The header, guest stepper, totals, item rows and validate button
 * are read from the view model on every render. Each tap runs a view model command, with the item
 * passed along when the tap concerns one row.
 */
using System;
using System.ComponentModel;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Overlay de dédoublement des articles affiche sur l'ecran multisupport du POS.
/// </summary>
public class PadOrderSplitModal : ComponentBase, IDisposable
{
    [Parameter, EditorRequired] public PosOrderSplitOverlayViewModel Vm { get; set; } = default!;

    // Titre, presence du compteur de couverts et libelle du bouton : vrais parametres du VM.

    static double TotalQtyValue(SalesOrderDetailSplitItem item) => item.SourceSalesOrderDetail?.Qty ?? item.Qty;

    /// <summary>
    /// The total is the source detail's Qty when the split item has a source detail, otherwise the
    /// item's own Qty. The "0.###" format gives at most three decimals and no trailing zeros: 2
    /// shows "2", 0.5 shows "0.5" and 1.25 shows "1.25". The decimal separator follows the current
    /// culture.
    /// </summary>
    static string TotalQty(SalesOrderDetailSplitItem item) => TotalQtyValue(item).ToString("0.###");

    /// <summary>
    /// The watcher is null until OnInitialized runs and is replaced whenever the view model reports
    /// a new Items collection.
    /// </summary>
    PadCollectionWatcher<SalesOrderDetailSplitItem>? _ItemsWatcher;

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        // Items is read at this moment, so a collection swapped in later is picked up only through
        // the Items branch in OnChanged.
        _ItemsWatcher = new PadCollectionWatcher<SalesOrderDetailSplitItem>(Vm.Items, Invalidate);
    }

    void OnChanged(object? sender, PropertyChangedEventArgs e)
    {
        // The old watcher is disposed before the new one is created, so the discarded collection
        // stops triggering redraws. Without this, the list would stop updating after the view
        // model replaced Items.
        if (e.PropertyName == nameof(PosOrderSplitOverlayViewModel.Items))
        {
            _ItemsWatcher?.Dispose();
            _ItemsWatcher = new PadCollectionWatcher<SalesOrderDetailSplitItem>(Vm.Items, Invalidate);
        }

        // This redraw runs for every property, Items included, so the rows are rebuilt right after
        // a swap.
        Invalidate();
    }

    void Invalidate()
    {
        // InvokeAsync marshals the redraw onto the renderer's dispatcher, because both callbacks
        // can fire from outside it.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Both event sources are released here; the watcher also holds a reference to Invalidate on
    /// this component.
    /// </summary>
    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
        _ItemsWatcher?.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PadModal>(0);
        // Sheet form fills the screen. ZIndex 8950 sits below PadModal's default of 9000 and below
        // the guest overlay's 9200, so either of those draws on top of this sheet.
        builder.AddComponentParameter(1, nameof(PadModal.Form), PadModal.EForm.Sheet);
        builder.AddComponentParameter(2, nameof(PadModal.ZIndex), 8950);
        builder.AddComponentParameter(3, nameof(PadModal.PanelClass), "osp-panel");
        builder.AddAttribute(4, nameof(PadModal.ChildContent), (RenderFragment)RenderBody);
        builder.CloseComponent();
        // The style markup takes 107, after the body's highest number, 105, and the frames stay
        // distinct.
        builder.AddMarkupContent(107, Styles);
    }

    void RenderBody(RenderTreeBuilder content)
    {
        content.OpenElement(5, "header");
        content.AddAttribute(6, "class", "osp-head");
        content.OpenElement(7, "span");
        content.AddContent(8, Vm.Title);
        content.CloseElement();
        content.OpenElement(10, "button");
        content.AddAttribute(11, "type", "button");
        content.AddAttribute(12, "aria-label", "Fermer");
        content.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
        content.AddMarkupContent(14, "✕");
        content.CloseElement();
        content.CloseElement();

        content.OpenElement(16, "section");
        content.AddAttribute(17, "class", "osp-bar");
        // The guest stepper appears only when HasGuestCount is set and shows GuestCountPart
        // followed by " CV".
        if (Vm.HasGuestCount)
        {
            content.OpenElement(18, "span");
            content.AddAttribute(19, "class", "osp-step");
            content.OpenElement(20, "button");
            content.AddAttribute(21, "type", "button");
            content.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.GuestCountMinusCommand.Execute(null)));
            content.AddMarkupContent(23, "−");
            content.CloseElement();
            content.OpenElement(25, "b");
            content.AddContent(26, Vm.GuestCountPart);
            content.AddContent(27, " CV");
            content.CloseElement();
            content.OpenElement(29, "button");
            content.AddAttribute(30, "type", "button");
            content.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.GuestCountPlusCommand.Execute(null)));
            content.AddContent(32, "+");
            content.CloseElement();
            content.CloseElement();
        }
        content.OpenElement(33, "span");
        content.AddAttribute(34, "class", "osp-total");
        content.AddMarkupContent(35, "<small>Sélectionné</small>");
        content.OpenElement(36, "b");
        content.AddContent(37, SystemConfig.FormatAmount(Vm.TotalValue));
        content.CloseElement();
        content.CloseElement();
        content.OpenElement(39, "span");
        content.AddAttribute(40, "class", "osp-total osp-rest");
        content.AddMarkupContent(41, "<small>Reste</small>");
        content.OpenElement(42, "b");
        content.AddContent(43, SystemConfig.FormatAmount(Vm.RemainingValue));
        content.CloseElement();
        content.CloseElement();
        content.CloseElement();

        content.OpenElement(45, "div");
        content.AddAttribute(46, "class", "osp-list");
        // Rows follow the order of Vm.Items, and RenderItem builds each one.
        foreach (var item in Vm.Items)
        {
            RenderItem(content, item);
        }
        content.CloseElement();

        content.OpenElement(98, "button");
        content.AddAttribute(99, "type", "button");
        content.AddAttribute(100, "class", "osp-go");
        // Blazor drops a boolean attribute whose value is false, so the button is clickable only
        // while HasSelection is true.
        content.AddAttribute(101, "disabled", !Vm.HasSelection);
        content.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ValiderCommand.Execute(null)));
        content.AddContent(103, Vm.GoLabel);
        content.CloseElement();

        // The busy overlay is rendered last in the panel, so it covers the list and the button
        // while IsBusy holds.
        if (Vm.IsBusy)
        {
            content.OpenComponent<PadBusy>(104);
            content.AddComponentParameter(105, "Message", Vm.BusyMessage);
            content.CloseComponent();
        }
    }

    void RenderItem(RenderTreeBuilder content, SalesOrderDetailSplitItem item)
    {
        content.OpenElement(47, "div");
        // A selected row gets "osp-item osp-on"; an unselected one keeps only "osp-item" with a
        // trailing space.
        content.AddAttribute(48, "class", "osp-item " + (item.IsSelected ? "osp-on" : null));
        // A tap anywhere on the row toggles its selection, except where a child stops the event
        // from propagating.
        content.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ToggleSelectCommand.Execute(item)));
        // Keying by the item instance ties each row's DOM element to its item rather than to its
        // position, so added or removed rows don't take over another row's state.
        content.SetKey(item);

        content.OpenElement(50, "div");
        content.AddAttribute(51, "class", "osp-name");
        content.OpenElement(52, "b");
        content.AddContent(53, item.Name);
        content.CloseElement();
        // Only the details that SplitVisibleDetailsConverter.Filter keeps are listed, each shown
        // as "+ name" with its price aligned right.
        foreach (var detail in SplitVisibleDetailsConverter.Filter(item.Details))
        {
            content.OpenElement(54, "small");
            content.AddContent(55, "+ ");
            content.AddContent(56, detail.Name);
            content.AddContent(57, " ");
            content.OpenElement(58, "span");
            content.AddContent(59, SystemConfig.FormatAmount(detail.Price));
            content.CloseElement();
            content.CloseElement();
        }
        content.CloseElement();

        content.OpenElement(61, "span");
        content.AddAttribute(62, "class", "osp-step");
        // Stopping propagation on the whole stepper keeps taps on −, + or the count from also
        // toggling the row.
        content.AddEventStopPropagationAttribute(63, "onclick", true);
        content.OpenElement(64, "button");
        content.AddAttribute(65, "type", "button");
        // − works only on a selected row.
        content.AddAttribute(66, "disabled", !item.IsSelected);
        content.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.DecrementQtyCommand.Execute(item)));
        content.AddMarkupContent(68, "−");
        content.CloseElement();
        content.OpenElement(70, "b");
        // An unselected row always shows zero, for example "0/3". A selected row with Qty 2 out of
        // a total of 3 shows "2/3".
        content.AddContent(71, item.IsSelected ? item.Qty.ToString("0.###") : "0");
        content.AddContent(72, "/");
        content.AddContent(73, TotalQty(item));
        content.CloseElement();
        content.OpenElement(75, "button");
        content.AddAttribute(76, "type", "button");
        // + is disabled only when the row is selected and Qty has reached the total: selected 3 of
        // 3 is disabled, while any unselected row keeps + enabled.
        content.AddAttribute(77, "disabled", item.IsSelected && item.Qty >= TotalQtyValue(item));
        content.AddAttribute(78, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.IncrementQtyCommand.Execute(item)));
        content.AddContent(79, "+");
        content.CloseElement();
        content.CloseElement();

        // PARTS and OFFRIR appear only when AppHost.HasTableGestures is set, and each button stops
        // its own click from reaching the row.
        if (AppHost.HasTableGestures)
        {
            content.OpenElement(80, "button");
            content.AddAttribute(81, "type", "button");
            content.AddAttribute(82, "class", "osp-parts");
            content.AddEventStopPropagationAttribute(83, "onclick", true);
            content.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.SplitInPartsCommand.Execute(item)));
            content.AddContent(85, "PARTS");
            content.CloseElement();
            content.OpenElement(87, "button");
            content.AddAttribute(88, "type", "button");
            content.AddAttribute(89, "class", "osp-parts");
            // OFFRIR is disabled when the source detail is already free. A row without a source
            // detail keeps it enabled.
            content.AddAttribute(90, "disabled", item.SourceSalesOrderDetail?.IsFree ?? false);
            content.AddEventStopPropagationAttribute(91, "onclick", true);
            content.AddAttribute(92, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.OfferItemCommand.Execute(item)));
            content.AddContent(93, "OFFRIR");
            content.CloseElement();
        }

        content.OpenElement(94, "b");
        // Unselected rows show an amount of zero in the muted color; selected rows show
        // OverallPrice.
        content.AddAttribute(95, "class", "osp-price " + (item.IsSelected ? null : "osp-zero"));
        content.AddContent(96, SystemConfig.FormatAmount(item.IsSelected ? item.OverallPrice : 0m));
        content.CloseElement();

        content.CloseElement();
    }

    /// <summary>
    /// .osp-head span gets 56px of left padding to match the 56px close button, so the title stays
    /// centered across the header. Disabled stepper buttons fade to .35 opacity.
    /// </summary>
    const string Styles = """
        <style>
        .osp-panel {
            border-radius: 16px;
            background: var(--p-background, #fafafa);
        }

        .osp-head {
            flex-shrink: 0;
            display: flex;
            align-items: center;
            height: 56px;
            background: var(--p-primary, #dddddd);
            color: var(--p-on-primary, #111111);
        }

        .osp-head span {
            flex: 1;
            padding-left: 56px;
            font-size: 18px;
            font-weight: 700;
            text-align: center;
        }

        .osp-head button {
            width: 56px;
            height: 56px;
            border: none;
            background: transparent;
            color: inherit;
            font-size: 24px;
        }

        .osp-bar {
            flex-shrink: 0;
            display: flex;
            align-items: center;
            padding: 8px 10px;
        }

        .osp-total {
            flex: 1;
            display: flex;
            flex-direction: column;
            align-items: flex-end;
            color: var(--p-on-surface, #1e1e2e);
            font-size: 20px;
        }

        .osp-total small {
            color: var(--p-muted, #808080);
            font-size: 12px;
        }

        .osp-list {
            flex: 1;
            min-height: 0;
            overflow-y: auto;
            padding: 0 8px;
        }

        .osp-item {
            display: flex;
            align-items: center;
            min-height: 60px;
            margin-bottom: 8px;
            padding: 8px 10px;
            box-sizing: border-box;
            border: 1px solid var(--p-divider, #e0e0e0);
            border-radius: 8px;
            background: var(--p-surface, #ffffff);
            color: var(--p-on-surface, #1e1e2e);
        }

        .osp-on {
            border-color: var(--p-accent, #1e1e2e);
            background: var(--p-selection, #dddddd);
        }

        .osp-name {
            flex: 1;
            min-width: 0;
            display: flex;
            flex-direction: column;
        }

        .osp-name b {
            font-size: 15px;
        }

        .osp-name small {
            display: flex;
            color: var(--p-muted, #808080);
            font-size: 11px;
        }

        .osp-name small span {
            margin-left: auto;
        }

        .osp-step {
            display: flex;
            align-items: center;
        }

        .osp-step button {
            width: 36px;
            height: 36px;
            border: none;
            border-radius: 18px;
            background: var(--p-control, #e8e8ec);
            color: var(--p-on-surface, #1e1e2e);
            font-family: inherit;
            font-size: 18px;
            touch-action: manipulation;
        }

        .osp-step b {
            min-width: 52px;
            text-align: center;
        }

        .osp-step button:disabled { opacity: .35; }

        .osp-parts {
            min-width: 60px;
            height: 36px;
            margin-left: 8px;
            border: none;
            background: transparent;
            color: var(--p-primary, #1e1e2e);
            font-family: inherit;
            font-size: 13px;
            font-weight: 700;
            letter-spacing: .04em;
            touch-action: manipulation;
        }

        .osp-zero { color: var(--p-muted, #808080); }

        .osp-bar .osp-rest { align-items: flex-end; }

        .osp-price {
            width: 80px;
            text-align: right;
            font-size: 16px;
        }

        .osp-go {
            flex-shrink: 0;
            height: 52px;
            margin: 8px;
            border: none;
            border-radius: 8px;
            background: var(--p-accent, #1e1e2e);
            color: var(--p-on-accent, #ffffff);
            font-family: inherit;
            font-size: 17px;
            font-weight: 700;
        }

        .osp-go:disabled {
            opacity: .4;
        }
        </style>
        """;
}
