/*
 * Shows the kiosk order-completed page and passes navigation and disappearing events to its view
 * model. It rebinds the whole page when the view model reports a new KioskAppearanceConfig.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Layouts;
using System.ComponentModel;
using System.Text.Json;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskOrderCompletedView : ContentPage
{
	/// <summary>
	/// Kept as the concrete type so the PropertyChanged handler can be detached in OnDisappearing.
	/// </summary>
	private KioskOrderCompletedViewModel _ViewModel;

	public KioskOrderCompletedView(KioskOrderCompletedViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = _ViewModel = viewModel;
		_ViewModel.PropertyChanged += OnViewModelPropertyChanged;
	}

	private BasePageViewModel ViewModel => (BasePageViewModel)base.BindingContext;

	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
		// Loaded runs only while IsLoaded is false, but OnNavigateTo runs on every navigation.
		if (!ViewModel.IsLoaded)
		{
			ViewModel.Loaded();
		}
		ViewModel.OnNavigateTo();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		if (_ViewModel != null)
		{
			_ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
		}
		ViewModel.OnDisappearing();
	}

	private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == "KioskAppearanceConfig")
		{
			RefreshBindings();
		}
	}

	private void RefreshBindings()
	{
		object bindingContext = BindingContext;
		// Clearing and then restoring the same context makes every binding read its source again,
		// so the new appearance values show.
		BindingContext = null;
		BindingContext = bindingContext;
	}
}
