namespace SelvoLio.Views;

using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

/// <summary>
/// Modal overlay for KioskManager-scoped preferences. Bound to a new
/// <see cref="KioskPreferencesOverlayViewModel"/> per open.
/// </summary>
public partial class KioskPreferencesOverlayView : ContentView
{
    /// <summary>
    /// Leaves BindingContext unset, so the view uses whatever context its parent passes down.
    /// </summary>
    public KioskPreferencesOverlayView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Binding the given view model here means the view shows that instance only for this open.
    /// </summary>
    public KioskPreferencesOverlayView(KioskPreferencesOverlayViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
