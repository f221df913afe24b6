/*
 * Forwards page lifecycle events to the view model and, while the page is visible, rebinds the
 * page whenever the appearance configuration changes.
 */
using System.ComponentModel;
using SelvoLio.ViewModels;


namespace SelvoLio.Views;

public partial class KioskPaymentModeSelectionView : ContentPage
{
	private KioskPaymentModeSelectionViewModel _ViewModel;

	public KioskPaymentModeSelectionView(KioskPaymentModeSelectionViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
		_ViewModel = viewModel;
	}

	private BasePageViewModel ViewModel => (BasePageViewModel)BindingContext;

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Handler is attached here and removed in OnDisappearing, so a hidden page stops reacting
		// to view-model changes.
		if (_ViewModel is not null)
		{
			_ViewModel.PropertyChanged += OnViewModelPropertyChanged;
		}
		ViewModel.OnAppearing();
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		if (_ViewModel is not null)
		{
			_ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
		}
		ViewModel.OnDisappearing();
	}

	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
		// Loaded runs only while IsLoaded is false, but OnNavigateTo runs on every navigation.
		if ((!ViewModel.IsLoaded))
		{
			ViewModel.Loaded();
		}
		ViewModel.OnNavigateTo();
	}

	private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(KioskPaymentModeSelectionViewModel.KioskAppearanceConfig))
		{
			// Force rebinding
			RefreshBindings();
		}
	}

    private void RefreshBindings()
    {
        // Force rebinding
        var context = BindingContext;
        // Clearing and restoring the same context makes every binding re-read its values.
        BindingContext = null;
        BindingContext = context;
    }
}
