using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

/// <summary>
/// XAML de la vue pour NoteFormDialogView
/// </summary>
public partial class NoteFormDialogView : ContentView
{
}
