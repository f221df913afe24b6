/*
 * Code-behind for the sale settings view; it only loads XAML.
 */
using Microsoft.Maui.Controls;
using SelvoLio.Services;

namespace SelvoLio.Views;

public partial class SaleSettingsView : ContentView
{
    public SaleSettingsView()
    {
        InitializeComponent();
    }
}
