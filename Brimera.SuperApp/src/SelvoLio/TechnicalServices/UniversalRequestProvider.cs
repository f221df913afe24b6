/*
 * Routes universal API requests to the web API, cloud or POS provider according to flags on the
 * current business context. Resetting authentication here resets all three providers together.
 */
using Brimera.Objects.Api.Universal;
using Brimera.TechnicalServices;

namespace SelvoLio.TechnicalServices
{
    public class UniversalRequestProvider : IUniversalRequestProvider
    {
        private readonly ICloudRequestProvider _CloudRequestProvider;
        private readonly IPosRequestProvider _PosRequestProvider;
        private readonly IApiRequestProvider _ApiRequestProvider;

        public UniversalRequestProvider(IPosRequestProvider posRequestProvider, IApiRequestProvider apiRequestProvider, ICloudRequestProvider cloudRequestProvider)
        {
            _PosRequestProvider = posRequestProvider;
            _ApiRequestProvider = apiRequestProvider;
            _CloudRequestProvider = cloudRequestProvider;
        }

        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
        {
            // The web API path wins when both flags are set, and its route embeds WebApiPosId.
            // With neither flag set, the POS provider handles the request.
            if (Brimera.ApplicationObjects.BusinessContext.Current.UseWebApiConnection)
            {
                return _ApiRequestProvider.PostAsync<ApiResponse>($"api/v1/universal/{Brimera.ApplicationObjects.BusinessContext.Current.WebApiPosId}", request, httpClientConfiguration, cancellationToken);
            }
            else if (Brimera.ApplicationObjects.BusinessContext.Current.UseCloudConnection)
            {
                // The cloud provider's PostAsync is given no cancellation token, so this path
                // cannot be cancelled by the caller.
                return _CloudRequestProvider.PostAsync<ApiResponse>("ExecuteApiRequest", request, httpClientConfiguration);
            }

            return _PosRequestProvider.PostAsync<ApiResponse>("ExecuteApiRequest", request, httpClientConfiguration, cancellationToken);
        }

        /// <summary>
        /// The API provider resets its token, while the POS and cloud providers drop their cached
        /// clients so the next request builds new ones.
        /// </summary>
        public void ResetToken()
        {
            _ApiRequestProvider.ResetToken();
            _PosRequestProvider.RefreshConnection();
            _CloudRequestProvider.RefreshConnection();
        }
    }
}
