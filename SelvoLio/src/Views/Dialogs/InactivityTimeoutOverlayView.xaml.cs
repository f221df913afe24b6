/*
 * Code-behind for a ContentView whose only logic is loading its XAML-declared layout.
 */
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views.Dialogs;

public partial class InactivityTimeoutOverlayView : ContentView
{
    public InactivityTimeoutOverlayView()
    {
        // Builds the elements declared in the paired XAML file.
        InitializeComponent();
    }
}
