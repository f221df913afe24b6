/*
 * Settings page that takes its view model through the constructor, makes it the binding context,
 * and calls its Loaded hook once at construction and its OnAppearing hook each time the page
 * appears.
 */
#pragma warning disable XFC0036
namespace SelvoLio.Views;
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Skip)]
public partial class SettingsHomeView : global::Microsoft.Maui.Controls.ContentPage
{
    public SettingsHomeView(global::SelvoLio.ViewModels.SettingsHomeViewModel viewModel)
    {
        InitializeComponent();
        // Must precede the next line, which reads the view model back by casting BindingContext.
        BindingContext = viewModel;
        ((global::SelvoLio.ViewModels.SettingsHomeViewModel)BindingContext).Loaded();
    }

    protected override void OnAppearing()
    {
        // Later replacing BindingContext with another type would make this cast throw.
        base.OnAppearing();
        ((global::SelvoLio.ViewModels.SettingsHomeViewModel)BindingContext).OnAppearing();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
#pragma warning restore XFC0036
