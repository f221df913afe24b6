/*
 * Holds the shared universal API client for product sets in a readonly field, but the class
 * declares no request methods.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices
{
    public class ProductSetApiService
    {
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductSetApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }
    }
}
