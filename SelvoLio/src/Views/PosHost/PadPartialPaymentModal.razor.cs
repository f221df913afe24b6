/*
 * Shows a partial payment sheet over a PosPartialPaymentOverlayViewModel: a header with close, the
 * remaining part balance next to the amount entered, and a PadPaymentBody holding the keypad and
 * payment method buttons. Keypad presses go through Press to the view model's amount commands, and
 * method buttons go to SelectPaymentMethodCommand or OtherPaymentCommand. The component re-renders
 * on each PropertyChanged from the view model and unsubscribes in Dispose. Labels are chosen
 * between French and English on each render from the current business language.
 */
using System;
using System.Collections.Generic;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>Partial payment overlay — amount header, keypad and payment methods.</summary>
public class PadPartialPaymentModal : ComponentBase, IDisposable
{
    [Parameter, EditorRequired] public SelvoLio.ViewModels.PosPartialPaymentOverlayViewModel Vm { get; set; } = null!;

    /// <summary>
    /// Read on each access, so a language change shows on the next render without rebuilding the
    /// component.
    /// </summary>
    private bool IsFrench => BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    /// <summary>
    /// Static, so the layout and its decimal separator come from the culture current when the type
    /// is first initialized and are shared by every instance afterwards.
    /// </summary>
    private static readonly PadKey[] S_Keys = PadKeypadLayouts.Payment(
        withCalculator: true,
        System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

    private const string S_Style = "<style>\r\n.ppy-panel {\r\n    border-radius: 16px;\r\n    background: var(--p-surface, #f5f5f5);\r\n}\r\n\r\n.ppy-head {\r\n    flex-shrink: 0;\r\n    display: flex;\r\n    align-items: center;\r\n    height: 56px;\r\n    background: var(--p-primary, #dddddd);\r\n    color: var(--p-on-primary, #111111);\r\n}\r\n\r\n.ppy-head span {\r\n    flex: 1;\r\n    min-width: 0;\r\n    overflow: hidden;\r\n    text-overflow: ellipsis;\r\n    white-space: nowrap;\r\n    padding-left: 56px;\r\n    font-size: 18px;\r\n    font-weight: 700;\r\n    text-align: center;\r\n}\r\n\r\n.ppy-head button {\r\n    width: 56px;\r\n    height: 56px;\r\n    border: none;\r\n    background: transparent;\r\n    color: inherit;\r\n    font-size: 24px;\r\n}\r\n\r\n.ppy-amounts {\r\n    flex-shrink: 0;\r\n    display: flex;\r\n    padding: 8px 6px 0;\r\n}\r\n\r\n.ppy-amounts div {\r\n    flex: 1;\r\n    display: flex;\r\n    flex-direction: column;\r\n    align-items: center;\r\n    color: var(--p-muted, #808080);\r\n    font-size: 12px;\r\n}\r\n\r\n.ppy-amounts b {\r\n    color: var(--p-on-surface, #1e1e2e);\r\n    font-size: 24px;\r\n}\r\n\r\n.ppy-amounts .ppy-entry {\r\n    color: var(--p-accent, #2f6fed);\r\n}\r\n</style>";

    // The slots to display: PaymentType1..4.
    private PaymentType[] Slots => new[] { Vm.PaymentType1, Vm.PaymentType2, Vm.PaymentType3, Vm.PaymentType4 };

    /// <summary>
    /// Unlike the calculator, Multiply goes to DigitCommand with its label, and the Amount, Sign
    /// and Calculator kinds are handled here while Percent and Operator are not.
    /// </summary>
    private void Press(PadKey key)
    {
        // Unrecognized actions are a no-op, by defensive design.
        switch (key.Kind)
        {
            case EPadKey.Digit:
            case EPadKey.Decimal:
            case EPadKey.Multiply:
                Vm.DigitCommand.Execute(key.Label);
                break;
            case EPadKey.Amount:
                // The quick-amount key's label is passed as text, so the view model parses the
                // amount from what the key shows.
                Vm.QuickAmountCommand.Execute(key.Label);
                break;
            case EPadKey.Backspace:
                Vm.BackspaceAmountCommand.Execute(null);
                break;
            case EPadKey.Clear:
                Vm.ClearAmountCommand.Execute(null);
                break;
            case EPadKey.Sign:
                Vm.ToggleSignCommand.Execute(null);
                break;
            case EPadKey.Validate:
                Vm.ValidateValueCommand.Execute(null);
                break;
            case EPadKey.Calculator:
                // Opening the calculator is left to the view model; this component only sends the
                // command.
                Vm.CalculatorCommand.Execute(null);
                break;
        }
    }

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
    }

    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // InvokeAsync moves the re-render onto the renderer's context, because PropertyChanged may
        // be raised from elsewhere.
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PadModal>(0);
        // The Sheet form is passed here, whereas the calculator uses Card and the machine choice
        // takes PadModal's default.
        builder.AddComponentParameter(1, "Form", PadModal.EForm.Sheet);
        builder.AddComponentParameter(2, "ZIndex", 9050);
        builder.AddComponentParameter(3, "PanelClass", "ppy-panel");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildPanel);
        builder.CloseComponent();
        builder.AddMarkupContent(41, "\r\n\r\n");
        builder.AddMarkupContent(42, S_Style);
    }

    private void BuildPanel(RenderTreeBuilder panel)
    {
        // Title bar with the close button.
        panel.OpenElement(5, "header");
        panel.AddAttribute(6, "class", "ppy-head");
        panel.OpenElement(7, "span");
        panel.AddContent(8, Vm.Title);
        panel.CloseElement();
        panel.AddMarkupContent(9, "\r\n        ");
        panel.OpenElement(10, "button");
        panel.AddAttribute(11, "type", "button");
        panel.AddAttribute(12, "aria-label", IsFrench ? "Fermer" : "Close");
        panel.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.CancelCommand.Execute(null)));
        panel.AddMarkupContent(14, "✕");
        panel.CloseElement();
        panel.CloseElement();
        panel.AddMarkupContent(15, "\r\n\r\n    ");

        // Remaining balance and entered amount.
        panel.OpenElement(16, "section");
        panel.AddAttribute(17, "class", "ppy-amounts");
        panel.OpenElement(18, "div");
        panel.OpenElement(19, "span");
        panel.AddContent(20, IsFrench ? "RESTE DE LA PART" : "PART BALANCE");
        panel.CloseElement();
        panel.OpenElement(21, "b");
        // The target amount goes through SystemConfig.FormatAmount, while the entered amount below
        // is shown as the view model's raw entry text followed by the currency sign.
        panel.AddContent(22, SystemConfig.FormatAmount(Vm.TargetAmount));
        panel.CloseElement();
        panel.CloseElement();
        panel.AddMarkupContent(23, "\r\n        ");
        panel.OpenElement(24, "div");
        panel.OpenElement(25, "span");
        panel.AddContent(26, IsFrench ? "SAISI / REÇU" : "ENTERED / RECEIVED");
        panel.CloseElement();
        panel.OpenElement(27, "b");
        panel.AddAttribute(28, "class", "ppy-entry");
        panel.AddContent(29, Vm.AmountEntryText);
        // Content is added in three parts, so for an entry text of "12" the line reads "12", a
        // space and then SystemConfig.CurrencySign.
        panel.AddContent(30, " ");
        panel.AddContent(31, SystemConfig.CurrencySign);
        panel.CloseElement();
        panel.CloseElement();
        panel.CloseElement();
        panel.AddMarkupContent(32, "\r\n\r\n    ");

        // Keypad and payment methods.
        panel.OpenComponent<PadPaymentBody>(33);
        panel.AddComponentParameter(34, "Keys", S_Keys);
        panel.AddComponentParameter(35, "OnKey", EventCallback.Factory.Create<PadKey>(this, Press));
        // The same entry text also goes to the payment body as its display value, so both places
        // show the same string.
        panel.AddComponentParameter(36, "Display", Vm.AmountEntryText);
        // Slots builds a new four-element array on each read, so the payment body gets a fresh
        // array on every render, with any of the four entries as the view model returns them.
        panel.AddComponentParameter(37, "Slots", Slots);
        panel.AddComponentParameter(38, "CashLabel", IsFrench ? "ESPÈCES" : "CASH");
        // The payment body gives the chosen method's code as a string, which is passed on
        // unchanged to SelectPaymentMethodCommand.
        panel.AddComponentParameter(39, "OnMethod", EventCallback.Factory.Create<string>(this, code => Vm.SelectPaymentMethodCommand.Execute(code)));
        panel.AddComponentParameter(40, "OnOther", EventCallback.Factory.Create(this, () => Vm.OtherPaymentCommand.Execute(null)));
        panel.CloseComponent();
    }
}
