/*
 * Code-behind for the region selection tabs; it only loads XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class RegionSelectionTabsView : ContentView
{
    public RegionSelectionTabsView()
    {
        InitializeComponent();
    }
}
