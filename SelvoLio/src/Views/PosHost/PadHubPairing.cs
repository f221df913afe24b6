/*
 * Renders the pad's hub pairing screen from a HubPairingViewModel and renders it again whenever
 * that view model raises PropertyChanged. The component subscribes in OnInitialized and
 * unsubscribes in Dispose, so Vm must be set before initialization, and the same instance must
 * still be set at disposal for the handler to be removed. Every button passes its click to a view
 * model command. IsBusy disables the buttons and lays the PadBusy overlay over the page. IsPaired
 * switches the status styling and adds the unpair button.
 */
using System;
using System.ComponentModel;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost
{
    public class PadHubPairing : ComponentBase, IDisposable
    {
        /// <summary>
        /// Emitted as raw markup at the end of each render, so the rules come with the component;
        /// the .ok variant recolours the status box once IsPaired is true.
        /// </summary>
        private const string Styles = """
            <style>
                .phb2 { position: fixed; top: 0; right: 0; bottom: 0; left: 0; display: flex; flex-direction: column; background: var(--p-background, #fafafa); color: var(--p-on-surface, #1e1e2e); }
                .phb2 main { flex: 1; min-height: 0; overflow-y: auto; padding: 12px 16px; }
                .phb2-status { margin: 0 0 12px; padding: 16px; border-radius: 12px; background: var(--p-control, #f2f2f4); font-size: 17px; font-weight: 700; text-align: center; }
                .phb2-status.ok { background: var(--pad-tint-success, #e3f4e6); color: var(--pad-on-success, #146c43); }
                .phb2-error { margin: 0 0 12px; color: var(--p-danger, #c62828); }
                .phb2-scan, .phb2-unpair { display: block; width: 100%; min-height: 56px; margin: 0 0 10px; border-radius: 8px; font: inherit; font-size: 16px; font-weight: 700; cursor: pointer; touch-action: manipulation; }
                .phb2-scan { border: 0; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); }
                .phb2-unpair { border: 1px solid var(--p-danger, #c62828); background: var(--p-surface, #ffffff); color: var(--p-danger, #c62828); }
                .phb2 button:disabled { opacity: .5; }
                .phb2-help { margin: 14px 0 0; color: var(--p-muted, #808080); font-size: 13px; text-align: center; }
                .phb2 aside { position: absolute; top: 60px; right: 0; bottom: 0; left: 0; display: flex; align-items: center; justify-content: center; background: #ffffffcc; }
            </style>
            """;

        /// <summary>
        /// Required: it is read in OnInitialized and Dispose as well as in rendering, and a null
        /// value fails at the subscription.
        /// </summary>
        [Parameter, EditorRequired] public HubPairingViewModel Vm { get; set; }

        protected override void OnInitialized()
        {
            Vm.PropertyChanged += Changed;
        }

        /// <summary>
        /// PropertyChanged may be raised off the renderer's synchronization context, so the
        /// re-render is queued through InvokeAsync rather than run directly; any property change,
        /// whatever its name, triggers a full render.
        /// </summary>
        private void Changed(object sender, PropertyChangedEventArgs args)
        {
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Detaches the handler so the view model no longer holds this component or asks it to
        /// render after it has been removed.
        /// </summary>
        public void Dispose()
        {
            Vm.PropertyChanged -= Changed;
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, including those inside conditional
        /// blocks, so the diff can match elements across renders as IsPaired, Error or IsBusy
        /// change.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "phb2");

            builder.OpenElement(2, "header");
            builder.AddAttribute(3, "class", "phd");
            builder.OpenComponent<PadHeaderButton>(4);
            builder.AddComponentParameter(5, "Disabled", Vm.IsBusy);
            // The header action runs ValidCommand with a null parameter and is disabled while
            // busy, like the other buttons.
            builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create(this, () => Vm.ValidCommand.Execute(null)));
            builder.CloseComponent();
            builder.OpenElement(7, "b");
            // A double-click on the title runs DisplayViewModelNameCommand; the name itself
            // appears below only while IsViewModelNameVisible is true.
            builder.AddAttribute(8, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.DisplayViewModelNameCommand.Execute(null)));
            builder.AddContent(9, PadRes.HubPairingTitle);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "main");

            if (Vm.IsViewModelNameVisible)
            {
                builder.OpenElement(11, "small");
                builder.AddContent(12, Vm.ViewModelName);
                builder.CloseElement();
            }

            builder.OpenElement(13, "div");
            // Adds ok when paired; otherwise concatenating null leaves "phb2-status " with a
            // trailing space, which the browser ignores.
            builder.AddAttribute(14, "class", "phb2-status " + (Vm.IsPaired ? "ok" : null));
            builder.AddAttribute(15, "role", "status");
            builder.AddContent(16, Vm.Status);
            builder.CloseElement();

            // Null and empty messages both skip the paragraph, so no blank alert takes up space.
            if (!string.IsNullOrEmpty(Vm.Error))
            {
                builder.OpenElement(17, "p");
                builder.AddAttribute(18, "class", "phb2-error");
                builder.AddAttribute(19, "role", "alert");
                builder.AddContent(20, Vm.Error);
                builder.CloseElement();
            }

            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "type", "button");
            builder.AddAttribute(23, "class", "phb2-scan");
            builder.AddAttribute(24, "disabled", Vm.IsBusy);
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ScanCommand.Execute(null)));
            builder.AddContent(26, Vm.ScanButtonText);
            builder.CloseElement();

            // Unpair is offered only once paired, while the scan button stays in both states, with
            // its text supplied by the view model.
            if (Vm.IsPaired)
            {
                builder.OpenElement(27, "button");
                builder.AddAttribute(28, "type", "button");
                builder.AddAttribute(29, "class", "phb2-unpair");
                builder.AddAttribute(30, "disabled", Vm.IsBusy);
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.UnpairCommand.Execute(null)));
                builder.AddContent(32, PadRes.Unpair);
                builder.CloseElement();
            }

            builder.OpenElement(33, "p");
            builder.AddAttribute(34, "class", "phb2-help");
            builder.AddContent(35, PadRes.HubPairingHelp);
            builder.CloseElement();

            builder.CloseElement();

            // Occupé (scan/pairing) : masque tout et bloque les interactions
            if (Vm.IsBusy)
            {
                builder.OpenComponent<PadBusy>(36);
                builder.AddComponentParameter(37, "Message", Vm.BusyMessage);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // Added after the section is closed, so the style block is a sibling of the section
            // rather than a child.
            builder.AddMarkupContent(38, Styles);
        }
    }
}
