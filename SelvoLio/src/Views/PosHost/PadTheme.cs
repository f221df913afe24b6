using Microsoft.Maui.Controls;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Thème appliqué par le POS : imposé, sinon le thème du système.
/// </summary>
public static class PadTheme
{
    /// <summary>"Light", "Dark" ou "Unspecified" (système)</summary>
    public static string Mode { get; private set; } = "Unspecified";

    /// <summary>
    /// "Unspecified" and any unknown value both follow the system theme reported by the
    /// application.
    /// </summary>
    public static bool IsDark => Mode == "Dark" ||
        (Mode != "Light" && Application.Current?.RequestedTheme == AppTheme.Dark);

    public static event Action Changed;

    public static void Set(string mode)
    {
        // Null or empty input resets to following the system theme.
        var value = string.IsNullOrEmpty(mode) ? "Unspecified" : mode;
        // Setting the same mode twice raises no Changed event.
        if (value == Mode) return;
        Mode = value;
        Changed?.Invoke();
    }
}
