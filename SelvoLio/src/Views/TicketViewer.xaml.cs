using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour TicketViewer
/// </summary>
public partial class TicketViewer : ContentView
{
}
