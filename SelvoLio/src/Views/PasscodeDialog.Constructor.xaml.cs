/*
 * Builds a content page whose controls come from its XAML markup.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class PasscodeDialog : ContentPage
{
    public PasscodeDialog()
    {
        // Named controls from the markup stay null until this call returns.
        InitializeComponent();
    }

    private void SwipeGestureRecognizer_OnSwiped(object? sender, SwipedEventArgs e)
    {
    }
}
