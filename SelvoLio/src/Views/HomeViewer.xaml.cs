/*
 * Code-behind for the home viewer, holding a fifteen-second logo slider interval.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.Views;

public partial class HomeViewer : ContentView
{
    private static readonly TimeSpan LogoSliderInterval = TimeSpan.FromSeconds(15);

    public HomeViewer()
    {
        InitializeComponent();
    }
}
