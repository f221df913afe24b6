namespace SelvoLio.Models;

/// <summary>
/// The idle-timeout settings: after InactivityDurationSeconds without a touch a warning with
/// WarningMessage counts down WarningCountdownSeconds, then the app goes to TargetRoute.
/// The defaults are those InactivitySettingsExtensions uses for values never stored.
/// </summary>
public class InactivityTimeoutConfiguration
{
    public bool IsEnabled { get; set; }
    public int InactivityDurationSeconds { get; set; } = 60;
    public int WarningCountdownSeconds { get; set; } = 30;
    public string WarningMessage { get; set; } = "Vous êtes inactif. La commande sera annulée si vous ne répondez pas.";
    public string TargetRoute { get; set; } = "//KioskWelcomeView";
}
