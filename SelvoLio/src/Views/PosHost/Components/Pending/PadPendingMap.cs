/*
 * Draws one room's floor plan as absolutely positioned buttons laid over an invisible SVG, whose
 * 1024×1280 size gives the plan its aspect ratio. The tables come from PadPendingRooms.Items for
 * the Room's id. Place, Ratio and Percent turn each table's canvas coordinates into percentages.
 * PadPendingRooms.OrdersOn supplies the orders on each table: the first order drives the colour,
 * and the number of orders picks the caption. A click reports the table, not an order, through
 * OnPick.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Brimera.Objects;

using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
/// Plan d'une salle, pour la modale des commandes en attente : les emplacements du SalesLocation,
/// a leur place et a leur taille, chacun colore selon l'etat de sa commande.
///
/// Les commandes d'un emplacement viennent de PadPendingRooms.OrdersOn.
/// </summary>
public class PadPendingMap : ComponentBase
{
    /// <summary>Format de saisie : la ou le dessinateur a pose l'emplacement, en points de canevas.</summary>
    private const int CanvasWidth = 1024;
    /// <summary>
    /// The same pair feeds the percentage maths and the SVG size and viewBox, so the two must
    /// change together.
    /// </summary>
    private const int CanvasHeight = 1280;

    [Parameter, EditorRequired] public PendingSalesOrdersViewModel Vm { get; set; }

    [Parameter, EditorRequired] public SalesLocation Room { get; set; }

    [Parameter, EditorRequired] public EventCallback<SalesLocationItem> OnPick { get; set; }

    /// <summary>
    /// The list is recomputed on every read, and BuildRenderTree reads it twice. A null Room gives
    /// an empty list and so the empty-room message.
    /// </summary>
    private IReadOnlyList<SalesLocationItem> Items => Room is { } room
        ? PadPendingRooms.Items(Vm, room.SalesLocationId)
        : [];

    /// <summary>
    /// Position et taille en pourcentage du cadre : le plan s'etire avec la modale, le format de
    /// saisie n'est qu'un rapport.
    /// </summary>
    private string Place(SalesLocationItem item)
        => $"left:{Ratio(item.Left, CanvasWidth)};top:{Ratio(item.Top, CanvasHeight)};"
         + $"width:{Ratio(item.Width, CanvasWidth)};height:{Ratio(item.Height, CanvasHeight)}";

    /// <summary>
    /// Multiplying by 100d first keeps the division in floating point. Left 256 on the 1024 width
    /// gives 25, and Width 100 gives 9.765625, which Percent writes as "9.766%".
    /// </summary>
    private static string Ratio(int value, int canvas)
        => Percent(100d * value / canvas);

    /// <summary>
    /// Invariant et non culturelle : la fraction finit en pourcentage dans un attribut de style,
    /// et une virgule en a la fait sauter.
    /// </summary>
    private static string Percent(double value)
        => value.ToString("0.###", CultureInfo.InvariantCulture) + "%";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pmap");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pmap-canvas");

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "pmap-plan");

        // The empty SVG carries the intrinsic size and ratio. With width 100% and height auto, it
        // fixes the plan box's height at 1024:1280, and the buttons' percentages resolve against
        // that box. In landscape the CSS fixes the height instead.
        builder.OpenElement(6, "svg");
        builder.AddAttribute(7, "class", "pmap-ratio");
        builder.AddAttribute(8, "width", CanvasWidth);
        builder.AddAttribute(9, "height", CanvasHeight);
        builder.AddAttribute(10, "viewBox", $"0 0 {CanvasWidth} {CanvasHeight}");
        builder.AddAttribute(11, "aria-hidden", "true");
        builder.CloseElement();

        foreach (var item in Items)
        {
            // Only the first order is used for colour and amount; the count decides which caption
            // is shown.
            var orders = PadPendingRooms.OrdersOn(Vm, item);
            var order = orders.FirstOrDefault();
            var count = orders.Count;

            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "type", "button");
            builder.AddAttribute(14, "class", "pmap-item");
            // The background depends on the table and its first order, which is null on a free
            // table. The text colour depends on the table alone.
            builder.AddAttribute(15, "style",
                Place(item) + ";background:" + PadPendingColors.Table(item, order) + ";color:" + PadPendingColors.TableText(item));
            // The table itself is reported, even when several orders sit on it.
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnPick.InvokeAsync(item)));

            builder.OpenElement(17, "b");
            builder.AddContent(18, PadSalesTypeLabel.OrderName(item.Name));
            builder.CloseElement();

            // The caption is chosen in this priority. Two or more orders show their count. Exactly
            // one order shows its TotalDue in N2 under the current culture. A free table shows its
            // capacity when that is above zero. Otherwise only the name is shown.
            if (count > 1)
            {
                builder.OpenElement(19, "span");
                builder.AddContent(20, count);
                builder.AddContent(21, " commandes");
                builder.CloseElement();
            }
            else if (order != null)
            {
                builder.OpenElement(22, "span");
                builder.AddContent(23, order.TotalDue.ToString("N2"));
                builder.CloseElement();
            }
            else if (item.Capacity > 0)
            {
                builder.OpenElement(24, "span");
                builder.AddContent(25, item.Capacity);
                builder.AddContent(26, " pl.");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        // The message is added after the canvas is closed, so it sits below the plan inside .pmap.
        if (Items.Count == 0)
        {
            builder.AddMarkupContent(27, "<p class=\"pmap-empty\">Aucune table dans cette salle.</p>");
        }

        builder.CloseElement();
        builder.AddMarkupContent(29, Styles);
    }

    private const string Styles = """
<style>
.pmap {
    display: flex;
    flex-direction: column;
    flex: 1;
    min-height: 0;
}

/*  min-width: 0 n'est pas decoratif : sans lui, un enfant plus large que le cadre elargit ses
    ancetres au lieu de defiler, et l'en-tete de la modale part hors de l'ecran avec eux.  */
