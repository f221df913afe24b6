/*
 * Page that receives its view model through the constructor, binds to it and calls its Loaded
 * method; a flag limits the extra Loaded call in OnAppearing to the first appearance.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ManagerDashboardView : ContentPage
{
    bool _FirstTimeAppearing = true;

    public ManagerDashboardView(ManagerDashboardViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Loaded();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Later appearances skip this, so returning to the page does not reload.
        if (_FirstTimeAppearing)
        {
            _FirstTimeAppearing = false;
            ((BaseViewModel)BindingContext).Loaded();
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
