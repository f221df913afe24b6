using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour BrowserView
/// </summary>
public partial class BrowserView : ContentView
{
}
