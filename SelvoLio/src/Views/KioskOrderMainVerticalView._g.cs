/*
 * Code-behind for the vertical kiosk ordering page: it binds the page to a KioskOrderMainViewModel
 * and adds behaviour that plain bindings do not give. Once the page has loaded, it looks up its
 * named elements, pulses the total button whenever the sales order's TotalDue changes, and creates
 * the detail modifier and detail adjective overlays only when their view models first turn
 * visible. A product tap records the touch point. A later FlyingAnimationRequested event uses that
 * point to fly a shrinking copy of the product image toward the cart button. Most handlers read
 * fields that OnLoaded fills, so they do nothing or fail before it has run.
 */
#pragma warning disable
namespace SelvoLio.Views
{
    public partial class KioskOrderMainVerticalView : global::Microsoft.Maui.Controls.ContentPage
    {
        /// <summary>
        /// Typed reference to the view model passed to the constructor; the untyped ViewModel
        /// property below reads the same object through BindingContext.
        /// </summary>
        private global::SelvoLio.ViewModels.KioskOrderMainViewModel _ViewModel;
        private global::Microsoft.Maui.Controls.VisualElement _TotalButtonElement;
        private global::Microsoft.Maui.Controls.AbsoluteLayout _FlyingAnimationOverlay;
        private global::Microsoft.Maui.Controls.VisualElement _CartTargetButton;
        /// <summary>
        /// Touch point of the last accepted product tap, relative to the page; cleared each time a
        /// flying animation reads it, so one tap feeds at most one animation.
        /// </summary>
        private global::Microsoft.Maui.Graphics.Point? _LastTapPosition;
        private global::SelvoLio.Views.KioskCartOverlayView _CartOverlay;
        private global::SelvoLio.Views.KioskProductDescriptionOverlayView _ProductDescriptionOverlay;
        private global::SelvoLio.Views.KioskCancelConfirmationOverlayView _CancelConfirmationOverlay;
        private global::SelvoLio.Views.KioskDetailModifierOverlayView _DetailModifierOverlay;
        private global::SelvoLio.Views.KioskDetailAdjectiveOverlayView _DetailAdjectiveOverlay;
        /// <summary>
        /// Grid that lazily created overlays are added to; it is looked up only in OnLoaded, so
        /// overlay creation needs that handler to have run first.
        /// </summary>
        private global::Microsoft.Maui.Controls.Grid _MainInnerGrid;
        public KioskOrderMainVerticalView(global::SelvoLio.ViewModels.KioskOrderMainViewModel viewModel)
        {
            // InitializeComponent builds the named elements before the binding context is set, so
            // the initial bindings resolve against the built tree.
            this.InitializeComponent();
            this.BindingContext = viewModel;
            this._ViewModel = viewModel;
            this.Loaded += OnLoaded;
            viewModel.FlyingAnimationRequested += OnFlyingAnimationRequested;
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        /// <summary>
        /// Reacts to two view model properties: a replaced KioskContext means a new sales order may
        /// need the TotalDue handler, and a changed appearance config needs every binding
        /// re-evaluated.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "KioskContext")
            {
                SubscribeToSalesOrderChanges();
            }
            if (e.PropertyName == "KioskAppearanceConfig")
            {
                RefreshBindings();
            }
        }

        /// <summary>
        /// Removes the lazily created overlays, so the next IsVisible change rebuilds them; the
        /// overlay subscriptions stay in place. Setting BindingContext to null and back forces
        /// every binding on the page to re-read its source. The named elements are then looked up
        /// again, while _MainInnerGrid keeps its earlier value.
        /// </summary>
        private void RefreshBindings()
        {
            ResetOverlays();
            
            var currentContext = this.BindingContext;
            this.BindingContext = null;
            this.BindingContext = currentContext;

            _TotalButtonElement = this.FindByName<global::Microsoft.Maui.Controls.VisualElement>("TotalButton");
            _FlyingAnimationOverlay = this.FindByName<global::Microsoft.Maui.Controls.AbsoluteLayout>("FlyingAnimationOverlay");
            _CartTargetButton = this.FindByName<global::Microsoft.Maui.Controls.VisualElement>("CartTargetButton");
        }

