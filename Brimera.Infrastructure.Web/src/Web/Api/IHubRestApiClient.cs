/*
 * Declares the Hub REST client for reaching a POS machine by its id. It can send a named command
 * with an optional payload, ping the machine, read its connection status, or run a universal API
 * request whose outcome is wrapped in an ApiResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Brimera.Objects.Messaging.Commands.Core;
using RenriLia.Hub.Objects.Contracts;

namespace Brimera.Infrastructure.Web.Api
{
    /// <summary>
    /// Client HTTP dédié à l'API REST du Hub.
    /// </summary>
    public interface IHubRestApiClient
    {
        Task<CommandResponse> SendCommandAsync(string posMachineId, ECommandName command, object? payload = null, CancellationToken cancellationToken = default);
        Task<bool> PingPosAsync(string posMachineId, CancellationToken cancellationToken = default);
        Task<PosConnectionStatusDto?> GetPosStatusAsync(string posMachineId, CancellationToken cancellationToken = default);
        Task<Brimera.TechnicalServices.ApiResult<Brimera.Objects.Api.Universal.ApiResponse>> ExecuteApiRequest(string posMachineId, Brimera.Objects.Api.Universal.ApiRequest request, CancellationToken cancellationToken = default);
    }
}
