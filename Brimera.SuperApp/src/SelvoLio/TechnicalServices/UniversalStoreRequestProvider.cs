/*
 * Sends every universal API request through the API provider, with the POS id from the user store
 * in the route. No connection-mode flags are checked, so there is no cloud or POS fallback.
 */
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.Objects.Api.Universal;
using Brimera.TechnicalServices;

namespace SelvoLio.TechnicalServices
{
    public class UniversalStoreRequestProvider : IUniversalRequestProvider
    {
        private readonly IApiRequestProvider _ApiRequestProvider;
        private readonly UserStore _UserStore;

        public UniversalStoreRequestProvider(UserStore userStore, IApiRequestProvider apiRequestProvider)
        {
            _UserStore = userStore;
            _ApiRequestProvider = apiRequestProvider;
        }

        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
        {
            // The POS id is read on each call, so a change in the user store applies to the next
            // request.
            return _ApiRequestProvider.PostAsync<ApiResponse>($"api/v1/universal/{_UserStore.PosId}", request, httpClientConfiguration, cancellationToken);
        }

        /// <summary>
        /// Only the API provider's token is reset; this class holds no clients of its own.
        /// </summary>
        public void ResetToken()
        {
            _ApiRequestProvider.ResetToken();
        }
    }
}
