/*
 * Handles stock, inventory and supplier-order work on the remote API through the /Stock,
 * /Inventory and /SupplierOrder routes. Each method maps to one endpoint on the injected
 * IUniversalApiService: reads by id use ExecuteGetWithId, filtered reads send their filter object
 * with ExecuteGetWithObject, and changes are posted. Several methods take a bare Guid, string or
 * date and wrap it in a small request object so callers never build those payloads. The class
 * keeps no state besides the service and enforces no order of calls, such as creating a form,
 * adding lines and closing it.
 */
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
	public class StockApiService
	{
		private readonly IUniversalApiService _UniversalApiRequestService;

		public StockApiService(IUniversalApiService universalApiService)
		{
			_UniversalApiRequestService = universalApiService;
		}

		public Task<ApiResult<ProductInStock>> GetProductStockAsync(Guid productId)
		{
			return _UniversalApiRequestService.ExecuteGetWithId<ProductInStock>("/Stock/ProductStock", productId.ToString());
		}

		public Task<ApiResult<StockMovementResult>> AddMovementApiAsync(StockMovementRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<StockMovementResult>("/Stock/AddMovement", request);
		}

		/// <summary>
		/// Movements and ProductMovements take the same filter and result types and differ only in
		/// their route.
		/// </summary>
		public Task<ApiResult<ProductStockMovementLine[]>> GetMovementsAsync(ProductStockMovementFilter filter)
		{
			return _UniversalApiRequestService.ExecuteGetWithObject<ProductStockMovementLine[]>("/Stock/Movements", filter);
		}

		public Task<ApiResult<ProductStockMovementLine[]>> GetProductMovementsAsync(ProductStockMovementFilter filter)
		{
			return _UniversalApiRequestService.ExecuteGetWithObject<ProductStockMovementLine[]>("/Stock/ProductMovements", filter);
		}

		public Task<ApiResult<InventoryFormGetResult>> GetInventoryFormsAsync(InventoryFormFilter filter)
		{
			return _UniversalApiRequestService.ExecuteGetWithObject<InventoryFormGetResult>("/Inventory/InventoryForms", filter);
		}

		public Task<ApiResult<InventoryFormResult>> NewInventoryFormApiAsync(InventoryNewFormRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<InventoryFormResult>("/Inventory/NewForm", request);
		}

		public Task<ApiResult<InventoryAddLinesResult>> AddInventoryLinesApiAsync(InventoryAddLinesRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<InventoryAddLinesResult>("/Inventory/AddLines", request);
		}

		public Task<ApiResult<InventoryCloseFormResult>> CloseInventoryFormApiAsync(InventoryCloseFormRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<InventoryCloseFormResult>("/Inventory/CloseForm", request);
		}

		/// <summary>
		/// The id is posted inside an InventoryFormIdRequest body, not in the path.
		/// </summary>
		public Task<ApiResult<InventoryForm>> DeleteInventoryFormApiAsync(Guid salesOrderId)
		{
			return _UniversalApiRequestService.ExecutePost<InventoryForm>("/Inventory/DeleteForm", new InventoryFormIdRequest
			{
				SalesOrderId = salesOrderId
			});
		}

		/// <summary>
		/// The reference string is copied unchanged into InventoryCloseCampaignRequest, null
		/// included.
		/// </summary>
		public Task<ApiResult<InventoryCloseCampaignResult>> CloseInventoryCampaignApiAsync(string refData)
		{
			return _UniversalApiRequestService.ExecutePost<InventoryCloseCampaignResult>("/Inventory/CloseCampaign", new InventoryCloseCampaignRequest
			{
				RefData = refData
			});
		}

		public Task<ApiResult<InventoryFormResult>> DuplicateInventoryFormApiAsync(InventoryDuplicateFormRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<InventoryFormResult>("/Inventory/DuplicateForm", request);
		}

		/// <summary>
		/// When the date is omitted, the request carries a null InventoryDate; nothing here picks a
		/// date in its place.
		/// </summary>
		public Task<ApiResult<StockInventoryCloseResult>> CloseStockInventoryApiAsync(DateTime? inventoryDate = null)
		{
			return _UniversalApiRequestService.ExecutePost<StockInventoryCloseResult>("/Stock/CloseInventory", new StockInventoryCloseRequest
			{
				InventoryDate = inventoryDate
			});
		}

		public Task<ApiResult<SupplierDocumentResult>> NewSupplierOrderApiAsync(SupplierNewOrderRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<SupplierDocumentResult>("/SupplierOrder/NewOrder", request);
		}

		public Task<ApiResult<SupplierValidateResult>> ValidateSupplierReceiptApiAsync(SupplierReceiptValidateRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<SupplierValidateResult>("/SupplierOrder/ValidateReceipt", request);
		}

		/// <summary>
		/// New orders and new receipts use the same request and reply types; only the route
		/// differs.
		/// </summary>
		public Task<ApiResult<SupplierDocumentResult>> NewSupplierReceiptApiAsync(SupplierNewOrderRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<SupplierDocumentResult>("/SupplierOrder/NewReceipt", request);
		}

		public Task<ApiResult<SupplierOrder>> SaveSupplierOrderApiAsync(SupplierOrderSaveRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<SupplierOrder>("/SupplierOrder/Save", request);
		}

		/// <summary>
		/// Delete and Finalize both wrap the id in a SupplierOrderIdRequest. Delete replies with a
		/// SupplierOrder and Finalize with a SupplierFinalizeResult.
		/// </summary>
		public Task<ApiResult<SupplierOrder>> DeleteSupplierOrderApiAsync(Guid salesOrderId)
		{
			return _UniversalApiRequestService.ExecutePost<SupplierOrder>("/SupplierOrder/Delete", new SupplierOrderIdRequest
			{
				SalesOrderId = salesOrderId
			});
		}

		public Task<ApiResult<SupplierFinalizeResult>> FinalizeSupplierOrderApiAsync(Guid salesOrderId)
		{
			return _UniversalApiRequestService.ExecutePost<SupplierFinalizeResult>("/SupplierOrder/Finalize", new SupplierOrderIdRequest
			{
				SalesOrderId = salesOrderId
			});
		}

		public Task<ApiResult<SupplierDocumentResult>> DuplicateSupplierOrderApiAsync(SupplierDuplicateRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<SupplierDocumentResult>("/SupplierOrder/Duplicate", request);
		}

		/// <summary>
		/// This is the only method here that uses ExecutePostWithId. The id string goes to the
		/// service as an id rather than in a body object, and the reply is typed as raw bytes.
		/// </summary>
		public Task<ApiResult<byte[]>> GetSupplierDocumentPdfApiAsync(Guid salesOrderId)
		{
			return _UniversalApiRequestService.ExecutePostWithId<byte[]>("/SupplierOrder/Pdf", salesOrderId.ToString());
		}

		/// <summary>
		/// SetLines and AddLines both post lines to a form but use different request and reply
		/// types.
		/// </summary>
		public Task<ApiResult<InventoryForm>> SetInventoryLinesApiAsync(InventoryLinesRequest request)
		{
			return _UniversalApiRequestService.ExecutePost<InventoryForm>("/Inventory/SetLines", request);
		}

		public Task<ApiResult<InventoryLineGetResult>> GetInventoryLinesAsync(Guid salesOrderId)
		{
			return _UniversalApiRequestService.ExecuteGetWithId<InventoryLineGetResult>("/Inventory/InventoryLines", salesOrderId.ToString());
		}

		public Task<ApiResult<SupplierOrderGetResult>> GetSupplierDocumentsAsync(SupplierOrderFilter filter, bool receipts)
		{
			// The flag picks the route: true reads /SupplierOrder/SupplierReceipts and false reads
			// /SupplierOrder/SupplierOrders. The filter and result type are the same either way.
			return _UniversalApiRequestService.ExecuteGetWithObject<SupplierOrderGetResult>((receipts ? "/SupplierOrder/SupplierReceipts" : "/SupplierOrder/SupplierOrders"), filter);
		}

		public Task<ApiResult<SupplierOrderLineGetResult>> GetSupplierOrderLinesAsync(Guid salesOrderId)
		{
			return _UniversalApiRequestService.ExecuteGetWithId<SupplierOrderLineGetResult>("/SupplierOrder/SupplierOrderLines", salesOrderId.ToString());
		}
	}
}
