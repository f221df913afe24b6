/*
 * Renders a card-payment dialog inside a PadModal from a CreditCartTransactionFormDialogModel, and
 * every button click runs one of the model's commands. The component's only state is its
 * subscriptions: it listens to the model's PropertyChanged and to the trace collection's
 * CollectionChanged, and either event schedules a re-render. When TraceMessages is reassigned, the
 * collection subscription moves to the new collection, and Dispose removes both handlers. The
 * render shows an amount header, the status text, an optional trace list, the validation buttons
 * and an options popup, each gated by a flag on the model.
 */
using Brimera.ApplicationObjects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.ComponentModel;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Card Transaction dialog as a panel:
/// title band with the amount and the options button, centered status,
/// trace lines, validation actions and the options popup.
/// </summary>
public class PadCardTransactionModal : ComponentBase, IDisposable
{
    private const string Style = """
        <style>
        .ctx-panel {
            position: relative;
            width: 100%;
            max-width: 480px;
            border-radius: 16px;
            background: var(--p-background, #fafafa);
        }

        .ctx-head {
            display: flex;
            align-items: center;
            min-height: 52px;
            padding-left: 12px;
            background: #000000;
            color: #ffffff;
            font-weight: 700;
        }

        .ctx-head span {
            flex: 1;
        }

        .ctx-head button {
            width: 52px;
            height: 52px;
            border: none;
            background: transparent;
            color: inherit;
            font-size: 24px;
        }

        .ctx-status {
            margin: 0;
            padding: 24px 12px;
            color: var(--p-on-surface, #1e1e2e);
            font-weight: 700;
            text-align: center;
        }

        .ctx-trace {
            max-height: 200px;
            margin: 0;
            padding: 0 12px;
            overflow-y: auto;
            list-style: none;
            font-size: 13px;
        }

        .ctx-act {
            min-height: 52px;
            margin: 8px 12px 12px;
            border: 1px solid var(--p-accent, #1e1e2e);
            border-radius: 8px;
            background: var(--p-surface, #ffffff);
            color: var(--p-on-surface, #1e1e2e);
            font-weight: 700;
        }

        .ctx-menu {
            position: absolute;
            top: 52px;
            right: 0;
            display: flex;
            flex-direction: column;
            min-width: 240px;
            background: var(--p-surface, #ffffff);
            box-shadow: 0 4px 12px rgba(0, 0, 0, 0.3);
        }

        .ctx-menu button {
            min-height: 52px;
            padding: 0 16px;
            border: none;
            background: transparent;
            color: var(--p-on-surface, #1e1e2e);
            text-align: left;
        }
        </style>
        """;

