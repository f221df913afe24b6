using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour AlertDialogView
/// </summary>
public partial class AlertDialogView : ContentView
{
}
