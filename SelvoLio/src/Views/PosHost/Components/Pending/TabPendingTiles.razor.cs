/*
 * Shows the pending orders as a grid of buttons: compact tiles, or in detail mode cards that list
 * each order's lines under a header. BuildRenderTree walks the search-filtered Items on each
 * render. A click goes through Select, which passes the order to OnPick when it is bound and
 * otherwise sets the view model's selection. In detail mode, OnAfterRender collects the visible
 * orders that have no cached lines and starts LoadAsync, which fetches them four at a time into
 * the static S_Lines cache shared by every instance. A card shows a wait marker until its cache
 * entry exists and matches the order's modified date, and leaving detail mode or disposing cancels
 * the running load through _LoadCts.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
/// L'onglet « APPEL COMMANDES » ou « APPEL DETAIL », mode tuiles : la grille des tuiles des commandes en attente, le clic
/// sur une tuile qui retient la commande.
///
/// AVEC DETAIL charge les lignes des commandes encore sans détail en tâche d'arrière-plan, quatre à la fois, et filtre par
/// le nom de la commande seulement. Les lignes chargées restent en cache (S_Lines) tant que la commande n'a pas été modifiée.
/// </summary>
public class TabPendingTiles : ComponentBase, IDisposable
{
    /// <summary>
    /// Two-digit day, month and year, then 24-hour hours and minutes; used for the order dates on
    /// both tiles and cards.
    /// </summary>
    private const string DateFormat = "dd/MM/yy HH:mm";

    /// <summary>
    /// Non-null while a load is running, and OnAfterRender uses it to avoid starting a second load.
    /// LoadAsync clears it only if it still holds the same source, so a load that was cancelled and
    /// replaced cannot clear its successor's source.
    /// </summary>
    private CancellationTokenSource? _LoadCts;

    [Parameter, EditorRequired]
    public PendingSalesOrdersViewModel Vm { get; set; } = null!;

    /// <summary>APPEL DETAIL si true, sinon APPEL COMMANDES.</summary>
    [Parameter] public bool Detail { get; set; }

    /// <summary>Filtre de la recherche, le bouton RECHERCHE activé.</summary>
    [Parameter] public string Search { get; set; } = string.Empty;

    /// <summary>
    /// Fourni : la commande choisie lui est envoyée. Vide : la commande devient la sélection du modèle de vue.
    /// </summary>
    [Parameter] public EventCallback<SalesOrder> OnPick { get; set; }

    /// <summary>
    /// Called only from LoadAsync, inside the parallel loop.
    /// </summary>
    [Inject] private SalesOrderDetailApiService DetailApi { get; set; } = null!;

    /// <summary>
    /// Static, so all instances share it for the life of the process. Each entry is keyed by order
    /// id and keeps the modified date seen at load time. An entry counts only while that date
    /// equals the order's xModifiedDate, so an edited order is fetched again. Null Lines marks a
    /// failed fetch: the order still counts as loaded and shows no lines.
    /// </summary>
    private static readonly ConcurrentDictionary<Guid, (DateTime ModifiedDate, List<SalesOrderDetail>? Lines)> S_Lines = new();

    /// <summary>Chaque lecture réapplique le filtre de la recherche.</summary>
    private IEnumerable<PendingSalesOrderItemModel> Items
    {
        get
        {
            // A blank or whitespace-only search shows every order. Otherwise the search is trimmed
            // for each comparison, and an order with a null DisplayName never matches.
            if (!string.IsNullOrWhiteSpace(Search))
                return Vm.FilteredItems.Where(item => item.SalesOrder?.DisplayName?.Contains(Search.Trim(), StringComparison.CurrentCultureIgnoreCase) ?? false);
            return Vm.FilteredItems;
        }
    }

    /// <summary>
    /// Returns null when no entry matches the current modified date, which makes the card show the
    /// wait marker. Returns an empty sequence when the entry holds null lines (a failed fetch), and
    /// otherwise returns the lines that are not cancelled.
    /// </summary>
    private static IEnumerable<SalesOrderDetail>? LinesOf(SalesOrder order) => S_Lines.TryGetValue(order.SalesOrderId, out var cached) && cached.ModifiedDate == order.xModifiedDate
        ? cached.Lines?.Where(line => !line.IsCancelled) ?? Array.Empty<SalesOrderDetail>()
        : null;

    /// <summary>
    /// Uses the same test as LinesOf, without building the lines. OnAfterRender uses it to pick the
    /// orders that still need a load.
    /// </summary>
    private static bool IsCached(SalesOrder order) => S_Lines.TryGetValue(order.SalesOrderId, out var cached) && cached.ModifiedDate == order.xModifiedDate;

    /// <summary>
    /// Shows the name with the guest count when GuestCountRules allows it for the configured
    /// visibility, and the display name otherwise.
    /// </summary>
    private static string? NameOf(SalesOrder order) =>
        GuestCountRules.ShouldDisplay(SystemConfig.IsGuestCountVisible) ? order.NameGuestCountString : order.DisplayName;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // When Detail is false the class is simply "tpt " with a trailing space, because
        // concatenating null adds nothing.
        builder.AddAttribute(1, "class", "tpt " + (Detail ? "tpt-detail" : null));
        // Items is evaluated here and again at the empty check, so the search filter runs twice
        // per render.
        foreach (var item in Items)
        {
            if (Detail)
                BuildCard(builder, item);
            else
                BuildTile(builder, item);
        }
        if (!Items.Any())
            builder.AddMarkupContent(4, "<p class=\"tpt-empty\">Aucune commande en attente.</p>");
        builder.CloseElement();
        // The style block is emitted after the grid on every render.
        builder.AddMarkupContent(5, Style);
    }

    /// <summary>Carte AVEC DETAIL : en-tête sur la couleur d'état, puis les lignes de la commande.</summary>
    private void BuildCard(RenderTreeBuilder builder, PendingSalesOrderItemModel item)
    {
        var order = item.SalesOrder;
        // Each card is its own region, so the sequence numbers inside it can repeat for every
        // order without confusing the render diff. Region 3 keeps tiles apart from cards.
        builder.OpenRegion(2);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "tpt-tile tpt-card");
        builder.AddAttribute(3, "style", "background:" + PadPendingColors.Status(order));
        // The lambda captures this card's item, so the click selects the order that was rendered.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item)));

        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", "tpt-head");

        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "tpt-head-l");
        // AddElement uses sequence, sequence + 1 and sequence + 2, so callers step by 10 to keep
        // the numbers distinct.
        AddElement(builder, 10, "b", "tpt-name", NameOf(order));
        // A set CurrentDate is shown in bold. Without it, the creation date appears in plain text.
        if (order.CurrentDate is { } currentDate)
            AddElement(builder, 20, "b", "tpt-date", currentDate.ToString(DateFormat));
        else
            AddElement(builder, 30, "span", "tpt-date", order.CreateDate.ToString(DateFormat));
        AddElement(builder, 40, "b", "tpt-user", order.CreateUserLogin);
        builder.CloseElement();

        builder.OpenElement(50, "span");
        builder.AddAttribute(51, "class", "tpt-head-r");
        builder.OpenElement(52, "b");
        builder.AddAttribute(53, "class", "tpt-total");
        builder.AddContent(54, "TOTAL ");
        // The card header shows TotalDue, while the tile shows TotalDueWithTax.
        builder.AddContent(55, SystemConfig.FormatAmount(order.TotalDue));
        builder.CloseElement();
        AddElement(builder, 60, "small", null, order.EditPosMachineName);
        if (!string.IsNullOrWhiteSpace(order.CustomerLogin))
            AddElement(builder, 70, "small", null, order.CustomerLogin);
        if (!string.IsNullOrWhiteSpace(order.Information))
            AddElement(builder, 80, "small", null, "(" + order.Information + ")");
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(90, "span");
        builder.AddAttribute(91, "class", "tpt-lines");
        // A null result means the lines are not loaded yet, or the order changed after they were
        // loaded.
        var lines = LinesOf(order);
        if (lines is null)
            builder.AddMarkupContent(92, "<small class=\"tpt-wait\">…</small>");
        else
            foreach (var line in lines)
                BuildLine(builder, line);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseRegion();
    }

    private static void BuildLine(RenderTreeBuilder builder, SalesOrderDetail line)
    {
        // Each line gets its own region inside the card's lines span, so sequences 0 to 33 repeat
        // safely for every line.
        builder.OpenRegion(93);
        builder.OpenElement(0, "span");
        // A line with a parent id is a sub-line and gets the indented italic label style.
        builder.AddAttribute(1, "class", line.ParentSalesOrderDetailId is null ? "tpt-line" : "tpt-line tpt-sub");

        builder.OpenElement(2, "small");
        builder.AddContent(3, line.OrderUserLogin);
        builder.AddMarkupContent(4, "<br>");
        builder.AddContent(5, line.CreateDate.ToString("HH:mm"));
        builder.CloseElement();

        AddElement(builder, 10, "span", null, line.QtyText);

        builder.OpenElement(20, "span");
        builder.AddAttribute(21, "class", "tpt-label");
        builder.AddContent(22, line.Name);
        AddElement(builder, 23, "small", null, line.ParentInformation);
        builder.CloseElement();

        // The value is used directly as a CSS background. "Transparent" means not yet sent, so the
        // extra class switches the text to the dark surface colour.
        var level = PadPendingColors.SendStatus(line.SendStatus);
        builder.OpenElement(30, "b");
        builder.AddAttribute(31, "class", level == "Transparent" ? "tpt-lvl tpt-lvl-none" : "tpt-lvl");
        builder.AddAttribute(32, "style", "background:" + level);
        builder.AddContent(33, line.ToLevelCellDisplayName);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>Tuile APPEL COMMANDES.</summary>
    private void BuildTile(RenderTreeBuilder builder, PendingSalesOrderItemModel item)
    {
        var order = item.SalesOrder;
        builder.OpenRegion(3);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", "tpt-tile");
        builder.AddAttribute(3, "style", "background:" + PadPendingColors.Status(order));
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item)));

        AddElement(builder, 10, "b", "tpt-name", NameOf(order));
        AddElement(builder, 20, "span", "tpt-user", order.CreateUserLogin);
        AddElement(builder, 30, "small", "tpt-machine", order.EditPosMachineName);
        // The tile shows the planned date when one is set, where the card uses CurrentDate.
        if (order.PlanificationDate is { } planificationDate)
            AddElement(builder, 40, "b", "tpt-date", planificationDate.ToString(DateFormat));
        else
            AddElement(builder, 50, "span", "tpt-date", order.CreateDate.ToString(DateFormat));
        AddElement(builder, 60, "b", "tpt-total", SystemConfig.FormatAmount(order.TotalDueWithTax));
        if (!string.IsNullOrWhiteSpace(order.SalesOrderNumber))
            AddElement(builder, 70, "small", "tpt-number", order.SalesOrderNumber);
        if (!string.IsNullOrWhiteSpace(order.CustomerLoginInformation))
            AddElement(builder, 80, "span", "tpt-customer", order.CustomerLoginInformation);

        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// When cssClass is null the class attribute is skipped and sequence + 1 stays unused. That
    /// leaves the numbering of the other frames unchanged.
    /// </summary>
    private static void AddElement(RenderTreeBuilder builder, int sequence, string element, string? cssClass, string? content)
    {
        builder.OpenElement(sequence, element);
        if (cssClass is not null)
            builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.AddContent(sequence + 2, content);
        builder.CloseElement();
    }

    /// <summary>
    /// Runs after every render, including each keystroke in the search. Outside detail mode, any
    /// running load is cancelled.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (!Detail)
        {
            CancelLoad();
            return;
        }
        // OnAfterRender se déclenche à chaque render (frappe dans la recherche) : tant qu'un chargement court, on n'en
        // relance pas un second.
        if (_LoadCts is not null)
            return;
        // Only orders that pass the current search are loaded. Orders hidden by the search are
        // picked up by a later render, once they are shown and no load is running.
        var orders = Items.Select(item => item.SalesOrder).Where(order => !IsCached(order)).ToList();
        // The task is discarded. LoadAsync catches its own cancellation and then marshals back to
        // the renderer.
        if (orders.Count > 0)
            _ = LoadAsync(orders, _LoadCts = new CancellationTokenSource());
    }

    private async Task LoadAsync(List<SalesOrder> orders, CancellationTokenSource cts)
    {
        var watch = Stopwatch.StartNew();
        try
        {
            // At most four requests run at once. Cancelling the token stops new requests from
            // starting and is also passed into each request.
            await Parallel.ForEachAsync(orders, new ParallelOptions { MaxDegreeOfParallelism = 4, CancellationToken = cts.Token }, async (order, token) =>
            {
                List<SalesOrderDetail>? lines = null;
                try
                {
                    var result = await DetailApi.GetSalesOrderDetailsApiAsync(order.SalesOrderId, token);
                    // Lines are assigned only on success, so a failed result is stored as null,
                    // exactly like an exception. SetPresentLevels runs on the list before it goes
                    // into the cache.
                    if (result.IsSuccess)
                        SemanticLevelRules.SetPresentLevels(lines = result.Data ?? [], null);
                }
                catch (Exception exception) when (exception is not OperationCanceledException) { /* commande sans détail, elle s'affiche sans lignes */ }
                // Hors du try : une commande en échec est retenue sans lignes et n'est pas redemandée.
                S_Lines[order.SalesOrderId] = (order.xModifiedDate, lines);
            });
            // Reached only when every order has finished, so the trace times the whole batch.
            StartupTrace.Mark($"Commandes : lignes de {orders.Count} commandes en {watch.ElapsedMilliseconds} ms");
        }
        catch (OperationCanceledException) { return; }
        // A cancelled load returns before this point and leaves _LoadCts alone, because CancelLoad
        // has already cleared it. The loop runs off the renderer's context, so the field change
        // and the rerender go through InvokeAsync. The rerender calls OnAfterRender again. The
        // orders just loaded, failures included, are now cached, so only orders that became
        // visible in the meantime start a new load.
        await InvokeAsync(() =>
        {
            if (ReferenceEquals(_LoadCts, cts))
                _LoadCts = null;
            StateHasChanged();
        });
    }

    /// <summary>
    /// Cancels the running load and forgets it, which lets the next detail render start a fresh
    /// load.
    /// </summary>
    private void CancelLoad()
    {
        _LoadCts?.Cancel();
        _LoadCts = null;
    }

    private void Select(PendingSalesOrderItemModel item)
    {
        // When OnPick is bound, the view model's selection is left unchanged.
        if (OnPick.HasDelegate)
        {
            _ = OnPick.InvokeAsync(item.SalesOrder);
            return;
        }
        Vm.SelectedItem = item;
    }

    /// <summary>
    /// Stops the background fetches once the component is removed. Entries already written stay in
    /// the static cache.
    /// </summary>
    public void Dispose() => CancelLoad();

    /// <summary>
    /// Tiles use a minimum column width of 128px and detail cards 300px. The lines grid gives fixed
    /// widths to the user and time, quantity and level columns, and the label takes the remaining
    /// space.
    /// </summary>
    private const string Style = """
        <style>
            /* grid-auto-rows max-content : une tuile en overflow hidden a une hauteur minimale nulle ; sans cela, une grille plus haute que l'écran
               comprime ses rangées et les cartes se chevauchent au lieu de défiler (vu sur la Blackview, AVEC DETAIL). */
            .tpt { display: grid; grid-template-columns: repeat(auto-fill, minmax(128px, 1fr)); grid-auto-rows: max-content; grid-gap: 6px; align-content: start; min-height: 0; overflow-y: auto; padding: 6px; background: var(--pend-tab-bg, #1c1c1c); }
            .tpt.tpt-detail { grid-template-columns: repeat(auto-fill, minmax(300px, 1fr)); align-items: start; }
            .tpt-tile { display: flex; flex-direction: column; align-items: center; justify-content: center; min-height: 104px; padding: 4px; border: 0; border-radius: var(--pad-radius, 12px); color: #000; font: inherit;
                        text-align: center; cursor: pointer; touch-action: manipulation; overflow: hidden; }
            .tpt-tile:active { opacity: .7; }
            .tpt-tile > * { max-width: 100%; overflow: hidden; text-overflow: ellipsis; white-space: nowrap; }
            .tpt-name { font-size: 15px; }
            .tpt-user { font-size: 14px; font-weight: 700; }
            .tpt-machine { align-self: flex-end; font-size: 10px; }
            .tpt-date { font-size: 12px; }
            .tpt-total { font-size: 16px; }
            .tpt-customer { font-size: 14px; }
            .tpt-empty { grid-column: 1 / -1; padding: 24px; color: #bbb; text-align: center; }

            /* Carte AVEC DETAIL : en-tête sur la couleur d'état, lignes sur la surface claire, comme le XAML (298 px, coins bas arrondis). */
            .tpt-tile.tpt-card { align-items: stretch; justify-content: flex-start; min-height: 0; padding: 0; text-align: left; }
            .tpt-card > * { white-space: normal; }
            .tpt-head { display: grid; grid-template-columns: 1fr auto; grid-gap: 0 8px; padding: 4px 8px; }
            .tpt-head-l, .tpt-head-r { display: flex; flex-direction: column; min-width: 0; }
            .tpt-head-l { align-items: center; }
            .tpt-head-r { align-items: flex-end; font-size: 11px; }
            .tpt-head .tpt-name { font-size: 17px; }
            .tpt-lines { display: block; margin: 0 2px 2px; padding: 2px 4px; border-radius: 0 0 var(--pad-radius, 12px) var(--pad-radius, 12px); background: var(--p-surface, #fff); color: var(--p-on-surface, #1c1c1e); }
            .tpt-line { display: grid; grid-template-columns: 44px 36px 1fr 26px; grid-gap: 0 4px; align-items: center; padding: 2px 0; font-size: 13px; }
            .tpt-line > small { color: var(--p-muted, #808080); font-size: 10px; line-height: 1.1; }
            .tpt-sub .tpt-label { padding-left: 12px; font-style: italic; }
            .tpt-label small { display: block; color: var(--p-muted, #808080); font-size: 11px; }
            .tpt-lvl { border-radius: 4px; color: #fff; font-size: 11px; text-align: center; }
            /* Pas encore envoyée (fond transparent) : texte sombre, sinon le blanc du XAML disparaît sur la surface claire (décision de Julien, 04/10/2026). */
            .tpt-lvl.tpt-lvl-none { color: var(--p-on-surface, #1c1c1e); }
            .tpt-wait { display: block; padding: 4px; color: var(--p-muted, #808080); text-align: center; }
        </style>
        """;
}
