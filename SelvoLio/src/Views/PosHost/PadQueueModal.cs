/*
 * Shows the sales held in PosSalesQueue inside a PadModal overlay, as a list or as the detail of
 * one sale, depending on whether _Selected is set. Load reads the list from Queue.List(). It runs
 * at init and on every Queue.Changed, and it also swaps _Selected for its fresh copy so the detail
 * shows the current state and error. From the detail, the user can resend the sale, with a
 * confirmation first when it is ToVerify. The user can also discard it after entering a manager
 * code on a numeric overlay; both actions report through _Message. Dispose must run to detach the
 * Changed handler added in OnInitialized.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Ventes en attente de télé-envoi :
///   - liste des ventes avec leur état (à envoyer, à relire, à vérifier) ;
///   - détail d'une vente (lignes, paiements, dernière erreur) ;
///   - RENVOYER, avec confirmation quand la vente est à vérifier ;
///   - SUPPRIMER, code gérant requis.
/// Géré en saisie tactile pad.
/// </summary>
public class PadQueueModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Raw CSS markup added after the modal. The pqm-ToReread and pqm-ToVerify rules match the
    /// class built from the queue state name in BuildDetail and BuildList; any other state keeps
    /// the .pqm-state colour.
    /// </summary>
    private const string Styles = "<style>\r\n.pqm-panel { width: 100%; max-width: 420px; height: 90%; max-height: 640px; border-radius: 16px; background: var(--p-background, #fff); color: var(--p-on-surface, #1c1c1e); }\r\n.pqm-head { display: flex; align-items: center; padding: 6px 8px; background: var(--p-primary, #1e1e2e); color: var(--p-on-primary, #fff); font-size: 16px; }\r\n.pqm-head b { flex: 1; margin-right: 40px; text-align: center; }\r\n.pqm-back { width: 40px; height: 40px; border: 0; background: none; color: inherit; font-size: 22px; }\r\n.pqm-body { flex: 1; overflow-y: auto; padding: 8px 12px 12px; }\r\n.pqm-empty { padding: 24px 0; text-align: center; color: var(--p-muted, #8e8e93); }\r\n.pqm-row { display: flex; flex-wrap: wrap; align-items: baseline; justify-content: space-between; width: 100%; padding: 10px 4px; border: 0; border-bottom: 1px solid var(--p-divider, #e5e5ea); background: none; color: inherit; font: inherit; text-align: left; }\r\n.pqm-main { font-size: 15px; }\r\n.pqm-row small { width: 100%; margin-top: 2px; font-size: 12px; font-weight: bold; }\r\n.pqm-sum { display: flex; align-items: baseline; justify-content: space-between; font-size: 17px; }\r\n.pqm-state { margin: 4px 0; font-size: 12px; font-weight: bold; color: #b45309; }\r\n.pqm-ToReread { color: var(--p-muted, #8e8e93); }\r\n.pqm-ToVerify { color: var(--pad-on-danger, #c62828); }\r\n.pqm-error { margin: 4px 0; font-size: 12px; color: var(--pad-on-danger, #c62828); }\r\n.pqm-lines { margin: 8px 0; padding: 0; list-style: none; font-size: 14px; }\r\n.pqm-lines li { display: flex; justify-content: space-between; padding: 3px 0; border-bottom: 1px solid var(--p-divider, #e5e5ea); }\r\n.pqm-pay { font-weight: bold; }\r\n.pqm-actions { display: flex; }\r\n.pqm-actions button { flex: 1; min-height: 48px; border: 0; border-radius: 12px; font: inherit; font-weight: bold; letter-spacing: .04em; touch-action: manipulation; }\r\n.pqm-ok { margin-right: 8px; background: var(--p-primary, #1e1e2e); color: var(--p-on-primary, #fff); }\r\n.pqm-del { background: transparent; color: var(--pad-on-danger, #c62828); border: 1px solid #c62828 !important; }\r\n.pqm-actions button[disabled] { opacity: .4; }\r\n</style>";

    [Inject] private ViewModelService ViewModelService { get; set; } = null!;
    [Inject] private PosSalesQueue Queue { get; set; } = null!;
    /// <summary>
    /// Invoked by Back from the list view only; the parent is expected to remove this overlay.
    /// </summary>
    [Parameter, EditorRequired] public EventCallback OnClose { get; set; }

    /// <summary>
    /// Snapshot replaced on each Load; it starts empty so a render before Load still works.
    /// </summary>
    private IReadOnlyList<HubSalesQueueItem> _Items = Array.Empty<HubSalesQueueItem>();
    /// <summary>
    /// Null means list view and non-null means detail view. Load replaces it with the matching item
    /// of the latest snapshot rather than keeping the old instance.
    /// </summary>
    private HubSalesQueueItem? _Selected;
    /// <summary>
    /// True while a resend is awaited. It disables both action buttons and changes the resend
    /// label.
    /// </summary>
    private bool _IsBusy;
    /// <summary>
    /// Rendered only in the detail view. It holds the last resend error or the refused-delete
    /// notice, and is cleared by Back and at the start of each action.
    /// </summary>
    private string? _Message;

    protected override void OnInitialized()
    {
        // Subscribed before the first Load so a change raised during or after it still triggers a
        // reload; Dispose removes this handler.
        Queue.Changed += OnQueueChanged;
        Load();
    }

    private void Load()
    {
        _Items = Queue.List();
        var selected = _Selected;
        if (selected != null)
        {
            // Re sélectionne l'élément courant à jour (état changeant à la volée)
            _Selected = _Items.FirstOrDefault(it => it.Sale.SalesOrder.SalesOrderId == selected.Sale.SalesOrder.SalesOrderId);
        }
    }

    private void OnQueueChanged()
    {
        // Changed can be raised outside the renderer's context, so the reload and re-render are
        // marshalled through InvokeAsync; the returned task is discarded.
        _ = InvokeAsync(() => { Load(); StateHasChanged(); });
    }

    private void Back()
    {
        // Cleared so a message about one sale is not shown again on the next view.
        _Message = null;
        // Depuis le détail, revient à la liste ; depuis la liste, ferme l'overlay.
        if (_Selected == null)
        {
            _ = OnClose.InvokeAsync();
            return;
        }
        _Selected = null;
    }

    private static string StateText(HubSalesQueueItem item)
    {
        // Example: CloseSalesOrder true with state ToReread gives "ENCAISSÉE · TICKET À RELIRE";
        // an order put on hold in any unlisted state gives "MISE EN ATTENTE · À ENVOYER".
        var verb = item.Sale.CloseSalesOrder ? "ENCAISSÉE" : "MISE EN ATTENTE";
        var state = item.State switch
        {
            EHubSalesQueueState.ToReread => "TICKET À RELIRE",
            EHubSalesQueueState.ToVerify => "À VÉRIFIER",
            _ => "À ENVOYER",
        };
        return verb + " · " + state;
    }

    private static string AttemptsText(HubSalesQueueItem item)
    {
        // Example: 0 gives "jamais essayée", 1 gives "1 essai", 3 gives "3 essais".
        if (item.Attempts == 0)
        {
            return "jamais essayée";
        }
        return item.Attempts + " essai" + (item.Attempts > 1 ? "s" : "");
    }

    private async Task ResendAsync(HubSalesQueueItem item)
    {
        // Vente à contrôler : on confirme qu'elle a bien été vérifiée à la
        // caisse. Sinon, pas de renvoi.
        if (item.State == EHubSalesQueueState.ToVerify)
        {
            // The result is a bool?, and a dismissed dialog (null) is treated like "Plus tard".
            var dialog = await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Confirm, "VENTE À VÉRIFIER", "Cette vente a été refusée par la caisse. L'avez-vous contrôlée à la caisse ? Elle sera renvoyée.", null, "Renvoyer", "Plus tard");
            if (!(dialog ?? false))
            {
                return;
            }
        }
        // When no confirmation was needed, the resend is the first pending await, so the render
        // Blazor does there shows "ENVOI…" and disabled buttons.
        _IsBusy = true;
        _Message = null;
        await Queue.ResendAsync(item.Sale.SalesOrder.SalesOrderId);
        _IsBusy = false;
        // Reloads to pick up the sale's new state, attempt count and error. If the sale left the
        // queue, _Selected becomes null and the list is shown.
        Load();
        // Only a non-empty LastError on the refreshed item becomes the message; BuildDetail also
        // renders LastError on its own line.
        if (_Selected is { LastError: { Length: > 0 } errorText })
        {
            _Message = errorText;
        }
    }

    private async Task DeleteAsync(HubSalesQueueItem item)
    {
        // Code gérant requis.
        var accepted = new TaskCompletionSource<bool>();
        // The numeric overlay answers through a callback, so a TaskCompletionSource turns that
        // answer into something this method can await; the overlay's own task is discarded.
        _ = ViewModelService.ShowNumericOverlayAsync("SUPPRIMER LA VENTE", "Entrer le code gérant pour supprimer cette vente", (dialogResult, value) =>
        {
            var functionSecurityOptions = ViewModelService.SystemConfigurationStateService.GetFunctionSecurityManager().Options;
            // Accepted only when the overlay was confirmed (true, not false or null), the value is
            // non-empty, and SecurityCodeRules accepts it as a manager code under the current
            // function security options. TrySetResult ignores any later call.
            accepted.TrySetResult((dialogResult ?? false) && !string.IsNullOrEmpty(value) && SecurityCodeRules.IsCodeAccepted(functionSecurityOptions, ESecurityCodeCheck.ManagerCode, null, value));
        }, true);
        if (!await accepted.Task)
        {
            _Message = "Code invalide ou saisie annulée : la vente n'est pas supprimée.";
            return;
        }
        _Message = null;
        // Removes the sale by SalesOrderId. This method neither reloads nor clears _Selected, so
        // the view changes only through Queue.Changed and Load.
        Queue.Discard(item.Sale.SalesOrder.SalesOrderId);
    }

    public void Dispose()
    {
        // Detaches the handler so the queue no longer reloads or re-renders this component after
        // disposal.
        Queue.Changed -= OnQueueChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The panel is passed as PadModal's ChildContent with ZIndex 8800 and the pqm-panel class.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "ZIndex", 8800);
        builder.AddComponentParameter(2, "PanelClass", "pqm-panel");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildPanel);
        builder.CloseComponent();
        // The panel's frames use sequence numbers 4 to 86, so the markup after the modal continues
        // at 87. Blazor needs each call site to keep a fixed number for diffing.
        builder.AddMarkupContent(87, "\r\n\r\n");
        builder.AddMarkupContent(88, Styles);
    }

    private void BuildPanel(RenderTreeBuilder panel)
    {
        // En-tête : retour et titre
        panel.OpenElement(4, "div");
        panel.AddAttribute(5, "class", "pqm-head");
        panel.OpenElement(6, "button");
        panel.AddAttribute(7, "type", "button");
        panel.AddAttribute(8, "class", "pqm-back");
        panel.AddAttribute(9, "aria-label", "Retour");
        // The same handler serves both views: it closes from the list and returns to the list from
        // the detail.
        panel.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Back));
        panel.AddMarkupContent(11, "←");
        panel.CloseElement();
        panel.AddMarkupContent(12, "\r\n        ");
        panel.OpenElement(13, "b");
        panel.AddContent(14, _Selected == null ? "VENTES EN ATTENTE" : "VENTE EN ATTENTE");
        panel.CloseElement();
        panel.CloseElement();
        panel.AddMarkupContent(15, "\r\n\r\n    ");

        panel.OpenElement(16, "div");
        panel.AddAttribute(17, "class", "pqm-body");
        var selected = _Selected;
        // The detail takes priority; the empty message appears only in list view with no items.
        if (selected != null)
        {
            BuildDetail(panel, selected);
        }
        else if (_Items.Count == 0)
        {
            panel.AddMarkupContent(69, "<p class=\"pqm-empty\">Aucune vente en attente.</p>");
        }
        else
        {
            BuildList(panel);
        }
        panel.CloseElement();
    }

    private void BuildDetail(RenderTreeBuilder panel, HubSalesQueueItem item)
    {
        var sale = item.Sale;
        var order = sale.SalesOrder;

        // Résumé : nom, date, total
        panel.OpenElement(18, "div");
        panel.AddAttribute(19, "class", "pqm-sum");
        panel.OpenElement(20, "b");
        panel.AddContent(21, order.Name);
        panel.CloseElement();
        panel.AddMarkupContent(22, "\r\n                ");
        panel.OpenElement(23, "span");
        // Detail shows day, month and time, for example "07/03 14:05"; the list shows the time
        // only.
        panel.AddContent(24, order.CreateDate.ToString("dd/MM HH:mm"));
        panel.CloseElement();
        panel.AddMarkupContent(25, "\r\n                ");
        panel.OpenElement(26, "b");
        panel.AddContent(27, SystemConfig.FormatAmount(order.TotalDueWithTax));
        panel.CloseElement();
        panel.CloseElement();

        panel.OpenElement(28, "p");
        // Enum name gives classes such as "pqm-ToVerify", which the Styles rules colour.
        panel.AddAttribute(29, "class", "pqm-state pqm-" + item.State);
        panel.AddContent(30, StateText(item));
        panel.AddMarkupContent(31, " · ");
        panel.AddContent(32, AttemptsText(item));
        panel.CloseElement();
        if (!string.IsNullOrEmpty(item.LastError))
        {
            panel.OpenElement(33, "p");
            panel.AddAttribute(34, "class", "pqm-error");
            panel.AddContent(35, item.LastError);
            panel.CloseElement();
        }

        // Lignes puis paiements non annulés
        panel.OpenElement(36, "ul");
        panel.AddAttribute(37, "class", "pqm-lines");
        // Null line or payment collections are treated as empty.
        foreach (var detail in sale.SalesOrderDetails ?? Array.Empty<SalesOrderDetail>())
        {
            panel.OpenElement(38, "li");
            panel.OpenElement(39, "span");
            // Example: a quantity of 2.5 shows "2.5" (decimal separator follows the current
            // culture) and 3 shows "3".
            panel.AddContent(40, detail.Qty.ToString("0.##"));
            panel.AddMarkupContent(41, " × ");
            panel.AddContent(42, detail.Name);
            panel.CloseElement();
            panel.OpenElement(43, "b");
            panel.AddContent(44, SystemConfig.FormatAmount(detail.TotalDue));
            panel.CloseElement();
            panel.CloseElement();
        }
        // Cancelled payments are left out, so only payments still counted are listed.
        foreach (var payment in (sale.SalesOrderPayments ?? Array.Empty<SalesOrderPayment>()).Where(it => !it.IsCancelled))
        {
            panel.OpenElement(45, "li");
            panel.AddAttribute(46, "class", "pqm-pay");
            panel.OpenElement(47, "span");
            panel.AddContent(48, payment.PaymentType);
            panel.CloseElement();
            panel.OpenElement(49, "b");
            panel.AddContent(50, SystemConfig.FormatAmount(payment.TotalKeptValue));
            panel.CloseElement();
            panel.CloseElement();
        }
        panel.CloseElement();

        // Shown above the actions so the result of the last resend or delete stays next to the
        // buttons.
        if (!string.IsNullOrEmpty(_Message))
        {
            panel.OpenElement(51, "p");
            panel.AddAttribute(52, "class", "pqm-error");
            panel.AddContent(53, _Message);
            panel.CloseElement();
        }

        // Actions : renvoyer ou supprimer
        panel.OpenElement(54, "div");
        panel.AddAttribute(55, "class", "pqm-actions");
        panel.OpenElement(56, "button");
        panel.AddAttribute(57, "type", "button");
        panel.AddAttribute(58, "class", "pqm-ok");
        // Blazor omits a false boolean attribute, so the button is enabled when not busy.
        panel.AddAttribute(59, "disabled", _IsBusy);
        // The lambda captures the rendered item, so the action targets the sale shown at render
        // time.
        panel.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ResendAsync(item)));
        panel.AddContent(61, _IsBusy ? "ENVOI…" : "RENVOYER");
        panel.CloseElement();
        panel.AddMarkupContent(62, "\r\n                ");
        panel.OpenElement(63, "button");
        panel.AddAttribute(64, "type", "button");
        panel.AddAttribute(65, "class", "pqm-del");
        panel.AddAttribute(66, "disabled", _IsBusy);
        panel.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(item)));
        panel.AddContent(68, "SUPPRIMER");
        panel.CloseElement();
        panel.CloseElement();
    }

    private void BuildList(RenderTreeBuilder panel)
    {
        foreach (var queued in _Items)
        {
            var order = queued.Sale.SalesOrder;
            panel.OpenElement(70, "button");
            panel.AddAttribute(71, "type", "button");
            panel.AddAttribute(72, "class", "pqm-row");
            // Opens the detail of this row; the EventCallback re-renders the component after the
            // field is set, and each iteration captures its own queued.
            panel.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _Selected = queued; }));
            panel.OpenElement(74, "span");
            panel.AddAttribute(75, "class", "pqm-main");
            panel.OpenElement(76, "b");
            panel.AddContent(77, order.Name);
            panel.CloseElement();
            panel.AddMarkupContent(78, " · ");
            panel.AddContent(79, order.CreateDate.ToString("HH:mm"));
            panel.CloseElement();
            panel.AddMarkupContent(80, "\r\n                    ");
            panel.OpenElement(81, "b");
            panel.AddContent(82, SystemConfig.FormatAmount(order.TotalDueWithTax));
            panel.CloseElement();
            panel.AddMarkupContent(83, "\r\n                    ");
            panel.OpenElement(84, "small");
            panel.AddAttribute(85, "class", "pqm-state pqm-" + queued.State);
            panel.AddContent(86, StateText(queued));
            panel.CloseElement();
            panel.CloseElement();
        }
    }
}
