namespace SelvoLio.ViewModels;

/// <summary>
/// How the machine is installed: production, demonstration or test.
/// </summary>
public enum EInstallMode
{
    PROD,
    DEMO,
    TEST
}
