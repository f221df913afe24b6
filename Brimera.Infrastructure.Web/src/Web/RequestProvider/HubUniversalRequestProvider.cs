/*
 * Sends universal API requests to the hub client and makes sure each request carries a POS machine
 * id first. When the request has no id, the id is taken from the pos_machine_id claim of the
 * current authentication state and written back onto the request. If the claim is missing too, a
 * failure result is returned without contacting the hub.
 */
using Brimera.Infrastructure.Web.Api;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Threading.Tasks;

namespace Brimera.Infrastructure.Web.RequestProvider;

public class HubUniversalRequestProvider : IUniversalRequestProvider
{
    private readonly IHubRestApiClient _HubApiClient;
    private readonly ILogger<HubUniversalRequestProvider> _Logger;
    private readonly AuthenticationStateProvider _AuthProvider;

    public HubUniversalRequestProvider(IHubRestApiClient hubApiClient, AuthenticationStateProvider authProvider, ILogger<HubUniversalRequestProvider> logger)
    {
        _HubApiClient = hubApiClient;
        _Logger = logger;
        _AuthProvider = authProvider;
    }

    public async Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.Default, CancellationToken cancellationToken = default)
    {
        // Asegurar que se tiene el PosMachineId proveniente del token local 
        string posMachineId = request.PosId;
        
        // A whitespace-only id counts as missing. An id already on the request always wins over
        // the claim.
        if (string.IsNullOrWhiteSpace(posMachineId))
        {
            var authState = await _AuthProvider.GetAuthenticationStateAsync();
            var user = authState.User;
            if (user != null)
                posMachineId = user.FindFirst("pos_machine_id")?.Value ?? "";

            if (string.IsNullOrWhiteSpace(posMachineId))
            {
                return ApiResult<ApiResponse>.Failure("POS Machine ID is missing in the request.");
            }
            // Writing the id back means the request object sent to the hub carries the same id
            // that is passed alongside it.
            request.PosId = posMachineId;
        }

        // Exceptions from the hub client are not caught here.
        return await _HubApiClient.ExecuteApiRequest(posMachineId, request, cancellationToken);
    }

    /// <summary>
    /// No token is held, so there is nothing to reset.
    /// </summary>
    public void ResetToken() { }
}
