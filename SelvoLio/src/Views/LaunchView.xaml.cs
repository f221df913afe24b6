/*
 * Shows the launch page and passes its lifecycle events (appearing, navigation, disappearing) to
 * the view model it receives, calling Loaded before OnNavigateTo while IsLoaded is false.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class LaunchView : ContentPage
{
    public LaunchView(LaunchViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;
    }

    /// <summary>
    /// This cast assumes BindingContext stays a BasePageViewModel; any other value makes the
    /// lifecycle overrides throw.
    /// </summary>
    private BasePageViewModel ViewModel => (BasePageViewModel)BindingContext;

    protected override void OnAppearing()
    {
        base.OnAppearing();

        ViewModel.OnAppearing();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        if (!ViewModel.IsLoaded)
        {
            ViewModel.Loaded();
        }

        ViewModel.OnNavigateTo();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        ViewModel.OnDisappearing();
    }
}
