/*
 * Code-behind for the barcode scanner settings panel; it only loads its XAML.
 */
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class BarcodeScannerSettingsPanelView : ContentView
{
    public BarcodeScannerSettingsPanelView()
    {
        InitializeComponent();
    }
}
