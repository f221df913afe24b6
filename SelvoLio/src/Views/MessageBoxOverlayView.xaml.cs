/*
 * MAUI content view whose layout comes from its paired XAML markup.
 */
using Microsoft.Maui.Controls;
namespace SelvoLio.Views;

public partial class MessageBoxOverlayView : ContentView
{
    public MessageBoxOverlayView()
    {
        // Builds the XAML-declared children; named elements are null until this runs.
        InitializeComponent();
    }
}
