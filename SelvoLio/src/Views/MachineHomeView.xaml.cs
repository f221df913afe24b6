/*
 * Hosts a MAUI page that takes its view model through the constructor, binds to it, signals
 * loading once, and forwards every appearance.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class MachineHomeView : ContentPage
{
	public MachineHomeView(MachineHomeViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
		viewModel.Loaded();
	}

	/// <summary>
	/// The cast expects BindingContext to still hold a MachineHomeViewModel; any other value would
	/// throw here.
	/// </summary>
	protected override void OnAppearing()
	{
		base.OnAppearing();
		((MachineHomeViewModel)BindingContext).OnAppearing();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
	}
}
