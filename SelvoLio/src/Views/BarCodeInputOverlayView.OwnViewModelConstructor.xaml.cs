/*
 * Barcode overlay code-behind that builds its own view model in the constructor.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class BarCodeInputOverlayView : ContentView
{
    public BarCodeInputOverlayView()
    {
        InitializeComponent();
        // Each overlay instance gets a new view model.
        BindingContext = new BarCodeInputOverlayViewModel();
    }
}