/*  CENTRE PAR margin: auto, JAMAIS PAR justify-content — la difference se paie a l'ecran. Un
    element centre par justify-content et plus large que son cadre deborde des DEUX cotes, et le
    debordement de gauche est inatteignable : scrollLeft ne descend pas sous zero. La moitie gauche
    du plan zoome etait perdue. Une marge automatique, elle, se resout a zero des qu'il n'y a plus
    d'espace libre : le plan se cale a gauche et defile en entier.  */
.pmap-canvas {
    display: flex;
    flex: 1;
    align-items: flex-start;
    min-width: 0;
    min-height: 0;
    overflow: auto;
}

/*  ORIENTATION AUTOMATIQUE — l'axe qui contraint change, pas le plan.

    En PORTRAIT le cadre est plus haut que large : c'est la largeur qui manque, on la fixe et la
    hauteur suit le rapport. En PAYSAGE c'est l'inverse. Une seule requete de media, aucune mesure,
    aucun JavaScript — et surtout aucune dimension circulaire : on donne toujours UNE dimension
    definie, jamais deux pourcentages qui se renvoient l'un a l'autre.

    Le zoom voyage en variable CSS parce qu'il doit servir dans les deux branches : « --pz » vaut
    100 % au repos, et c'est la dimension contraignante du plan.  */
.pmap-plan {
    position: relative;
    flex: 0 0 auto;
    margin: 0 auto;
    width: var(--pz, 100%);
}

.pmap-ratio {
    display: block;
    width: 100%;
    height: auto;
}

@media (orientation: landscape) {
    .pmap-plan {
        width: auto;
        height: var(--pz, 100%);
    }

    .pmap-ratio {
        width: auto;
        height: 100%;
    }
}

.pmap-item {
    position: absolute;
    display: flex;
    flex-direction: column;
    align-items: center;
    justify-content: center;
    overflow: hidden;
    padding: 0;
    border: 1px solid var(--p-divider, #e5e5ea);
    border-radius: 6px;
    font-family: inherit;
    cursor: pointer;
    touch-action: manipulation;
}

.pmap-item b {
    font-size: 13px;
    line-height: 1.1;
}

.pmap-item span {
    font-size: 9px;
    line-height: 1.1;
    opacity: .8;
}

.pmap-empty {
    margin: 24px 0;
    color: var(--p-muted, #8a8a8e);
    text-align: center;
}
</style>
""";
}
