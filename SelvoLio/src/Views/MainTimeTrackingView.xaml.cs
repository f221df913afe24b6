/*
 * Page that binds its injected view model, calls its Loaded once when built and its OnAppearing
 * each time it appears.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class MainTimeTrackingView : ContentPage
{
    public MainTimeTrackingView(MainTimeTrackingViewModel viewmodel)
    {
        InitializeComponent();

        // Must come before the casts below, which read the view model back from BindingContext.
        BindingContext = viewmodel;
        ((MainTimeTrackingViewModel)BindingContext).Loaded();

    }

    protected override void OnAppearing()
    {
        
        base.OnAppearing();

        ((MainTimeTrackingViewModel)BindingContext).OnAppearing();

    }

}
