/*
 * Page whose XAML bindings resolve against a view model passed into its constructor.
 */
using SelvoLio.ViewModels;
using Newtonsoft.Json;

namespace SelvoLio.Views;

public partial class SysAdminSettingsView : ContentPage
{
    public SysAdminSettingsView(SysAdminSettingsViewModel viewModel)
    {
        InitializeComponent();
        // Assigned after InitializeComponent, so the controls it created inherit this context.
        BindingContext = viewModel;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
