/*
 * Shows the two filter checkboxes of the pending-order selection and the number of matching
 * orders. It reads and writes every value directly on the view-model passed as Vm and keeps no
 * state of its own, so the boxes show whatever the view-model holds at each render.
 */
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost.Components.Pending;

// Filtres de la sélection : tri par nom et restriction aux commandes de l'utilisateur.
// L'état vit dans le view-model.
public class PadPendingFilters : ComponentBase
{
    /// <summary>
    /// Required. Every render and both change handlers dereference it, so the component cannot work
    /// without it.
    /// </summary>
    [Parameter, EditorRequired] public PendingSalesOrdersViewModel Vm { get; set; } = null!;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "pend-filters");
        __builder.OpenElement(2, "label");
        __builder.AddAttribute(3, "class", "pend-check");
        __builder.OpenElement(4, "input");
        __builder.AddAttribute(5, "type", "checkbox");
        // The checked state is read from the view-model on each render, so a change made elsewhere
        // to IsOrderedByName appears the next time this component renders.
        __builder.AddAttribute(6, "checked", Vm.IsOrderedByName);
        __builder.AddAttribute(7, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (Microsoft.AspNetCore.Components.ChangeEventArgs e) => {
            // A checkbox change event carries a bool in Value, hence the cast. The callback is
            // created with this as receiver, so the component re-renders after the assignment.
            Vm.IsOrderedByName=(bool) e.Value! ;
        }
        ));
        __builder.CloseElement();
        __builder.AddMarkupContent(8, "\n        ");
        __builder.AddMarkupContent(9, "<span>Tri par nom</span>");
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\n\n    ");
        __builder.OpenElement(11, "label");
        __builder.AddAttribute(12, "class", "pend-check");
        __builder.OpenElement(13, "input");
        __builder.AddAttribute(14, "type", "checkbox");
        __builder.AddAttribute(15, "checked", Vm.Me);
        __builder.AddAttribute(16, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, (Microsoft.AspNetCore.Components.ChangeEventArgs e) => {
            // Same pattern as the name sort: the box writes Vm.Me and shows its value on the next
            // render.
            Vm.Me=(bool) e.Value! ;
        }
        ));
        __builder.CloseElement();
        __builder.AddMarkupContent(17, "\n        ");
        __builder.AddMarkupContent(18, "<span>Mes commandes</span>");
        __builder.CloseElement();
        __builder.AddMarkupContent(19, "\n\n    ");
        __builder.OpenElement(20, "b");
        __builder.AddAttribute(21, "class", "pend-count");
        // Read at render time only, so the number shown is whatever FilteredCount returned when
        // this component last rendered.
        __builder.AddContent(22, Vm.FilteredCount);
        __builder.AddContent(23, " commandes");
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
