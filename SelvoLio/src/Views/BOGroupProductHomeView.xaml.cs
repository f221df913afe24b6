/*
 * Page that receives its view model through the constructor, binds to it and forwards appearing
 * and disappearing events to it.
 */
using SelvoLio.ViewModels;
using Brimera.ApplicationObjects;

namespace SelvoLio.Views;

public partial class BOGroupProductHomeView : ContentPage
{
    public BOGroupProductHomeView(BOGroupProductHomeViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
    }

    BasePageViewModel ViewModel => (BasePageViewModel)BindingContext;

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loaded runs before OnAppearing, and only while IsLoaded is false.
        if (!ViewModel.IsLoaded)
        {
            ViewModel.Loaded();
        }

        ViewModel.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        ViewModel.OnDisappearing();
    }
}
