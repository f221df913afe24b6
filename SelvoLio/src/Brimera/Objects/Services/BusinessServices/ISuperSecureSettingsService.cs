/*
 * Declares credential and key settings as read-write strings: API login, server secret, cloud
 * login, pairing token and hub identifiers. The interface extends no other settings contract.
 */
namespace Brimera.Objects.Services.BusinessServices;

public interface ISuperSecureSettingsService
{
    string WebApiUser { get; set; }
    string WebApiPassword { get; set; }
    string ServerSecretKey { get; set; }
    string CloudUserName { get; set; }
    string CloudPassword { get; set; }
    string PeltarixPairingToken { get; set; }
    string HubPosId { get; set; }
    string HubApiKey { get; set; }
    string HubQueueKey { get; set; }
    string ConfigCacheKey { get; set; }
}
