/*
 * Full-page picker for an active sale that leans on the shared PendingSalesOrdersViewModel for its
 * search text, filtering and list. Initialization saves and overrides that view model's Me and
 * Value, subscribes to its PropertyChanged, chooses between the table plan and the list, then
 * loads active orders. Loaded orders, minus quotations and any rejected by Filter, are handed to
 * Pending through a new config. A sale is passed to OnPick from a list row, from a table holding
 * exactly one order, or from keypad validation when a single filtered item remains. Dispose undoes
 * the subscription and the overrides.
 */
using System.ComponentModel;
using Brimera.Objects;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Components.Pending;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost.Components.Picker;

/// <summary>
///     Sélecteur de vente en page entière : liste + recherche + pavé, validation sur
///     l'unique vente restante. Recharge les ventes en cours à l'ouverture.
/// </summary>
public partial class PadOrderPicker : ComponentBase, IDisposable
{
    private const string Styles = """
        <style>
        .pop {
            position: absolute;
            top: 0;
            left: 0;
            display: grid;
            grid-template-rows: 56px 1fr auto;
            width: 100%;
            height: 100%;
            background: var(--p-background, #f2f2f7);
        }

        .pop-bar {
            display: flex;
            align-items: center;
            padding: 0 10px;
            background: var(--p-primary, #1a1a2e);
            color: var(--p-on-primary, #ffffff);
        }

        .pop-bar { position: relative; }

        /* Titre centré sur la barre entière : les zones des boutons sont réservées de part et d'autre. */
        .pop-bar h1 {
            position: absolute;
            top: 0;
            right: 0;
            bottom: 0;
            left: 0;
            display: flex;
            align-items: center;
            justify-content: center;
            box-sizing: border-box;
            margin: 0;
            padding: 0 56px;
            pointer-events: none;
            overflow: hidden;
            font-size: 15px;
            text-overflow: ellipsis;
            white-space: nowrap;
        }

        .pop-back, .pop-act {
            flex: 0 0 auto;
            width: 44px;
            height: 44px;
            border: 0;
            background: none;
            color: inherit;
            cursor: pointer;
            touch-action: manipulation;
        }

        .pop-list {
            display: flex;
            flex-direction: column;
            min-height: 0;
            overflow-y: auto;
            padding: 6px 8px;
        }

        .pop-note {
            margin: 24px 0;
            color: var(--p-muted, #8a8a8e);
            text-align: center;
        }

        .pop-error {
            color: var(--p-danger, #a34a35);
        }

        .pop-retry {
            min-height: 34px;
            padding: 0 18px;
            border: 0;
            border-radius: 17px;
            background: var(--p-primary, #a34a35);
            color: var(--p-on-primary, #ffffff);
            font-family: inherit;
            font-size: 13px;
            font-weight: 700;
            cursor: pointer;
            touch-action: manipulation;
        }
        </style>
        """;

    /// <summary>
    /// True while LoadAsync runs; the list area then shows only the loading note.
    /// </summary>
    private bool _IsBusy;
    /// <summary>
    /// Cleared at the start of each load and set on a failed result or an exception; when set, the
    /// message and a reload button take the place of the list.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// Number of eligible orders from the last load, independent of the search text; zero shows
    /// "Aucune vente en cours" even in plan mode.
    /// </summary>
    private int _Count;
    /// <summary>
    /// Pending is injected and this component changes its Me flag, so the earlier value is kept
    /// here for Dispose to put back.
    /// </summary>
    private bool _PreviousMe;

    // Vue plan des tables, UNIQUEMENT si l'utilisateur a choisi le mode Plan de
    // tables et une salle à plan existe ; sinon la liste usuelle, sans plan.
    private bool _IsPlan;

    /// <summary>ViewModel principal (panier actif).</summary>
    [Parameter]
    [EditorRequired]
    public PosOrderViewModel Vm { get; set; } = null!;

    /// <summary>Titre de la barre du haut.</summary>
    [Parameter]
    [EditorRequired]
    public string Title { get; set; } = null!;

    /// <summary>Vente choisie (chargement complet déjà fait côté hôte).</summary>
    [Parameter]
    [EditorRequired]
    public EventCallback<SalesOrder> OnPick { get; set; }

    /// <summary>Retour.</summary>
    [Parameter]
    [EditorRequired]
    public EventCallback OnBack { get; set; }

    /// <summary>Prédicat optionnel appliqué après l'exclusion des devis.</summary>
    [Parameter]
    public Func<SalesOrder, bool>? Filter { get; set; }

