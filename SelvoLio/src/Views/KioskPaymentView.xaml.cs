/*
 * Forwards the page's lifecycle events to its view model and, while the page is shown, watches
 * that view model for a new KioskAppearanceConfig, rebuilding every binding when it changes. The
 * handler is attached in OnAppearing and detached in OnDisappearing, so each appear/disappear pair
 * leaves one subscription at most.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views
{
    public partial class KioskPaymentView : ContentPage
    {
        /// <summary>
        /// Typed reference to the same object as BindingContext, kept for the PropertyChanged
        /// subscription.
        /// </summary>
        private KioskPaymentViewModel? _ViewModel;
        public KioskPaymentView(KioskPaymentViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
            _ViewModel = viewModel;
        }

        private BasePageViewModel ViewModel => (BasePageViewModel)BindingContext;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // ✅ Écouter les changements de la KioskAppearanceConfig
            if (_ViewModel != null)
            {
                _ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }

            ViewModel.OnAppearing();
        }

        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);

            // Loaded runs only while IsLoaded is false; OnNavigateTo runs on every navigation.
            if (!ViewModel.IsLoaded)
            {
                ViewModel.Loaded();
            }
            ViewModel.OnNavigateTo();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // ✅ Se désabonner
            if (_ViewModel != null)
            {
                _ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }

            ViewModel.OnDisappearing();
        }

        private void OnViewModelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(KioskPaymentViewModel.KioskAppearanceConfig))
            {
                RefreshBindings();
            }
        }

        /// <summary>
        /// Clearing and restoring BindingContext forces all bindings to re-read their source
        /// values.
        /// </summary>
        private void RefreshBindings()
        {
            var vm = BindingContext;
            BindingContext = null;
            BindingContext = vm;
        }

    }
}