        private void ResetOverlays()
        {
            // Returns early when OnLoaded has not yet found the grid, because no overlay can have
            // been added to it then.
            if (_MainInnerGrid == null) return;

            if (_CartOverlay != null) { _MainInnerGrid.Remove(_CartOverlay); _CartOverlay = null; }
            if (_ProductDescriptionOverlay != null) { _MainInnerGrid.Remove(_ProductDescriptionOverlay); _ProductDescriptionOverlay = null; }
            if (_CancelConfirmationOverlay != null) { _MainInnerGrid.Remove(_CancelConfirmationOverlay); _CancelConfirmationOverlay = null; }
            if (_DetailModifierOverlay != null) { _MainInnerGrid.Remove(_DetailModifierOverlay); _DetailModifierOverlay = null; }
            if (_DetailAdjectiveOverlay != null) { _MainInnerGrid.Remove(_DetailAdjectiveOverlay); _DetailAdjectiveOverlay = null; }
        }

        private void SubscribeToOverlayViewModels()
        {
            if (_ViewModel == null) return;

            // Each lambda re-reads the overlay view model's IsVisible when the event fires, rather
            // than using a value captured now.
            Subscribe(_ViewModel.DetailModifierOverlayViewModel, () => _ViewModel.DetailModifierOverlayViewModel.IsVisible, EnsureDetailModifierOverlay);
            Subscribe(_ViewModel.DetailAdjectiveOverlayViewModel, () => _ViewModel.DetailAdjectiveOverlayViewModel.IsVisible, EnsureDetailAdjectiveOverlay);
        }

