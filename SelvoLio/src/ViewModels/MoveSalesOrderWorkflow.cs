/*
 * Moves an open sales order to another table or location, or merges it into a target order. It
 * does this by posting one transfer request to the POS and accepting the answer only after
 * checking it. The constructor builds that request once from copies of the orders. TransferAsync
 * posts it and offers to resend the identical request while no response arrives. It then checks
 * the result code, the order identity and status, and every line. Rejected responses end with
 * callback(false) and leave the local order unchanged; only a fully checked response overwrites
 * the shared OpSalesOrder with the POS version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

public sealed class MoveSalesOrderWorkflow : BaseBusinessWorkFlow
{
    private readonly OpSalesOrder _Order;
    private readonly BaseBusinessPageViewModel _PageViewModel;
    /// <summary>
    /// This is a copy of the source order made by a serialize/deserialize round trip, so edits to
    /// name, location and flags stay off the live order. The same object is resent on each retry
    /// and later lists the lines the response must contain.
    /// </summary>
    private readonly SalesOrderMobileObject _Request;
    /// <summary>
    /// Null for a plain move. For a merge it is a copy of the target order taken at construction,
    /// whose lines must also come back in the response.
    /// </summary>
    private readonly SalesOrderMobileObject _TargetSnapshot;

    public MoveSalesOrderWorkflow(OpSalesOrder order, string tableName, SalesLocationItem location, BaseBusinessPageViewModel pageViewModel, OpSalesOrder targetOrder = null, ESalesOrderTransferOption transferOptions = ESalesOrderTransferOption.None)
        : base(pageViewModel.ViewModelService)
    {
        _Order = order;
        _PageViewModel = pageViewModel;
        _Request = ObjectHelper.DeserializeObject<SalesOrderMobileObject>(ObjectHelper.SerializeObject(order.ToSalesOrderMobileObject()));
        _Request.SalesOrder.Name = tableName;
        _Request.SalesOrder.SalesLocationItemId = location?.SalesLocationItemId;
        if (targetOrder != null)
        {
            _TargetSnapshot = ObjectHelper.DeserializeObject<SalesOrderMobileObject>(ObjectHelper.SerializeObject(targetOrder.ToSalesOrderMobileObject()));
            _Request.TargetSalesOrderId = targetOrder.SalesOrder.SalesOrderId;
            // When merging, the target order's location replaces the location passed in, while
            // TargetSalesLocationItemId below still takes the passed location.
            _Request.SalesOrder.SalesLocationItemId = targetOrder.SalesOrder.SalesLocationItemId;
        }
        // The request asks for no preparation sending, no printing and no closing; EditSalesOrder
        // is set to true.
        _Request.TransferLocation = true;
        _Request.TargetSalesLocationItemId = location?.SalesLocationItemId;
        _Request.TransferLocationOptions = (int)transferOptions;
        _Request.SendToPreparation = false;
        _Request.LevelToSend = null;
        _Request.LevelToRequest = null;
        _Request.CloseSalesOrder = false;
        _Request.EditSalesOrder = true;
        _Request.PrintNote = false;
        _Request.PrintReceipt = false;
        _Request.PrintCBTransactions = false;
        _Request.UserLogin = ViewModelService.UserService.GetCurrentUserLogin();
        _Request.PosMachineName = ViewModelService.PosMachineService.GetCurrentPosMachineName();
    }

    protected override void OnIsBusyChanged(bool isBusy) => _PageViewModel.IsBusy = isBusy;

    protected override void Execute(Action<bool?> callback)
    {
        // Starts the transfer without awaiting it; TransferAsync reports its own outcome through
        // callback.
        FireAndForget.Forget(TransferAsync(callback), callback);
    }

    private async Task TransferAsync(Action<bool?> callback)
    {
        bool french = BusinessContext.Current.CurrentLanguage == EAppLanguage.FR;
        string title = _TargetSnapshot == null
            ? (french ? "Déplacer le ticket" : "Move order")
            : (french ? "Fusionner les tickets" : "Merge orders");
        try
        {
            SalesOrderMobileObject response;
            // Loops until a response arrives or the user cancels. A retry resends the same
            // _Request unchanged, because a missing response does not show whether the POS applied
            // the transfer.
            while (true)
            {
                // Reset on each pass so a response or error from an earlier attempt cannot be
                // taken for this one.
                response = null;
                string error = null;
                await CallApiAsync(
                    () => ViewModelService.SalesOrderService.PostSalesOrderMobileObjectApiAsync(_Request, true),
                    "TransferAsync",
                    data => response = data,
                    (message, _) => error = message,
                    true, null);
                if (response != null)
                    break;

                if (await ViewModelService.ShowMessageBoxOverlayAsync(
                    MessageBoxType.Warning, title,
                    french ? "Résultat du transfert non confirmé. Réessayer la même demande ?"
                           : "Transfer outcome is unconfirmed. Retry the same request?",
                    error,
                    french ? "Réessayer" : "Retry",
                    french ? "Annuler" : "Cancel") == true)
                    continue;

                callback(false);
                return;
            }

            // Only result codes 0 and 1 count as accepted. Any other code, for example 2, is shown
            // to the user with the POS error message.
            if (response.Result != 0 && response.Result != 1)
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                    french ? $"Transfert refusé par la caisse (code {response.Result})."
                           : $"Transfer refused by POS (code {response.Result}).",
                    response.ErrorMessage);
                callback(false);
                return;
            }
            // The response must carry the order and its lines, have a status below
            // PaymentReceived, and name the order that should survive: the target for a merge, the
            // source otherwise. For example, merging order 17 into order 42 requires SalesOrderId
            // 42 back.
            if (response.SalesOrder == null || response.SalesOrderDetails == null ||
                response.SalesOrder.Status >= ESalesStatus.PaymentReceived ||
                response.SalesOrder.SalesOrderId != (_Request.TargetSalesOrderId ?? _Order.SalesOrder.SalesOrderId))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                    french ? "Réponse de transfert incohérente. Conserver la saisie et vérifier le ticket côté caisse avant de poursuivre."
                           : "Inconsistent transfer response. Keep the entry and check the order on POS before continuing.",
                    response.ErrorMessage);
                callback(false);
                return;
            }

            // Received lines are flattened with GetLinearSalesOrderDetails and indexed by
            // SalesOrderDetailId for the lookups below.
            var moved = new OpSalesOrder(response.SalesOrder) { SalesOrderDetails = response.SalesOrderDetails.ToDictionary(detail => detail.SalesOrderDetailId) };
            var receivedLines = moved.GetLinearSalesOrderDetails().ToDictionary(detail => detail.SalesOrderDetailId);
            // Expected lines are the request's lines, plus the target snapshot's lines for a
            // merge, flattened the same way.
            IEnumerable<SalesOrderDetail> requestedLines = new OpSalesOrder(_Request.SalesOrder) { SalesOrderDetails = _Request.SalesOrderDetails.ToDictionary(detail => detail.SalesOrderDetailId) }.GetLinearSalesOrderDetails();
            if (_TargetSnapshot != null)
            {
                var target = new OpSalesOrder(_TargetSnapshot.SalesOrder) { SalesOrderDetails = _TargetSnapshot.SalesOrderDetails.ToDictionary(detail => detail.SalesOrderDetailId) };
                requestedLines = requestedLines.Concat(target.GetLinearSalesOrderDetails());
            }
            // Each expected line must come back with the same id, quantity and cancellation flag,
            // and a send status at least as high. Lines that IsReturnLine flags must also not be
            // stock-binding, have no print location, have Manual send status, and keep their
            // NegativeReason and AdditionalInfo. One failing line rejects the whole response.
            if (requestedLines.Any(detail => !receivedLines.TryGetValue(detail.SalesOrderDetailId, out var received) ||
                received.Qty != detail.Qty || received.SendStatus < detail.SendStatus ||
                received.IsCancelled != detail.IsCancelled ||
                (PosOrderViewModel.IsReturnLine(detail) && (received.IsStockBinding ||
                    received.PrintLocations != (int)EPrintLocation.None || received.SendStatus != (int)ESendStatus.Manual ||
                    received.NegativeReason != detail.NegativeReason || received.AdditionalInfo != detail.AdditionalInfo))))
            {
                await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                    french ? "Des lignes, leur état d'envoi ou la traçabilité d'un retour manquent dans la réponse. Saisie conservée : vérifier côté caisse."
                           : "Response is missing lines, their send state or return traceability. Entry retained: check on POS.");
                callback(false);
                return;
            }
            // After a merge the source order is removed from the service, using the source id
            // copied into the request.
            if (_Request.TargetSalesOrderId != null)
            {
                ViewModelService.SalesOrderService.RemoveOpSalesOrder(_Request.SalesOrder.SalesOrderId);
            }

            // _Order takes the surviving order's header, lines and payments from the response; for
            // a merge that is the target order's data.
            _Order.SalesOrder = response.SalesOrder;
            _Order.SalesOrderDetails = response.SalesOrderDetails.ToDictionary(detail => detail.SalesOrderDetailId);
            _Order.SalesOrderPayments = response.SalesOrderPayments?.ToList() ?? new List<SalesOrderPayment>();
            // Local event logs and machine events are cleared and MergeMode is set to Clear once
            // the POS state replaces the local state.
            _Order.EventLogs.Clear();
            _Order.PosMachineEvents.Clear();
            _Order.MergeMode = EMergeMode.Clear;

            callback(true);
        }
        catch (Exception ex)
        {
            // Any exception is logged with the source order id and reported as unconfirmed, since
            // the request may already have reached the POS.
            ViewModelService.Logger.LogError(ex, "Transfert du ticket {SalesOrderId}", _Order.SalesOrder.SalesOrderId);
            await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title,
                french ? "Transfert non confirmé : vérifier le ticket côté caisse."
                       : "Transfer unconfirmed: check the order on POS.", ex.Message);
            callback(false);
        }
    }
}
