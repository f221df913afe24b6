/*
 * MAUI content view whose layout comes entirely from its XAML markup.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskMessagePopupOverlayView : ContentView
{
    public KioskMessagePopupOverlayView()
    {
        // Builds the elements declared in the paired XAML file.
        InitializeComponent();
    }
}