    [Inject] private PadConfigBlobService PadConfig { get; set; } = null!;
    [Inject] private PendingSalesOrdersViewModel Pending { get; set; } = null!;
    [Inject] private ILogger<PadOrderPicker> Logger { get; set; } = null!;

    /// <summary>Chargement.</summary>
    protected override Task OnInitializedAsync()
    {
        // Saved before Me is forced to false, otherwise Dispose would restore the overridden
        // value.
        _PreviousMe = Pending.Me;
        // Un dialogue modal — on ignore le filtre garçon, comme le récap de l'addition.
        Pending.Me = false;
        // Starts with an empty search so nothing left over from an earlier use of Pending hides
        // orders.
        Pending.Value = string.Empty;
        // Removed again in Dispose; each change on Pending triggers a re-render here.
        Pending.PropertyChanged += OnPendingChanged;

        // Mode plan choisi + données de plan présentes → grille de tables ouvrant les
        // commandes sans les lister, comme en table (PosOrderCompositeHost.RenderSalesLocationModeAsync) ; sinon liste.
        _IsPlan = PosSaleSettings.IsMapFirst(Vm.ViewModelService) && PadTablePlan.IsOffered(Pending, PadConfig);

        // Blazor renders once before this task finishes, so _IsBusy set inside LoadAsync shows the
        // loading note on the first render.
        return LoadAsync();
    }

    private void OnPendingChanged(object? sender, PropertyChangedEventArgs e)
    {
        // The event may be raised outside the renderer's context; InvokeAsync schedules the
        // re-render there, and the task is not awaited.
        _ = InvokeAsync(StateHasChanged);
    }

    private async Task PickAsync(SalesOrder order)
    {
        await OnPick.InvokeAsync(order);
    }

    /// <summary>
    ///     Passe sur la VUE LISTE filtrée sur les commandes de la table. En vente
    ///     comptoir la table se choisit par sa vente existante (PadLocationPanel.OnSelectAsync) :
    ///     une seule vente on enchaîne comme cliquer la ligne (OnPick), sinon on bascule sur la liste.
    /// </summary>
    private async Task PickTableAsync(SalesLocationItem table)
    {
        // Only orders that pass Pending's current filtering are considered, so the search text can
        // narrow which orders count as being on the table.
        var orders = SalesLocationRules.OrdersOn(
            Pending.FilteredItems.Select(item => item.SalesOrder).OfType<SalesOrder>(), table);

        // Exactly one order behaves like tapping its row; for example two orders on the table fall
        // through to the list.
        if (orders is { Count: 1 })
        {
            var order = orders[0];
            await PickAsync(order);
            return;
        }

        // With zero or several orders, the search becomes the table name and plan mode ends, so
        // the next render shows the list and the keypad; zero orders will usually show the
        // no-match note.
        Pending.Value = table.Name;
        _IsPlan = false;
    }

    /// <summary>Entrée "valider" du pavé : s'il ne reste qu'une seule vente, on enchaîne sans re-toucher la liste.</summary>
    private async Task ValidateAsync()
    {
        // The list pattern matches only a single item: with three filtered items, or none,
        // validation does nothing, and a null SalesOrder is ignored too.
        if (Pending.FilteredItems is [var order])
        {
            if (order?.SalesOrder is { } salesOrder)
                await PickAsync(salesOrder);
        }
    }

    private async Task LoadAsync()
    {
        // The error is cleared together with the busy flag, so a retry from the error screen shows
        // the loading note rather than the old message.
        _IsBusy = true;
        _Error = null;

        try
        {
            var result = await Vm.ViewModelService.SalesOrderService.GetActiveSalesOrdersApiAsync();
            if (result.IsSuccess && result.Data is { } orders)
            {
                // Quotations go first, then Filter, and a null Filter accepts every order; for
                // example five orders with one quotation and one rejected by Filter leave three,
                // so _Count is 3.
                var eligible = orders
                    .Where(order => !QuotationRules.IsQuotation(order) && (Filter?.Invoke(order) ?? true))
                    .ToArray();
                _Count = eligible.Length;
                // A fresh config replaces the earlier one on each load, including loads started by
                // the refresh button.
                Pending.Config = new PendingSalesOrdersDialogConfig { ActiveSalesOrders = eligible };
            }
            else
            {
                // Count is reset so no stale list stays visible behind the error; the fallback
                // text covers a failed result with no message.
                _Count = 0;
                _Error = result.ErrorMessage ?? "Impossible de charger les ventes en cours.";
            }
        }
        catch (Exception exception)
        {
            // Exceptions are caught here because LoadAsync also runs as a click handler; the raw
            // message is shown and the exception logged.
            _Count = 0;
            _Error = exception.Message;
            Logger.LogError(exception, "[PadOrderPicker] chargement des ventes en cours");
        }
        finally
        {
            // Runs on success, failure and exception alike, so the loading note never stays on
            // screen.
            _IsBusy = false;
        }
    }

