/*
 * Builds the overlay's XAML layout and exposes its BindingContext as a typed view model.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class UserTaskResumeOverlayView : ContentView
{
    public UserTaskResumeOverlayView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Throws InvalidCastException if BindingContext holds any other type.
    /// </summary>
    private UserTaskResumeOverlayViewModel ViewModel => (UserTaskResumeOverlayViewModel)BindingContext;
}
