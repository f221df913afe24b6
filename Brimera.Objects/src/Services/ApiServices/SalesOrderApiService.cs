/*
 * Forwards sales-order, cart, billing, product-line, CashAutomate, Apaleo and GeHo requests to one
 * injected IUniversalApiService. Each method pairs a fixed route with GET, POST or PUT and passes
 * its argument through unchanged. No method builds URLs, checks a response or handles errors, so
 * every result is the ApiResult the injected service produces for the requested type. The only
 * state is that service reference, set once in the constructor. Any order of calls, such as
 * beginning an edit before ending it or starting a CashAutomate operation before polling it, is
 * left to the caller and the server.
 */
using Brimera.ApplicationObjects;
using Brimera.Dtos;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    /// <summary>
    /// Methods come in two styles: the first group awaits the service call inside async methods,
    /// and the rest return the service's Task directly. Results are the same either way. If the
    /// service throws before returning a task, the awaiting methods carry that exception inside
    /// their returned task, while the direct-return methods throw it at the call itself.
    /// </summary>
    public class SalesOrderApiService
    {
        #region constructor
        /// <summary>
        /// The only collaborator, and every method goes through it. It is assigned once in the
        /// constructor and never reassigned.
        /// </summary>
        private readonly IUniversalApiService _UniversalApiRequestService;

        /// <summary>
        /// The argument is stored without a null check. A null is only noticed on the first
        /// request, as a NullReferenceException, which the async methods place in their returned
        /// task and the others throw at once.
        /// </summary>
        public SalesOrderApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }
        #endregion

        #region public functions


        /// <summary>
        /// Passes the extra arguments "app/json" and "gzip", the same pair the closed and archived
        /// list methods pass. Most other POST methods call the shorter form and leave those
        /// arguments to the service.
        /// </summary>
        public async Task<ApiResult<List<SalesOrder>>> GetSalesOrdersApiAsync(SalesOrderFilter filter)
        {
            return await _UniversalApiRequestService.ExecutePost<List<SalesOrder>>("/SalesOrder/SalesOrders", filter, "app/json", "gzip");
        }

        /// <summary>
        /// A parameterless GET, so the choice of which orders count as active is made entirely by
        /// the server.
        /// </summary>
        public async Task<ApiResult<List<SalesOrder>>> GetActiveSalesOrdersApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<List<SalesOrder>>("/SalesOrder/ActiveSalesOrders");
        }

        /// <summary>
        /// Same shape as GetActiveSalesOrdersApiAsync but on the mobile route. Both deserialize
        /// into List&lt;SalesOrder&gt;, so any difference lies only in what the server returns.
        /// </summary>
        public async Task<ApiResult<List<SalesOrder>>> GetActiveSalesOrdersForMobileApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<List<SalesOrder>>("/SalesOrder/ActiveSalesOrdersForMobile");
        }

        /// <summary>
        /// Both trailing arguments follow MinimalResult: true sends ("app/json", "gzip", "gzip")
        /// and false sends ("app/json", "", ""). MinimalResult is read before the request starts,
        /// so a null argument fails with NullReferenceException, carried in the returned task
        /// because the method is async.
        /// </summary>
        public async Task<ApiResult<SalesOrderMobileObject>> PostSalesOrderMobileObjectApiAsync(SalesOrderMobileObject salesOrderMobileObject)
        {
            return await _UniversalApiRequestService.ExecutePost<SalesOrderMobileObject>("/SalesOrder/SalesOrderMobileObject", salesOrderMobileObject, "app/json", salesOrderMobileObject.MinimalResult ? "gzip" : string.Empty, salesOrderMobileObject.MinimalResult ? "gzip" : string.Empty);
        }

        /// <summary>
        /// Posts the action object as-is and expects the same type back, so any server-side changes
        /// arrive in the returned copy rather than the argument.
        /// </summary>
        public async Task<ApiResult<SalesOrderMobileActionObject>> PostSalesOrderMobileActionObjectApiAsync(SalesOrderMobileActionObject salesOrderMobileActionObject)
        {
            return await _UniversalApiRequestService.ExecutePost<SalesOrderMobileActionObject>("/SalesOrder/SalesOrderMobileActionObject", salesOrderMobileActionObject);
        }

        /// <summary>
        /// Same pattern as the action method: the split object is sent, and the server's version of
        /// it comes back.
        /// </summary>
        public async Task<ApiResult<SalesOrderMobileSplitObject>> PostSalesOrderMobileSplitObjectApiAsync(SalesOrderMobileSplitObject salesOrderMobileSplitObject)
        {
            return await _UniversalApiRequestService.ExecutePost<SalesOrderMobileSplitObject>("/SalesOrder/SalesOrderMobileSplitObject", salesOrderMobileSplitObject);
        }

        /// <summary>
        /// Sends a full SalesOrder but receives a SalesOrderMobileObject. Nothing here records that
        /// an edit has begun, so pairing this call with EndEditSalesOrderApiAsync or
        /// AbortEditSalesOrderMobileObjectApiAsync is the caller's job.
        /// </summary>
        public async Task<ApiResult<SalesOrderMobileObject>> BeginEditSalesOrderApiAsync(SalesOrder salesOrder)
        {
            return await _UniversalApiRequestService.ExecutePost<SalesOrderMobileObject>("/SalesOrder/BeginEditSalesOrder", salesOrder);
        }

        /// <summary>
        /// Mirrors BeginEditSalesOrderApiAsync on the EndEdit route, with the same argument and
        /// result types.
        /// </summary>
        public async Task<ApiResult<SalesOrderMobileObject>> EndEditSalesOrderApiAsync(SalesOrder salesOrder)
        {
            return await _UniversalApiRequestService.ExecutePost<SalesOrderMobileObject>("/SalesOrder/EndEditSalesOrder", salesOrder);
        }

        /// <summary>
        /// Takes ClosedSalesOrderFilter instead of SalesOrderFilter, with the same extra "app/json"
        /// and "gzip" arguments as the open and archived lists.
        /// </summary>
        public async Task<ApiResult<List<SalesOrder>>> GetClosedSalesOrdersApiAsync(ClosedSalesOrderFilter filter)
        {
            return await _UniversalApiRequestService.ExecutePost<List<SalesOrder>>("/SalesOrder/ClosedSalesOrders", filter, "app/json", "gzip");
        }

        /// <summary>
        /// Shares the ProductLines route with GetProductLinesApiAsync. This one sends the caller's
        /// filter and uses the shorter call form.
        /// </summary>
        public Task<ApiResult<ProductLineResult>> GetProductLinesFromFilterAsync(ProductFilters productFilters)
        {
            return _UniversalApiRequestService.ExecutePost<ProductLineResult>("/Product/ProductLines", productFilters);
        }

        public Task<ApiResult<ProductLineResult>> GetProductLinesApiAsync()
        {
            // Passes string.Empty as the body argument rather than null, plus "app/json" and
            // "gzip", so the unfiltered request still goes out as a POST on the same route.
            return _UniversalApiRequestService.ExecutePost<ProductLineResult>("/Product/ProductLines", string.Empty, "app/json", "gzip");
        }

        /// <summary>
        /// Plain pass-through; the request object decides what data the server assembles.
        /// </summary>
        public Task<ApiResult<SalesOrderObjectData>> GetSalesOrderObjectDataAsync(SalesOrderObjectDataRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderObjectData>("/SalesOrder/SalesOrderObjectData", request);
        }

        public Task<ApiResult<SalesOrderPrintResult>> ClientPrintReceiptAsync(ClientPrintReceiptRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderPrintResult>("/SalesOrder/ClientPrintReceipt", request);
        }

        public Task<ApiResult<CreateSalesOrderBillResult>> CreateSalesOrderBillAsync(CreateSalesOrderBillRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CreateSalesOrderBillResult>("/SalesOrder/CreateSalesOrderBill", request);
        }

        public Task<ApiResult<IssueBillResult>> IssueBillAsync(IssueBillRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<IssueBillResult>("/SalesOrder/IssueBill", request);
        }

        public Task<ApiResult<OpenCustomerOrderListItem[]>> GetOpenCustomerOrdersAsync(OpenCustomerOrderFilter filter)
        {
            return _UniversalApiRequestService.ExecutePost<OpenCustomerOrderListItem[]>("/SalesOrder/OpenCustomerOrders", filter);
        }

        public Task<ApiResult<OpenCustomerOrderBatchResult>> RunOpenCustomerOrderBatchAsync(OpenCustomerOrderBatchRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<OpenCustomerOrderBatchResult>("/SalesOrder/OpenCustomerOrderBatch", request);
        }

        /// <summary>
        /// Builds the request from the parameters. When archiveYear and archiveMonth are omitted,
        /// both are sent as null, so GetSalesOrderTimelineAsync(id) carries only the id and
        /// GetSalesOrderTimelineAsync(id, y, m) carries all three.
        /// </summary>
        public Task<ApiResult<SalesOrderTimelineResult>> GetSalesOrderTimelineAsync(Guid salesOrderId, int? archiveYear = null, int? archiveMonth = null)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderTimelineResult>("/SalesOrder/Timeline", new SalesOrderTimelineRequest
            {
                SalesOrderId = salesOrderId,
                ArchiveYear = archiveYear,
                ArchiveMonth = archiveMonth
            });
        }

        public Task<ApiResult<AdvanceOnOrderSalesOrderResult>> CreateDepositAsync(CreateDepositRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<AdvanceOnOrderSalesOrderResult>("/SalesOrder/CreateDeposit", request);
        }

        public Task<ApiResult<AdvanceInvoice[]>> GetAdvanceInvoicesAsync(Guid salesOrderId)
        {
            // Uses the WithId variant with no request object. The Guid goes as text in its default
            // format: 32 hex digits in five hyphen-separated groups, 36 characters in all.
            return _UniversalApiRequestService.ExecutePostWithId<AdvanceInvoice[]>("/Billing/AdvanceInvoices", salesOrderId.ToString());
        }

        public Task<ApiResult<BillOutputResult>> OutputBillAsync(BillOutputRequest request)
        {
            // Sits on the Billing route prefix, like GetAdvanceInvoicesAsync, while the
            // surrounding methods use SalesOrder.
            return _UniversalApiRequestService.ExecutePost<BillOutputResult>("/Billing/BillOutput", request);
        }

        public Task<ApiResult<ReceiptDeliverResult>> DeliverReceiptAsync(ReceiptDeliverRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<ReceiptDeliverResult>("/SalesOrder/ReceiptDeliver", request);
        }

        public Task<ApiResult<SalesOrderPdfPrintResult>> ProofPdfAsync(SalesOrderProofPdfRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderPdfPrintResult>("/SalesOrder/ProofPdf", request);
        }

        public Task<ApiResult<SalesOrderPdfPrintResult>> FreeReceiptPdfAsync(FreeReceiptPdfRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderPdfPrintResult>("/SalesOrder/FreeReceiptPdf", request);
        }

        public Task<ApiResult<PrepareOrderPaymentResult>> PrepareCustomerOrderPaymentAsync(PrepareOrderPaymentRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<PrepareOrderPaymentResult>("/SalesOrder/PrepareCustomerOrderPayment", request);
        }

        /// <summary>
        /// Returns a plan without cancelling anything here. The two methods that follow take their
        /// own request types and share CustomerOrderCancellationResult.
        /// </summary>
        public Task<ApiResult<CustomerOrderCancellationPlan>> GetCustomerOrderCancellationPlanAsync(
            CustomerOrderCancellationPlanRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CustomerOrderCancellationPlan>(
                "/SalesOrder/CustomerOrderCancellationPlan", request);
        }

        /// <summary>
        /// Shares its result type with KeepDepositsAndCancelAsync, so callers can handle either
        /// outcome with one result shape.
        /// </summary>
        public Task<ApiResult<CustomerOrderCancellationResult>> RefundDepositsAndCancelAsync(
            RefundDepositsAndCancelRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CustomerOrderCancellationResult>(
                "/SalesOrder/RefundDepositsAndCancel", request);
        }

        public Task<ApiResult<CustomerOrderCancellationResult>> KeepDepositsAndCancelAsync(
            KeepDepositsAndCancelRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CustomerOrderCancellationResult>(
                "/SalesOrder/KeepDepositsAndCancel", request);
        }

        /// <summary>
        /// Separate from GetCustomerOrderCancellationPlanAsync: it has its own route, request type
        /// and CancellationPlan result.
        /// </summary>
        public Task<ApiResult<CancellationPlan>> GetCancellationPlanAsync(
            CancellationPlanRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CancellationPlan>(
                "/SalesOrder/CancellationPlan", request);
        }

        public Task<ApiResult<CreateNegativeSalesOrderResult>> CreateNegativeSalesOrderAsync(CreateNegativeSalesOrderRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CreateNegativeSalesOrderResult>("/SalesOrder/CreateNegativeSalesOrder", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> UpdateSalesOrderInformationAsync(UpdateSalesOrderInformationRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/UpdateSalesOrderInformation", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ChangeSalesOrderCustomerAsync(ChangeSalesOrderCustomerRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/ChangeSalesOrderCustomer", request);
        }

        public Task<ApiResult<bool>> FreeSalesLocationItemsAsync()
        {
            // Sends null as the body, so the request has no parameters. The bool is whatever the
            // server returns.
            return _UniversalApiRequestService.ExecutePost<bool>("/SalesOrderGesture/FreeSalesLocationItems", null);
        }

        public Task<ApiResult<SalesOrder>> TransferLimToTableAsync(LimToTableRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrder>("/SalesOrderGesture/TransferLimToTable", request);
        }

        public Task<ApiResult<SalesOrder>> ReOrderSalesOrderAsync(ReOrderSalesOrderRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrder>("/SalesOrderGesture/ReOrderSalesOrder", request);
        }

        /// <summary>
        /// Returns an array rather than the List&lt;SalesOrder&gt; used by the sales-order list
        /// methods.
        /// </summary>
        public Task<ApiResult<SalesOrder[]>> GetCartRequestsAsync(CartFilter filter)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrder[]>("/Cart/List", filter);
        }

        /// <summary>
        /// Refuse and Restore take the same CartInfoTransaction and both return CartDocumentResult.
        /// AcceptCartAsync takes the same transaction but returns a SalesOrderMobileObject.
        /// </summary>
        public Task<ApiResult<CartDocumentResult>> RefuseCartAsync(CartInfoTransaction transaction)
        {
            return _UniversalApiRequestService.ExecutePost<CartDocumentResult>("/Cart/Refuse", transaction);
        }

        public Task<ApiResult<CartDocumentResult>> RestoreCartAsync(CartInfoTransaction transaction)
        {
            return _UniversalApiRequestService.ExecutePost<CartDocumentResult>("/Cart/Restore", transaction);
        }

        /// <summary>
        /// Unlike Refuse and Restore, the result here is a mobile sales-order object, the same type
        /// the edit methods return.
        /// </summary>
        public Task<ApiResult<SalesOrderMobileObject>> AcceptCartAsync(CartInfoTransaction transaction)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderMobileObject>("/Cart/Accept", transaction);
        }

        public Task<ApiResult<ChangeSalesOrderUserResult>> ChangeSalesOrderUserAsync(ChangeSalesOrderUserRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<ChangeSalesOrderUserResult>("/SalesOrderGesture/ChangeSalesOrderUser", request);
        }

        public Task<ApiResult<SalesOrder>> FixSalesOrderPaymentsAsync(FixSalesOrderPaymentsRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrder>("/SalesOrderGesture/FixSalesOrderPayments", request);
        }

        public Task<ApiResult<SalesOrder>> ChangeGuestCountAsync(ChangeGuestCountRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrder>("/SalesOrderGesture/ChangeGuestCount", request);
        }

        public Task<ApiResult<CancelSalesOrderResult>> CancelSalesOrderAsync(CancelSalesOrderRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CancelSalesOrderResult>("/SalesOrder/CancelSalesOrder", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> SetSalesOrderDiscountAsync(SetSalesOrderDiscountRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/SetDiscount", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> FreeSalesOrderAsync(FreeSalesOrderRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/FreeSalesOrder", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> DeclareLostAsync(DeclareLostRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/DeclareLost", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ReturnProductAsync(ReturnProductRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/ReturnProduct", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ChangeSalesTypeAsync(ChangeSalesTypeRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/ChangeSalesType", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> TransformSalesOrderAsync(TransformSalesOrderRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/TransformSalesOrder", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> TransformToCustomerOrderAsync(TransformToCustomerOrderRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/TransformToCustomerOrder", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> ComputeOffersAsync(ComputeOffersRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/ComputeOffers", request);
        }

        public Task<ApiResult<SalesOrderGestureResult>> CancelOffersAsync(CancelOffersRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderGestureResult>("/SalesOrder/CancelOffers", request);
        }

        public Task<ApiResult<PrintLostResult>> PrintLostAsync(PrintLostRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<PrintLostResult>("/SalesOrder/PrintLost", request);
        }

        public Task<ApiResult<PrintCreditNoteResult>> PrintCreditNoteAsync(PrintCreditNoteRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<PrintCreditNoteResult>("/SalesOrder/PrintCreditNote", request);
        }

        /// <summary>
        /// A parameterless GET that reports the current CashAutomate status, independent of any
        /// operation id.
        /// </summary>
        public Task<ApiResult<CashAutomateStatus>> GetCashAutomateStatusAsync()
        {
            return _UniversalApiRequestService.ExecuteGet<CashAutomateStatus>("/CashAutomate/Status");
        }

        public Task<ApiResult<CashAutomateOperation>> StartCashAutomateAsync(CashAutomateStartRequest request)
        {
            // Returns a CashAutomateOperation. Poll and Cancel need an operation id, and this
            // class does not keep one between calls, so the caller must hold it.
            return _UniversalApiRequestService.ExecutePost<CashAutomateOperation>("/CashAutomate/Start", request);
        }

        public Task<ApiResult<CashAutomateOperation>> PollCashAutomateAsync(string operationId)
        {
            // Wraps the bare id in a new CashAutomateOperationRequest; the id is sent without any
            // check, including null or empty.
            return _UniversalApiRequestService.ExecutePost<CashAutomateOperation>("/CashAutomate/Poll",
                new CashAutomateOperationRequest { OperationId = operationId });
        }

        public Task<ApiResult<CashAutomateOperation>> CancelCashAutomateAsync(string operationId)
        {
            // Same request shape as PollCashAutomateAsync on the Cancel route, returning the
            // operation as the server reports it.
            return _UniversalApiRequestService.ExecutePost<CashAutomateOperation>("/CashAutomate/Cancel",
                new CashAutomateOperationRequest { OperationId = operationId });
        }

        public Task<ApiResult<PmsStatus>> GetPmsStatusAsync()
        {
            return _UniversalApiRequestService.ExecuteGet<PmsStatus>("/SalesOrder/PmsStatus");
        }

        /// <summary>
        /// A parameterless GET; any filtering of reservations is done by the server.
        /// </summary>
        public Task<ApiResult<ApaleoReservationsResult>> GetApaleoReservationsAsync()
        {
            return _UniversalApiRequestService.ExecuteGet<ApaleoReservationsResult>("/SalesOrder/ApaleoReservations");
        }

        public Task<ApiResult<ApaleoTransferResult>> TransferSalesOrderToApaleoAsync(ApaleoTransferRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<ApaleoTransferResult>("/SalesOrder/ApaleoTransfer", request);
        }

        public Task<ApiResult<GeHoInvoicesResult>> GetGeHoInvoicesAsync()
        {
            return _UniversalApiRequestService.ExecuteGet<GeHoInvoicesResult>("/SalesOrder/GeHoInvoices");
        }

        public Task<ApiResult<ApaleoTransferResult>> TransferSalesOrderToGeHoAsync(GeHoTransferRequest request)
        {
            // Reuses ApaleoTransferResult as its result type, so both transfer methods return the
            // same shape despite taking different request types.
            return _UniversalApiRequestService.ExecutePost<ApaleoTransferResult>("/SalesOrder/GeHoTransfer", request);
        }

        public Task<ApiResult<CreateSalesOrderProofResult>> CreateSalesOrderProofAsync(CreateSalesOrderProofRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<CreateSalesOrderProofResult>("/SalesOrder/CreateSalesOrderProof", request);
        }

        /// <summary>
        /// Returns the int the server sends back; nothing here interprets it.
        /// </summary>
        public Task<ApiResult<int>> SetxFlagToSalesOrdersFromFilterAsync(SetxFlagToSalesOrdersRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<int>("/SalesOrder/SetxFlagToSalesOrdersFromFilter", request);
        }

        public Task<ApiResult<List<SalesOrder>>> GetArchivedSalesOrdersApiAsync(SalesOrderFilter filter)
        {
            // Same filter type and extra arguments as GetSalesOrdersApiAsync, differing only in
            // route.
            return _UniversalApiRequestService.ExecutePost<List<SalesOrder>>("/SalesOrder/ArchivedSalesOrders", filter, "app/json", "gzip");
        }

        public Task<ApiResult<SalesOrder>> GetSalesOrderApiAsync(Guid salesOrderId)
        {
            // Shares its route with SaveSalesOrderApiAsync; only the verb differs, GET with the id
            // here and PUT with the full order there. The id is sent in the default 36-character
            // Guid format.
            return _UniversalApiRequestService.ExecuteGetWithId<SalesOrder>("/SalesOrder/SalesOrder", salesOrderId.ToString());
        }

        public Task<ApiResult<SalesOrder>> SaveSalesOrderApiAsync(SalesOrder salesOrder)
        {
            // The only PUT in the class; the whole SalesOrder is sent, and the server's version
            // comes back.
            return _UniversalApiRequestService.ExecutePut<SalesOrder>("/SalesOrder/SalesOrder", salesOrder);
        }

        /// <summary>
        /// Sends the mobile object for checking and receives the server's version of it, without
        /// starting or ending an edit on this side.
        /// </summary>
        public Task<ApiResult<SalesOrderMobileObject>> CheckSalesOrderMobileObjectApiAsync(SalesOrderMobileObject salesOrderMobileObject)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderMobileObject>("/SalesOrder/CheckSalesOrderMobileObject", salesOrderMobileObject);
        }

        /// <summary>
        /// Takes the mobile object instead of a SalesOrder, unlike BeginEditSalesOrderApiAsync and
        /// EndEditSalesOrderApiAsync.
        /// </summary>
        public Task<ApiResult<SalesOrderMobileObject>> AbortEditSalesOrderMobileObjectApiAsync(SalesOrderMobileObject salesOrderMobileObject)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderMobileObject>("/SalesOrder/AbortEditSalesOrderMobileObject", salesOrderMobileObject);
        }

        /// <summary>
        /// Same pass-through pattern as the sales-order mobile action: the object is sent, and the
        /// same type comes back.
        /// </summary>
        public Task<ApiResult<ClosedReportMobileActionObject>> PostClosedReportMobileActionObjectApiAsync(ClosedReportMobileActionObject closedReportMobileActionObject)
        {
            return _UniversalApiRequestService.ExecutePost<ClosedReportMobileActionObject>("/SalesOrder/ClosedReportMobileActionObject", closedReportMobileActionObject);
        }

        #endregion

    }
}
