/*
 * Blazor modal dialog that shows a customer's account balance and lets a user with the Manager
 * role record deposits and withdrawals or cash in open invoices. ShowAsync opens the dialog and
 * waits for it to close. On initialization, LoadAsync reads the user's roles, the balance and the
 * payment types that can be used. Both CashInAsync and TransactAsync share the _Busy and _Loading
 * flags so only one action runs at a time, report through _Error and _Notice, and re-read the
 * balance after a successful save.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Accounts.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Accounts;

/// <summary>Compte client : solde, mouvements de dépôt/retrait, règlement des factures Entreprise.</summary>
[Authorize]
public partial class CustomerAccountDialog : ComponentBase
{
    /// <summary>Le client dont on gère le compte.</summary>
    [Parameter, EditorRequired]
    public Customer Customer { get; set; } = new();

    /// <summary>Nom affiché dans le titre.</summary>
    [Parameter]
    public string Label { get; set; } = string.Empty;

    /// <summary>
    /// Form reference; it can be null, and then TransactAsync skips form validation.
    /// </summary>
    private MudForm? _Form;

    /// <summary>
    /// Last balance read from the server; ReloadAccountAsync sets it to null before each read.
    /// </summary>
    private CustomerAccountResult? _Account;

    private PaymentType[] _PaymentTypes = [];

    private string _PaymentType = string.Empty;

    private decimal? _Amount;

    /// <summary>
    /// Starts true, so CashInAsync and TransactAsync do nothing until the first LoadAsync has
    /// finished.
    /// </summary>
    private bool _Loading = true;

    private bool _CanManage;

    private bool _IsAdmin;

    private string? _UserLogin;

    /// <summary>
    /// Set while a cash-in or transaction runs, so that a second click is ignored.
    /// </summary>
    private bool _Busy;

    private string? _Error;

    private string? _Notice;

    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Inject]
    private ILogger<CustomerAccountDialog> Logger { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Inject]
    private IPosContext PosContext { get; set; } = null!;

    [Inject]
    private IBackOfficeRole Role { get; set; } = null!;

    [Inject]
    private ConfigApiService ConfigApi { get; set; } = null!;

    [Inject]
    private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;



    private bool IsEnterprise => CustomerKind.IsProfessional(Customer.IsSociety);

    private bool ValidInput => _Amount.HasValue && _Amount > 0
                               && _PaymentTypes.Any(payment => payment.Type == _PaymentType);

    /// <summary>Ouvre le compte client dans un dialogue modal et attend sa fermeture.</summary>
    public static async Task ShowAsync(IDialogService dialogService, Customer customer, string? label = null)
    {
        // The title label falls back from the given label to the customer's Description, then to
        // an empty string.
        var parameters = new DialogParameters<CustomerAccountDialog>
        {
            { x => x.Customer, customer },
            { x => x.Label, label ?? customer.Description ?? string.Empty }
        };
        // Escape and backdrop clicks do not close the dialog, so an action in progress cannot be
        // dismissed by accident.
        var dialog = await dialogService.ShowAsync<CustomerAccountDialog>(
            string.Empty, parameters, new DialogOptions
            {
                MaxWidth = MaxWidth.Small,
                FullWidth = true,
                CloseOnEscapeKey = false,
                BackdropClick = false
            });
        // Waits for the dialog to close and ignores its result value.
        await dialog.Result;
    }

    /// <inheritdoc />
    protected override Task OnInitializedAsync()
    {
        return LoadAsync();
    }

    private async Task LoadAsync()
    {
        _Loading = true;
        _Error = null;
        // Clears the payment choices first, so a failed or repeated load never shows types from an
        // earlier read.
        _PaymentTypes = [];
        _PaymentType = string.Empty;
        try
        {
            _UserLogin = await Role.GetUserLoginAsync();
            // The Manager role is not enough on its own: a non-blank login is also required
            // because TransactAsync sends that login with each transaction.
            _CanManage = await Role.ReachesAsync("Manager") && !string.IsNullOrWhiteSpace(_UserLogin);
            _IsAdmin = await Role.IsAdminAsync();
            // The balance is read for every user, but payment types are fetched only for users who
            // can manage the account.
            await ReloadAccountAsync();
            if (_CanManage)
            {
                var config = await ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter
                {
                    Flags = ETransferConfigDataFlag.PaymentTypes
                });
                if (config is { IsSuccess: true, Data: { } data })
                {
                    // Encaissable : actif et mode compte client.
                    _PaymentTypes = (data.PaymentTypes ?? [])
                        .Where(payment => payment.IsActive && CustomerAccountRules.IsAccountMode(payment.Type))
                        .OrderBy(payment => payment.Index)
                        .ToArray();
                    // Keeps an earlier error, such as a failed balance read, instead of replacing
                    // it with the no-payment-types message.
                    if (_PaymentTypes.Length == 0 && _Error is null)
                    {
                        _Error = L["NoPaymentTypes"];
                    }
                }
                else
                {
                    _Error = L.ApiErrorText(config.ErrorMessage);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Lecture du compte client impossible.");
            _Error = L.ApiErrorText(ex.Message);
        }
        finally
        {
            _Loading = false;
        }
    }

    /// <summary>(Re)lit le solde depuis le serveur et remet le montant à régler.</summary>
    private async Task ReloadAccountAsync()
    {
        // Clearing the account first means a failed read leaves no stale balance on screen.
        _Account = null;
        await ReadBalanceAsync();
        // Par défaut : remettre le débit au solde.
        _Amount = _Account?.AccountBalance < 0 ? -_Account.AccountBalance : null;
    }

    /// <summary>
    /// Stores the account and returns its balance on success; on failure it sets _Error and returns
    /// null, which TransactAsync uses to stop.
    /// </summary>
    private async Task<decimal?> ReadBalanceAsync()
    {
        var response = await CustomerAccountApi.GetAccountBalanceApiAsync(Customer.CustomerId);
        if (response is { IsSuccess: true, Data: { } data })
        {
            _Account = data;
            return data.AccountBalance;
        }

        _Error = L.ApiErrorText(response.ErrorMessage);
        return null;
    }

    /// <summary>Encaissement d'une facture : ouvre la boîte d'encaissement et relit le solde.</summary>
    private async Task CashInAsync(ProInvoiceDue invoice)
    {
        // Ignored while another action runs or the first load is still in progress.
        if (_Busy || _Loading)
        {
            return;
        }
        _Busy = true;
        _Error = null;
        _Notice = null;
        try
        {
            // Only the invoice identity, the remaining amount and this customer are passed; the
            // cash-in dialog handles the payment itself.
            var saved = await InvoiceCashInDialog.ShowAsync(DialogService, new BillDocument
            {
                SalesOrderId = invoice.SalesOrderId,
                BillNumber = invoice.BillNumber,
                Remaining = invoice.Remaining,
                CustomerId = Customer.CustomerId
            });
            // The balance is re-read only when the cash-in dialog reports a save; a cancel leaves
            // the state unchanged.
            if (saved)
            {
                _Notice = L["CashInSaved"];
                await ReloadAccountAsync();
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Encaissement depuis le compte client impossible.");
            _Error = L.ApiErrorText(ex.Message);
        }
        finally
        {
            _Busy = false;
        }
    }

    /// <summary>
    /// Records a deposit (isCredit true) or a withdrawal after re-checking rights, the form and a
    /// fresh balance, then asks the user to confirm.
    /// </summary>
    private async Task TransactAsync(bool isCredit)
    {
        if (_Busy || _Loading)
        {
            return;
        }

        // ValidInput requires an amount above zero and a selected type among the loaded ones; the
        // pattern also copies the amount into a non-null local.
        if (!ValidInput || _Amount is not { } amount)
        {
            _Error = L["InvalidAmount"];
            return;
        }

        _Busy = true;
        _Error = null;
        _Notice = null;
        try
        {
            // Rights are checked again at save time, because they may have changed since the
            // dialog opened.
            _CanManage = await Role.ReachesAsync("Manager") && !string.IsNullOrWhiteSpace(_UserLogin);
            if (!_CanManage)
            {
                _Error = L["AccessDenied"];
                return;
            }

            if (_Form is not null)
            {
                await _Form.ValidateAsync();
                if (!_Form.IsValid)
                {
                    _Error = L["InvalidAmount"];
                    return;
                }
            }

            _IsAdmin = await Role.IsAdminAsync();
            // A fresh balance is read instead of the cached one, so the withdrawal checks and the
            // confirmation text use the current server value.
            var balanceNow = await ReadBalanceAsync();
            if (balanceNow is null)
            {
                // ReadBalanceAsync has already set the error message.
                return;
            }

            // Garde client : pas de retrait si le solde est déjà négatif (admin exempté).
            if (!isCredit && CustomerAccountRules.IsWithdrawalBlocked(_IsAdmin, balanceNow.Value))
            {
                _Error = L["WithdrawalNegative"];
                return;
            }

            if (!isCredit && CustomerAccountRules.ExceedsWithdrawal(_IsAdmin, balanceNow.Value, amount))
            {
                _Error = L["WithdrawalTooHigh"];
                return;
            }

            var messageBefore = L["BalanceBefore", Currency.Format(balanceNow.Value)];
            // The projected balance is the balance plus or minus the amount, e.g. a balance of 100
            // with a withdrawal of 30 shows 70.
            var messageAfter = L["BalanceAfter", Currency.Format(isCredit ? balanceNow.Value + amount : balanceNow.Value - amount)];
            var messageAmount = L[isCredit ? "ConfirmDeposit" : "ConfirmWithdrawal",
                                  Currency.Format(amount),
                                  _PaymentTypes.First(payment => payment.Type == _PaymentType).Label,
                                  Customer.Login ?? string.Empty];
            var message = AccountConfirmation.Lines(messageAmount, messageBefore, messageAfter);

            var confirmed = await DialogService.ShowMessageBoxAsync(L["Confirm"], message,
                yesText: L["Yes"], cancelText: L["No"]);
            // The message box result is nullable; a dismissed box gives null and is treated like
            // No.
            if (confirmed != true)
            {
                return;
            }

            var response = await CustomerAccountApi.AddTransactionApiAsync(
                CustomerAccountRules.Transaction(Customer.CustomerId, amount, _PaymentType, isCredit,
                    _UserLogin!, PosContext.ServerMachineName));
            if (response is { IsSuccess: true, Data: { } })
            {
                _Notice = L[isCredit ? "DepositSaved" : "WithdrawalSaved"];
                // Reloading also resets the amount to the new debit, or clears it when the balance
                // is no longer negative.
                await ReloadAccountAsync();
            }
            else
            {
                _Error = L.ApiErrorText(response.ErrorMessage);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Mouvement du compte client impossible.");
            _Error = L.ApiErrorText(ex.Message);
        }
        finally
        {
            // Runs on every early return inside the try block as well, so the dialog never stays
            // locked.
            _Busy = false;
        }
    }
}
