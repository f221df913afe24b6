/*
 * View model for the point-of-sale payment overlay. The constructor captures the sale context and
 * records the ids of payments already on the order. It fills up to twenty payment-type slots
 * through ReInit, with cash kept as a separate slot, then totals the non-cancelled payments and
 * rebuilds the displayed lists. PayPartialAsync validates an amount with CheckPartialAmountAsync
 * and switches to partial mode. It places the amount in the entry text and runs the payment-type
 * processing. Partial mode is always cleared and EndPayment called afterwards. The account and
 * bill-later visibility flags are derived from the received total, the customer kind and host
 * capabilities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
    private readonly Action<bool> _Callback;
    /// <summary>
    /// Ids of every payment on the order when the overlay opened, cancelled ones included; an empty
    /// set when the context, order or payment list is null.
    /// </summary>
    private readonly HashSet<Guid> _InitialPaymentIds;
    private bool _IsDialogActive;
    private bool _IsProcessingBarcode;
    /// <summary>
    /// Non-null only while PayPartialAsync runs, holding the remainingDue it was given;
    /// IsPartialMode reads it.
    /// </summary>
    private decimal? _PartialAmountToPay;
    /// <summary>
    /// Cleared at the start of each PayPartialAsync and copied out as its result, so one call's
    /// payments never leak into the next.
    /// </summary>
    private readonly List<SalesOrderPayment> _PartialPayments = new();

    public PosPaymentOverlayViewModel(
        ViewModelService viewModelService,
        string title,
        decimal amountDue,
        PosContext posContext = null,
        PosAppearanceConfig posAppearanceConfig = null,
        Action<bool> callback = null,
        bool onAccountAllowed = true)
        : base(viewModelService)
    {
        PosContext = posContext;
        PosAppearanceConfig = posAppearanceConfig;
        OnAccountAllowed = onAccountAllowed;
        _Callback = callback;
        Title = title;
        AmountDue = amountDue;
        // The entry text starts equal to the formatted amount due, and the default is kept for
        // later comparison or reset.
        _DefaultAmountText = AmountText(amountDue);
        _AmountEntryText = _DefaultAmountText;
        _SalesOrder = posContext?.OpSalesOrder?.SalesOrder;
        _InitialPaymentIds = new HashSet<Guid>(posContext?.OpSalesOrder?.SalesOrderPayments?.Select(p => p.SalesOrderPaymentId) ?? Array.Empty<Guid>());
        _ConnectedUser = _ViewModelService.UserService.GetCurrentUser();
        // Split plans are warmed only when the order has a real, non-empty id.
        if (_SalesOrder?.SalesOrderId is { } salesOrderId && salesOrderId != Guid.Empty)
        {
            SplitPlanStore.Warm(salesOrderId);
        }

        // OnAccountAllowed is already assigned above, which ReInit needs: it decides whether
        // bill-later types are removed.
        ReInit();
        if (PosContext?.OpSalesOrder != null)
        {
            // The received total and the displayed list below both leave out cancelled payments.
            TotalReceived = PosContext.OpSalesOrder.SalesOrderPayments?.Where(p => !p.IsCancelled).Sum(p => p.TotalKeptValue) ?? 0;
            RefreshSalesOrderPayments();
        }
        if (OnAccountAllowed)
        {
            // The customer kind is loaded without awaiting, so the constructor returns before
            // IsProfessionalCustomer and the account flags are settled.
            _ = LoadCustomerKindAsync();
        }
    }

    [ObservableProperty]
    private string _Title = "ENCAISSEMENT";

    [ObservableProperty]
    private decimal _AmountDue;
    /// <summary>
    /// Shown only before any money is received; it is refreshed when TotalReceived or
    /// IsProfessionalCustomer changes.
    /// </summary>
    public bool IsCloseToBillVisible => SelvoLio.Views.PosHost.AppHost.HasBillLater
        && OnAccountAllowed && IsProfessionalCustomer && TotalReceived == 0;
    public Brimera.Objects.UIConfig.ColorPalette ColorPalette => PosAppearanceConfig?.General?.Palette ?? Brimera.Objects.UIConfig.ColorPalette.DefaultPalette;
    public bool IsSalesOrderSplitVisible => PosSaleSettings.IsSalesOrderSplitVisible(ViewModelService);
    public bool IsSalesOrderPaymentSplitVisible => PosSaleSettings.IsSalesOrderPaymentSplitVisible(ViewModelService);

    [NotifyPropertyChangedFor(nameof(IsCloseToBillVisible))]
    [NotifyPropertyChangedFor(nameof(IsPutInAccountVisible))]
    [NotifyPropertyChangedFor(nameof(IsUseBalanceVisible))]
    [ObservableProperty]
    private decimal _TotalReceived;
    private SalesOrder _SalesOrder;
    [ObservableProperty]
    private bool _IsCustomAmountVisible;

    [ObservableProperty]
    private PaymentType _ESPPaymentType;

    [ObservableProperty]
    private PaymentType _PaymentType1;

    [ObservableProperty]
    private PaymentType _PaymentType2;

    [ObservableProperty]
    private PaymentType _PaymentType3;

    [ObservableProperty]
    private PaymentType _PaymentType4;

    [ObservableProperty]
    private PaymentType _PaymentType5;

    [ObservableProperty]
    private PaymentType _PaymentType6;

    [ObservableProperty]
    private PaymentType _PaymentType7;

    [ObservableProperty]
    private PaymentType _PaymentType8;

    [ObservableProperty]
    private PaymentType _PaymentType9;

    [ObservableProperty]
    private PaymentType _PaymentType10;

    [ObservableProperty]
    private PaymentType _PaymentType11;

    [ObservableProperty]
    private PaymentType _PaymentType12;

    [ObservableProperty]
    private PaymentType _PaymentType13;

    [ObservableProperty]
    private PaymentType _PaymentType14;

    [ObservableProperty]
    private PaymentType _PaymentType15;

    [ObservableProperty]
    private PaymentType _PaymentType16;

    [ObservableProperty]
    private PaymentType _PaymentType17;

    [ObservableProperty]
    private PaymentType _PaymentType18;

    [ObservableProperty]
    private PaymentType _PaymentType19;

    [ObservableProperty]
    private PaymentType _PaymentType20;

    [ObservableProperty]
    private ObservableCollection<SalesOrderPayment> _SalesOrderPayments = new();

    [ObservableProperty]
    private bool _IsOptionsMenuVisible;

    public PosContext PosContext { get; }
    public PosAppearanceConfig PosAppearanceConfig { get; }
    public bool OnAccountAllowed { get; }

    public SalesOrder SalesOrder
    {
        get => _SalesOrder;
        // The setter only replaces the backing field when the reference differs and raises no
        // notification itself.
        set
        {
            if (_SalesOrder == value) { return; }
            _SalesOrder = value;
        }
    }

    /// <summary>
    /// Reads and writes go through PosContext: with no context the getter returns null and the
    /// setter does nothing. A real change notifies both OpSalesOrder and SalesOrder.
    /// </summary>
    public OpSalesOrder OpSalesOrder
    {
        get => PosContext?.OpSalesOrder;
        set
        {
            if (PosContext != null && PosContext.OpSalesOrder != value)
            {
                PosContext.OpSalesOrder = value;
                OnPropertyChanged(nameof(OpSalesOrder));
                OnPropertyChanged(nameof(SalesOrder));
            }
        }
    }

    public PosMachine CurrentPosMachine => ViewModelService.PosMachineService.GetCurrentPosMachine();

    /// <summary>
    /// Clamped at zero so overpayment never shows a negative balance: AmountDue 50 and
    /// TotalReceived 60 give 0, not -10.
    /// </summary>
    public decimal RemainingDue => Math.Max(0, AmountDue - TotalReceived);

    public bool AreOtherPaymentTypesVisible { get; private set; }
    public bool NumberInEdition { get; private set; }
    public bool IsPaymentExecuting { get; private set; }

    public bool IsAdmin => _ConnectedUser != null && _ConnectedUser.HasRole(Role.Admin);

    public bool HasESPAuto { get; private set; } = false;

    public bool IsDisplayed { get; private set; } = false;

    [NotifyPropertyChangedFor(nameof(IsCloseToBillVisible))]
    [ObservableProperty]
    private bool _IsProfessionalCustomer;

    [NotifyPropertyChangedFor(nameof(CloseToBillLabel))]
    [ObservableProperty]
    private bool _IsImmediateBilling;

    [NotifyPropertyChangedFor(nameof(IsUseBalanceVisible))]
    [ObservableProperty]
    private decimal _CustomerAccountBalance;

    private decimal? _CustomerBalanceMinLimit;

    [NotifyPropertyChangedFor(nameof(IsPutInAccountVisible))]
    [NotifyPropertyChangedFor(nameof(IsUseBalanceVisible))]
    [ObservableProperty]
    private bool _IsAccountSaleAvailable;

    private string _DefaultAmountText;

    [ObservableProperty]
    private string _AmountEntryText;

    private User _ConnectedUser;

    [ObservableProperty]
    private bool _IsFirstAmountInput = true;

    /// <summary>
    /// Bill-later types are removed when account sales are not allowed or the host lacks
    /// bill-later. Gift-card and credit-note types are removed when the host lacks them. Slot N
    /// then takes list position N-1 unless that entry's type is ESP, CL or A FACTURER. Slots are
    /// only ever assigned, never cleared, and entries past the twentieth are ignored.
    /// </summary>
    public void ReInit()
    {
        IsCustomAmountVisible = _ViewModelService.SystemConfigurationStateService.GetPaymentTypeOptionsConfiguration()
                                                 .PaymentTypeOptions.ShowCustomAmount;
        ESPPaymentType = _ViewModelService.PaymentTypeService.GetPaymentTypeById(PaymentType.ESP_Id);
        List<PaymentType> paymentTypes = _ViewModelService.PaymentTypeService.GetUsablePaymentTypes(true).ToList();
        if (!OnAccountAllowed || !SelvoLio.Views.PosHost.AppHost.HasBillLater)
        {
            paymentTypes.RemoveAll(pt => pt.IsBillLaterType);
        }
        if (!SelvoLio.Views.PosHost.AppHost.HasGiftCardsAndCreditNotes)
        {
            paymentTypes.RemoveAll(pt => pt.IsNonRegularPaymentType);
        }
        HasESPAuto = false;
        foreach (PaymentType paymentType in paymentTypes)
        {
            // Detected after the host filters but before cash is removed; HasESPAuto is reset
            // first so a repeated ReInit reflects only the current list.
            if (paymentType.Type == "ESP AUTO")
            {
                HasESPAuto = true;
                break;
            }
        }

        paymentTypes.Remove(ESPPaymentType); // L'espèce est toujours visible

        // An excluded or missing position leaves its slot unchanged rather than shifting later
        // types up. With [CB, CL, CHQ], slot 1 gets CB, slot 2 is untouched and slot 3 gets CHQ.
        if (paymentTypes.Count > 0 && paymentTypes[0].Type != "ESP" && paymentTypes[0].Type != "CL" && paymentTypes[0].Type != "A FACTURER")
        {
            PaymentType1 = paymentTypes[0];
        }

        if (paymentTypes.Count > 1 && paymentTypes[1].Type != "ESP" && paymentTypes[1].Type != "CL" && paymentTypes[1].Type != "A FACTURER")
        {
            PaymentType2 = paymentTypes[1];
        }

        if (paymentTypes.Count > 2 && paymentTypes[2].Type != "ESP" && paymentTypes[2].Type != "CL" && paymentTypes[2].Type != "A FACTURER")
        {
            PaymentType3 = paymentTypes[2];
        }

        if (paymentTypes.Count > 3 && paymentTypes[3].Type != "ESP" && paymentTypes[3].Type != "CL" && paymentTypes[3].Type != "A FACTURER")
        {
            PaymentType4 = paymentTypes[3];
        }

        if (paymentTypes.Count > 4 && paymentTypes[4].Type != "ESP" && paymentTypes[4].Type != "CL" && paymentTypes[4].Type != "A FACTURER")
        {
            PaymentType5 = paymentTypes[4];
        }

        if (paymentTypes.Count > 5 && paymentTypes[5].Type != "ESP" && paymentTypes[5].Type != "CL" && paymentTypes[5].Type != "A FACTURER")
        {
            PaymentType6 = paymentTypes[5];
        }

        if (paymentTypes.Count > 6 && paymentTypes[6].Type != "ESP" && paymentTypes[6].Type != "CL" && paymentTypes[6].Type != "A FACTURER")
        {
            PaymentType7 = paymentTypes[6];
        }

        if (paymentTypes.Count > 7 && paymentTypes[7].Type != "ESP" && paymentTypes[7].Type != "CL" && paymentTypes[7].Type != "A FACTURER")
        {
            PaymentType8 = paymentTypes[7];
        }

        if (paymentTypes.Count > 8 && paymentTypes[8].Type != "ESP" && paymentTypes[8].Type != "CL" && paymentTypes[8].Type != "A FACTURER")
        {
            PaymentType9 = paymentTypes[8];
        }

        if (paymentTypes.Count > 9 && paymentTypes[9].Type != "ESP" && paymentTypes[9].Type != "CL" && paymentTypes[9].Type != "A FACTURER")
        {
            PaymentType10 = paymentTypes[9];
        }

        if (paymentTypes.Count > 10 && paymentTypes[10].Type != "ESP" && paymentTypes[10].Type != "CL" && paymentTypes[10].Type != "A FACTURER")
        {
            PaymentType11 = paymentTypes[10];
        }

        if (paymentTypes.Count > 11 && paymentTypes[11].Type != "ESP" && paymentTypes[11].Type != "CL" && paymentTypes[11].Type != "A FACTURER")
        {
            PaymentType12 = paymentTypes[11];
        }

        if (paymentTypes.Count > 12 && paymentTypes[12].Type != "ESP" && paymentTypes[12].Type != "CL" && paymentTypes[12].Type != "A FACTURER")
        {
            PaymentType13 = paymentTypes[12];
        }

        if (paymentTypes.Count > 13 && paymentTypes[13].Type != "ESP" && paymentTypes[13].Type != "CL" && paymentTypes[13].Type != "A FACTURER")
        {
            PaymentType14 = paymentTypes[13];
        }

        if (paymentTypes.Count > 14 && paymentTypes[14].Type != "ESP" && paymentTypes[14].Type != "CL" && paymentTypes[14].Type != "A FACTURER")
        {
            PaymentType15 = paymentTypes[14];
        }

        if (paymentTypes.Count > 15 && paymentTypes[15].Type != "ESP" && paymentTypes[15].Type != "CL" && paymentTypes[15].Type != "A FACTURER")
        {
            PaymentType16 = paymentTypes[15];
        }

        if (paymentTypes.Count > 16 && paymentTypes[16].Type != "ESP" && paymentTypes[16].Type != "CL" && paymentTypes[16].Type != "A FACTURER")
        {
            PaymentType17 = paymentTypes[16];
        }

        if (paymentTypes.Count > 17 && paymentTypes[17].Type != "ESP" && paymentTypes[17].Type != "CL" && paymentTypes[17].Type != "A FACTURER")
        {
            PaymentType18 = paymentTypes[17];
        }

        if (paymentTypes.Count > 18 && paymentTypes[18].Type != "ESP" && paymentTypes[18].Type != "CL" && paymentTypes[18].Type != "A FACTURER")
        {
            PaymentType19 = paymentTypes[18];
        }

        if (paymentTypes.Count > 19 && paymentTypes[19].Type != "ESP" && paymentTypes[19].Type != "CL" && paymentTypes[19].Type != "A FACTURER")
        {
            PaymentType20 = paymentTypes[19];
        }
    }

    public bool IsPartialMode => _PartialAmountToPay.HasValue;

    /// <summary>
    /// The amount is first rounded to cents away from zero, so 12.345 becomes 12.35 and 12.344
    /// becomes 12.34. If validation fails, an empty array is returned and no state is changed.
    /// </summary>
    public async System.Threading.Tasks.Task<SalesOrderPayment[]> PayPartialAsync(
        string paymentTypeCode, decimal amount, decimal remainingDue)
    {
        amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);

        if (!await CheckPartialAmountAsync(paymentTypeCode, amount, remainingDue))
        {
            return Array.Empty<SalesOrderPayment>();
        }

        // Setting these before processing puts the payment flow in partial mode with an empty
        // collector for this call.
        _PartialAmountToPay = remainingDue;
        _PartialPayments.Clear();
        // Invariant culture keeps a dot separator, so 12.35 becomes "12.35" whatever the UI
        // language.
        AmountEntryText = amount.ToString(System.Globalization.CultureInfo.InvariantCulture);

        try
        {
            await ProcessPaymentTypeAsync(paymentTypeCode);
            return _PartialPayments.ToArray();
        }
        finally
        {
            // Runs even when processing throws, so the overlay never stays stuck in partial mode.
            _PartialAmountToPay = null;
            EndPayment();
        }
    }

    /// <summary>
    /// The code is resolved to its payment type, falling back to the raw code when no type matches.
    /// Zero or negative amounts and a zero remaining balance are always rejected. Only
    /// card-terminal types are capped at the remaining balance, so cash of 60 against 50 remaining
    /// passes. A warning is shown in French or English and false returned on rejection.
    /// </summary>
    public async System.Threading.Tasks.Task<bool> CheckPartialAmountAsync(
        string paymentTypeCode, decimal amount, decimal remainingDue)
    {
        var paymentType = ViewModelService.PaymentTypeService.GetPaymentTypeByCode(paymentTypeCode)?.Type
                          ?? paymentTypeCode;

        if (amount <= 0 || remainingDue <= 0
            || (PaymentType.IsTPEType(paymentType) && amount > remainingDue))
        {
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
            await ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                fr ? "Montant de paiement invalide" : "Invalid payment amount",
                amount <= 0 || remainingDue <= 0
                    ? (fr ? "Le montant doit être strictement positif." : "The amount must be strictly positive.")
                    : (fr ? "Le montant TPE ne peut pas dépasser le reste de la sélection (" + SystemConfig.FormatAmount(remainingDue) + ")." : "The terminal amount cannot exceed the selection's remaining balance (" + SystemConfig.FormatAmount(remainingDue) + ")."),
                null,
                "OK",
                null,
                ColorPalette,
                0,
                true);
            return false;
        }

        return true;
    }

    public ObservableCollection<ValueGroupedSalesOrderPayment> ValueGroupedSalesOrderPayments { get; } = new();

    /// <summary>
    /// Rebuilds the flat list from the order's non-cancelled payments, then rebuilds the grouped
    /// list from it, so both stay in step.
    /// </summary>
    private void RefreshSalesOrderPayments()
    {
        SalesOrderPayments.Clear();
        if (PosContext?.OpSalesOrder?.SalesOrderPayments != null)
        {
            foreach (var payment in PosContext.OpSalesOrder.SalesOrderPayments.Where(p => !p.IsCancelled))
            {
                SalesOrderPayments.Add(payment);
            }
        }
        RefreshValueGroupedSalesOrderPayments();
    }

    /// <summary>
    /// Payments sharing type, value, operation type, barcode and additional info become one row.
    /// For that row, Qty is summed and the date is the latest creation date. Tip and final excess
    /// are summed but set to null when the sum is zero; tips of 2 and -2 give null. Two 10.00
    /// vouchers of qty 1 with the same barcode give one row of qty 2.
    /// </summary>
    private void RefreshValueGroupedSalesOrderPayments()
    {
        ValueGroupedSalesOrderPayments.Clear();
        foreach (var g in SalesOrderPayments
            .GroupBy(p => new { p.Type, p.Value, p.OperationType, p.BarCode, p.AdditionalInfo })
            )
        {
            ValueGroupedSalesOrderPayments.Add(new ValueGroupedSalesOrderPayment
            {
                Type = g.Key.Type,
                Value = g.Key.Value,
                OperationType = g.Key.OperationType,
                BarCode = g.Key.BarCode,
                AdditionalInfo = g.Key.AdditionalInfo,
                Qty = g.Sum(p => p.Qty),
                TipValue = g.Sum(p => p.TipValue ?? 0) != 0 ? g.Sum(p => p.TipValue ?? 0) : null,
                FinalExcessValue = g.Sum(p => p.FinalExcessValue ?? 0) != 0 ? g.Sum(p => p.FinalExcessValue ?? 0) : null,
                Date = g.Max(p => p.CreateDate)
            });
        }
    }

    /// <summary>
    /// The label switches with IsImmediateBilling, which notifies this property when it changes.
    /// </summary>
    public string CloseToBillLabel => IsImmediateBilling ? "CRÉER LA FACTURE" : "À FACTURER";

    /// <summary>
    /// Putting the sale on account is offered only before anything has been received, and only when
    /// the host has table gestures and account sales are available.
    /// </summary>
    public bool IsPutInAccountVisible =>
        SelvoLio.Views.PosHost.AppHost.HasTableGestures
        && OnAccountAllowed && IsAccountSaleAvailable && TotalReceived == 0;

    /// <summary>
    /// Using the customer balance needs a positive balance and something still due. For example, a
    /// balance of 30 with RemainingDue of 0 hides it.
    /// </summary>
    public bool IsUseBalanceVisible =>
        SelvoLio.Views.PosHost.AppHost.HasTableGestures
        && OnAccountAllowed && IsAccountSaleAvailable
        && CustomerAccountBalance > 0 && RemainingDue > 0;

    /// <summary>
    /// Both labels follow the current application language at read time: French text for FR,
    /// English otherwise.
    /// </summary>
    public string PutInAccountLabel =>
        BusinessContext.Current.CurrentLanguage == EAppLanguage.FR ? "METTRE EN COMPTE" : "PUT ON ACCOUNT";

    public string UseBalanceLabel =>
        BusinessContext.Current.CurrentLanguage == EAppLanguage.FR ? "UTILISER SOLDE" : "USE BALANCE";
}
