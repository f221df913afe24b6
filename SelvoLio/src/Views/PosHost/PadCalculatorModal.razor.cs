/*
 * Shows a calculator overlay over a CalculatorOverlayViewModel, building its markup by hand in
 * BuildRenderTree rather than from Razor markup. OnInitialized subscribes to the view model's
 * change events and builds the keypad once from its decimal separator, and Dispose removes that
 * subscription. Key presses go through Press, which turns each PadKey into a view model command,
 * so the view model does all the arithmetic. Each property change from the view model makes the
 * component render again, which reads Title, Message, HasMessage and DisplayValue afresh.
 */
using System;
using System.Collections.Generic;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>Calculator overlay.</summary>
public class PadCalculatorModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Must be set before initialization, because OnInitialized reads DecimalSeparator and
    /// subscribes to PropertyChanged on it, and Dispose later unsubscribes from the same instance.
    /// </summary>
    [Parameter, EditorRequired] public CalculatorOverlayViewModel Vm { get; set; } = null!;

    // The labels depend on the decimal separator, read at initialization; do not
    // rebuild the array on every render.
    private PadKey[] _Keys = Array.Empty<PadKey>();

    private const string S_Style = "<style>\r\n.clc-panel {\r\n    width: 100%;\r\n    max-width: 400px;\r\n    border-radius: 16px;\r\n    background: var(--p-background, #fafafa);\r\n}\r\n\r\n.clc-head {\r\n    display: flex;\r\n    align-items: center;\r\n    height: 52px;\r\n    background: var(--p-primary, #dddddd);\r\n    color: var(--p-on-primary, #111111);\r\n}\r\n\r\n.clc-head span {\r\n    flex: 1;\r\n    padding-left: 52px;\r\n    font-size: 18px;\r\n    font-weight: 700;\r\n    text-align: center;\r\n}\r\n\r\n.clc-head button {\r\n    width: 52px;\r\n    height: 52px;\r\n    border: none;\r\n    background: transparent;\r\n    color: inherit;\r\n    font-size: 24px;\r\n}\r\n\r\n.clc-msg {\r\n    margin: 8px 12px 0;\r\n    color: var(--p-on-surface, #1e1e2e);\r\n    text-align: center;\r\n}\r\n\r\n.clc-display {\r\n    display: flex;\r\n    justify-content: flex-end;\r\n    margin: 8px 8px 0;\r\n    padding: 8px 12px;\r\n    overflow: hidden;\r\n    border: 1px solid var(--p-accent, #1e1e2e);\r\n    border-radius: 8px;\r\n    background: var(--p-surface, #ffffff);\r\n    color: var(--p-on-surface, #1e1e2e);\r\n    font-size: 28px;\r\n    font-weight: 700;\r\n    white-space: nowrap;\r\n}\r\n\r\n.clc-pad {\r\n    margin: 8px;\r\n    --kp-cols: repeat(5, 1fr);\r\n    --kp-rows: repeat(5, 54px);\r\n    --kp-gap: 6px;\r\n    --kp-font: 20px;\r\n}\r\n</style>";

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        // Built once here, so if DecimalSeparator changes later the decimal key keeps the label it
        // had at initialization.
        _Keys = PadKeypadLayouts.Calculator(Vm.DecimalSeparator);
    }

    private void Press(PadKey key)
    {
        // Arithmetic stays in the ViewModel: the keypad only forwards PadKey.Label to the
        // exact commands that already understand the historical calculator strings.
        switch (key.Kind)
        {
            case EPadKey.Digit:
            case EPadKey.Decimal:
            case EPadKey.Operator:
                // These three kinds pass their label unchanged, so the label text is what the view
                // model gets to parse.
                Vm.CharCommand.Execute(key.Label);
                break;
            case EPadKey.Multiply:
                // Multiply sends a fixed "*" rather than the key's label, so the view model gets
                // the same operator whatever glyph the key shows.
                Vm.CharCommand.Execute("*");
                break;
            // Any kind without a case here, such as a payment-only kind, is ignored without error.
            case EPadKey.Clear:
                Vm.ClearCommand.Execute(null);
                break;
            case EPadKey.Backspace:
                Vm.BackSpaceCharCommand.Execute(null);
                break;
            case EPadKey.Percent:
                Vm.PercentCommand.Execute(null);
                break;
            case EPadKey.Validate:
                Vm.ValidCommand.Execute(null);
                break;
        }
    }

    /// <summary>
    /// The view model can raise PropertyChanged outside the renderer's synchronization context, so
    /// the re-render goes through InvokeAsync, and the Task is discarded because nothing needs to
    /// wait for it.
    /// </summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers 0 to 4 and 27 to 28 belong to this fragment and 5 to 26 to BuildPanel,
        // and each number must stay tied to its place in the code so Blazor can diff renders
        // correctly.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "Form", PadModal.EForm.Card);
        builder.AddComponentParameter(2, "ZIndex", 9000);
        builder.AddComponentParameter(3, "PanelClass", "clc-panel");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildPanel);
        builder.CloseComponent();
        builder.AddMarkupContent(27, "\r\n\r\n");
        // The style block is a sibling of the modal rather than inside the panel, so it is emitted
        // whether or not the panel content renders.
        builder.AddMarkupContent(28, S_Style);
    }

    private void BuildPanel(RenderTreeBuilder panel)
    {
        // Title bar with the close button.
        panel.OpenElement(5, "header");
        panel.AddAttribute(6, "class", "clc-head");
        panel.OpenElement(7, "span");
        panel.AddContent(8, Vm.Title);
        panel.CloseElement();
        panel.AddMarkupContent(9, "\r\n        ");
        panel.OpenElement(10, "button");
        panel.AddAttribute(11, "type", "button");
        panel.AddAttribute(12, "aria-label", "Fermer");
        // Closing only runs CancelCommand, so the view model decides whether and how the overlay
        // goes away.
        panel.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
        panel.AddMarkupContent(14, "✕");
        panel.CloseElement();
        panel.CloseElement();

        // The message paragraph is left out entirely when HasMessage is false, rather than
        // rendered empty.
        if (Vm.HasMessage)
        {
            panel.OpenElement(15, "p");
            panel.AddAttribute(16, "class", "clc-msg");
            panel.AddContent(17, Vm.Message);
            panel.CloseElement();
        }

        // Current value.
        panel.OpenElement(18, "div");
        panel.AddAttribute(19, "class", "clc-display");
        panel.OpenElement(20, "span");
        panel.AddContent(21, Vm.DisplayValue);
        panel.CloseElement();
        panel.CloseElement();
        panel.AddMarkupContent(22, "\r\n\r\n    ");

        panel.OpenComponent<PadKeypad>(23);
        panel.AddComponentParameter(24, "Class", "clc-pad");
        // Passes the array cached at initialization, so the keypad gets the same reference on each
        // render.
        panel.AddComponentParameter(25, "Keys", _Keys);
        // Press is bound to this component, so after each key the event callback makes this
        // component render again, along with any PropertyChanged notification from the command.
        panel.AddComponentParameter(26, "OnKey", EventCallback.Factory.Create<PadKey>(this, Press));
        panel.CloseComponent();
    }
}
