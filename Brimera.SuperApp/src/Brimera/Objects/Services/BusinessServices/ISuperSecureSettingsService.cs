/*
 * Declares read-write settings for web API and cloud credentials, a server key and a cloud server
 * index.
 */
namespace Brimera.Objects.Services.BusinessServices
{
    public interface ISuperSecureSettingsService
    {
        string WebApiUser { get; set; }
        string WebApiPassword { get; set; }
        string ServerSecretKey { get; set; }
        string CloudUserName { get; set; }
        string CloudPassword { get; set; }
        int CloudSvrIndex { get; set; }
    }
}
