/*
 * Draws the tables of one room as a grid of buttons and hands a tapped table back to the parent
 * through OnPick. Items asks PadPendingRooms for the room's tables, and PadPendingRooms.OrdersOn
 * gives the orders on each table. The first order drives the colour, level badge, top line and
 * total, while the number of orders turns the footer into a count when there are several.
 * IsEditedElsewhere compares the order's editing machine with the current one to show a machine
 * badge.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;

namespace SelvoLio.Views.PosHost.Components.Pending;

public class PadPendingGrid : ComponentBase
{
    /// <summary>
    /// Required. It supplies the tables and orders and, through ViewModelService, the current
    /// machine name.
    /// </summary>
    [Parameter, EditorRequired] public PendingSalesOrdersViewModel Vm   { get; set; } = null!;
    /// <summary>
    /// May be null. Items is then empty, so only the empty-room message is drawn.
    /// </summary>
    [Parameter, EditorRequired] public SalesLocation?              Room { get; set; }

    // Choisir une table n'est pas un geste de cette grille : c'est Pad_Pending qui decide de la
    // commande a ouvrir, selon qu'il y en a une ou plusieurs.
    [Parameter, EditorRequired] public EventCallback<SalesLocationItem> OnPick { get; set; }

    /// <summary>
    /// Recomputed on every access and read twice per render, once in the loop and once in the empty
    /// check, so PadPendingRooms.Items runs twice each time.
    /// </summary>
    private IReadOnlyList<SalesLocationItem> Items =>
        Room is null ? Array.Empty<SalesLocationItem>() : PadPendingRooms.Items(Vm, Room.SalesLocationId);

    /// <summary>
    /// False when there is no order or it carries no machine name. The short-circuit on
    /// IsNullOrEmpty is what lets the order! dereference hold. An order whose EditPosMachineName is
    /// set and differs from GetCurrentPosMachineName() gives true; equal names give false.
    /// </summary>
    private bool IsEditedElsewhere(SalesOrder? order) =>
        !string.IsNullOrEmpty(order?.EditPosMachineName)
        && order!.EditPosMachineName != Vm.ViewModelService.PosMachineService.GetCurrentPosMachineName();

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pgrid");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "pgrid-cells");
        foreach (var item in Items)
        {
            // Only the first order is shown in detail, and count decides between the total and the
            // 'N commandes' label. A table with no order gets a null order, so every order-based
            // line below is skipped.
            var orders = PadPendingRooms.OrdersOn(Vm, item);
            var order  = orders.FirstOrDefault();
            var count  = orders.Count;

            __builder.OpenElement(4, "button");
            __builder.AddAttribute(5, "type", "button");
            __builder.AddAttribute(6, "class", "pgrid-cell");
            __builder.AddAttribute(7, "style", "background:" + PadPendingColors.Table(item, order) + ";color:" + PadPendingColors.TableText(item));
            // The lambda captures this iteration's item, so each button reports its own table. The
            // grid does nothing else on a tap.
            __builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnPick.InvokeAsync(item)));

            // The level badge appears only when the send status differs from its default value, so
            // an order with no level sent draws nothing in that corner.
            if (order is not null && order.CurrentLevelSendStatus != default)
            {
                __builder.OpenElement(9, "span");
                __builder.AddAttribute(10, "class", "pgrid-level");
                __builder.AddAttribute(11, "style", "background:" + PadPendingColors.SendStatus(order.CurrentLevelSendStatus));
                __builder.AddContent(12, order.LastRequesteLevelToString);
                __builder.CloseElement();
            }

            __builder.OpenElement(13, "span");
            __builder.AddAttribute(14, "class", "pgrid-top");
            // A null order adds no text, but the span is still emitted.
            __builder.AddContent(15, order?.CustomerLoginInformation);
            __builder.CloseElement();
            __builder.AddMarkupContent(16, "\n\n                ");
            __builder.OpenElement(17, "b");
            __builder.AddAttribute(18, "class", "pgrid-name");
            __builder.AddContent(19, PadSalesTypeLabel.OrderName(item.Name));
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\n\n                ");
            __builder.OpenElement(21, "span");
            __builder.AddAttribute(22, "class", "pgrid-foot");

            // Guests are shown only for an occupied table with more than zero guests and guest
            // display allowed. An occupied table with zero guests, or with the display off, shows
            // neither guests nor capacity. Capacity appears only on a table with no order and a
            // capacity above zero.
            if (order is not null && order.GuestCount > 0 && GuestCountRules.ShouldDisplay(SystemConfig.IsGuestCountVisible))
            {
                __builder.OpenElement(23, "span");
                __builder.AddContent(24, order.GuestCount);
                __builder.AddContent(25, " CV(s)");
                __builder.CloseElement();
            }
            else if (order is null && item.Capacity > 0)
            {
                __builder.OpenElement(26, "span");
                __builder.AddContent(27, item.Capacity);
                __builder.AddContent(28, " pl.");
                __builder.CloseElement();
            }

            // Several orders replace the total with their count, so three orders show '3
            // commandes'. A single order shows TotalDue in N2 format, with two decimals and the
            // current culture's separators, so 1234.5 becomes 1,234.50 under an English culture.
            if (count > 1)
            {
                __builder.OpenElement(29, "span");
                __builder.AddAttribute(30, "class", "pgrid-due");
                __builder.AddContent(31, count);
                __builder.AddContent(32, " commandes");
                __builder.CloseElement();
            }
            else if (order is not null)
            {
                __builder.OpenElement(33, "span");
                __builder.AddAttribute(34, "class", "pgrid-due");
                __builder.AddContent(35, order.TotalDue.ToString("N2"));
                __builder.CloseElement();
            }
            __builder.CloseElement();

            // Shows which other machine is editing the order. IsEditedElsewhere being true
            // guarantees order is not null here.
            if (IsEditedElsewhere(order))
            {
                __builder.OpenElement(36, "span");
                __builder.AddAttribute(37, "class", "pgrid-machine");
                __builder.AddContent(38, order!.EditPosMachineName);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
        __builder.CloseElement();
        // Checked after the cell container is closed, so the message sits below it inside the
        // grid.
        if (Items.Count == 0)
        {
            __builder.AddMarkupContent(39, "<p class=\"pgrid-empty\">Aucune table dans cette salle.</p>");
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(40, "\n\n");
        // Column width and the name's font size scale with the --pgz custom property, which
        // defaults to 1. At --pgz 2, for example, the minimum column is 168px and the name 34px.
        // The top and foot lines keep a fixed 12px height.
        __builder.AddMarkupContent(41, "<style>\n.pgrid {\n    display: flex;\n    flex-direction: column;\n    flex: 1;\n    min-height: 0;\n}\n\n/*  Le nombre de colonnes se deduit de la largeur : quatre sur un A920Pro en portrait, davantage\n    sur un smartphone plus large, sans branche a ecrire. `gap` est ici une propriete de grille,\n    supportee par Chromium 80 — c'est `gap` sur un conteneur flex qui ne l'est pas.\n\n    ZOOMER UNE GRILLE, C'EST GROSSIR SES CASES : la largeur minimale est multipliee par --pgz, que\n    la modale pose sur .pend-body. Les colonnes se raréfient d'elles-memes — quatre a 100 %, une\n    seule a 400 % — sans transform ni mesure, et la grille ne deborde jamais de son cadre. C'est le\n    pendant exact de --pz sur le plan dessine, dans l'unite qui a un sens ici.  */\n.pgrid-cells {\n    display: grid;\n    flex: 1;\n    min-height: 0;\n    align-content: start;\n    overflow-y: auto;\n    gap: 6px;\n    grid-template-columns: repeat(auto-fill, minmax(calc(84px * var(--pgz, 1)), 1fr));\n    padding-bottom: 8px;\n}\n\n.pgrid-cell {\n    position: relative;\n    display: flex;\n    flex-direction: column;\n    align-items: center;\n    justify-content: space-between;\n    overflow: hidden;\n    min-height: calc(86px * var(--pgz, 1));\n    padding: 3px;\n    border: 1px solid var(--p-divider, #e5e5ea);\n    border-radius: 10px;\n    font-family: inherit;\n    cursor: pointer;\n    touch-action: manipulation;\n}\n\n/*  Les trois lignes gardent leur place meme vides : sans hauteur reservee, le nom des cases\n    occupees ne serait pas a la meme hauteur que celui des cases libres, et la grille ondulerait.  */\n.pgrid-top,\n.pgrid-foot {\n    display: block;\n    overflow: hidden;\n    width: 100%;\n    height: 12px;\n    font-size: 9px;\n    line-height: 12px;\n    text-align: center;\n    white-space: nowrap;\n}\n\n.pgrid-foot {\n    display: flex;\n    justify-content: center;\n}\n\n.pgrid-foot span + span {\n    margin-left: 4px;\n}\n\n.pgrid-due {\n    font-weight: bold;\n}\n\n/*  Le nom suit le zoom, sinon grossir les cases ne ferait que les vider : c'est lui qu'on cherche\n    a lire de plus loin. Les deux autres lignes gardent leur taille — a 400 % un nom de caisse de\n    32 px ne dirait rien de plus qu'a 8.  */\n.pgrid-name {\n    overflow: hidden;\n    max-width: 100%;\n    font-size: calc(17px * var(--pgz, 1));\n    line-height: 1.1;\n    text-align: center;\n    word-break: break-word;\n}\n\n.pgrid-level {\n    position: absolute;\n    top: 2px;\n    left: 2px;\n    min-width: 18px;\n    height: 18px;\n    border-radius: 9px;\n    color: var(--p-on-surface, #000);\n    font-size: 10px;\n    font-weight: bold;\n    line-height: 18px;\n    text-align: center;\n}\n\n.pgrid-machine {\n    position: absolute;\n    top: 2px;\n    right: 2px;\n    overflow: hidden;\n    max-width: 52px;\n    font-size: 8px;\n    font-weight: bold;\n    white-space: nowrap;\n}\n\n.pgrid-empty {\n    margin: 24px 0;\n    color: var(--p-muted, #8a8a8e);\n    text-align: center;\n}\n</style>");
    }
}
