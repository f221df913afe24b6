/*
 * Async contract that lists the app profiles for a target, and lists one profile id's applications
 * as strings within it. Each result is wrapped in AppProfileResult.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects.ApiClient.AppProfiles
{
    public interface IAppProfileProvider
    {
        Task<AppProfileResult<AppProfile>> GetProfilesAsync(AppProfileTarget target, CancellationToken cancellationToken = default);
        Task<AppProfileResult<string>> GetApplicationsAsync(AppProfileTarget target, string profileId, CancellationToken cancellationToken = default);
    }
}
