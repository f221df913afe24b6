using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class SecuritySettingsView : ContentPage
{
    /// <summary>
    /// Page is built by injection; the caller supplies the view model instance.
    /// </summary>
    public SecuritySettingsView(SecuritySettingsViewModel viewModel)
    {
        InitializeComponent();
        // Set after InitializeComponent so XAML bindings resolve against this view model.
        BindingContext = viewModel;
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
