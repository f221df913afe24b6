/*
 * Page that builds its XAML layout, then binds it to the view model it receives.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class ThemeSettingsView : ContentPage
{
    public ThemeSettingsView(ThemeSettingsViewModel viewModel)
    {
        InitializeComponent();
        this.BindingContext = viewModel;
    }
}
