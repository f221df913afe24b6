using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// Overlay texte fixe d'une notification auto-hide.
/// </summary>
public partial class NotificationPopupOverlayView : ContentView
{
}
