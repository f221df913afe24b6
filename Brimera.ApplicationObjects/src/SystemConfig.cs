using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Brimera.ApplicationObjects;

/// <summary>
/// Process-wide settings of the running application: what it is (name, code, profile), where it
/// runs (machine, local IP, data folder), its modes (dev, trace, full screen) and how it shows
/// amounts. The app sets these at start-up and when the settings change.
/// </summary>
public static class SystemConfig
{
    public static string AppName { get; set; } = string.Empty;
    public static string AppCode { get; set; } = string.Empty;
    public static string AppVersion { get; set; } = typeof(SystemConfig).Assembly.GetName().Version?.ToString() ?? string.Empty;
    public static string CommercialName { get; set; } = string.Empty;
    public static string WebSite { get; set; } = string.Empty;
    public static string WebContact { get; set; } = string.Empty;

    public static AppProfil AppProfil { get; set; } = AppProfil.CarreTAB;
    public static bool IsCarreTab => AppProfil == AppProfil.CarreTAB;
    public static bool IsCarreKiosk => AppProfil == AppProfil.CarreKiosk;
    public static bool IsCarreManager => AppProfil == AppProfil.CarreManager;
    public static bool IsPeltarix => AppProfil == AppProfil.Peltarix;
    public static bool IsCarreBO => AppProfil == AppProfil.CarreBO;
    public static bool IsCarreMultiSite => AppProfil == AppProfil.CarreMultiSite;
    public static bool IsCarreTimeTracking => AppProfil == AppProfil.CarreTimeTracking;

    /// <summary>Whether this build may reach a server on the local network, and load a stored config object.</summary>
    public static bool IsLocalConnexionAvailable { get; set; } = true;
    public static bool IsLoadConfigObjectAvailable { get; set; } = true;

    public static string MachineName { get; set; } = Environment.MachineName;
    public static string LocalIp { get; set; } = "127.0.0.1";
    public static string RenriLiaVersion { get; set; }

    public static bool IsDevMode { get; set; }
    public static bool IsTraceMode { get; set; }
    public static bool IsFullScreen { get; set; }
    public static bool EnableAnimations { get; set; } = true;
    public static bool IsGuestCountVisible { get; set; } = true;
    public static bool IsWebEnabled { get; set; } = true;

    /// <summary>Keys of the receipt QR code: its AES key and its HMAC signature key.</summary>
    public static string QrEncryptionKey { get; set; } = string.Empty;
    public static string HmacKey { get; set; } = string.Empty;

    /// <summary>First date the application knows; empty date filters start here.</summary>
    public static DateTime OriginDate { get; } = new DateTime(2000, 1, 1);

    public static DateTime ServerDateTimeNow => BusinessContext.Current.ServerDateTimeNow;

    public static string CurrencyCode { get; private set; } = "EUR";
    public static string CurrencySymbol { get; private set; } = "€";
    public static string CurrencySign => CurrencySymbol;

    /// <summary>
    /// Takes the establishment's ISO currency code; its symbol is the one a culture using that
    /// currency writes (the code itself when no culture uses it).
    /// </summary>
    public static void ApplyCurrencyCode(string currencyCode)
    {
        if (string.IsNullOrWhiteSpace(currencyCode))
            return;
        CurrencyCode = currencyCode.Trim().ToUpperInvariant();
        var region = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
            .Select(c => { try { return new RegionInfo(c.Name); } catch (ArgumentException) { return null; } })
            .FirstOrDefault(r => r != null && r.ISOCurrencySymbol == CurrencyCode);
        CurrencySymbol = region?.CurrencySymbol ?? CurrencyCode;
    }

    /// <summary>Amount for the screen: two decimals in the current culture and the currency symbol.</summary>
    public static string FormatAmount(decimal amount)
    {
        return string.Format(CultureInfo.CurrentCulture, "{0:N2} {1}", amount, CurrencySymbol);
    }

    /// <summary>
    /// Amount for a device (printer, customer display), whose character set may lack the symbol:
    /// two decimals and the ISO code.
    /// </summary>
    public static string FormatDeviceAmount(decimal amount)
    {
        return amount.ToString("0.00", CultureInfo.InvariantCulture) + " " + CurrencyCode;
    }

    /// <summary>Folder that holds the application's data (databases, logs, blobs).</summary>
    public static string GetBaseDirDataPath()
    {
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            string.IsNullOrEmpty(AppCode) ? "Brimera" : AppCode);
        Directory.CreateDirectory(path);
        return path;
    }
}
