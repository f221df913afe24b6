using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Vue App Gallery - Lanceur d'applications du domaine
/// </summary>
public partial class AppGalleryView : ContentView
{
}
