using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

/// <summary>
/// Shared helper to get logical screen size, supporting WebViewDebug emulation.
/// </summary>
internal static class KioskScreenSizeHelper
{
    /// <summary>
    /// Logical size, preferring the debug emulated size, then the main window, then the display
    /// scaled by density; null when none of these gives a size.
    /// </summary>
    internal static (int width, int height)? GetLogicalScreenSize()
    {
#if WINDOWS
        // Only the Windows WebView2 emulates a device size (KioskBlazorView starts it there).
        if (WebViewDebug.EmulatedSize is { } es)
        {
            return es;
        }
#endif

        return GetDeviceSize();
    }

    private static (int width, int height)? GetDeviceSize()
    {
        var mainWindow = Microsoft.Maui.Controls.Application.Current?.Windows.Count > 0 
            ? Microsoft.Maui.Controls.Application.Current.Windows[0] 
            : null;

        // NaN fails every comparison, so "> 0" alone already rejects it; an unsized window falls
        // through to the display.
        if (mainWindow is { Width: > 0 and not double.NaN, Height: > 0 and not double.NaN })
        {
            return ((int)Math.Round(mainWindow.Width), (int)Math.Round(mainWindow.Height));
        }

        var d = DeviceDisplay.MainDisplayInfo;
        if (d.Width <= 0 || d.Density <= 0)
        {
            return null;
        }

        // Pixels divided by density give logical units, e.g. 2160 / 1.5 = 1440.
        return ((int)Math.Round(d.Width / d.Density),
                (int)Math.Round(d.Height / d.Density));
    }
}
