/*
 * Code-behind for a ContentView whose constructor builds its XAML-declared content.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class DateInputOverlayView : ContentView
{
    public DateInputOverlayView()
    {
        // Named XAML elements stay unset until this call runs.
        InitializeComponent();
    }
}
