using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Vue des paramètres des lecteurs de code-barres
/// </summary>
public partial class BarcodeDevicesView : ContentView
{
}
