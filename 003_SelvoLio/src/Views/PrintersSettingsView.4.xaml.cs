using System;
using RenriLia.Plus.ApiClient.Api;
using RenriLia.Plus.ApiClient.Model;
using KioskApp.ViewModels;
using KioskApp.Views;
using KioskApp.Views.Settings.Printer;
using KioskManager.ViewModels;

namespace SelvoLio.Views;

public partial class PrintersSettingsView : ContentPage
{
private readonly PrintersSettingsViewModel? viewModel;

public PrintersSettingsView()
{
	InitializeComponent();

	// The cast yields null when ViewModel is unset or another type, and then no creation-form
	// handler is attached.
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
	// "../.." pops two routes back off the Shell stack.
	await Shell.Current.GoToAsync("../..", true);
}
}
