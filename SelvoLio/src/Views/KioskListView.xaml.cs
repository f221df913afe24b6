/*
 * Binds the injected view model as the page's context, then calls its Loaded method once.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskListView : ContentPage
{
    public KioskListView(KioskListViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        // Runs once per page construction, after binding, rather than each time the page appears.
        viewModel.Loaded();
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
