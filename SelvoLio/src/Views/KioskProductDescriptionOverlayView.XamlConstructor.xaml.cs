/*
 * Constructs the overlay view with no arguments and loads its XAML-defined layout.
 */
using Brimera.Objects;
using Brimera.Objects.Extensions;
using Brimera.Objects.Services;
using SelvoLio.Services;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskProductDescriptionOverlayView : ContentView
{
    public KioskProductDescriptionOverlayView()
    {
        // Named XAML elements stay null until this call returns.
        InitializeComponent();
    }
}
