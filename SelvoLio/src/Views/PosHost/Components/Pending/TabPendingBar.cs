/*
 * Renders the pending-orders bar as a row of buttons drawn by Button, with the first tab showing
 * Count. The parent owns the state: Detail and ByName come in as parameters, and a click only
 * raises DetailChanged or ByNameChanged with the new value. The bar therefore changes only when
 * the parent passes the value back. New and Plan appear only when ShowNew or ShowPlan is true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.PosHost.Components.Pending;

/// <summary>
/// La barre de l'écran des commandes en attente, style tablette : retour, onglets « APPEL COMMANDES » / « APPEL DETAIL »
/// (le nombre de commandes filtrées), tri par nom, recherche, nouvelle commande et plan de salle quand ils sont permis.
/// </summary>
public class TabPendingBar : ComponentBase
{
    [Parameter] public int Count { get; set; }
    [Parameter] public bool Detail { get; set; }
    [Parameter] public EventCallback<bool> DetailChanged { get; set; }
    [Parameter] public bool ByName { get; set; }
    [Parameter] public EventCallback<bool> ByNameChanged { get; set; }
    [Parameter] public bool SearchOpen { get; set; }
    [Parameter] public EventCallback OnSearch { get; set; }
    [Parameter] public bool ShowNew { get; set; }
    [Parameter] public EventCallback OnNew { get; set; }
    [Parameter] public bool ShowPlan { get; set; }
    [Parameter] public EventCallback OnPlan { get; set; }
    [Parameter] public EventCallback OnBack { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, Style);
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "tpb");
        // The base sequences are ten apart and Button uses base plus 0 to 4, so the ranges never
        // overlap. New and Plan keep their numbers whether or not the other is drawn.
        Button(builder, 10, "tpb-back", "RETOUR", false, OnBack);
        Button(builder, 20, "tpb-tab", $"APPEL COMMANDES ({Count})", !Detail, EventCallback.Factory.Create(this, () => DetailChanged.InvokeAsync(false)));
        Button(builder, 30, "tpb-tab", "APPEL DETAIL", Detail, EventCallback.Factory.Create(this, () => DetailChanged.InvokeAsync(true)));
        // The sort button sends the negation of the current ByName, so it toggles from whatever
        // the parent last passed.
        Button(builder, 40, "tpb-btn", "PAR NOM", ByName, EventCallback.Factory.Create(this, () => ByNameChanged.InvokeAsync(!ByName)));
        Button(builder, 50, "tpb-btn", "RECHERCHE", SearchOpen, OnSearch);
        if (ShowNew) Button(builder, 60, "tpb-btn", "NOUVELLE", false, OnNew);
        if (ShowPlan) Button(builder, 70, "tpb-btn", "PLAN", false, OnPlan);
        builder.CloseElement();
    }

    private void Button(RenderTreeBuilder builder, int seq, string css, string text, bool on, EventCallback onClick)
    {
        builder.OpenElement(seq, "button");
        builder.AddAttribute(seq + 1, "type", "button");
        // A lit button gets the extra "on" class, which the style below paints with a white
        // background and black text.
        builder.AddAttribute(seq + 2, "class", on ? css + " on" : css);
        builder.AddAttribute(seq + 3, "onclick", onClick);
        builder.AddContent(seq + 4, text);
        builder.CloseElement();
    }

    private const string Style = """
        <style>
            .tpb { display: flex; gap: 6px; padding: 6px; background: var(--pend-tab-bg, #1c1c1c); overflow-x: auto; }
            .tpb > button { flex: 0 0 auto; min-height: 44px; padding: 0 12px; border: 0; border-radius: var(--pad-radius, 12px); background: #333; color: #fff; font: inherit; cursor: pointer; touch-action: manipulation; }
            .tpb > button.on { background: #fff; color: #000; }
            .tpb > .tpb-back { margin-right: auto; }
        </style>
        """;
}
