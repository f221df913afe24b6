/*
 * Links the page to its view model so a creation-form request opens the printer form, while
 * tapping back hides the nav bar and navigates two levels up.
 */
using System;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class PrintersSettingsView : ContentPage
{
private readonly PrintersSettingsViewModel? viewModel;

public PrintersSettingsView()
{
	InitializeComponent();

	// Any other view model type yields null, so form requests are never handled.
	viewModel = ViewModel as PrintersSettingsViewModel;
	if (viewModel != null)
	{
		viewModel.ShowPrinterCreationFormRequested += async (_, _) =>
		{
			await ShowCreatePrinterForm();
		};
	}
}

private async void OnBackTapped(object? sender, EventArgs e)
{
	Shell.SetNavBarIsVisible(this, false);
	await Shell.Current.GoToAsync("../..", true);
}
}
