/*
 * Reads, saves and deletes suppliers through the injected IUniversalApiService, with overloads
 * that accept either a supplier id or a Supplier object. The object overloads read SupplierId and
 * delegate to the id versions, so both forms reach the same route.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
	public class SupplierApiService
	{
		private readonly IUniversalApiService _UniversalApiRequestService;

		public SupplierApiService(IUniversalApiService universalApiRequestService)
		{
			_UniversalApiRequestService = universalApiRequestService;
		}

		public async Task<ApiResult<Supplier[]>> GetSuppliersApiAsync()
		{
			return await _UniversalApiRequestService.ExecuteGet<Supplier[]>("/Supplier/Suppliers");
		}

		public async Task<ApiResult<Supplier>> GetSupplierApiAsync(Guid supplierId)
		{
			return await _UniversalApiRequestService.ExecuteGetWithId<Supplier>("/Supplier/Supplier", supplierId.ToString());
		}

		/// <summary>
		/// Because the method is async, a null supplier raises NullReferenceException inside the
		/// returned task rather than at the call site.
		/// </summary>
		public async Task<ApiResult<Supplier>> GetSupplierApiAsync(Supplier supplier)
		{
			return await GetSupplierApiAsync(supplier.SupplierId);
		}

		public async Task<ApiResult<Supplier>> SaveSupplierApiAsync(Supplier supplier)
		{
			return await _UniversalApiRequestService.ExecutePost<Supplier>("/Supplier/Supplier", supplier);
		}

		public async Task<ApiResult<bool>> DeleteSupplierApiAsync(Guid supplierId)
		{
			// ExecuteDelete takes no type argument and already returns ApiResult<bool>, which is
			// passed straight through.
			return await _UniversalApiRequestService.ExecuteDelete("/Supplier/Supplier", supplierId.ToString());
		}

		public async Task<ApiResult<bool>> DeleteSupplierApiAsync(Supplier supplier)
		{
			return await DeleteSupplierApiAsync(supplier.SupplierId);
		}
	}
}
