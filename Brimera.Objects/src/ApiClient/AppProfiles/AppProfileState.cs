/*
 * Names the three states an app profile outcome can take.
 */
namespace Brimera.Objects.ApiClient.AppProfiles
{
    public enum AppProfileState
    {
        Known,
        None,
        Unknown
    }
}
