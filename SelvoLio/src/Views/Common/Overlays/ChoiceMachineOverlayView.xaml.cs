/*
 * Code-behind for a MAUI view whose constructor only loads its markup.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Common.Overlays;

public partial class ChoiceMachineOverlayView : ContentView
{
    public ChoiceMachineOverlayView()
    {
        // Builds the XAML-declared children; without it the view stays empty.
        InitializeComponent();
    }
}
