/*
 * Async contract to associate a device id with a machine id, dissociate by machine id and user
 * name, and list a machine's dissociation entries. Every call takes an optional cancellation
 * token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects.ApiClient.DeviceLicence
{
    public interface IDeviceLicenceProvider
    {
        Task<DeviceLicenceResult> AssociateAsync(string machineId, string deviceId, CancellationToken cancellationToken = default);
        Task<DeviceLicenceResult> DissociateAsync(string machineId, string userName, CancellationToken cancellationToken = default);
        Task<IReadOnlyList<DissociationEntry>> GetDissociationsAsync(string machineId, CancellationToken cancellationToken = default);
    }
}
