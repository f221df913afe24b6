/*
 * Cashes in the whole remaining balance of a customer invoice. Initialization reads the user login
 * and rejects a document that has no customer, nothing left to pay, or is archived. It then loads
 * payment types from the configuration API and keeps only the invoice modes. CashInAsync sends a
 * command built by CustomerAccountRules for the chosen type. On success it closes the dialog with
 * true, and ShowAsync returns that to its caller. The _Loading and _Busy flags stop a cash-in
 * before loading ends or while a request is running.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Accounts.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.CarreWebComponents.BackOffice.Accounts
{
  /// <summary>Encaisse une facture client en sélectionnant un mode de règlement actif.</summary>
  [Authorize]
  public partial class InvoiceCashInDialog : ComponentBase
  {
    [Parameter][EditorRequired] public BillDocument Document { get; set; } = new BillDocument ();
    [CascadingParameter] private IMudDialogInstance? MudDialog { get; set; }
    [Inject] private ILogger<InvoiceCashInDialog> Logger { get; set; } = default!;
    [Inject] private ISnackbar Snackbar { get; set; } = default!;
    [Inject] private IPosContext PosContext { get; set; } = default!;
    [Inject] private IBackOfficeRole Role { get; set; } = default!;
    [Inject] private ConfigApiService ConfigApi { get; set; } = default!;
    [Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = default!;
    private PaymentType[] _PaymentTypes = Array.Empty<PaymentType> ();
    private bool _Loading = true;
    private bool _Busy;
    private string? _UserLogin;
    private string? _Error;

    /// <summary>Ouvre l'encaissement de facture et retourne <c>true</c> si une écriture a été créée.</summary>
    public static async Task<bool> ShowAsync (IDialogService dialogService, BillDocument document)
    {
      // The Escape key and backdrop clicks do not close the dialog.
      var options = new DialogOptions { MaxWidth = MaxWidth.Medium, FullWidth = true, CloseOnEscapeKey = false, BackdropClick = false };
      var parameters = new DialogParameters<InvoiceCashInDialog> { { x => x.Document, document } };
      var reference = await dialogService.ShowAsync<InvoiceCashInDialog> ("", parameters, options);
      var result = await reference.Result;
      // Returns true only for a non-cancelled result whose data is the boolean true, which
      // CashInAsync sets on success; any other close gives false.
      return result is {Canceled: false} && result.Data is true;
    }

    /// <inheritdoc />
    protected override async Task OnInitializedAsync ()
    {
      try
      {
        _UserLogin = await Role.GetUserLoginAsync ();
        // A zero or negative Remaining counts as invalid, so a fully paid invoice stops here and
        // no payment types are loaded.
        if (Document.CustomerId is null ||
            Document.Remaining <= 0m || Document.IsArchived)
        {
          _Error = L ["InvalidDocument"];
          return;
        }

        var config = await ConfigApi.GetConfigObjectAsync (new ConfigObjectFilter { Flags = ETransferConfigDataFlag.PaymentTypes });
        if (config is not null && config.IsSuccess && config.Data is not null)
        {
          var paymentTypes = config.Data.PaymentTypes ?? Array.Empty<PaymentType> ();
          // Active types, sorted by Index, go through WithTransfer together with the full
          // unfiltered list; the result then keeps only entries whose Type passes IsInvoiceMode.
          _PaymentTypes = CustomerAccountRules.WithTransfer (paymentTypes.Where (payment => payment.IsActive).OrderBy (payment => payment.Index), paymentTypes).Where (payment => CustomerAccountRules.IsInvoiceMode (payment.Type)).ToArray ();
          if (_PaymentTypes.Length == 0)
          {
            _Error = L ["NoPaymentTypes"];
          }
        }
        else
        {
          _Error = L.ApiErrorText (config.ErrorMessage);
        }
      }
      catch (Exception ex)
      {
        Logger.LogError (ex, "Lecture des modes de règlement de facture impossible.");
        _Error = L.ApiErrorText (ex.Message);
      }
      finally
      {
        // Clears the loading flag on every path, including the early return for an invalid
        // document and any caught exception.
        _Loading = false;
      }
    }

    /// <summary>Envoie un vrai encaissement client avec le mode choisi.</summary>
    private async Task CashInAsync (string paymentType)
    {
      // Ignores clicks during loading or while an earlier request is still pending, so one invoice
      // is not posted twice.
      if ( _Busy || _Loading)
      {
        return;
      }

      // Checks the document again before sending and captures the non-null customer id for the
      // command.
      if (!ValidInput || Document.CustomerId is not { } customerId)
      {
        _Error = L ["InvalidInvoiceAmount"];
        return;
      }

      _Busy = true;
      _Error = null;
      try
      {
        // The amount is always the full Document.Remaining; _UserLogin is non-blank here because
        // ValidInput checked it.
        var command = CustomerAccountRules.InvoiceCashIn (customerId, Document.SalesOrderId, Document.Remaining, paymentType, _UserLogin!, PosContext.ServerMachineName);
        var result = await CustomerAccountApi.ExecuteSalesOrderTransactionApiAsync (command);
        if (result is not null && result.IsSuccess && result.Data is not null)
        {
          Snackbar.Add (L ["CashInSaved"], Severity.Success);
          MudDialog?.Close (DialogResult.Ok (true));
          return;
        }

        _Error = L.ApiErrorText (result.ErrorMessage);
      }
      catch (Exception ex)
      {
        Logger.LogError (ex, "Encaissement de la facture impossible.");
        _Error = L.ApiErrorText (ex.Message);
      }
      finally
      {
        // Resets the flag after a failure too, so the user can try again.
        _Busy = false;
      }
    }
    /// <summary>
    /// Passes Remaining as both amounts; a null refusal from InvoiceAmountRefusal means the amount
    /// is accepted.
    /// </summary>
    private bool ValidInput =>
      !string.IsNullOrWhiteSpace (_UserLogin) &&
      Document.CustomerId is not null &&
      !Document.IsArchived &&
      CustomerAccountRules.InvoiceAmountRefusal (Document.Remaining, Document.Remaining) is null;
  }
}
