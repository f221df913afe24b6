/*
 * Shows the support home page, binding it to the injected view model, which is told once when
 * built and again on every appearance.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls;
using SelvoLio.Views;

namespace SelvoLio.Views;

public partial class SupportHomeView : ContentPage
{
	public SupportHomeView(SupportHomeViewModel viewModel)
	{
		InitializeComponent();
		// OnAppearing casts BindingContext back to SupportHomeViewModel, so setting another type
		// here would make that cast throw.
		BindingContext = viewModel;
		viewModel.Loaded();
    }
	protected override void OnAppearing()
	{
		base.OnAppearing();
		((SupportHomeViewModel)BindingContext).OnAppearing();
	}
	protected override void OnDisappearing()
	{
		base.OnDisappearing();
	}
}
