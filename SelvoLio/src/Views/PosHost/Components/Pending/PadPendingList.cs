/*
 * Renders the pending-orders modal as a flat list with one clickable row for each order in the
 * view model's FilteredItems. Each row shows a status bar, a send-level badge, the amount, a
 * context line and the creation date. A click goes through Select, which either hands the order to
 * the OnPick listener or writes the row into Vm.SelectedItem, never both. The component's CSS is
 * added as a style block after the list on every render.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Brimera.Objects;
using Brimera.ApplicationObjects;

using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
/// Vue « liste » de la modale des commandes en attente, tenue par le PendingSalesOrdersViewModel
/// partage : une rangee par commande, avec pastille d'etat, niveau d'envoi, montant et date.
///
/// Une rangee s'allume a l'appui, comme une rangee de liste, pas comme un actionneur recolore.
/// </summary>
public class PadPendingList : ComponentBase
{
    /// <summary>Vue-modele de la modale — detentrice des commandes et du filtre.</summary>
    [Parameter, EditorRequired] public PendingSalesOrdersViewModel Vm { get; set; }

    /// <summary>
    /// Annonce du choix. Fournie en modale uniquement, voir Select.
    /// </summary>
    [Parameter] public EventCallback<SalesOrder> OnPick { get; set; }

    /// <summary>
    /// Si le choix est ecoute, on l'annonce et rien d'autre. Sinon, on publie la rangee choisie
    /// comme SelectedItem du vue-modele.
    /// </summary>
    private void Select(PendingSalesOrderItemModel item)
    {
        // An EventCallback that no parent bound reports HasDelegate false, so in that case the
        // view-model path below is taken.
        if (OnPick.HasDelegate)
        {
            // The parent receives the SalesOrder rather than the row model, and Vm.SelectedItem is
            // left as it was.
            OnPick.InvokeAsync(item.SalesOrder);
            return;
        }

        // Without a listener, the row model itself, not its SalesOrder, is published on the shared
        // view model.
        Vm.SelectedItem = item;
    }

    /// <summary>
    /// Ligne secondaire d'une rangee : groupe, poste, client, couverts et auteur.
    /// </summary>
    private static string Context(SalesOrder order)
    {
        // The five slots are group, editing machine, customer login, guest count and creating
        // user. Each slot tolerates a null order. The guest slot is filled only when ShouldDisplay
        // passes and the count is above zero, for example "4 Cv".
        string[] parts =
        [
            order?.Group,
            order?.EditPosMachineName,
            order?.CustomerLoginInformation,
            GuestCountRules.ShouldDisplay(SystemConfig.IsGuestCountVisible) && order?.GuestCount is > 0
                ? $"{order.GuestCount} Cv"
                : null,
            order?.CreateUserLogin,
        ];

        // Null, empty and whitespace-only slots are dropped before joining, so no separators are
        // doubled. For example, group "A", no machine, customer "  ", 4 visible guests and user
        // "u1" give "A · 4 Cv · u1". A slot set with nothing in it gives an empty string.
        return string.Join(" · ", parts.Where(part => !string.IsNullOrWhiteSpace(part)));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers stay constant literals, and every row reuses the same ones, as Blazor's
        // diffing expects. A new element needs new fixed numbers, never computed ones.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pend-list");

        // An empty FilteredItems renders only the empty scrolling container.
        foreach (var item in Vm.FilteredItems)
        {
            var order = item.SalesOrder;

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "pend-row");
            // In C# the foreach variable is fresh on each iteration, so each closure selects the
            // row it was rendered for.
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item)));

            builder.OpenElement(5, "i");
            builder.AddAttribute(6, "class", "pend-status");
            // Only the colour is inline here; the bar's shape comes from .pend-status.
            builder.AddAttribute(7, "style", "background:" + PadPendingColors.Status(order));
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "pend-main");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "pend-head");

            builder.OpenElement(13, "b");
            builder.AddAttribute(14, "class", "pend-name");
            builder.AddContent(15, PadSalesTypeLabel.OrderName(order?.DisplayName));
            builder.CloseElement();

            builder.OpenElement(17, "i");
            builder.AddAttribute(18, "class", "pend-level");
            builder.AddAttribute(19, "style", "background:" + PadPendingColors.SendStatus(order.CurrentLevelSendStatus));
            builder.AddContent(20, order.LastRequesteLevelToString);
            builder.CloseElement();

            builder.OpenElement(22, "b");
            builder.AddAttribute(23, "class", "pend-total");
            builder.AddContent(24, SystemConfig.FormatAmount(order.TotalDue));
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "pend-sub");

            builder.OpenElement(28, "span");
            builder.AddAttribute(29, "class", "pend-context");
            builder.AddContent(30, Context(order));
            builder.CloseElement();

            builder.OpenElement(32, "span");
            builder.AddAttribute(33, "class", "pend-date");
            // In a custom .NET format, '/' and ':' are the current culture's date and time
            // separators, not literal characters.
            builder.AddContent(34, order.CreateDate.ToString("dd/MM/yyyy HH:mm:ss"));
            builder.CloseElement();

            // These three closes end pend-sub, pend-main and the row, in that order. Dropping one
            // would nest the next row inside this one.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.AddMarkupContent(36, Styles);
    }

    /// <summary>
    /// A style element in markup applies to the whole page, so these class names are global and not
    /// scoped to this component.
    /// </summary>
    private const string Styles = """
<style>
    .pend-list {
        flex: 1;
        min-height: 0;
        overflow-y: auto;
        padding-bottom: 8px;
    }

    .pend-row {
        display: flex;
        align-items: center;
        margin-bottom: 4px;
        padding: 5px 10px;
        border-radius: 8px;
        line-height: 1.25;
        background: var(--p-surface, #fff);
        box-shadow: 0 1px 6px rgba(0, 0, 0, .06);
    }

    /* Choisir une commande la valide aussitot — poser SelectedItem appelle OkAsync. Un etat
       selectionne persistant n'aurait donc rien a montrer : ce qu'il faut, c'est le retour a
       l'appui, que SelectionMode="Single" donnait nativement au XAML. */
    .pend-row:active {
        box-shadow: 0 1px 3px rgba(0, 0, 0, .18);
        opacity: .7;
    }

    /* Barre de statut. */
    .pend-status {
        flex: none;
        width: 4px;
        height: 38px;
        margin-right: 8px;
        border-radius: 3px;
    }

    /* Sans min-width, une boite flex refuse de passer sous la largeur de son contenu et
       l'ellipsis des enfants ne se declenche jamais. */
    .pend-main {
        flex: 1;
        min-width: 0;
    }

    .pend-head, .pend-sub {
        display: flex;
        align-items: center;
    }

    /* Seul l'identifiant absorbe la place restante ; pastille, montant et date gardent la leur. */
    .pend-name, .pend-context {
        flex: 1;
        min-width: 0;
        overflow: hidden;
        text-overflow: ellipsis;
        white-space: nowrap;
    }

    .pend-name {
        color: var(--p-on-surface, #1c1c1e);
        font-size: 17px;
    }

    /* Pastille du niveau d'envoi : carre de 22 px, texte noir quelle que soit la couleur de fond. */
    .pend-level {
        flex: none;
        width: 22px;
        height: 22px;
        margin: 0 6px;
        border-radius: 2px;
        color: var(--p-on-surface, #000);
        font-size: 10px;
        font-style: normal;
        font-weight: bold;
        line-height: 22px;
        text-align: center;
    }

    /* Largeur plancher, montant cale a droite : la pastille est posee AVANT le montant dans le
       flux, sa position dependait donc de la largeur de celui-ci — « 0,00 € » la decalait par
       rapport a « 21,00 € ». Plancher et non largeur fixe : au-dela de ~999 € le montant deborde
       au lieu d'etre tronque, et seule cette ligne perd l'alignement. */
    .pend-total {
        flex: none;
        min-width: 78px;
        text-align: right;
        color: var(--p-on-surface, #1c1c1e);
        font-size: 17px;
    }

    .pend-context {
        color: var(--p-muted, #8a8a8e);
        font-size: 10px;
    }

    .pend-date {
        flex: none;
        margin-left: 8px;
        color: var(--p-on-surface, #1c1c1e);
        font-size: 11px;
    }
</style>
""";
}
