using SelvoLio.Models;

namespace SelvoLio.Services;

/// <summary>
/// Extensions pour faciliter l'utilisation du service d'inactivité
/// </summary>
public static class InactivityTimeoutServiceExtensions
{
    /// <summary>
    /// Configure facilement le service avec les paramètres les plus courants
    /// </summary>
    /// <param name="service">Le service</param>
    /// <param name="configuration">La configuration</param>
    /// <param name="isOverlay">Affiche le dialogue d'avertissement en overlay sur l'écran courant</param>
    public static void ConfigureAndStart(this IInactivityTimeoutService service,
        InactivityTimeoutConfiguration configuration,
        bool isOverlay = false)
    {
        // Extension methods can be called on null, so the check is explicit.
        if (service == null)
            throw new ArgumentNullException(nameof(service));

        // Set before UpdateConfiguration and Start so the first warning already uses the chosen
        // display mode.
        service.IsOverlay = isOverlay;
        service.UpdateConfiguration(configuration);
        service.Start();
    }
}
