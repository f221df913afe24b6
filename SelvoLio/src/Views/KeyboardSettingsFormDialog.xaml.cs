/*
 * Shows a page bound to the given view model, handing it the caller's callback and running its
 * load step before the view is built. While visible, the page listens for main display changes,
 * such as rotation, and re-checks its layout then and on appearing.
 */
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class KeyboardSettingsFormDialog : ContentPage
{
	public KeyboardSettingsFormDialog(KeyboardSettingsFormDialogModel viewModel, Action<bool?, ProductPage>? callback)
	{
		viewModel.Callback = callback;
		viewModel.Loaded();
		InitializeComponent();
		this.BindingContext = viewModel;
	}
	
	protected override void OnAppearing()
	{
		base.OnAppearing();
		DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
		UpdateContentView();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		// Matches the subscription in OnAppearing, so repeated appearances don't stack handlers on
		// the static event.
		DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
	}

	private void OnMainDisplayInfoChanged(object? sender, DisplayInfoChangedEventArgs e)
	{
		UpdateContentView();
	}
		
    private void UpdateContentView()
    {
        var isTablet = DeviceInfo.Idiom == DeviceIdiom.Tablet;
        var currentOrientation = DeviceDisplay.MainDisplayInfo.Orientation;
        if (isTablet)
        {
        }
    }
}
