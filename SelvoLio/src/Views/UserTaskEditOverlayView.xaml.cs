/*
 * Code-behind for a MAUI content view; construction only builds its XAML-declared layout.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UserTaskEditOverlayView : ContentView
{
    public UserTaskEditOverlayView()
    {
        InitializeComponent();
    }
}
