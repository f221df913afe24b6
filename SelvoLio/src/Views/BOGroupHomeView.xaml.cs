/*
 * Page code-behind that binds the injected view model and, on each appearance, calls the view
 * model's Loaded while IsLoaded is false, then its OnAppearing hook.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BOGroupHomeView : ContentPage
{


    public BOGroupHomeView(ViewModels.BOGroupHomeViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

    private BasePageViewModel ViewModel => (BasePageViewModel)BindingContext;

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Loaded runs before OnAppearing, so first-time setup comes before per-appearance work.
        if (!ViewModel.IsLoaded)
        {
            ViewModel.Loaded();
        }
        ViewModel.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
