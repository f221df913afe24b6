using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Vue du moniteur réseau PrintServer
/// </summary>
public partial class NetworkMonitorView : ContentView
{
}
