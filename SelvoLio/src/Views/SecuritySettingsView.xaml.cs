/*
 * Overrides the page's disappearing hook, adding nothing beyond the base ContentPage behaviour.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class SecuritySettingsView : ContentPage
{
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
