namespace SelvoLio.ViewModels;

/// <summary>
/// Level of the licence asked for.
/// </summary>
public enum ELicenceLevel
{
    Lite,
    Standard,
    Pro,
    Ultimate
}
