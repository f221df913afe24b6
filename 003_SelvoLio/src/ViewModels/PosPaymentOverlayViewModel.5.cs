using SelvoLio.Models;
using SelvoLio.Modules;
using SelvoLio.Resources.Localization;
using SelvoLio.Services;
using SelvoLio.Services.Kiosk;
using SelvoLio.Services.Pos;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Pos;
using RenriLia.Kiosk.Views;
using RenriLia.Plus.ApiClient.Client;
using RenriLia.Plus.ApiClient.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
    #region Payment type bindable fields and properties
    [ObservableProperty] private PaymentType _ESPPaymentType;
    [ObservableProperty] private PaymentType paymentType1;
    [ObservableProperty] private PaymentType paymentType2;
    [ObservableProperty] private PaymentType paymentType3;
    [ObservableProperty] private PaymentType paymentType4;
    [ObservableProperty] private PaymentType paymentType5;
    [ObservableProperty] private PaymentType paymentType6;
    [ObservableProperty] private PaymentType paymentType7;
    [ObservableProperty] private PaymentType paymentType8;
    [ObservableProperty] private PaymentType paymentType9;
    [ObservableProperty] private PaymentType paymentType10;
    [ObservableProperty] private PaymentType paymentType11;
    [ObservableProperty] private PaymentType paymentType12;
    [ObservableProperty] private PaymentType paymentType13;
    [ObservableProperty] private PaymentType paymentType14;
    [ObservableProperty] private PaymentType paymentType15;
    [ObservableProperty] private PaymentType paymentType16;
    [ObservableProperty] private PaymentType paymentType17;
    [ObservableProperty] private PaymentType paymentType18;
    [ObservableProperty] private PaymentType paymentType19;
    [ObservableProperty] private PaymentType paymentType20;

    [ObservableProperty] private ObservableCollection<SalesOrderPayment> salesOrderPayments;
    [ObservableProperty] private bool isOptionsMenuVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsCloseToBillVisible))]
    private bool _isProfessionalCustomer;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CloseToBillLabel))]
    private bool _isImmediateBilling;

    /// <summary>
    /// The balance feeds the use-balance visibility, so changing it re-evaluates that option.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsUseBalanceVisible))]
    private decimal customerAccountBalance;

    /// <summary>
    /// Account availability drives the visibility of both the put-in-account and use-balance
    /// options.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsPutInAccountVisible))]
    [NotifyPropertyChangedFor(nameof(IsUseBalanceVisible))]
    private bool isAccountSaleAvailable;

    #endregion

    #region Entered payment

    [ObservableProperty] private string amountEntryText;
    [ObservableProperty] private bool isFirstAmountInput;

    #endregion


    #region Prebuilt Commands       
    [RelayCommand]
    private async Task PutInAccount() => await PutInAccount(false);

    [RelayCommand]
    private async Task UseBalance()
    {
        // Pays from the balance, capped at the balance. With 50.00 due and a 30.00 balance, 30.00
        // is applied and 20.00 stays due.
        decimal amountRemaining = this.RemainingDue;
        if (amountRemaining > this.CustomerAccountBalance)
        {
            amountRemaining = this.CustomerAccountBalance;
        }

        var payment = new SelvoLio.Models.AddOrderPayment(amountRemaining, PaymentType.CustomerBalance);
        // Receipts are not printed for a balance payment.
        await this.AddAmountReceivedAsync(payment, printReceipts: false);
    }

    [RelayCommand]
    private async Task CloseToBill() => await CloseToBill(this.RemainingDue);

    [RelayCommand]
    public void Digit(string key) => this.PushReceivedDigit(key);

    [RelayCommand]
    public void ClearAmount()
    {
        // Resetting the text also resets the first-input flag, so the two stay in step.
        this.AmountEntryText = "0.00";
        this.IsFirstAmountInput = true;
    }

    [RelayCommand]
    public void BackspaceAmount()
    {
        if (string.IsNullOrEmpty(AmountEntryText)) return;
            
        // Remove last character, maintain "0.00" base
        string cleanString = AmountEntryText.Replace(".", "").Replace(",", "");
        // A single digit left, or none, resets the entry to "0.00" and marks the next input as the
        // first one.
        if (cleanString.Length <= 1)
        {
            ClearAmount();
        }
        else
        {
            // Dropping the last digit shifts the value right by one place. "1234" becomes "123",
            // which shows as 1.23.
            cleanString = cleanString.Substring(0, cleanString.Length - 1);
            // Padding to three digits keeps two decimals after dividing by 100. "05" becomes
            // "005", which shows as 0.05.
            string padded = cleanString.PadLeft(3, '0');
            this.AmountEntryText = (decimal.Parse(padded) / 100m).ToString("0.00");
        }
    }

    #endregion

    #region Partial methods

    /// <summary>
    /// RemainingDue is derived from the amount due, so bindings to it must be told when that amount
    /// changes.
    /// </summary>
    partial void OnAmountDueChanged(decimal value) => OnPropertyChanged(nameof(RemainingDue));

    /// <summary>
    /// A received payment changes RemainingDue the same way.
    /// </summary>
    partial void OnTotalReceivedChanged(decimal value) => OnPropertyChanged(nameof(RemainingDue));

    #endregion
}
