/*
 * iOS part of KioskDeviceZoom, with a user-agent marker and an Attach hook for the Blazor web
 * view.
 */
namespace SelvoLio.Views.KioskBlazor;

internal static partial class KioskDeviceZoom
{
    private const string UserAgentMarker = "CarreKioskZoom/1";

    public static void Attach(BlazorShared.Hosting.AppBlazorWebView webView)
    {
    }
}
