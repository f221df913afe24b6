/*
 * Keeps the view model informed of screen orientation while the page is visible, listening to
 * display changes only between appearing and disappearing, and calls its one-time Loaded on first
 * appearance.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TimeTrackingUserHomeView : ContentPage
{
    /// <summary>
    /// Cleared on the first OnAppearing, so Loaded runs once per page instance.
    /// </summary>
    private bool _FirstTimeAppearing = true;

    protected override void OnAppearing()
    {
        base.OnAppearing();

        DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
        if (BindingContext is TimeTrackingUserHomeViewModel viewModel)
        {
            // Pushes the current orientation, since changes made while hidden were not observed.
            viewModel.UpdateOrientation(DeviceDisplay.MainDisplayInfo);
        }

        if (_FirstTimeAppearing)
        {
            _FirstTimeAppearing = false;
            ((BaseViewModel)BindingContext).Loaded();
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        if (BindingContext is TimeTrackingUserHomeViewModel viewModel)
            viewModel.OnDisappearing();
        DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the press handled, so the hardware back button does not leave this
        // page.
        return true;
    }
    private void OnMainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
    {
        if (BindingContext is TimeTrackingUserHomeViewModel viewModel)
        {
            viewModel.UpdateOrientation(e.DisplayInfo);
        }
    }
}
