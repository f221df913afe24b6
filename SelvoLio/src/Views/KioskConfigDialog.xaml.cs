/*
 * Hosts the kiosk configuration editor: a page whose tabs are filled in lazily, one tab at a time,
 * the first time each tab is shown. The XAML declares an empty placeholder ContentView per tab.
 * When the view model's SelectedTab changes, or the page is navigated to, the matching view is
 * created, given the page's BindingContext and placed into its placeholder. The _TabLoaded
 * dictionary records which tabs already hold content, so a tab is built at most once. After that,
 * only a rebind of already-built tabs happens: on appearing, or when the view model replaces
 * KioskAppearanceConfig.
 */
using SelvoLio.Views.Kiosk.Admin.Config.Tabs;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class KioskConfigDialog : ContentPage
    {
        /// <summary>
        /// Used as a set: only the keys are read, and every stored value is true. A tab is added
        /// only after its content has really been placed, so a tab whose view was never built is
        /// never rebound.
        /// </summary>
        private readonly Dictionary<KioskConfigDialogModel.TabSelection, bool> _TabLoaded = new();

        /// <summary>
        /// InitializeComponent must run first, because it creates the named placeholder views that
        /// the loading methods later fill.
        /// </summary>
        public KioskConfigDialog(KioskConfigDialogModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        /// <summary>
        /// Casts BindingContext on each access. It gives null while BindingContext is null, and
        /// throws if BindingContext is set to an object of another type.
        /// </summary>
        private KioskConfigDialogModel ViewModel => (KioskConfigDialogModel)BindingContext;

        /// <summary>
        /// Runs only while the page is subscribed, between OnAppearing and OnDisappearing. Changes
        /// to any other property are ignored.
        /// </summary>
        private void OnViewModelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(KioskConfigDialogModel.SelectedTab))
            {
                LoadTabContentIfNeeded(ViewModel.SelectedTab);
            }
            else if (e.PropertyName == nameof(KioskConfigDialogModel.KioskAppearanceConfig))
            {
                // Refresh the BindingContext for already-loaded tabs
                // This handles the case where tabs are cached and the config is replaced
                RefreshTabBindingContexts();
            }
        }

        /// <summary>
        /// Enumerates the loaded tabs only, so placeholders that are still empty are skipped. Each
        /// loaded tab gets the page's current BindingContext, which is the same object the tab
        /// received when it was built.
        /// </summary>
        private void RefreshTabBindingContexts()
        {
            // Refresh BindingContext for all loaded tabs
            foreach (var tab in _TabLoaded.Keys)
            {
                // Looks up the placeholder rather than the created view, because the created view
                // is reachable only through the placeholder's Content.
                var contentView = GetContentViewForTab(tab);
                if (contentView?.Content != null)
                {
                    contentView.Content.BindingContext = BindingContext;
                }
            }
        }

        /// <summary>
        /// Maps a tab to its XAML placeholder. Any enum value that is not listed falls to null, and
        /// the caller then skips it.
        /// </summary>
        private ContentView? GetContentViewForTab(KioskConfigDialogModel.TabSelection tab)
        {
            return tab switch
            {
                KioskConfigDialogModel.TabSelection.ProductDescription => ProductDescriptionTabContent,
                KioskConfigDialogModel.TabSelection.ProductModifier => ProductModifierTabContent,
                KioskConfigDialogModel.TabSelection.ProductAdjective => ProductAdjectiveTabContent,
                KioskConfigDialogModel.TabSelection.ProductSet => ProductSetTabContent,
                KioskConfigDialogModel.TabSelection.Payment => PaymentTabContent,
                KioskConfigDialogModel.TabSelection.OrderCompleted => OrderCompletedTabContent,
                KioskConfigDialogModel.TabSelection.Cart => CartTabContent,
                KioskConfigDialogModel.TabSelection.App => AppTabContent,
                KioskConfigDialogModel.TabSelection.GeneralAppearance => GeneralAppearanceTabContent,
                KioskConfigDialogModel.TabSelection.Welcome => WelcomeTabContent,
                KioskConfigDialogModel.TabSelection.OrderModeSelection => OrderModeSelectionTabContent,
                KioskConfigDialogModel.TabSelection.Order => OrderTabContent,
                KioskConfigDialogModel.TabSelection.ItemUpSellAppearance => ItemUpSellAppearanceTabContent,
                KioskConfigDialogModel.TabSelection.CheckoutUpSellAppearance => CheckoutUpSellAppearanceTabContent,
                KioskConfigDialogModel.TabSelection.ToastAppearance => ToastAppearanceTabContent,
                KioskConfigDialogModel.TabSelection.PaymentModeSelection => PaymentModeSelectionTabContent,
                KioskConfigDialogModel.TabSelection.InactivityDialog => InactivityDialogTabContent,
                KioskConfigDialogModel.TabSelection.IntroductionPopup => IntroductionPopupTabContent,
                KioskConfigDialogModel.TabSelection.CancelConfirmation => CancelConfirmationTabContent,
                _ => null
            };
        }

        /// <summary>
        /// Called from OnNavigatedTo and from SelectedTab changes. The early return keeps an
        /// existing view, and whatever state it holds, from being replaced when the user returns to
        /// that tab.
        /// </summary>
        private void LoadTabContentIfNeeded(KioskConfigDialogModel.TabSelection tab)
        {
            if (_TabLoaded.ContainsKey(tab))
            {
                return;
            }

            // Builds a fresh view for the tab. The (View) cast on the OrderCompleted arm gives the
            // whole switch expression the type View, so the different tab classes can share one
            // result variable.
            var content = tab switch
            {
                KioskConfigDialogModel.TabSelection.ProductDescription => new ProductDescriptionTabContent(),
                KioskConfigDialogModel.TabSelection.ProductModifier => new ProductModifierTabContent(),
                KioskConfigDialogModel.TabSelection.ProductAdjective => new ProductAdjectiveTabContent(),
                KioskConfigDialogModel.TabSelection.ProductSet => new ProductSetTabContent(),
                KioskConfigDialogModel.TabSelection.Payment => new PaymentTabContent(),
                KioskConfigDialogModel.TabSelection.Cart => new CartTabContent(),
                KioskConfigDialogModel.TabSelection.App => new AppTabContent(),
                KioskConfigDialogModel.TabSelection.GeneralAppearance => new GeneralAppearanceTabContent(),
                KioskConfigDialogModel.TabSelection.Welcome => new WelcomeTabContent(),
                KioskConfigDialogModel.TabSelection.OrderModeSelection => new OrderModeSelectionTabContent(),
                KioskConfigDialogModel.TabSelection.Order => new OrderTabContent(),
                KioskConfigDialogModel.TabSelection.ItemUpSellAppearance => new ItemUpSellAppearanceTabContent(),
                KioskConfigDialogModel.TabSelection.CheckoutUpSellAppearance => new CheckoutUpSellAppearanceTabContent(),
                KioskConfigDialogModel.TabSelection.ToastAppearance => new ToastAppearanceTabContent(),
                KioskConfigDialogModel.TabSelection.PaymentModeSelection => new PaymentModeSelectionTabContent(),
                KioskConfigDialogModel.TabSelection.InactivityDialog => new InactivityDialogTabContent(),
                KioskConfigDialogModel.TabSelection.IntroductionPopup => null, // no part has an introduction popup to edit
                KioskConfigDialogModel.TabSelection.CancelConfirmation => new CancelConfirmationTabContent(),
                KioskConfigDialogModel.TabSelection.OrderCompleted => (View)new OrderCompletedTabContent(),
                _ => null
            };

            // When the switch yields null, as for IntroductionPopup or an unlisted value, nothing
            // is placed and the tab is not recorded. As a result, every later selection of that
            // tab runs this method again and again does nothing.
            if (content != null)
            {
                // The context is set before the view is attached to its placeholder, so the view
                // never appears with bindings that have no source.
                content.BindingContext = BindingContext;
                switch (tab)
                {
                    case KioskConfigDialogModel.TabSelection.App:
                        AppTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.Payment:
                        PaymentTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.ProductDescription:
                        ProductDescriptionTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.ProductModifier:
                        ProductModifierTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.ProductAdjective:
                        ProductAdjectiveTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.ProductSet:
                        ProductSetTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.Cart:
                        CartTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.GeneralAppearance:
                        GeneralAppearanceTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.Welcome:
                        WelcomeTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.OrderModeSelection:
                        OrderModeSelectionTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.Order:
                        OrderTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.ItemUpSellAppearance:
                        ItemUpSellAppearanceTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.CheckoutUpSellAppearance:
                        CheckoutUpSellAppearanceTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.ToastAppearance:
                        ToastAppearanceTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.PaymentModeSelection:
                        PaymentModeSelectionTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.InactivityDialog:
                        InactivityDialogTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.IntroductionPopup:
                        IntroductionPopupTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.CancelConfirmation:
                        CancelConfirmationTabContent.Content = content;
                        break;
                    case KioskConfigDialogModel.TabSelection.OrderCompleted:
                        OrderCompletedTabContent.Content = content;
                        break;
                }
                // Marked only after the view has been inserted, which keeps _TabLoaded and the
                // placeholders' contents in step.
                _TabLoaded[tab] = true;
            }
        }

        /// <summary>
        /// On every navigation, the view model's one-time Loaded is run first if IsLoaded is still
        /// false, and then OnNavigateTo.
        /// </summary>
        protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);
            if (!ViewModel.IsLoaded)
            {
                ViewModel.Loaded();
            }
            ViewModel.OnNavigateTo();

            // Loads the tab that is selected on arrival, because no SelectedTab change event fires
            // for the initial value.
            LoadTabContentIfNeeded(ViewModel.SelectedTab);
        }

        /// <summary>
        /// Attaches the property-change handler that drives lazy loading while the page is visible.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (ViewModel != null)
            {
                // Removing the handler before adding it means that repeated appearances leave
                // exactly one subscription. Removing a handler that is not attached has no effect.
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
                ViewModel.OnAppearing();
            }

            // Refresh bindings for all tab contents if they are already loaded
            RefreshTabBindingContexts();
        }

        /// <summary>
        /// Detaches the handler so the hidden page stops building or rebinding tabs in response to
        /// view-model changes. Loaded tab views stay in their placeholders and are reused the next
        /// time the page appears.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.OnDisappearing();
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
        }
    }
}