    /// <summary>Restaure la vue ventes en cours.</summary>
    public void Dispose()
    {
        // Unsubscribes first, so resetting Value and Me below no longer re-renders a disposed
        // component.
        Pending.PropertyChanged -= OnPendingChanged;
        Pending.Value = string.Empty;
        // Puts back the Me value captured at initialization, undoing the forced false.
        Pending.Me = _PreviousMe;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pop");

        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "pop-bar");
        builder.OpenComponent<PadHeaderButton>(4);
        builder.AddComponentParameter(5, "Class", "pop-back");
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, OnBack));
        builder.CloseComponent();
        // The CSS stretches the title over the whole bar with pointer events off, so it stays
        // centred without blocking the back and refresh buttons.
        builder.OpenElement(8, "h1");
        builder.AddContent(9, Title);
        builder.CloseElement();
        builder.OpenElement(11, "button");
        builder.AddAttribute(12, "class", "pop-act");
        // Refresh reloads the orders but leaves plan mode and the search text unchanged.
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
        builder.AddAttribute(14, "aria-label", "Rafraîchir");
        builder.AddMarkupContent(15,
            "<svg viewBox=\"0 0 24 24\" width=\"24\" height=\"24\" aria-hidden=\"true\"><path fill=\"currentColor\" d=\"M17.6 6.4A8 8 0 1 0 19.7 14h-2.1a6 6 0 1 1-1.4-6.2L13 11h7V4z\"></path></svg>");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "pop-list");
        // Order of the branches matters: busy, then error, then zero count, then plan, then no
        // search match, then the list; the plan is reached only when some orders are eligible.
        if (_IsBusy)
        {
            builder.AddMarkupContent(19, "<p class=\"pop-note\">Chargement…</p>");
        }
        else if (_Error is { } error)
        {
            builder.OpenElement(20, "p");
            builder.AddAttribute(21, "class", "pop-note pop-error");
            builder.AddContent(22, error);
            builder.CloseElement();
            builder.OpenElement(24, "p");
            builder.AddAttribute(25, "class", "pop-note");
            builder.OpenElement(26, "button");
            builder.AddAttribute(27, "type", "button");
            builder.AddAttribute(28, "class", "pop-retry");
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
            builder.AddContent(30, "Recharger");
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (_Count == 0)
        {
            builder.AddMarkupContent(31, "<p class=\"pop-note\">Aucune vente en cours.</p>");
        }
        else if (_IsPlan)
        {
            builder.OpenComponent<PadTablePlan>(32);
            builder.AddComponentParameter(33, "Vm", Pending);
            builder.AddComponentParameter(34, "OnPick",
                EventCallback.Factory.Create<SalesLocationItem>(this, PickTableAsync));
            // Leaving the plan keeps the current search text and brings back the keypad on the
            // next render.
            builder.AddComponentParameter(35, "OnLeave", EventCallback.Factory.Create(this, () => { _IsPlan = false; }));
            builder.AddComponentParameter(36, "LeaveLabel", "LISTE");
            builder.CloseComponent();
        }
        else if (Pending.FilteredItems.Count == 0)
        {
            builder.OpenElement(37, "p");
            builder.AddAttribute(38, "class", "pop-note");
            builder.AddContent(39, PadRes.NoMatchingOrder);
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<PadPendingList>(40);
            builder.AddComponentParameter(41, "Vm", Pending);
            builder.AddComponentParameter(42, "OnPick", EventCallback.Factory.Create<SalesOrder>(this, PickAsync));
            builder.CloseComponent();
        }

        builder.CloseElement();

        // The keypad fills the grid's third row and is hidden in plan mode, where tables are
        // tapped instead of searched.
        if (!_IsPlan)
        {
            builder.OpenComponent<PadPendingKeypad>(43);
            builder.AddComponentParameter(44, "Vm", Pending);
            builder.AddComponentParameter(45, "OnValidate", EventCallback.Factory.Create(this, ValidateAsync));
            builder.CloseComponent();
        }

        builder.CloseElement();

        // Emitted after the root element on every render, so the classes used above are defined
        // wherever the picker is shown.
        builder.AddMarkupContent(47, Styles);
    }
}
