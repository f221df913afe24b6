using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using SelvoLio.Views;

namespace SelvoLio.Services;

/// <summary>Service d'activation du mode développeur.</summary>
/// <remarks>Active le mode développeur avec un code secret partagé.</remarks>
public class DevModeActivationService
{
    /// <summary>Service de réglages communs de l'application.</summary>
    private readonly ICommonSettingsService _SettingsService;

    /// <summary>Service de notifications popup à l'écran.</summary>
    private readonly ViewModelService _ViewModelService;

    /// <summary>Code secret partagé qui débloque le mode développeur.</summary>
    private const string DevModeSecretCode = "<DEV_MODE_CODE>";

    /// <summary>Initialise le service d'activation du mode développeur.</summary>
    /// <param name="settingsService">Service de réglages communs pour persister l'état du mode développeur.</param>
    /// <param name="viewModelService">Service de notifications pour afficher les popups de validation.</param>
    public DevModeActivationService(ICommonSettingsService settingsService, ViewModelService viewModelService)
    {
        _SettingsService = settingsService;
        _ViewModelService = viewModelService;
    }

    /// <summary>Tente d'activer le mode développeur avec un code.</summary>
    /// <param name="code">Code secret saisi par l'utilisateur.</param>
    /// <returns>Vrai si le mode développeur a été activé.</returns>
    /// <remarks>Persiste l'état dans les réglages et affiche un popup de confirmation ou d'échec.</remarks>
    public async Task<bool> TryEnableDevModeAsync(string code)
    {
        // Null and whitespace are rejected first. The comparison is ordinal and case-sensitive.
        if (string.IsNullOrWhiteSpace(code) || code != DevModeSecretCode)
        {
            // The popup is not awaited, so the method returns without waiting for it.
            _ViewModelService.ShowPopupAsync("Code incorrect", 2000, "#323232", "White");
            return false;
        }

        // Both the persisted setting and the runtime SystemConfig flag are set, so the mode
        // applies now as well as to later reads of the setting.
        _SettingsService.IsDevMode = true;
        SystemConfig.IsDevMode = true;
        _ViewModelService.ShowPopupAsync("Mode développeur activé", 2000, "#323232", "White");
        return true;
    }
}
