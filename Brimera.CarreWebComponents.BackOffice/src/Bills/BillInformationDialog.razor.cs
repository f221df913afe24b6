/*
 * A dialog that loads one sales order by id, lets the user edit four of its text fields and saves
 * them back through the sales-order API. ShowAsync opens it and returns true only when it closed
 * with Ok(true) after a successful save. OnInitializedAsync copies the loaded values into edit
 * fields or sets _Error. SaveAsync needs the order to have loaded; it cancels when nothing changed
 * and otherwise writes the edits into the order and sends it.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Brimera.Blazor.Core.Controls;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Bills;

[Authorize]
public partial class BillInformationDialog : ComponentBase
{
   private SalesOrder? _Order;
   /// <summary>
   /// Starts true and is cleared at the end of OnInitializedAsync, whether the load succeeded or
   /// not.
   /// </summary>
   private bool _Loading = true;

   /// <summary>
   /// Edit copies of the order's fields, so the order itself is only changed at save time.
   /// </summary>
   private string? _RefData;
   private string? _Information;
   private string? _CustomerComment;
   private string? _SourceOrigin;
   private string? _Error;
   private bool _Saving;

   [Inject]
   private ISnackbar Snackbar { get; set; } = default!;

   [Inject]
   private SalesOrderApiService SalesOrderApi { get; set; } = default!;

   [Inject]
   private IStringLocalizer<BillsText> L { get; set; } = default!;

   [Inject]
   private EstablishmentCurrency Currency { get; set; } = default!;

   [CascadingParameter]
   private IMudDialogInstance MudDialog { get; set; } = default!;

   [Parameter, EditorRequired]
   public Guid SalesOrderId { get; set; }

   [Parameter]
   public string? Number { get; set; }

   public static async Task<bool> ShowAsync(IDialogService dialogService, Guid salesOrderId, string? number)
   {
      DialogParameters parameters = new DialogParameters<BillInformationDialog>
      {
         { x => x.SalesOrderId, salesOrderId },
         { x => x.Number, number }
      };
      IDialogReference dialog = await dialogService.ShowAsync<BillInformationDialog>(string.Empty, parameters,
         new DialogOptions
         {
            MaxWidth = MaxWidth.Small,
            FullWidth = true,
            CloseOnEscapeKey = true
         });
      DialogResult? result = await dialog.Result;
      // A cancelled dialog, including the no-change case in SaveAsync, gives false, as does any
      // Data other than a boxed true.
      return result is not null && !result.Canceled && result.Data is true;
   }

   protected override async Task OnInitializedAsync()
   {
      ApiResult<SalesOrder> order = await SalesOrderApi.GetSalesOrderApiAsync(SalesOrderId);
      if (order is not null && order.IsSuccess && order.Data is not null)
      {
         _Order = order.Data;
         _RefData = _Order.RefData;
         _Information = _Order.Information;
         _CustomerComment = _Order.CustomerComment;
         _SourceOrigin = _Order.SourceOrigin;
      }
      else
      {
         // On failure _Order stays null and only the error text is set.
         _Error = L.ApiErrorText(order.ErrorMessage);
      }
      _Loading = false;
   }

   private async Task SaveAsync()
   {
      // A blank or whitespace-only origin becomes null, so "  " typed over a stored null origin
      // counts as unchanged.
      string? source = string.IsNullOrWhiteSpace(_SourceOrigin) ? null : _SourceOrigin;
      // Plain string equality; only the origin is normalized, so a whitespace-only edit to another
      // field still counts as a change.
      if (_RefData == _Order!.RefData
         && _Information == _Order.Information
         && _CustomerComment == _Order.CustomerComment
         && source == _Order.SourceOrigin)
      {
         // Cancelling means no request is sent and ShowAsync returns false.
         MudDialog.Cancel();
         return;
      }
      _Saving = true;
      _Error = null;
      // Edits are written into the loaded order itself and the loaded values are put back after a
      // failed save, so a second save with the same values is still sent.
      string? loadedRefData = _Order.RefData;
      string? loadedInformation = _Order.Information;
      string? loadedCustomerComment = _Order.CustomerComment;
      string? loadedSourceOrigin = _Order.SourceOrigin;
      _Order.RefData = _RefData;
      _Order.Information = _Information;
      _Order.CustomerComment = _CustomerComment;
      _Order.SourceOrigin = source;
      ApiResult<SalesOrder> result = await SalesOrderApi.SaveSalesOrderApiAsync(_Order);
      // Cleared before the result is checked, so it resets on success and on failure.
      _Saving = false;
      if (result.IsSuccess)
      {
         Snackbar.Add(L["InfoSaved"], Severity.Success);
         // Ok(true) is the exact result ShowAsync tests for.
         MudDialog.Close(DialogResult.Ok(true));
      }
      else
      {
         // The edit fields keep the user's values, so they can be saved again after the error.
         _Order.RefData = loadedRefData;
         _Order.Information = loadedInformation;
         _Order.CustomerComment = loadedCustomerComment;
         _Order.SourceOrigin = loadedSourceOrigin;
         _Error = L.ApiErrorText(result.ErrorMessage);
      }
   }
}
