/*
 * Code-behind for a MAUI content view whose layout is declared in XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class NumericOverlayView : ContentView
{
    public NumericOverlayView()
    {
        // Loads the XAML-declared child elements into this view.
        this.InitializeComponent();
    }
}
