using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Vue des paramètres des appareils externes (imprimantes, tiroirs, etc.)
/// </summary>
public partial class DeviceSettingsView : ContentView
{
}