        /// <summary>
        /// Creates the overlay only when IsVisible changes to true; a change to false is ignored
        /// because the overlay hides itself through its own IsVisible binding. Creation is posted
        /// to the main thread because the notification may arrive on another thread.
        /// </summary>
        private static void Subscribe(System.ComponentModel.INotifyPropertyChanged vm, System.Func<bool> isVisible, System.Action ensureAction)
        {
            vm.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == "IsVisible" && isVisible())
                {
                    global::Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(ensureAction);
                }
            };
        }

        private static void ConfigureOverlayInGrid(global::Microsoft.Maui.Controls.View overlay, bool inputTransparent = false)
        {
            // Row 0 with a span of 3 and column 0 with a span of 2 let the overlay cover the whole
            // main grid, assuming that grid has three rows and two columns.
            global::Microsoft.Maui.Controls.Grid.SetRow(overlay, 0);
            global::Microsoft.Maui.Controls.Grid.SetRowSpan(overlay, 3);
            global::Microsoft.Maui.Controls.Grid.SetColumn(overlay, 0);
            global::Microsoft.Maui.Controls.Grid.SetColumnSpan(overlay, 2);
            // With the default false, the overlay takes input and blocks taps on the page beneath
            // it.
            if (inputTransparent) overlay.InputTransparent = true;
        }

        private void EnsureDetailModifierOverlay()
        {
            // The null check makes repeat calls harmless, so duplicate IsVisible notifications
            // never add a second overlay.
            if (_DetailModifierOverlay != null) return;
            _DetailModifierOverlay = new global::SelvoLio.Views.KioskDetailModifierOverlayView
            {
                OverlayViewModel = _ViewModel.DetailModifierOverlayViewModel,
                ZIndex = 9999
            };
            ConfigureOverlayInGrid(_DetailModifierOverlay);
            // IsVisible is bound to the overlay view model from now on, and FallbackValue false
            // keeps the overlay hidden if the binding cannot resolve. ZIndex 9999 keeps it above
            // the other children of the grid.
            _DetailModifierOverlay.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                new global::Microsoft.Maui.Controls.Binding(nameof(_ViewModel.DetailModifierOverlayViewModel.IsVisible),
                source: _ViewModel.DetailModifierOverlayViewModel) { FallbackValue = false });
            // Throws if OnLoaded has not set _MainInnerGrid; in practice creation is only
            // triggered after the subscriptions made in OnLoaded.
            _MainInnerGrid.Add(_DetailModifierOverlay);
        }

        private void EnsureDetailAdjectiveOverlay()
        {
            // Same lazy pattern as the modifier overlay: build once, span the grid, bind
            // visibility, then add.
            if (_DetailAdjectiveOverlay != null) return;
            _DetailAdjectiveOverlay = new global::SelvoLio.Views.KioskDetailAdjectiveOverlayView
            {
                OverlayViewModel = _ViewModel.DetailAdjectiveOverlayViewModel,
                ZIndex = 9999
            };
            ConfigureOverlayInGrid(_DetailAdjectiveOverlay);
            _DetailAdjectiveOverlay.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                new global::Microsoft.Maui.Controls.Binding(nameof(_ViewModel.DetailAdjectiveOverlayViewModel.IsVisible),
                source: _ViewModel.DetailAdjectiveOverlayViewModel) { FallbackValue = false });
            _MainInnerGrid.Add(_DetailAdjectiveOverlay);
        }

        private void SubscribeToSalesOrderChanges()
        {
            // The null-conditional chain skips the subscription while there is no context,
            // operation or sales order yet.
            if (_ViewModel?.KioskContext?.OpSalesOrder?.SalesOrder != null)
            {
                // Removing before adding keeps this page's handler registered at most once on the
                // order, even though both OnLoaded and a KioskContext change call this method.
                _ViewModel.KioskContext.OpSalesOrder.SalesOrder.PropertyChanged -= OnSalesOrderPropertyChanged;
                _ViewModel.KioskContext.OpSalesOrder.SalesOrder.PropertyChanged += OnSalesOrderPropertyChanged;
            }
        }

        private async void OnSalesOrderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // On a TotalDue change the text is written first, then the button pulses for about 300
            // ms, and only afterwards is TotalQuantity raised.
            if (e.PropertyName == "TotalDue")
            {
                // First update the bound value
                if (_TotalButtonElement is global::SelvoLio.Views.UITextView textView)
                {
                    // The "C" format uses the current culture's currency symbol and decimals.
                    textView.Text = _ViewModel.KioskContext.OpSalesOrder.SalesOrder.TotalDue.ToString("C");
                }
                
                // Then trigger animation
                await AnimateTotalButtonAsync();
                
                // Update total quantity display
                ViewModel?.NotifyPropertyChangedFor("TotalQuantity");
            }
            else if (e.PropertyName == "SalesOrderDetailCount")
            {
                // Update total quantity display when items are added/removed
                ViewModel?.NotifyPropertyChangedFor("TotalQuantity");
            }
        }

        private async void OnItemTapped(object sender, global::Microsoft.Maui.Controls.TappedEventArgs e)
        {
            // Unavailable products return before the tap position is stored, so no later flying
            // animation starts from that tap.
            if (sender is not global::Microsoft.Maui.Controls.View view) return;
            
            // Check if product is unavailable before allowing tap
            if (view.BindingContext is global::SelvoLio.ViewModels.KioskProductItemModel productItem && productItem.IsUnavailable)
            {
                return; // Ignore taps on unavailable products
            }
            
            // Store the tap position for the flying animation
            _LastTapPosition = e.GetPosition(this);

            // A quick press effect: shrinks to 82% over 100 ms, then springs back to full size
            // over 200 ms.
            await view.ScaleToAsync(0.82, 100, global::Microsoft.Maui.Easing.CubicIn);
            await view.ScaleToAsync(1.0, 200, global::Microsoft.Maui.Easing.CubicOut);
        }

        private async void OnFlyingAnimationRequested(string productImageName)
        {
            // Waits 100 ms, then reads and clears the stored tap position. The continuation may
            // run on a worker thread, so the animation is posted to the main thread, and its task
            // is discarded.
            await System.Threading.Tasks.Task.Delay(100).ContinueWith(_ =>
            {
                var tapPos = _LastTapPosition;
                _LastTapPosition = null;
                global::Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                {
                    _ = AnimateFlyingProductAsync(productImageName, tapPos);
                });
            });
        }

        private async System.Threading.Tasks.Task AnimateFlyingProductAsync(string productImageName, global::Microsoft.Maui.Graphics.Point? tapPosition)
        {
            try
            {
                // Any missing input (image name, overlay or cart button) ends the method quietly
                // instead of showing a partial animation.
                if (string.IsNullOrEmpty(productImageName))
                    return;

                var overlay = this._FlyingAnimationOverlay;
                var cartTarget = this._CartTargetButton;
                if (overlay == null || cartTarget == null)
                    return;

                // The converter may return an ImageSource directly or a file path string; a path
                // is wrapped with ImageSource.FromFile, and any other result stops the animation.
                var converter = new global::SelvoLio.Converters.ProductImageToImageSourceConverter();
                var converted = converter.Convert(productImageName, typeof(global::Microsoft.Maui.Controls.ImageSource), null, System.Globalization.CultureInfo.CurrentCulture);
                global::Microsoft.Maui.Controls.ImageSource imageSource = converted as global::Microsoft.Maui.Controls.ImageSource;
                if (imageSource == null)
                {
                    var path = converted as string;
                    if (path != null)
                        imageSource = global::Microsoft.Maui.Controls.ImageSource.FromFile(path);
                }
                if (imageSource == null)
                    return;

                double ghostSize = 120;

                double startX, startY;
                // The ghost image is 120 px square and is centred on the tap point; a tap at (400,
                // 900) puts its top-left at (340, 840). Without a tap it starts centred on the
                // page.
                if (tapPosition.HasValue)
                {
                    startX = tapPosition.Value.X - ghostSize / 2.0;
                    startY = tapPosition.Value.Y - ghostSize / 2.0;
                }
                else
                {
                    startX = (this.Width - ghostSize) / 2.0;
                    startY = (this.Height - ghostSize) / 2.0;
                }

                var targetAbsolute = GetAbsolutePosition(cartTarget);
                // The end point subtracts the 36 px final size (120 × 0.3) from the cart button's
                // size and halves the rest. A 80×80 button at (600, 100) gives (622, 122), and
                // from a start of (340, 840) that makes a delta of (282, −718).
                double endX = targetAbsolute.X + (cartTarget.Width - ghostSize * 0.3) / 2.0;
                double endY = targetAbsolute.Y + (cartTarget.Height - ghostSize * 0.3) / 2.0;

                double deltaX = endX - startX;
                double deltaY = endY - startY;

                var ghostImage = new global::Microsoft.Maui.Controls.Image
                {
                    Source = imageSource,
                    Aspect = global::Microsoft.Maui.Aspect.AspectFit,
                    WidthRequest = ghostSize,
                    HeightRequest = ghostSize,
                    Opacity = 0.9,
                    InputTransparent = true
                };

                global::Microsoft.Maui.Controls.AbsoluteLayout.SetLayoutBounds(ghostImage, new global::Microsoft.Maui.Graphics.Rect(startX, startY, ghostSize, ghostSize));
                // Flags None means the bounds are absolute device-independent units, not
                // proportions of the overlay.
                global::Microsoft.Maui.Controls.AbsoluteLayout.SetLayoutFlags(ghostImage, global::Microsoft.Maui.Layouts.AbsoluteLayoutFlags.None);

                // The overlay is shown before the ghost is added so the image is on screen from
                // its first frame.
                overlay.IsVisible = true;
                overlay.Children.Add(ghostImage);

                var animDuration = 1100U;

                // Translation, shrinking to 30% and fading to 15% opacity all run together for
                // 1100 ms, and the method resumes once all three have finished.
                await System.Threading.Tasks.Task.WhenAll(
                    ghostImage.TranslateToAsync(deltaX, deltaY, animDuration, global::Microsoft.Maui.Easing.CubicInOut),
                    ghostImage.ScaleToAsync(0.3, animDuration, global::Microsoft.Maui.Easing.CubicInOut),
                    ghostImage.FadeToAsync(0.15, animDuration, global::Microsoft.Maui.Easing.CubicIn)
                );

                overlay.Children.Remove(ghostImage);

                // Several ghosts can be in flight at once in the shared overlay, so it is hidden
                // only after the last one is removed.
                if (overlay.Children.Count == 0)
                    overlay.IsVisible = false;
            }
            catch { }
        }

        /// <summary>
        /// Adds up the X and Y of the element and each VisualElement ancestor, plus any left and
        /// top margins. A button at (20, 10) inside a layout at (0, 300) gives (20, 310). The loop
        /// stops before adding the ContentPage's own offset, or when a parent is not a
        /// VisualElement.
        /// </summary>
        private global::Microsoft.Maui.Graphics.Point GetAbsolutePosition(global::Microsoft.Maui.Controls.VisualElement element)
        {
            double absoluteX = 0;
            double absoluteY = 0;
            
            var current = element as global::Microsoft.Maui.Controls.VisualElement;
            while (current != null)
            {
                absoluteX += current.X;
                absoluteY += current.Y;

                if (current is global::Microsoft.Maui.Controls.View view && view.Margin != default)
                {
                    absoluteX += view.Margin.Left;
                    absoluteY += view.Margin.Top;
                }

                current = current.Parent as global::Microsoft.Maui.Controls.VisualElement;

                if (current is global::Microsoft.Maui.Controls.ContentPage)
                    break;
            }

            return new global::Microsoft.Maui.Graphics.Point(absoluteX, absoluteY);
        }

        /// <summary>
        /// A cast rather than a type test: it yields null while RefreshBindings has cleared
        /// BindingContext and throws if the context is another type.
        /// </summary>
        private SelvoLio.ViewModels.BasePageViewModel ViewModel => (SelvoLio.ViewModels.BasePageViewModel)BindingContext;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();

            // Specific subscription for items that might be replaced
            if (_ViewModel != null) {
                // Paired with the removal in OnDisappearing, so the handler is detached while the
                // page is hidden.
                _ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        protected override void OnNavigatedTo(global::Microsoft.Maui.Controls.NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);
            ViewModel.OnNavigateTo();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.OnDisappearing();

            if (_ViewModel != null) {
                _ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
        }

        private async void OnLoaded(object sender, System.EventArgs e)
        {
            // The IsLoaded check keeps the view model's Loaded from running twice when the page's
            // Loaded event fires again.
            if (!ViewModel.IsLoaded)
            {
                ViewModel.Loaded();
            }

            // The element lookups come before the subscriptions because the handlers those
            // subscriptions attach read these fields.
            _TotalButtonElement = this.FindByName<global::Microsoft.Maui.Controls.VisualElement>("TotalButton");
            _FlyingAnimationOverlay = this.FindByName<global::Microsoft.Maui.Controls.AbsoluteLayout>("FlyingAnimationOverlay");
            _CartTargetButton = this.FindByName<global::Microsoft.Maui.Controls.VisualElement>("CartTargetButton");
            _MainInnerGrid = this.FindByName<global::Microsoft.Maui.Controls.Grid>("MainInnerGrid");
            
            // Subscribe to sales order changes for the total button animation
            SubscribeToSalesOrderChanges();
            // Subscribe to overlay viewmodels after page is loaded
            SubscribeToOverlayViewModels();
        }

        private void CollectionView_SelectionChanged(object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs e)
        {
            // Senders that are not a CollectionView are ignored.
            if (sender is Microsoft.Maui.Controls.CollectionView collectionView)
                ScrollToSelectedItem(collectionView);
        }

        private void ScrollToSelectedItem(Microsoft.Maui.Controls.CollectionView collectionView)
        {
            try
            {
                // A cleared selection (null) does nothing; otherwise the list scrolls just far
                // enough to show the item, with animation and no group.
                if (collectionView.SelectedItem != null)
                    collectionView.ScrollTo(collectionView.SelectedItem, null, Microsoft.Maui.Controls.ScrollToPosition.MakeVisible, true);
            }
            catch { }
        }

        private async System.Threading.Tasks.Task AnimateTotalButtonAsync()
        {
            // Returns quietly if the total button was not found, for example before OnLoaded has
            // run.
            if (_TotalButtonElement == null)
                return;
                
            try
            {
                // Scale up animation
                await _TotalButtonElement.ScaleToAsync(1.15, 150, global::Microsoft.Maui.Easing.CubicOut);
                
                // Scale back down
                await _TotalButtonElement.ScaleToAsync(1.0, 150, global::Microsoft.Maui.Easing.CubicIn);
            }
            catch { }
        }
    }
}
