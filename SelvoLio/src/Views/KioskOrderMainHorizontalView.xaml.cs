/*
 * Kiosk ordering page that forwards its lifecycle events to the view-model set as its binding
 * context, and scrolls a collection view so a newly selected item comes into view.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views
{
    public partial class KioskOrderMainHorizontalView : ContentPage
    {
        // The page's view-model, read by the bottom-panel and tile accessors of the other pieces.
        private readonly KioskOrderMainViewModel viewModel;

        public KioskOrderMainHorizontalView(KioskOrderMainViewModel viewModel)
        {
            this.viewModel = viewModel;
            InitializeComponent();

            BindingContext = viewModel;
        }

        /// <summary>
        /// Lifecycle calls use this cast of BindingContext rather than the field, so they follow
        /// whatever context is current.
        /// </summary>
        private BasePageViewModel ViewModel => (BasePageViewModel)BindingContext;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loaded is called only while IsLoaded is false, and always before OnAppearing, which
            // runs on each appearance.
            if (!ViewModel.IsLoaded)
            {
                ViewModel.Loaded();
            }

            ViewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ViewModel.OnDisappearing();
        }

        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);

            ViewModel.OnNavigateTo();
        }

        private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is CollectionView collectionView)
            {
                ScrollToSelectedItem(collectionView);
            }
        }

        private void ScrollToSelectedItem(CollectionView collectionView)
        {
            try
            {
                // A cleared selection is null, so nothing scrolls then.
                if (collectionView.SelectedItem is not null)
                {
                    // Any exception thrown while scrolling is swallowed below, so the selection
                    // change itself still stands.
                    collectionView.ScrollTo(collectionView.SelectedItem, position: ScrollToPosition.MakeVisible);
                }
            }
            catch
            {
            }
        }

        private void OnItemTapped(object sender, TappedEventArgs e)
        {
        }
    }
}
