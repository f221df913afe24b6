/*
 * Wraps the sales-order line endpoints of the remote API: one read that returns all lines of a
 * sales order, and eight edit operations that each post a request object and get back a
 * SalesOrderDetailEditResult. Every method hands its route and payload to the injected
 * IUniversalApiService and returns that service's task unchanged, so success, failure and the
 * reply all arrive inside ApiResult. The class holds no state besides that service, so one
 * instance can serve any number of calls in any order.
 */
using Brimera.TechnicalServices;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class SalesOrderDetailApiService
    {
        /// <summary>
        /// The only dependency; every call in the class goes through it.
        /// </summary>
        private readonly IUniversalApiService _UniversalApiRequestService;

        public SalesOrderDetailApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        /// <summary>
        /// Only this read passes an explicit client configuration (Medium) and a cancellation
        /// token. The post methods below take the service's defaults for those omitted parameters
        /// and cannot be cancelled from here.
        /// </summary>
        public Task<ApiResult<List<SalesOrderDetail>>> GetSalesOrderDetailsApiAsync(Guid salesOrderId, CancellationToken cancellationToken = default)
        {
            EHttpClientConfiguration eHttpClientConfiguration = EHttpClientConfiguration.Medium;
            // The Guid is sent in its default string form as the id argument, together with the
            // same content string the other services pass.
            return _UniversalApiRequestService.ExecuteGetWithId<List<SalesOrderDetail>>("/SalesOrderDetail/SalesOrderDetails", salesOrderId.ToString(), "app/json", eHttpClientConfiguration, cancellationToken);
        }

        /// <summary>
        /// The edit methods pass the caller's request through untouched; nothing here checks it
        /// before posting.
        /// </summary>
        public Task<ApiResult<SalesOrderDetailEditResult>> SetUnitPriceAsync(SetSalesOrderDetailPriceRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/SetUnitPrice", request);
        }

        public Task<ApiResult<SalesOrderDetailEditResult>> ChangeSetAsync(ChangeSalesOrderDetailProductRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/ChangeSet", request);
        }

        public Task<ApiResult<SalesOrderDetailEditResult>> SeparateSetAsync(SeparateSalesOrderDetailRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/SeparateSet", request);
        }

        public Task<ApiResult<SalesOrderDetailEditResult>> SplitAsync(SplitSalesOrderDetailRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/Split", request);
        }

        public Task<ApiResult<SalesOrderDetailEditResult>> SetDiscountAsync(SetSalesOrderDetailDiscountRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/SetDiscount", request);
        }

        public Task<ApiResult<SalesOrderDetailEditResult>> FreeAsync(FreeSalesOrderDetailRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/Free", request);
        }

        public Task<ApiResult<SalesOrderDetailEditResult>> SetShippedAsync(SetSalesOrderDetailShippedRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/SetShipped", request);
        }

        public Task<ApiResult<SalesOrderDetailEditResult>> SplitInTwoAsync(SplitSalesOrderDetailInTwoRequest request)
        {
            return _UniversalApiRequestService.ExecutePost<SalesOrderDetailEditResult>("/SalesOrderDetail/SplitInTwo", request);
        }
    }
}
