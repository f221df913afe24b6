namespace Brimera.Objects.Services.BusinessServices;

/// <summary>
/// The secure settings the app's view models read: the credentials and keys of
/// ISuperSecureSettingsService and the cloud server index.
/// </summary>
public interface ISecureSettingsService : ISuperSecureSettingsService
{
    int CloudSvrIndex { get; set; }
}
