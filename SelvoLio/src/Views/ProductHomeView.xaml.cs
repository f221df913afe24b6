/*
 * Page that binds to its injected view model, calls the model's Loaded once at construction and
 * the model's OnAppearing whenever the page appears.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class ProductHomeView : ContentPage
{
    public ProductHomeView(ProductHomeViewModel viewModel)
	{
		InitializeComponent();

        BindingContext = viewModel;
        viewModel.Loaded();
    }


	protected override void OnAppearing()
	{
		base.OnAppearing();

		// The cast assumes BindingContext still holds the view model set in the constructor.
		var viewModel = (ProductHomeViewModel)BindingContext;
		// On réinitialise les menus au retour sur cette page
		viewModel.OnAppearing();
    }

	protected override void OnDisappearing()
    {
		base.OnDisappearing();
    }
}
