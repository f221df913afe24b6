/*
 * Settings page that binds its XAML to the view model it is given.
 */
using Microsoft.Maui.Controls;
namespace SelvoLio.Views.Settings;

public partial class InactivityTimeoutSettingsView : ContentPage
{
    public InactivityTimeoutSettingsView(InactivityTimeoutSettingsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
