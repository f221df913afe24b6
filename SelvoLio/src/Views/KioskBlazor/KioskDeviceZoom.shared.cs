namespace SelvoLio.Views.KioskBlazor;

internal static partial class KioskDeviceZoom
{
    /// <summary>Master on/off switch.</summary>
    public static readonly bool Enabled = true;
}
