/*
 * Runs the kiosk order-mode selection page by passing its lifecycle events to the view model and
 * listening for view-model property changes only while the page is shown. When the appearance
 * configuration changes, it resets the binding context so that every binding reads its values
 * again.
 */
using System.ComponentModel;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// Page de sélection du mode de commande.
/// </summary>
public partial class KioskOrderModeSelectionView : ContentPage
{
    private KioskOrderModeSelectionViewModel? _ViewModel;

    public KioskOrderModeSelectionView(KioskOrderModeSelectionViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        _ViewModel = viewModel;
    }

    private BasePageViewModel ViewModel
    {
        get { return (BasePageViewModel)this.BindingContext; }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (_ViewModel != null)
        {
            _ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        ViewModel.OnAppearing();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        // Loaded runs only until the view model reports IsLoaded, so later navigations skip it,
        // while OnNavigateTo runs on every navigation.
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
            // Mirrors the subscription in OnAppearing, so handlers don't pile up across repeated
            // appearances.
            _ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }
        
        ViewModel.OnDisappearing();
    }

    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(KioskOrderModeSelectionViewModel.KioskAppearanceConfig))
        {
            RefreshBindings();
        }
    }

    /// <summary>
    /// Force le rafraîchissement des bindings en réinitialisant le BindingContext.
    /// </summary>
    private void RefreshBindings()
    {
        var context = this.BindingContext;
        // Clearing first makes the reassignment a real change; setting the same object again would
        // not re-evaluate the bindings.
        this.BindingContext = null;
        this.BindingContext = context;
    }
}
