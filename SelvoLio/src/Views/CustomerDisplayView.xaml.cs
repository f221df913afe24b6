using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour CustomerDisplayView
/// </summary>
public partial class CustomerDisplayView : ContentView
{
}
