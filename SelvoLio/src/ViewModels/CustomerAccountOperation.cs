/*
 * Runs one deposit or withdrawal on a customer account as a chain of awaited dialogs, and any step
 * can end the run with false: balance read, withdrawal gate, amount entry, payment-type choice,
 * confirmation, then the account transaction. The balance read at the start feeds the maximum
 * shown in the withdrawal prompt, both limit checks and the before/after lines of the
 * confirmation. Refusals and exceptions are gathered into one error string that is shown once.
 * When the transaction's answer carries a sales order, the receipt offer follows.
 */
namespace SelvoLio.ViewModels;

using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.Extensions.Logging;
using System.Globalization;

/// <summary>
/// A free deposit onto a customer account, or a withdrawal from it: the amount, the
/// payment type (only the account-kind modes), a confirmation showing the balance
/// before and after, then the transaction and the offer to print its receipt.
/// </summary>
public sealed class CustomerAccountOperation
{
    /// <summary>
    /// The owning page supplies every service, the admin flag and the overlay palette, so this
    /// class keeps no state of its own between runs.
    /// </summary>
    private readonly PosOrderViewModel page;

    public CustomerAccountOperation(PosOrderViewModel page)
    {
        this.page = page;
    }

    private SelvoLio.Views.ViewModelService ViewModelService => this.page.ViewModelService;

    // The smart UI's current language.
    private static bool French => BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;

