/*
 * Page that uses the injected view model as its binding context, signals it once when built and
 * again each time the page appears.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class PortfolioView : ContentPage
{
    public PortfolioView(ViewModels.PortfolioViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Loaded();
    }

    /// <summary>
    /// The cast in this method assumes BindingContext still holds the view model set in the
    /// constructor.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        ((PortfolioViewModel)BindingContext).OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
