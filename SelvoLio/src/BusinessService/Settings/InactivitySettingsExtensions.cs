/*
 * Loads and saves the inactivity timeout configuration in MAUI Preferences, with one key per field
 * under an InactivityTimeout_ prefix. The getter builds a fresh object and falls back to a default
 * for each absent key; the setter writes all five fields. Both methods are static and take no this
 * parameter, so they are called on the class.
 */
using SelvoLio.Models;

namespace SelvoLio.BusinessService.Settings;

public static class InactivitySettingsExtensions
{
    /// <summary>
    /// Keys shared by the getter and setter; renaming one leaves values already stored on devices
    /// unread.
    /// </summary>
    private const string KeyIsEnabled = "InactivityTimeout_IsEnabled";
    private const string KeyInactivityDuration = "InactivityTimeout_InactivityDurationSeconds";
    private const string KeyWarningCountdown = "InactivityTimeout_WarningCountdownSeconds";
    private const string KeyWarningMessage = "InactivityTimeout_WarningMessage";
    private const string KeyTargetRoute = "InactivityTimeout_TargetRoute";

    public static InactivityTimeoutConfiguration GetInactivityConfiguration()
    {
#pragma warning disable MA0004
        // Defaults when nothing is stored: disabled, 60 seconds of inactivity, a 30-second warning
        // countdown, a French warning message and the absolute route //KioskWelcomeView.
        return new InactivityTimeoutConfiguration
        {
            IsEnabled = Preferences.Default.Get(KeyIsEnabled, false),
            InactivityDurationSeconds = Preferences.Default.Get(KeyInactivityDuration, 60),
            WarningCountdownSeconds = Preferences.Default.Get(KeyWarningCountdown, 30),
            WarningMessage = Preferences.Default.Get(KeyWarningMessage, "Vous êtes inactif. La commande sera annulée si vous ne répondez pas."),
            TargetRoute = Preferences.Default.Get(KeyTargetRoute, "//KioskWelcomeView")
        };
#pragma warning restore MA0004
    }

    /// <summary>
    /// A null configuration throws on the first property read, before anything is written.
    /// </summary>
    public static void SetInactivityConfiguration(InactivityTimeoutConfiguration configuration)
    {
        Preferences.Default.Set(KeyIsEnabled, configuration.IsEnabled);
        Preferences.Default.Set(KeyInactivityDuration, configuration.InactivityDurationSeconds);
        Preferences.Default.Set(KeyWarningCountdown, configuration.WarningCountdownSeconds);
        Preferences.Default.Set(KeyWarningMessage, configuration.WarningMessage);
        Preferences.Default.Set(KeyTargetRoute, configuration.TargetRoute);
    }
}