    /// <summary>Deposit or withdrawal on one customer line. False = nothing was moved
    /// (cancelled, refused - the message box already told how - or failed).</summary>
    public async Task<bool> RunAsync(CustomerLine line, bool deposit)
    {
        var title = deposit
            ? (French ? "DÉPÔT LIBRE" : "FREE DEPOSIT")
            : (French ? "RETRAIT" : "WITHDRAWAL");
        // On a successful read, error stays null. On a failed read, balance stays 0, but the run
        // returns before that value is used.
        string? error = null;
        var balance = 0m;
        var balanceResult = await this.ViewModelService.CustomerAccountService.GetAccountBalanceAsync(line.CustomerId);
        // The pattern also rejects a null result and a success with null Data; both get the
        // fallback text, since the result has no message of its own.
        if (balanceResult is { IsSuccess: true, Data: { } account })
            balance = account.AccountBalance;
        else
            error = balanceResult?.ErrorMessage ?? (French ? "La caisse n'a pas confirmé le solde du compte." : "The register did not confirm the account balance.");
        if (error is not null)
        {
            await ShowAsync(title, error);
            return false;
        }

        // Withdrawals need a positive balance.
        if (!deposit && CustomerAccountRules.IsWithdrawalBlocked(this.page.IsAdmin, balance))
        {
            await ShowAsync(
                title,
                French ? "TRANSACTION NON AUTORISEE : COMPTE EN NEGATIF." : "TRANSACTION NOT ALLOWED: ACCOUNT IS NEGATIVE.");
            return false;
        }

        // A deposit on an account in debt suggests exactly the debt; the entry is
        // rounded to the cent.
        var suggested = deposit && balance < 0m ? (-balance).ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;
        // The suggestion only prefills the entry, and only for a deposit on a negative balance.
        // For example, a balance of -12.5 prefills "12.50", always with a dot because the
        // invariant culture is used.
        var entered = await this.ViewModelService.AskNumberAsync(
            deposit
                ? (French ? "ENTRER LE MONTANT DE LA TRANSACTION" : "ENTER THE TRANSACTION AMOUNT")
                : (French ? "ENTRER LE MONTANT DU DECAISSEMENT. (MAX " + SystemConfig.FormatAmount(balance) + ")" : "ENTER THE WITHDRAWAL AMOUNT. (MAX " + SystemConfig.FormatAmount(balance) + ")"),
            line.Login,
            suggested,
            true,
            false, false);
        // A null answer means the number dialog was dismissed, and the run ends without a message.
        if (entered is not { } value)
            return false;
        // Rounding half away from zero can turn a tiny entry such as 0.004 into 0.00, which the
        // next check then refuses as zero.
        var amount = decimal.Round((decimal)value, 2, MidpointRounding.AwayFromZero);
        // Negative entries are refused here too, with the same message as zero.
        if (amount <= 0m)
        {
            await ShowAsync(title, deposit
                ? (French ? "ABANDON TRANSACTION.\nMONTANT 0 NON VALIDE" : "TRANSACTION CANCELLED.\nAMOUNT 0 IS NOT VALID")
                : (French ? "MONTANT NON VALIDE." : "INVALID AMOUNT."));
            return false;
        }

        // Above the usable balance there is no withdrawal to make.
        if (!deposit && CustomerAccountRules.ExceedsWithdrawal(this.page.IsAdmin, balance, amount))
        {
            await ShowAsync(title, French ? "MONTANT TROP ELEVE." : "AMOUNT TOO HIGH.");
            return false;
        }

        // The payment type: only the account-kind modes.
        var paymentTypes = this.ViewModelService.PaymentTypeService.GetUsablePaymentTypes(true)
            .Where(type => CustomerAccountRules.IsAccountMode(type.Type))
            .Select(type => new ChoiceItem { Name = type.Label, Value = type.Type })
            .ToArray();
        // The list is empty when no usable payment type passes IsAccountMode.
        if (paymentTypes.Length == 0)
        {
            await ShowAsync(title, French ? "Aucun mode de règlement configuré." : "No payment method configured.");
            return false;
        }
        // The formatted amount is the dialog's subtitle. The whole choice is kept so that its Name
        // can appear in the confirmation, and its Value is the payment type passed to the
        // transaction.
        if (await this.ViewModelService.AskChoiceAsync(
                deposit
                    ? (French ? "CHOISIR LE MODE DE REGLEMENT" : "CHOOSE THE PAYMENT METHOD")
                    : (French ? "CHOISIR LE TYPE DE DECAISSEMENT" : "CHOOSE THE WITHDRAWAL TYPE"),
                Brimera.ApplicationObjects.SystemConfig.FormatAmount(amount) ?? string.Empty,
                null,
                paymentTypes,
                1) is not { Value: { } paymentType } choice)
            return false;

        // Always confirm, showing the balance before and after the transaction.
        var after = deposit ? balance + amount : balance - amount;
        // Only an explicit yes continues, because a closed overlay (null) and a no both fail "is
        // not true". For example, withdrawing 20 from 50 shows 30 after, and depositing 20 on
        // -12.50 shows 7.50.
        if (await this.ViewModelService.ShowMessageBoxOverlayAsync(
                MessageBoxType.Warning,
                title,
                deposit
                    ? (French
                        ? $"DEPOSER {SystemConfig.FormatAmount(amount)} {choice.Name} SUR LE COMPTE {line.Login} ?\nSOLDE AVANT TRANSACTION : {SystemConfig.FormatAmount(balance)}\nSOLDE APRES TRANSACTION : {SystemConfig.FormatAmount(after)}"
                        : $"DEPOSIT {SystemConfig.FormatAmount(amount)} {choice.Name} ON ACCOUNT {line.Login}?\nBALANCE BEFORE: {SystemConfig.FormatAmount(balance)}\nBALANCE AFTER: {SystemConfig.FormatAmount(after)}")
                    : (French
                        ? $"SOLDE AVANT TRANSACTION {SystemConfig.FormatAmount(balance)}\nDECAISSER {SystemConfig.FormatAmount(amount)} {choice.Name} DU COMPTE {line.Login} ?\nSOLDE APRES TRANSACTION : {SystemConfig.FormatAmount(after)}"
                        : $"BALANCE BEFORE {SystemConfig.FormatAmount(balance)}\nWITHDRAW {SystemConfig.FormatAmount(amount)} {choice.Name} FROM ACCOUNT {line.Login}?\nBALANCE AFTER: {SystemConfig.FormatAmount(after)}"),
                null,
                French ? "Oui" : "Yes",
                French ? "Non" : "No",
                this.page.PosAppearanceConfig.General.Palette) is not true)
            return false;

        // The transaction on the line's account; a refusal shows the register's words.
        SalesOrderPaymentResult? done = null;
        // Only the service call is guarded. An exception is logged with the class name, and its
        // message becomes the error shown below.
        try
        {
            var result = await this.ViewModelService.CustomerAccountService.AddTransactionAsync(
                CustomerAccountRules.Transaction(
                    line.CustomerId,
                    amount,
                    paymentType,
                    deposit,
                    this.ViewModelService.UserService.GetCurrentUserLogin(),
                    this.ViewModelService.PosMachineService.GetCurrentPosMachineName()));
            // A success without Data counts as a refusal. RefusalText receives the register's
            // message, which may be null, together with the local fallback.
            if (result is { IsSuccess: true, Data: { } data })
                done = data;
            else
                error = Brimera.CarreWebComponents.BackOffice.Components.ApiMessages.RefusalText(
                    result?.ErrorMessage,
                    French ? "La caisse n'a pas confirmé la transaction." : "The register did not confirm the transaction.");
        }
        catch (Exception ex)
        {
            this.ViewModelService.Logger.LogError(ex, nameof(CustomerAccountOperation));
            error = ex.Message;
        }
        // done is null on every failure path, and the empty-string fallback only guards against a
        // null error text.
        if (done is null)
        {
            await ShowAsync(title, error ?? string.Empty);
            return false;
        }

        // "TRANSACTION DONE" and the offer to print the receipt.
        if (done.SalesOrder is { } order)
            await new CustomerAccountReceipt(this.page).OfferAsync(title, order.SalesOrderId);
        // Returns true even when the answer had no sales order and so no receipt was offered.
        return true;
    }

    /// <summary>
    /// An Info overlay with a single OK button; its answer is ignored.
    /// </summary>
    private Task ShowAsync(string title, string message) =>
        this.ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, message, null, "OK");
}
