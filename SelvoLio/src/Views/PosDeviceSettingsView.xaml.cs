/*
 * Code-behind for the POS device settings view; it only loads XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class PosDeviceSettingsView : ContentView
{
    public PosDeviceSettingsView()
    {
        this.InitializeComponent();
    }
}
