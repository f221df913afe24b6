/*
 * MAUI page code-behind that loads its XAML layout and binds it to the view model passed in.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class AboutSettingsView : ContentPage
{
    public AboutSettingsView(AboutSettingsViewModel viewModel)
    {
        InitializeComponent();
        // Bindings declared in the XAML resolve against this view model.
        BindingContext = viewModel;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
