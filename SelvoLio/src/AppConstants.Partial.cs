/*
 * Holds the kiosk build's identity settings: log file, app name and code, contact details, device
 * type and name, and profile.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio;

public class AppConstants
{
    public const string LogServiceFileName = "RenriLia_Borne.txt";
    public const string AppName = "CarréPOS Borne";
    public const string AppCode = "renriliaborne";
    public const string WebSite = "https://www.pos-vendor.example";
    public const string WebContact = "contact@pos-vendor.example";

    /// <summary>
    /// These are static fields rather than consts, so they can be reassigned at runtime.
    /// </summary>
    public static string DeviceType = Brimera.Objects.DeviceType.Kiosk.Code;
    public static string DeviceName = "BORNE";

    public const AppProfil Profil = AppProfil.CarreKiosk;
}
