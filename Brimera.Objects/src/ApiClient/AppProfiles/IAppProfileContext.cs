/*
 * Exposes an app profile target and a profile id as a read-only pair.
 */
namespace Brimera.Objects.ApiClient.AppProfiles
{
    public interface IAppProfileContext
    {
        AppProfileTarget Target { get; }
        string ProfileId { get; }
    }
}
