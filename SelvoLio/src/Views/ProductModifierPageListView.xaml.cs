/*
 * Builds the page from XAML, binds the supplied view model as its binding context, then tells that
 * view model to load.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.Extensions;
using Brimera.Objects.Services;
using SelvoLio.Views;
using SelvoLio.Behaviors;

namespace SelvoLio.Views;

public partial class ProductModifierPageListView : ContentPage
{
    public ProductModifierPageListView(ProductModifierPageListViewModel viewModel)
    {
        InitializeComponent();

        BindingContext = viewModel;

        // Runs after binding, so values the load sets can reach bound controls.
        viewModel.Loaded();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
