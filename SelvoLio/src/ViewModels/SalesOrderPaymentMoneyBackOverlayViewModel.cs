/*
 * Backs an overlay shown when a payment exceeds the amount due. The constructor computes the
 * excess and may preselect a tip from it, and RestAmount is whatever remains after the tip. The
 * option properties hide the credit-note, deposit and tip controls unless an Options object was
 * supplied and there is a positive excess. The EmitCreditNote, PrintReceipt and DepositOnAccount
 * commands each set their flag on Options, then run Validate, which copies the tip into Options
 * and invokes the callback with true. Cancel invokes the callback with false, but only when
 * CanCancel is true.
 */
using SelvoLio.Services;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.UIConfig;

namespace SelvoLio.ViewModels;

public partial class SalesOrderPaymentMoneyBackOverlayViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Receives true on validation and false on cancel; when null, the commands still update
    /// Options but nothing is notified.
    /// </summary>
    private readonly Action<bool>? _Callback;

    [ObservableProperty] private decimal _AmountToPay;
    [ObservableProperty] private decimal _ExcessAmountValue;
    [ObservableProperty] private SalesOrder _SalesOrder;
    [ObservableProperty] private SalesOrderPayment _SalesOrderPayment;
    [ObservableProperty] private ColorPalette _ColorPalette;
    /// <summary>
    /// RestAmount is computed from this field, so changing the tip must also raise RestAmount's
    /// change notification.
    /// </summary>
    [ObservableProperty][NotifyPropertyChangedFor(nameof(RestAmount))] private decimal _SelectedTip;

    public MoneyBackOptions? Options { get; }

    public SalesOrderPaymentMoneyBackOverlayViewModel(
            ViewModelService viewModelService,
            SalesOrder salesOrder,
            SalesOrderPayment salesOrderPayment,
            decimal amountToPay,
            bool isFinalPayment,
            Action<bool>? callback = null,
            ColorPalette? colorPalette = null,
            MoneyBackOptions? options = null
    ) : base(viewModelService)
    {
        _SalesOrder = salesOrder;
        _SalesOrderPayment = salesOrderPayment;
        _AmountToPay = amountToPay;
        _Callback = callback;
        _ColorPalette = colorPalette ?? AppPalette.Current;
        Options = options;

        if (salesOrderPayment != null)
        {
            // A stored initial excess takes precedence over recomputing it.
            if (salesOrderPayment.InitialExcessValue.HasValue)
            {
                _ExcessAmountValue = salesOrderPayment.InitialExcessValue.Value;
            }
            else
            {
                // For example, 50.00 paid against 42.30 due gives 7.70; an underpayment gives a
                // negative excess, which hides the option controls.
                _ExcessAmountValue = salesOrderPayment.TotalPaymentValue - amountToPay;
            }
        }
        else
        {
            _ExcessAmountValue = 0m;
        }

        if (options != null && _ExcessAmountValue > 0m)
        {
            // The default tip is clamped to the excess, so a default of 10 with 7.70 excess
            // selects 7.70; with no options or no excess the tip stays 0.
            _SelectedTip = Math.Min(options.DefaultTip, _ExcessAmountValue);
        }
    }

    /// <summary>
    /// The null-forgiving reads below only run after this check has confirmed that Options is not
    /// null.
    /// </summary>
    public bool HasOptions => Options != null && ExcessAmountValue > 0m;
    public bool IsTipVisible => HasOptions && Options!.IsTipVisible;
    public bool CanEmitCreditNote => HasOptions && Options!.CanEmitCreditNote;
    public bool CanDepositOnAccount => HasOptions && Options!.CanDepositOnAccount;
    /// <summary>
    /// Without options, money back is allowed but receipt printing is not.
    /// </summary>
    public bool CanMoneyBack => Options?.CanMoneyBack ?? true;
    public bool CanPrintReceipt => Options?.CanPrintReceipt ?? false;

    /// <summary>
    /// For example, an excess of 7.70 with a 2.00 tip leaves 5.70.
    /// </summary>
    public decimal RestAmount => ExcessAmountValue - SelectedTip;

    [RelayCommand]
    private Task EnterTip()
    {
        return ViewModelService.ShowNumericOverlayAsync(
            "POURBOIRE",
            "MAX : " + SystemConfig.FormatAmount(ExcessAmountValue),
            (result, value) =>
            {
                // A dismissed dialog or a non-double value leaves the tip unchanged.
                if (!result.GetValueOrDefault() || value is not double tip) return;

                // The value is rounded to cents before the range check, so 3.456 becomes 3.46 and
                // must lie between 0 and the excess; otherwise a toast is shown and the tip is
                // kept.
                var tipDecimal = Math.Round((decimal)tip, 2);
                if (tipDecimal is >= 0m && tipDecimal <= ExcessAmountValue)
                {
                    SelectedTip = tipDecimal;
                }
                else
                {
                    _ = ViewModelService.ShowToastAsync("MONTANT POURBOIRE NON VALIDE");
                }
            },
            withDecimalChar: false,
            colorPalette: ColorPalette,
            initialValue: SelectedTip.ToString("0.##", CultureInfo.CurrentCulture)
        );
    }

    [RelayCommand]
    private void EmitCreditNote()
    {
        // The flag is set before Validate, so the flag and the tip are both on Options when the
        // callback fires.
        if (Options != null) Options.EmitCreditNote = true;
        Validate();
    }

    [RelayCommand]
    private void PrintReceipt()
    {
        if (Options != null) Options.PrintReceipt = true;
        Validate();
    }

    [RelayCommand]
    private void DepositOnAccount()
    {
        if (Options != null) Options.DepositOnAccount = true;
        Validate();
    }

    /// <summary>
    /// Cancelling is refused for a card payment already debited by the terminal.
    /// </summary>
    public bool CanCancel => !IsCardDebitedByTerminal(SalesOrderPayment);

    /// <summary> Carte déjà débitée via TPE : impossible de l'annuler + rembourser. Seul "Valider" est propose. </summary>
    private static bool IsCardDebitedByTerminal(SalesOrderPayment payment)
    {
        // A terminal-type payment counts as debited once it has an operation code, receipt
        // commands or a manual card validation.
        return payment != null
            && PaymentType.IsTPEType(payment.Type)
            && (!string.IsNullOrEmpty(payment.OperationCode)
                || !string.IsNullOrEmpty(payment.TransactionReceiptCmds)
                || payment.IsManualValidationForCreditCard);
    }

    [RelayCommand]
    private void Cancel()
    {
        // When cancelling is refused, the command does nothing and the overlay stays open.
        if (CanCancel)
        {
            _Callback?.Invoke(false);
        }
    }

    [RelayCommand]
    private void Validate()
    {
        // The tip reaches Options only through validation.
        if (Options != null) Options.Tip = SelectedTip;
        _Callback?.Invoke(true);
    }
}
