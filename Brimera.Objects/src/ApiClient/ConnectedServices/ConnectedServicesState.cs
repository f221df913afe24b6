/*
 * States for connected services. Unverifiable is declared equal to Unknown, so the two are one
 * value and compare equal.
 */
namespace Brimera.Objects.ApiClient.ConnectedServices
{
    public enum ConnectedServicesState
    {
        Known,
        None,
        Unknown,
        Unverifiable = Unknown
    }
}
