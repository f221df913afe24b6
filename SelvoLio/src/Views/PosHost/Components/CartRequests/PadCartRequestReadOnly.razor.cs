/*
 * Renders a read-only summary of an order from the view model. A header bar shows the order's
 * display name, a fixed label and the formatted total due. Below it, `PadCartList` is shown in
 * read-only mode, and a close button at the bottom runs the view model's go-back command. The
 * stylesheet is emitted as raw markup after the root element.
 */
using System.Windows.Input;
using Brimera.ApplicationObjects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;


namespace SelvoLio.Views.PosHost.Components.CartRequests
{
    public class PadCartRequestReadOnly : ComponentBase
    {
        /// <summary>
        /// The `.pcro` grid has three rows: a 56px header, a flexible cart area and a 56px button.
        /// Its height comes from a custom property and falls back to 100vh; `min-height: 0` lets
        /// the cart row shrink so the list's overflow is clipped.
        /// </summary>
        private const string Styles = @"<style>
.pcro {
    display: grid;
    grid-template-rows: 56px 1fr 56px;
    height: var(--keyboard-viewport-height, 100vh);
    background: var(--p-background, #f2f2f7);
}

.pcro-bar {
    display: flex;
    align-items: center;
    padding: 0 12px;
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #ffffff);
}

.pcro-bar b {
    overflow: hidden;
    font-size: 16px;
    text-overflow: ellipsis;
    white-space: nowrap;
}

.pcro-bar span {
    margin-left: 8px;
    font-size: 11px;
    opacity: .8;
}

.pcro-bar strong {
    margin-left: auto;
    font-size: 18px;
}

.pcro-cart {
    min-height: 0;
    overflow: hidden;
}

.pcro-close {
    margin: 6px 8px;
    border: 0;
    border-radius: var(--pad-radius, 12px);
    background: var(--p-primary, #1a1a2e);
    color: var(--p-on-primary, #ffffff);
    font: inherit;
    font-size: 16px;
    font-weight: 700;
    touch-action: manipulation;
}
</style>";

        /// <summary>
        /// `Vm` is dereferenced without a null check while rendering, so it must be set before the
        /// first render.
        /// </summary>
        [Parameter, EditorRequired]
        public PosOrderViewModel Vm { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed constants that Blazor uses to diff renders, so they
            // must stay unique and in source order.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "pcro");

            builder.OpenElement(2, "header");
            builder.AddAttribute(3, "class", "pcro-bar");
            builder.OpenElement(4, "b");
            // When `SalesOrder` is null, the name element renders empty.
            builder.AddContent(5, Vm.SalesOrder?.DisplayName);
            builder.CloseElement();
            builder.AddMarkupContent(6, "<span>EN ATTENTE</span>");
            builder.OpenElement(7, "strong");
            builder.AddContent(8, SystemConfig.FormatAmount(Vm.TotalDue));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "pcro-cart");
            builder.OpenComponent<PadCartList>(11);
            builder.AddComponentParameter(12, "Vm", Vm);
            // The cart list receives the same view model and `ReadOnly` set to true.
            builder.AddComponentParameter(13, "ReadOnly", true);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(14, "button");
            builder.AddAttribute(15, "type", "button");
            builder.AddAttribute(16, "class", "pcro-close");
            // The command is run with a null parameter.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                Vm.GoBackwardToActionsCommand.Execute(null)));
            builder.AddContent(18, "FERMER");
            builder.CloseElement();

            builder.CloseElement();

            // The style block is a sibling of the root div and is added on every render.
            builder.AddMarkupContent(19, Styles);
        }
    }
}
