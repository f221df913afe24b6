/*
 * Runs the customer-account and amount-entry side of the POS payment overlay.
 * LoadCustomerKindAsync sets the professional and immediate-billing flags, then loads the account
 * balance. Those flags gate the put-on-account, use-balance and close-to-bill commands, which
 * check the order, ask for confirmation, and then call BeginPayment before handing off to
 * AddPaymentAsync or SalesOrderSendAfterPayment. Keypad commands build a fresh NumericEntry from
 * AmountEntryText and IsFirstAmountInput on each key and write its state back, so those two
 * properties carry the amount between presses. Refusal and failure paths call EndPayment to clear
 * the flags that BeginPayment sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core;
using Brimera.Blazor.Core.Numeric;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
{
  private async Task LoadCustomerAccountAsync(Guid customerId)
  {
    // The balance is loaded only when the host supports table gestures, the customer is not
    // professional, and the licence carries every bit of the CustomerAccountSystem option.
    // Otherwise the balance, the floor and IsAccountSaleAvailable keep their previous values.
    if (!AppHost.HasTableGestures || this.IsProfessionalCustomer
        || (ServerLicence.SystemOptions & ESystemOption.CustomerAccountSystem) != ESystemOption.CustomerAccountSystem) return;
    var result = await this.ViewModelService.CustomerAccountService.GetAccountBalanceAsync(customerId);
    // A failed call or a payload of another type changes nothing, so account sale stays
    // unavailable unless an earlier load enabled it.
    if (result?.IsSuccess == true && result.Data is CustomerAccountResult info)
    {
      this.CustomerAccountBalance = info.AccountBalance;
      _CustomerBalanceMinLimit = info.BalanceMinLimit;
      this.IsAccountSaleAvailable = true;
    }
  }

  [RelayCommand]
  private async Task PutInAccount()
  {
    // Ignored while a payment runs, when the button is hidden, or when there is no sales order to
    // put on account.
    if (this.IsPaymentExecuting || !this.IsPutInAccountVisible || this.OpSalesOrder?.SalesOrder is not SalesOrder order)
      return;
    var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
    var title = french ? "METTRE EN COMPTE" : "PUT ON ACCOUNT";
    // Only a whole, untouched order can go on account. For example, 5 already received, or a
    // TotalDue of 0, shows the error and stops.
    if (this.TotalReceived != decimal.Zero || order.TotalDue <= decimal.Zero)
    {
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
        french ? "ACTION NON AUTORISÉE : DES RÈGLEMENTS SONT EN COURS OU LE TICKET N'A PAS DE MONTANT."
             : "NOT ALLOWED: PAYMENTS ARE IN PROGRESS OR THE ORDER HAS NO AMOUNT.", null, "OK", null, this.ColorPalette, 0);
      return;
    }
    // The cash-in security check runs first, then the floor check on the full remaining due, all
    // before the user is asked to confirm.
    if (!await SecurityCheckWorkflow.ForCashIn(this, _SalesOrder).RunAsync()) return;
    if (await this.RefuseBelowMinBalanceAsync(title, this.RemainingDue)) return;
    var accountName = order.CustomerLogin;
    var amount = this.RemainingDue;
    // The after-balance is only shown, never stored. For example, a balance of 20 and a remaining
    // due of 35 show -15.
    var balanceAfter = this.CustomerAccountBalance - amount;
    var confirm = await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
        french
          ? $"MONTANT TICKET : {SystemConfig.FormatAmount(amount)}\nSOLDE {accountName} AVANT OPERATION : {SystemConfig.FormatAmount(this.CustomerAccountBalance)}\nSOLDE {accountName} APRES OPERATION : {SystemConfig.FormatAmount(balanceAfter)}"
          : $"ORDER AMOUNT: {SystemConfig.FormatAmount(amount)}\nBALANCE {accountName} BEFORE: {SystemConfig.FormatAmount(this.CustomerAccountBalance)}\nBALANCE {accountName} AFTER: {SystemConfig.FormatAmount(balanceAfter)}", null,
        french ? "Oui" : "Yes", french ? "Non" : "No", this.ColorPalette);
    // Both "No" and a dismissed dialog (null) leave the order untouched.
    if (confirm != true) return;
    this.BeginPayment();
    // Unlike UseBalance, CustomerAccountBalance is not lowered here. The same amount is passed
    // twice, with the sales-to-account marker and code "CL".
    await this.AddPaymentAsync("CL", amount, amount, SalesOrderPayment.AdditionalInfo_SalesToAccount, true);
  }

  /// <summary>Refuse l'opération (true) si sa sortie ferait passer le solde sous le
  /// plancher du compte.</summary>
  private async Task<bool> RefuseBelowMinBalanceAsync(string title, decimal amount)
  {
    // The outflow is passed as a negative change to the balance. When the floor would not be
    // crossed, the caller goes on with no message.
    if (!CustomerAccountMinBalance.IsBelow(_CustomerBalanceMinLimit, this.CustomerAccountBalance, -amount))
      return false;
    await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
      CustomerAccountMinBalance.RefusalMessage(_CustomerBalanceMinLimit!.Value, this.CustomerAccountBalance, -amount),
      null, "OK", null, this.ColorPalette);
    return true;
  }

  [RelayCommand]
  private async Task UseBalance()
  {
    if (this.IsPaymentExecuting || !this.IsUseBalanceVisible || this.OpSalesOrder?.SalesOrder is null) return;
    var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
    var title = french ? "UTILISER SOLDE" : "USE BALANCE";
    // Uses no more than the balance and no more than what is owed. A balance of 12 against 30 due
    // uses 12; a balance of 50 against 30 due uses 30.
    var amount = Math.Min(this.CustomerAccountBalance, this.RemainingDue);
    // The floor is checked before confirmation, so a refused use never shows the confirm dialog.
    if (await this.RefuseBelowMinBalanceAsync(title, amount)) return;
    var confirm = await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
        french
          ? "UTILISER " + SystemConfig.FormatAmount(amount) + " ?\nSOLDE APRES UTILISATION : " + SystemConfig.FormatAmount(this.CustomerAccountBalance - amount)
          : "USE " + SystemConfig.FormatAmount(amount) + "?\nBALANCE AFTER: " + SystemConfig.FormatAmount(this.CustomerAccountBalance - amount), null,
        french ? "Oui" : "Yes", french ? "Non" : "No", this.ColorPalette);
    if (confirm != true) return;
    // The local balance is lowered before AddPaymentAsync runs. Unlike PutInAccount, the second
    // amount passed is the remaining due rather than the amount used.
    this.CustomerAccountBalance -= amount;
    this.BeginPayment();
    await this.AddPaymentAsync("CL", amount, this.RemainingDue, SalesOrderPayment.AdditionalInfo_PayWithAccount, true);
  }

  /// <summary>
  /// Charge le type de client de la commande en saisie.
  /// Un client introuvable est simplement laissé sans type : le mode reste
  /// particulier, jamais de blocage.
  /// </summary>
  private async Task LoadCustomerKindAsync()
  {
    try
    {
      // No customer, or an empty id, leaves both flags at their defaults.
      if (_SalesOrder?.CustomerId is not Guid customerId || customerId == Guid.Empty) return;
      var customers = this.ViewModelService.ServiceProvider.GetService<CustomerService>();
      // When no CustomerService is registered, the method returns quietly and the customer stays
      // non-professional.
      if (customers is null) return;
      var result = await customers.GetCustomerByIdAsync(customerId);
      if (result.IsSuccess && result.Data is Customer client)
      {
        // The professional flag must be set before LoadCustomerAccountAsync, because that method
        // returns early for professional customers.
        this.IsProfessionalCustomer = SirenHelper.IsEnterprise(client.IsSociety, client.AltId1);
        this.IsImmediateBilling = client.IsDirectPayment;
        await this.LoadCustomerAccountAsync(customerId);
      }
    }
    catch (Exception)
    {
      // Sans type client connu, le mode particulier reste la conduite prudente.
    }
  }

  [RelayCommand]
  private async Task CloseToBill()
  {
    // Closing to bill needs the bill-later host feature, on-account permission and a professional
    // customer. Any other case leaves the command inert.
    if (this.IsPaymentExecuting || !AppHost.HasBillLater || !this.OnAccountAllowed || !this.IsProfessionalCustomer
        || this.OpSalesOrder?.SalesOrder is not SalesOrder order)
      return;
    var french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
    // The immediate-billing flag chooses between creating the invoice now and marking the order to
    // be invoiced.
    var title = this.IsImmediateBilling ? (french ? "Créer la facture" : "Create the invoice") : (french ? "À facturer" : "To invoice");

    // As with PutInAccount, partly paid orders and orders with nothing due are refused.
    if (this.TotalReceived != decimal.Zero || order.TotalDue <= decimal.Zero)
    {
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
        french ? "ACTION NON AUTORISÉE : DES RÈGLEMENTS SONT EN COURS OU LE TICKET N'A PAS DE MONTANT."
             : "NOT ALLOWED: PAYMENTS ARE IN PROGRESS OR THE ORDER HAS NO AMOUNT.", null, "OK", null, this.ColorPalette, 0);
      return;
    }
    if (!await SecurityCheckWorkflow.ForCashIn(this, _SalesOrder).RunAsync()) return;
    // The server is asked about closing only after the security check. A null answer, including
    // one given when the server cannot be reached, lets the flow continue.
    var refusal = await ReadCloseToBillRefusalAsync(this.OpSalesOrder);
    if (refusal is not null)
    {
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
        refusal, null, "OK", null, this.ColorPalette, 0);
      return;
    }
    var confirm = await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, title,
        french
          ? (this.IsImmediateBilling ? "CRÉER LA FACTURE DE CE TICKET" : "METTRE CE TICKET À FACTURER") + ", SANS RÈGLEMENT ?\nMONTANT : " + SystemConfig.FormatAmount(order.TotalDue)
          : (this.IsImmediateBilling ? "CREATE THE INVOICE OF THIS ORDER" : "MARK THIS ORDER TO INVOICE") + ", WITHOUT PAYMENT?\nAMOUNT: " + SystemConfig.FormatAmount(order.TotalDue), null,
        french ? "Oui" : "Yes", french ? "Non" : "No", this.ColorPalette);
    if (confirm != true) return;
    // The outstanding-limit check runs after the user confirms, and payment state is set only once
    // it passes.
    if (!await this.AllowOutstandingAsync(order, french)) return;
    this.BeginPayment();
    await this.SalesOrderSendAfterPayment(true, false, string.Empty, true);
  }

  /// <summary>Garde d'encours : le serveur contrôle l'encours autorisé. Refus sans
  /// gérant = on s'arrête ; forçage gérant motivé = on continue et on note qui a forcé.</summary>
  private async Task<bool> AllowOutstandingAsync(SalesOrder order, bool french)
  {
    var customerId = order.CustomerId;
    // An order without a customer has no outstanding limit to check and is allowed.
    if (customerId is not Guid client || client == Guid.Empty) return true;
    OutstandingCheck? check = null;
    try
    {
      var result = await this.ViewModelService.CustomerAccountService.CheckAuthorizedOutstandingAsync(
        new CheckOutstandingRequest { SalesOrderId = order.SalesOrderId, CustomerId = client, Amount = order.TotalDue });
      if (result.IsSuccess) check = result.Data;
    }
    catch (Exception exception)
    {
      this.ViewModelService.Logger.LogWarning(exception, "Contrôle de l'encours autorisé impossible");
      // Hors-ligne ou serveur indisponible : on ne bloque pas.
    }
    // A failed or thrown check leaves check null and the order is allowed. The order is also
    // allowed when the limit is not exceeded or a force was already recorded.
    if (check is null || !check.IsExceeded || check.IsForced) return true;
    var detail = check.AlertText(order.CustomerLogin);
    // Users whose normalized role ranks below Manager get the alert and are stopped, with no
    // chance to force.
    if (Brimera.Objects.NormalizedRoles.Of(this.ViewModelService.UserService.GetCurrentUser()) < Brimera.Objects.ENormalizedRole.Manager)
    {
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ENCOURS AUTORISE DEPASSE",
        detail + "\nSEUL UN GERANT PEUT FORCER LA MISE EN COMPTE.", null, "OK", null, this.ColorPalette);
      return false;
    }
    var force = await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ENCOURS AUTORISE DEPASSE",
        detail + "\nFORCER LA MISE EN COMPTE ?", null, french ? "Oui" : "Yes", french ? "Non" : "No", this.ColorPalette);
    if (force != true) return false;
    var motif = await this.ViewModelService.AskTextAsync("MOTIF DU FORCAGE", string.Empty, true);
    // A null reason means the prompt was cancelled. A blank reason is rejected with its own
    // message, and the stored reason is trimmed.
    if (motif is null) return false;
    if (string.IsNullOrWhiteSpace(motif))
    {
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ENCOURS AUTORISE DEPASSE",
        "MOTIF OBLIGATOIRE", null, "OK", null, this.ColorPalette);
      return false;
    }
    try
    {
      var forced = await this.ViewModelService.CustomerAccountService.ForceAuthorizedOutstandingAsync(
        new ForceOutstandingRequest
        {
          SalesOrderId = order.SalesOrderId,
          CustomerId = client,
          UserLogin = this.ViewModelService.UserService.GetCurrentUserLogin(),
          Reason = motif.Trim(),
          Amount = order.TotalDue
        });
      // Only a successful reply that confirms IsForced lets the order through. Any other reply, or
      // an exception, ends at the "FORCAGE REFUSE" message.
      if (forced.IsSuccess && forced.Data?.IsForced == true) return true;
    }
    catch (Exception exception)
    {
      this.ViewModelService.Logger.LogWarning(exception, "Forçage de l'encours autorisé impossible");
    }
    await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, "ENCOURS AUTORISE DEPASSE",
      "FORCAGE REFUSE", null, "OK", null, this.ColorPalette);
    return false;
  }

  /// <summary>Demande au serveur si le ticket peut être fermé ; renvoie le motif
  /// de refus du serveur, ou null.</summary>
  private async Task<string> ReadCloseToBillRefusalAsync(OpSalesOrder opSalesOrder)
  {
    var service = this.ViewModelService.ServiceProvider.GetService<SalesOrderApiService>();
    // When no API service is registered, no refusal is made up and closing goes ahead.
    if (service is null) return null;
    try
    {
      var payload = opSalesOrder.ToSalesOrderMobileObject();
      payload.UserLogin = this.ViewModelService.UserService.GetCurrentUserLogin();
      payload.PosMachineName = this.ViewModelService.PosMachineService.GetCurrentPosMachine().Name;
      // The order is sent with CloseSalesOrder set, so the server checks the close rather than a
      // plain sync.
      payload.CloseSalesOrder = true;
      var result = await service.CheckSalesOrderMobileObjectApiAsync(payload);
      // Fermeture possible : pas de refus.
      return result.IsSuccess ? null : CashInSyncSalesOrderToServerWorkflow.ReadBusinessRefusal(result.ErrorMessage);
    }
    catch (Exception)
    {
      // Sans réponse du serveur, on ne fabrique pas de refus.
      return null;
    }
  }

  private static string AmountText(decimal amount)
  {
    // Rounds to the culture's currency digits, half away from zero, then formats with that many
    // digits. With 2 digits, 12.345 gives 12.35 written with the culture's separator.
    var decimalDigits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
    return Math.Round(amount, decimalDigits, MidpointRounding.AwayFromZero).ToString("F" + decimalDigits, System.Globalization.CultureInfo.CurrentCulture);
  }

  /// <summary>Charge l'entrée numérique commune avec la valeur en cours.</summary>
  private NumericEntry LoadEntry()
  {
    var entry = new NumericEntry(ENumericEntryKind.Decimal,
        System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0], 0,
        "0", 'x', true);
    // Any 'x' in the stored text becomes '*' before the text is loaded into the entry.
    var display = this.AmountEntryText.Replace('x', '*');
    // IsFirstAmountInput picks Start or Set, so the same key can begin a new amount or extend the
    // current one.
    if (this.IsFirstAmountInput) entry.Start(display); else entry.Set(display);
    return entry;
  }

  /// <summary>Reprend l'état de l'entrée commune dans les propriétés liées au point de vente.</summary>
  private void StoreEntry(NumericEntry entry)
  {
    // The display text and first-input flag are all that survive, because each command builds a
    // new entry.
    this.AmountEntryText = entry.DisplayText;
    this.IsFirstAmountInput = entry.IsFirstInput;
  }

  /// <summary>Mini-clavier : saisie d'une touche.</summary>
  [RelayCommand]
  private void Digit(string c)
  {
    // Each keypad command follows the same load, act, store order, so the keypad keeps no state
    // outside the two bound properties.
    var entry = LoadEntry();
    entry.Press(c);
    StoreEntry(entry);
  }

  /// <summary>Modèle principal du mini-clavier : touche C.</summary>
  [RelayCommand]
  private void ClearAmount()
  {
    var entry = LoadEntry();
    entry.Clear();
    StoreEntry(entry);
  }

  /// <summary>Modèle principal du mini-clavier : touche effacement vers la gauche.</summary>
  [RelayCommand]
  private void BackspaceAmount()
  {
    var entry = LoadEntry();
    entry.Backspace();
    StoreEntry(entry);
  }

  /// <summary>Montant rapide : remplace la saisie en cours.</summary>
  [RelayCommand]
  private void QuickAmount(string amount)
  {
    // Bypasses NumericEntry and writes the text as given. Clearing the first-input flag makes the
    // next key go through Set rather than Start.
    this.AmountEntryText = amount;
    this.IsFirstAmountInput = false;
  }

  /// <summary>Inverse le signe de la saisie.</summary>
  [RelayCommand]
  private void ToggleSign()
  {
    var entry = LoadEntry();
    entry.ToggleSign();
    StoreEntry(entry);
  }

  [RelayCommand]
  private void ValidateValue()
  {
    // An expression that evaluates is replaced by its value rounded to 2 decimals, half away from
    // zero. For example, 10/3 becomes 3.33.
    if (NumericExpressionEvaluator.Evaluate(this.AmountEntryText) is decimal value)
    {
      this.AmountEntryText = Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString();
      this.IsFirstAmountInput = false;
    }
    else
    {
      // The popup is not awaited, so the command returns at once and the text stays as typed.
      this.ViewModelService.ShowPopupAsync("Expression invalide", 2000);
    }
  }

  /// <summary>
  /// Quitte le règlement si la sortie est permise.
  /// </summary>
  [RelayCommand]
  private async Task Close()
  {
    // The callback reports false only when the split-payments handler allows leaving. Otherwise
    // the overlay stays open.
    if (!await this.HandleSplitPaymentsBackArrowAsync()) return;
    _Callback?.Invoke(false);
  }

  [RelayCommand]
  private void ToggleOptions()
  {
    this.IsOptionsMenuVisible = !this.IsOptionsMenuVisible;
  }

  [RelayCommand]
  private void Calculator()
  {
    // The calculator starts from the remaining due. Only a confirmed double result replaces the
    // entry text, formatted through AmountText, and a cancel leaves it as it was.
    this.ViewModelService.ShowCalculatorOverlayAsync("SAISIR LES MONTANTS",
       null, this.RemainingDue.ToString(), (result, value) =>
       {
         if (result == true && value is double amount)
         {
           this.AmountEntryText = AmountText(Convert.ToDecimal(amount));
           this.IsFirstAmountInput = false;
         }
       });
  }
  private decimal GetValue()
  {
    if (string.IsNullOrEmpty(this.AmountEntryText)) return 0;
    double number = 0;
    // Commas become dots and the text is parsed as invariant. For example, "12,5" gives 12.5,
    // rounded to 2 decimals, half away from zero.
    var text = this.AmountEntryText.Replace(',', '.');
    if (double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number))
      return Convert.ToDecimal(Math.Round(number, 2, MidpointRounding.AwayFromZero));

    // Text that does not parse as a number is tried as a calculator expression. If that also
    // fails, the value is 0.
    if (Brimera.Common.ExpressionEvaluator.EvaluateCalculatorExpression(text, out number))
      return Convert.ToDecimal(Math.Round(number, 2, MidpointRounding.AwayFromZero));
    return 0;
  }


  private void EndPayment()
  {
    // Besides clearing the busy flags, EndPayment marks the next key as the first of a new amount.
    this.IsPaymentExecuting = false;
    this.IsFirstAmountInput = true;
    this.IsBusy = false;
  }

  private void BeginPayment()
  {
    // Raising IsPaymentExecuting is what makes the guarded commands in this class return early
    // while a payment is under way.
    this.IsPaymentExecuting = true;
    this.IsBusy = true;
  }

  /// <summary>
  /// Affiche l'autre type de paiement
  /// </summary>
  [RelayCommand]
  public async Task OtherPayment()
  {
    // Payment types 5 through 20 are gathered in that order and unset ones are skipped. Types 1 to
    // 4 are never offered here.
    List<PaymentType> types = [];
    if (PaymentType5 is not null) types.Add(this.PaymentType5);
    if (PaymentType6 is not null) types.Add(this.PaymentType6);
    if (PaymentType7 is not null) types.Add(this.PaymentType7);
    if (PaymentType8 is not null) types.Add(this.PaymentType8);
    if (PaymentType9 is not null) types.Add(this.PaymentType9);
    if (PaymentType10 is not null) types.Add(this.PaymentType10);
    if (PaymentType11 is not null) types.Add(this.PaymentType11);
    if (PaymentType12 is not null) types.Add(this.PaymentType12);
    if (PaymentType13 is not null) types.Add(this.PaymentType13);
    if (PaymentType14 is not null) types.Add(this.PaymentType14);
    if (PaymentType15 is not null) types.Add(this.PaymentType15);
    if (PaymentType16 is not null) types.Add(this.PaymentType16);
    if (PaymentType17 is not null) types.Add(this.PaymentType17);
    if (PaymentType18 is not null) types.Add(this.PaymentType18);
    if (PaymentType19 is not null) types.Add(this.PaymentType19);
    if (PaymentType20 is not null) types.Add(this.PaymentType20);
    if (types.Count > 0)
    {
      // Each choice carries its PaymentType as Tag, and the shown amount comes from GetValue at
      // the moment of opening.
      var choices = types.Select(it => new ChoiceItem { Value = it.Type, Name = it.Label, ImageSource = it.ImageSource.ToLower(), BackColor = it.BackColor, ForeColor = it.ForeColor, Tag = it }).ToArray();
      await this.ViewModelService.ShowOtherPaymentTypesOverlayAsync("CHOISIR UN MOYEN DE PAIEMENT\nMONTANT : " + SystemConfig.FormatAmount(this.GetValue()), choices,
       callback: async (dialogResult, choice) =>
       {
         // The chosen type's value is paid through ProcessPaymentTypeAsync. Cancelling the dialog does nothing.
         if (dialogResult == true && choice?.Value is not null)
           await this.ProcessPaymentTypeAsync(choice.Value);
       }, colorPalette: this.ColorPalette);
    }
    else
    {
      // With no extra type configured, only an information message is shown.
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "AUTRE", AppRes.NoOtherPaymentType, null, "OK", null, this.ColorPalette);
    }
  }


  /// <summary>
  /// Règlement par un code lu au scanner, pour le montant restant dû.
  /// </summary>
  public async Task PayWithScannedCodeAsync(string barCode)
  {
    // BeginPayment runs before the security check, so each early exit must call EndPayment: a
    // failed check, a false result from ProcessBarCode, or an exception.
    if (this.IsPaymentExecuting) return;
    this.BeginPayment();
    try
    {
      if (!await SecurityCheckWorkflow.ForCashIn(this, _SalesOrder).RunAsync())
      {
        this.EndPayment();
        return;
      }
      this.IsDisplayed = true;
      // A set partial amount wins. Otherwise the remaining due is total with tax minus received,
      // for example 50 - 20 = 30, with a missing order counting as 0.
      var remaining = _PartialAmountToPay ?? ((_SalesOrder?.TotalDueWithTax ?? decimal.Zero) - (_SalesOrder?.TotalPaymentReceived ?? decimal.Zero));
      var request = await this.ProcessBarCode(barCode, remaining);
      if (request == false)
        this.EndPayment();
    }
    catch (Exception exception)
    {
      this.ViewModelService.Logger.LogError(exception, "Règlement par le code d'avoir lu");
      this.EndPayment();
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Warning, Title, "AVOIR : RÈGLEMENT IMPOSSIBLE", exception.Message, "OK", null, this.ColorPalette);
    }
  }

  /// <summary>
  /// Transfert hôtel SOS : règlement total uniquement, avec les informations client saisies.
  /// </summary>
  private async Task ProcessHotelTransferSosAsync(decimal amountToPay)
  {
    // The checks run in order: hotel status unavailable, ApaleoActive off, then any sign of
    // partial payment. The first one that fails sets the message.
    string unavailable = null;
    var status = await this.ViewModelService.SalesOrderService.GetPmsStatusAsync();
    if (!status.IsSuccess || status.Data is null)
      unavailable = "STATUT HÔTEL INDISPONIBLE";
    else if (!status.Data.ApaleoActive)
      unavailable = "TRANSFERT HÔTEL NON PARAMÉTRÉ";
    else if (_SalesOrder is null || _SalesOrder.TotalPaymentReceived != decimal.Zero || _PartialAmountToPay.HasValue)
      unavailable = "AUCUN RÈGLEMENT PARTIEL N'EST ACCEPTÉ";
    if (unavailable is not null)
    {
      await this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info,
        "TRANSFERT HÔTEL SOS", unavailable, null, "OK", null, this.ColorPalette);
      // Refusal and cancel both call EndPayment. The success path leaves payment state to
      // AddPaymentAsync.
      this.EndPayment();
      return;
    }

    // The prompt starts from the order's existing information. A null answer means the user
    // cancelled.
    var information = await this.ViewModelService.AskTextAsync("TRANSFERT HÔTEL SOS",
      _SalesOrder.Information ?? string.Empty, true, "ENTRER LES INFORMATIONS CLIENTS (N° CHAMBRE, NOM, ETC...)");
    if (information is null)
    {
      this.EndPayment();
      return;
    }

    // The entered information is stored on the order before the payment is added under the "SOS
    // HOTEL" code.
    _SalesOrder.Information = information;
    await this.AddPaymentAsync("SOS HOTEL", amountToPay, amountToPay, null, true);
  }

  /// <summary>Saisie d'un code-barres de règlement, puis traitement pour le montant dû.</summary>
  private async Task ReadPaymentBarcodeAsync(string title, decimal amountToPay)
  {
    // _IsDialogActive stays true while the barcode overlay is open, and the finally block clears
    // it even if the overlay call throws.
    _IsDialogActive = true;
    // The completion source turns the overlay callback into an awaitable result. TrySetResult
    // ignores any callback after the first.
    var barcodeResult = new TaskCompletionSource<(bool? result, string value)>();
    try
    {
      await this.ViewModelService.ShowBarCodeInputOverlayAsync(title, null, (result, value) =>
      {
        barcodeResult.TrySetResult((result, value));
      }, this.ColorPalette);

      var (barcodeDialogOpen, barcode) = await barcodeResult.Task;
      _IsDialogActive = false;
      // Cancelling, a null code, or a false result from ProcessBarCode each call EndPayment.
      // Otherwise payment state is left to ProcessBarCode.
      if (barcodeDialogOpen == true && barcode is not null)
      {
        if (await this.ProcessBarCode(barcode, amountToPay) == false)
          this.EndPayment();
      }
      else
        this.EndPayment();
    }
    finally
    {
      _IsDialogActive = false;
    }
  }


}
