/*
 * Forwards commands, pings, status queries and universal API requests for a POS machine to the
 * Hub's REST endpoints through the injected HTTP service, with the machine id placed in each
 * request path. The methods handle errors differently: sending a command logs and rethrows, while
 * ping and status log and return false or null. API requests turn every failure into a failed
 * ApiResult.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Brimera.Infrastructure.Web.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Brimera.Objects.Messaging.Commands.Core;
using RenriLia.Hub.Objects.Contracts;
using Brimera.Objects;

using Brimera.TechnicalServices;

namespace Brimera.Infrastructure.Web.Api
{
	public sealed class HubRestApiClient : IHubRestApiClient
    {
        private readonly ICarreHttpService _HttpService;
        private readonly ILogger<HubRestApiClient> _Logger;
        /// <summary>
        /// Used only when SendCommandAsync must serialize a non-string payload: web defaults
        /// (camelCase names) plus case-insensitive property matching.
        /// </summary>
        private readonly JsonSerializerOptions _JsonOptions;

        public HubRestApiClient(
            ICarreHttpService httpService, 
            IOptions<HubApiOptions> options, 
            ILogger<HubRestApiClient> logger)
        {
            _HttpService = httpService ?? throw new ArgumentNullException(nameof(httpService));
            _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _JsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web) 
            { 
                PropertyNameCaseInsensitive = true 
            };
        }

        public async Task<CommandResponse> SendCommandAsync(string posMachineId, ECommandName command, object? payload = null, CancellationToken cancellationToken = default)
        {
            try
            {
                string commandName = command.ToCommandString();
                // If the payload is raw JSON string already, don't serialize it again
                string payloadJson = payload is string existingJson ? existingJson : JsonSerializer.Serialize(payload ?? new { }, _JsonOptions);

                // A string payload is treated as JSON that is already serialized and is sent
                // verbatim, while any other object is serialized. So "{\"id\":3}" goes out
                // unchanged, and a null payload becomes "{}" rather than "null".
                var request = new SendCommandRequest(commandName, payloadJson);

                // The Hub's reply is deserialized into a CommandResponse by the HTTP service and
                // handed back as is.
                var response = await _HttpService.PostAsync<SendCommandRequest, CommandResponse>($"/api/pos/{posMachineId}/command", request, cancellationToken);
                return response!;
            }
            catch (Exception ex)
            {
                // Failures are logged with the machine id and rethrown, so callers of this method
                // must handle exceptions themselves.
                _Logger.LogError(ex, "Exception lors de l'envoi de commande à {PosMachineId}", posMachineId);
                throw;
            }
        }

        /// <summary>
        /// Reports reachability only: any POST that completes counts as true whatever the Hub
        /// answers. Any exception, cancellation included, is logged and reported as false.
        /// </summary>
        public async Task<bool> PingPosAsync(string posMachineId, CancellationToken cancellationToken = default)
        {
            try
            {
                await _HttpService.PostAsync<object, object>($"/api/pos/{posMachineId}/ping", new { }, cancellationToken);
                return true;
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Erreur Ping POS {PosMachineId}", posMachineId);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the call throws, so callers cannot tell a failed request from an empty
        /// status.
        /// </summary>
        public async Task<PosConnectionStatusDto?> GetPosStatusAsync(string posMachineId, CancellationToken cancellationToken = default)
        {
            try
            {
                return await _HttpService.GetAsync<PosConnectionStatusDto>($"/api/pos/{posMachineId}/status", cancellationToken);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Erreur Status POS {PosMachineId}", posMachineId);
                return null;
            }
        }

        /// <summary>
        /// Sends the request to the dedicated api-request endpoint and unwraps the CommandResponse.
        /// No exception escapes, because every outcome becomes an ApiResult.
        /// </summary>
        public async Task<ApiResult<Brimera.Objects.Api.Universal.ApiResponse>> ExecuteApiRequest(string posMachineId, Brimera.Objects.Api.Universal.ApiRequest request, CancellationToken cancellationToken = default)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(posMachineId))
                    return ApiResult<Brimera.Objects.Api.Universal.ApiResponse>.Failure("POS Machine ID is required.");

                _Logger.LogInformation("Sending API_REQUEST to {PosMachineId} via dedicated endpoint", posMachineId);

                // Use dedicated endpoint instead of SendCommandAsync
                var response = await _HttpService.PostAsync<Brimera.Objects.Api.Universal.ApiRequest, CommandResponse>(
                    $"api/pos/{posMachineId}/api-request", request, cancellationToken);

                // Checks run in order: no response, a failure reported by the Hub (including its
                // ErrorMessage), empty Data, then Data that cannot be deserialized. The first
                // check that applies decides the failure message.
                if (response == null)
                    return ApiResult<Brimera.Objects.Api.Universal.ApiResponse>.Failure("No response received from Hub (timeout or offline).");

                if (!response.Success)
                    return ApiResult<Brimera.Objects.Api.Universal.ApiResponse>.Failure($"Hub Error: {response.ErrorMessage}");

                // The payload inside CommandResponse is the serialized ApiResponse from the POS
                if (string.IsNullOrEmpty(response.Data))
                    return ApiResult<Brimera.Objects.Api.Universal.ApiResponse>.Failure("Hub returned empty data.");

                // Data is decoded with ObjectHelper, not with _JsonOptions.
                var apiResponse = ObjectHelper.DeserializeObject<Brimera.Objects.Api.Universal.ApiResponse>(response.Data, false);
                
                if (apiResponse == null)
                    return ApiResult<Brimera.Objects.Api.Universal.ApiResponse>.Failure("Failed to deserialize ApiResponse from Hub data.");

                return ApiResult<Brimera.Objects.Api.Universal.ApiResponse>.Success(apiResponse);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Error executing API Request via Hub for {PosMachineId}", posMachineId);
                // Exceptions, cancellation included, become a failure that carries both the
                // message and the exception.
                return ApiResult<Brimera.Objects.Api.Universal.ApiResponse>.Failure(ex.Message, ex);
            }
        }
    }
}
