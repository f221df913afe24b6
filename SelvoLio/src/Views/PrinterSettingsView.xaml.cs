using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Vue des paramètres d'imprimantes
/// </summary>
public partial class PrinterSettingsView : ContentView
{
}
