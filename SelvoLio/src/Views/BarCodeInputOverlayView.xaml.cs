/*
 * Code-behind that loads a content view's layout from XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class BarCodeInputOverlayView : ContentView
{
    public BarCodeInputOverlayView()
    {
        // Builds the children declared in the XAML.
        InitializeComponent();
    }
}
