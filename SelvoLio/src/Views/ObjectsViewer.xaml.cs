using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour ObjectsViewer
/// </summary>
public partial class ObjectsViewer : ContentView
{
}
