/*
 * Async contract returning a ConnectedServicesResult for a target, cancellable through an optional
 * token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects.ApiClient.ConnectedServices
{
    public interface IConnectedServicesProvider
    {
        Task<ConnectedServicesResult> GetAsync(ConnectedServicesTarget target, CancellationToken cancellationToken = default);
    }
}
