/*
 * Builds the grid content of a keyboard settings page and sizes its keyboard area from the main
 * display. The constructor binds the view model, subscribes to display changes, sizes once and
 * starts loading the content. OnAppearing re-subscribes and sizes again, calls vm.Loaded only on
 * the first appearance, and refreshes auto-fill status every time. OnDisappearing unsubscribes.
 * Computed sizes are written into the view model and its ProductPageHolder. Selecting an item in a
 * CollectionView scrolls that item into view.
 */
using SelvoLio.ViewModels;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

using System;
using System.Threading.Tasks;

namespace SelvoLio.Views
{
    public partial class KeyboardSettingsPadView : ContentPage
    {
        /// <summary>
        /// Cleared on the first OnAppearing, so vm.Loaded runs once per page instance while later
        /// appearances only refresh auto-fill status.
        /// </summary>
        private bool _FirstTime = true;

        public KeyboardSettingsPadView(KeyboardSettingsPadViewModel viewModel)
        {
            InitializeComponent();
            // Must be set before UpdateLayoutDirection and UpdateContentView, since both cast
            // BindingContext to the view model.
            BindingContext = viewModel;

            DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
            UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
            UpdateContentView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The constructor has already attached the handler, so removing it before adding keeps
            // a single subscription on the first appearance and on every later one.
            DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
            DeviceDisplay.MainDisplayInfoChanged += OnDisplayInfoChanged;
            UpdateLayoutDirection(DeviceDisplay.MainDisplayInfo);
            if (BindingContext is KeyboardSettingsPadViewModel vm)
            {
                if (_FirstTime)
                {
                    _FirstTime = false;
                    vm.Loaded();
                }
                // Refresh auto-fill status (async)
                vm.RefreshAutoFillActive();
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The handler is removed here and attached again in OnAppearing, so the page follows
            // rotation changes whenever it is shown.
            DeviceDisplay.MainDisplayInfoChanged -= OnDisplayInfoChanged;
        }

        /// <summary>
        /// Runs on each main-display change while subscribed, such as a rotation, and recomputes
        /// the sizes from the new DisplayInfo.
        /// </summary>
        private void OnDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            UpdateLayoutDirection(e.DisplayInfo);
        }

        private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Senders that are not a CollectionView are ignored.
            var cv = sender as CollectionView;
            if (cv is not null)
            {
                ScrollToSelectedItem(cv);
            }
        }

        private void ScrollToSelectedItem(CollectionView collectionView)
        {
            // 1. Check if there is an item to scroll to.
            if (collectionView.SelectedItem == null)
            {
                return;
            }

            // 2. CollectionView.ScrollTo() handles the target index retrieval internally.
            //    Simply pass the selected item.
            try
            {
                // Pass the selected item itself as the target.
                // The 'animated' parameter is set to true for a smooth scroll.
                collectionView.ScrollTo(
                    item: collectionView.SelectedItem,
                    group: null, // Use null unless you are scrolling within a group/grouped CollectionView.
                    position: ScrollToPosition.MakeVisible,
                    animate: true);
            }
            catch (Exception)
            {
            }
        }
        private void UpdateLayoutDirection(DisplayInfo displayInfo)
        {

            // This direct cast throws if BindingContext is some other type.
            var vm = ((KeyboardSettingsPadViewModel)BindingContext);

            // Converts pixels to device-independent units: 1080 px at density 2.75 gives about
            // 392.7, which is truncated to 392 below.
            double wr = displayInfo.Width / displayInfo.Density;
            double hr = displayInfo.Height / displayInfo.Density;

            vm.KeyBoardWidth = (int)(wr);

            // Phones add 200 to a base dimension, while tablets and other idioms subtract 100. In
            // landscape that base is the width, and in portrait it is the height. For a phone in
            // portrait with hr 800, the height is 1000. Other orientations keep the width set
            // above and leave the height as it was.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                if (displayInfo.Orientation == DisplayOrientation.Landscape)
                {
                    vm.KeyBoardWidth = (int)(wr);
                    vm.ProductPageHolder.KeyBoardHeight = (int)(wr) + 200;
                }
                else if (displayInfo.Orientation == DisplayOrientation.Portrait)
                {
                    vm.ProductPageHolder.KeyBoardHeight = (int)(hr) + 200;
                    vm.KeyBoardWidth = (int)(wr);
                }
            }
            else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                if (displayInfo.Orientation == DisplayOrientation.Landscape)
                {
                    vm.KeyBoardWidth = (int)(wr);
                    vm.ProductPageHolder.KeyBoardHeight = (int)(wr) - 100;
                }
                else if (displayInfo.Orientation == DisplayOrientation.Portrait)
                {
                    vm.ProductPageHolder.KeyBoardHeight = (int)(hr) - 100;
                    vm.KeyBoardWidth = (int)(wr);
                }
            }
            else
            {
                // Desktop and any other idiom share the tablet rules.
                if (displayInfo.Orientation == DisplayOrientation.Landscape)
                {
                    vm.KeyBoardWidth = (int)(wr);
                    vm.ProductPageHolder.KeyBoardHeight = (int)(wr) - 100 ;
                }
                else if (displayInfo.Orientation == DisplayOrientation.Portrait)
                {
                    vm.ProductPageHolder.KeyBoardHeight = (int)(hr) - 100;
                    vm.KeyBoardWidth = (int)(wr);
                }
            }
        }
        /// <summary>
        /// IsBusy stays true until the template content has been attached on the main thread.
        /// </summary>
        private void UpdateContentView()
        {
            ((KeyboardSettingsPadViewModel)BindingContext).IsBusy = true;
            // Offload dynamic DataTemplate creation to background, then apply on main thread
            _ = Task.Run(() =>
            {
                // Create new content off-thread (DataTemplate creation may be heavy)
                var template = (DataTemplate)this.Resources["GridTemplatePAD"];
                // The template is looked up and instantiated inside the background task, so the
                // GridTemplatePAD key must exist in this page's Resources.
                var content = (View)template.CreateContent();

                // Apply to UI on main thread
                MainThread.BeginInvokeOnMainThread(() =>
                {

                    // Replace dynamic content
                    DynamicContentView.Content = content;

                    ((KeyboardSettingsPadViewModel)BindingContext).IsBusy = false;
                });
            });
        }
    }
}