    /// <summary>
    /// Must be set before initialization, because OnInitialized subscribes to it and reads its
    /// TraceMessages straight away.
    /// </summary>
    [Parameter, EditorRequired]
    public CreditCartTransactionFormDialogModel Vm { get; set; } = null!;

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        // Subscribes to the collection present now; later reassignments are picked up through
        // OnChanged.
        WatchTrace();
    }

    // A reassigned trace collection needs a new subscription.
    private void OnChanged(object? sender, PropertyChangedEventArgs args)
    {
        if (args.PropertyName == nameof(CreditCartTransactionFormDialogModel.TraceMessages))
        {
            WatchTrace();
        }

        // PropertyChanged can be raised outside the renderer's synchronization context, so
        // StateHasChanged is dispatched through InvokeAsync. Every property change re-renders,
        // including the trace swap handled above.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Each add, remove or reset of trace lines re-renders so the list stays in step, dispatched
    /// through InvokeAsync for the same threading reason as OnChanged.
    /// </summary>
    private void OnTraceChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
    {
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// The collection that currently holds OnTraceChanged, kept so the handler can be removed from
    /// exactly that instance on a swap or on dispose.
    /// </summary>
    private System.Collections.Specialized.INotifyCollectionChanged? _Trace;
    private void WatchTrace()
    {
        // Detaches from the previous collection first; without this, a replaced collection would
        // keep calling this component, and a repeat call on the same instance would attach the
        // handler twice.
        if (_Trace != null) _Trace.CollectionChanged -= OnTraceChanged;

        _Trace = Vm.TraceMessages;
        _Trace.CollectionChanged += OnTraceChanged;
    }

    /// <summary>
    /// Removes both subscriptions so neither the model nor its collection keeps invoking a
    /// discarded component; the collection handler is removed only if one was attached.
    /// </summary>
    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;

        if (_Trace != null) _Trace.CollectionChanged -= OnTraceChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Everything except the stylesheet goes to PadModal as ChildContent, along with the card
        // form, a stacking order of 9000 and the ctx-panel class.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "Form", PadModal.EForm.Card);
        builder.AddComponentParameter(2, "ZIndex", 9000);
        builder.AddComponentParameter(3, "PanelClass", "ctx-panel");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(5, "header");
            content.AddAttribute(6, "class", "ctx-head");
            content.OpenElement(7, "span");
            content.AddContent(8, "MONTANT ");
            content.AddContent(9, Vm.PaymentType);
            content.AddContent(10, " : ");
            content.AddContent(11, SystemConfig.FormatAmount(Vm.AmountToDebit));
            content.CloseElement();
            content.OpenElement(13, "button");
            content.AddAttribute(14, "type", "button");
            content.AddAttribute(15, "aria-label", "Options");
            // The ⋮ button only runs OptionsCommand; the popup further down appears only once the
            // model sets OptionsVisible and raises PropertyChanged.
            content.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.OptionsCommand.Execute(null)));
            content.AddMarkupContent(17, "⋮");
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(19, "p");
            content.AddAttribute(20, "class", "ctx-status");
            content.AddContent(21, Vm.TransactionStatus);
            content.CloseElement();

            // Trace lines render only in trace mode, but the collection subscription stays active
            // either way, so trace updates still cause re-renders while the list is hidden.
            if (Vm.IsTraceMode)
            {
                content.OpenElement(22, "ul");
                content.AddAttribute(23, "class", "ctx-trace");
                // Sequence numbers 24 and 25 are reused for every line, as the render tree expects
                // for loop content; lines appear in collection order.
                foreach (string line in Vm.TraceMessages)
                {
                    content.OpenElement(24, "li");
                    content.AddContent(25, line);
                    content.CloseElement();
                }
                content.CloseElement();
            }

            if (Vm.IsAutoEnabled)
            {
                content.OpenElement(26, "button");
                content.AddAttribute(27, "type", "button");
                content.AddAttribute(28, "class", "ctx-act");
                content.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.AutoValidationCommand.Execute(null)));
                content.AddContent(30, "Auto validation");
                content.CloseElement();
            }

            // Forced validation can appear twice, as this standalone button when
            // IsManualValidation is set and again inside the options popup, and both run
            // ManualValidationCommand.
            if (Vm.IsManualValidation)
            {
                content.OpenElement(31, "button");
                content.AddAttribute(32, "type", "button");
                content.AddAttribute(33, "class", "ctx-act");
                content.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ManualValidationCommand.Execute(null)));
                content.AddContent(35, "Forcer validation");
                content.CloseElement();
            }

            // The Style places the popup absolutely, 52 px down and flush right, so it sits just
            // under the header band; ctx-panel is given position: relative.
            if (Vm.OptionsVisible)
            {
                content.OpenElement(36, "div");
                content.AddAttribute(37, "class", "ctx-menu");
                content.OpenElement(38, "button");
                content.AddAttribute(39, "type", "button");
                content.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelTransactionCommand.Execute(null)));
                content.AddContent(41, "Abandon");
                content.CloseElement();
                content.OpenElement(43, "button");
                content.AddAttribute(44, "type", "button");
                content.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.ManualValidationCommand.Execute(null)));
                content.AddContent(46, "Forcer validation");
                content.CloseElement();
                content.CloseElement();
            }
        }));
        builder.CloseComponent();
        // The stylesheet is emitted as raw markup after the modal, as a sibling rather than inside
        // the panel, and is written again on every render.
        builder.AddMarkupContent(48, Style);
    }
}
