/*
 * Code-behind for the clocking viewer; it only loads its XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KmClockingViewerView : ContentView
{
    public KmClockingViewerView()
    {
        InitializeComponent();
    }
}
