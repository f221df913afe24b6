using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Vue des paramètres des tiroirs-caisse
/// </summary>
public partial class DrawerSettingsView : ContentView
{
}
