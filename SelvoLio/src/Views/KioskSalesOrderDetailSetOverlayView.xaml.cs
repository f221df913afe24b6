/*
 * Hosts a kiosk order-detail overlay whose content binds to the view model set through
 * OverlayViewModel rather than to the inherited binding context. Assigning a view model unhooks
 * the previous one, discards any sub-overlays already built, and listens for appearance changes
 * and for the modifier and adjective sub-view-models turning visible. The first time either
 * sub-view-model reports IsVisible as true, the matching overlay view is built on the main thread,
 * bound to that sub-view-model's visibility and added to MainGrid; later shows reuse it.
 */
namespace SelvoLio.Views;

using System.ComponentModel;
using SelvoLio.ViewModels;
using Microsoft.Maui.ApplicationModel;

public partial class KioskSalesOrderDetailSetOverlayView : ContentView
{
    #region // ------ fields ------
    private KioskSalesOrderDetailSetOverlayViewModel? _SubscribedViewModel;   /* Track attached events to be able to unsubscribe when needed */

    /* Overlays instanciated on demand */
    private KioskDetailModifierOverlayView? _DetailModifierOverlay;
    private KioskDetailAdjectiveOverlayView? _DetailAdjectiveOverlay;

    /* Preserve grid reference to instaciate overlays on demand */
    private Grid _MainGrid;
    #endregion

    #region // ------ public properties ------
    /// <summary>
    /// Old and new values are cast with as, so a value of any other type arrives as null and only
    /// detaches the current view model.
    /// </summary>
    public static readonly BindableProperty OverlayViewModelProperty = BindableProperty.Create(nameof(OverlayViewModel), typeof(KioskSalesOrderDetailSetOverlayViewModel), typeof(KioskSalesOrderDetailSetOverlayView),
        propertyChanged: (b, o, n) => ((KioskSalesOrderDetailSetOverlayView)b).OnOverlayViewModelChanged(o as KioskSalesOrderDetailSetOverlayViewModel, n as KioskSalesOrderDetailSetOverlayViewModel));
    public KioskSalesOrderDetailSetOverlayViewModel? OverlayViewModel { get => (KioskSalesOrderDetailSetOverlayViewModel?)GetValue(OverlayViewModelProperty); set => SetValue(OverlayViewModelProperty, value); }

    public KioskSalesOrderDetailSetOverlayView()
    {
        InitializeComponent();

        /* Preserve reference to make it easier to build overlays on demand */
        _MainGrid = this.FindByName<Grid>(nameof(MainGrid));
    }
    #endregion

    #region // ------ private methods ------
    private void OnOverlayViewModelChanged(KioskSalesOrderDetailSetOverlayViewModel? oldValue, KioskSalesOrderDetailSetOverlayViewModel? newValue)
    {
        if (_SubscribedViewModel is not null)
            _SubscribedViewModel.PropertyChanged -= OnViewModelPropertyChanged;

        _SubscribedViewModel = newValue;

        // Overlays built on the previous view model's sub-overlays are dropped, so the next show
        // builds them on the new one.
        if (_DetailModifierOverlay != null) { _MainGrid.Remove(_DetailModifierOverlay); _DetailModifierOverlay = null; }
        if (_DetailAdjectiveOverlay != null) { _MainGrid.Remove(_DetailAdjectiveOverlay); _DetailAdjectiveOverlay = null; }

        // Content gets the new view model directly, and OnBindingContextChanged re-applies it, so
        // the inner layout does not bind to the parent's context.
        Content.BindingContext = newValue;

        if (_SubscribedViewModel is not null)
        {
            _SubscribedViewModel.PropertyChanged += OnViewModelPropertyChanged;

            /* Subscribe to specific overlay view model property changed */
            SubscribeToOverlayViewModels(_SubscribedViewModel);
        }
    }
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // An inherited context would otherwise reach Content; this restores OverlayViewModel, or
        // null when none is set.
        Content.BindingContext = OverlayViewModel;
    }
    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only appearance config changes force this rebind; other properties rely on their normal
        // bindings.
        if (e.PropertyName == nameof(KioskSalesOrderDetailSetOverlayViewModel.KioskAppearanceConfig))
            RefreshBindings();
    }
    private void RefreshBindings()
    {
        // Cycling through null raises OnBindingContextChanged twice, and each pass re-assigns
        // Content.BindingContext to OverlayViewModel.
        var sv = BindingContext;
        BindingContext = null;
        BindingContext = sv;
    }
    private void SubscribeToOverlayViewModels(KioskSalesOrderDetailSetOverlayViewModel viewModel)
    {
        // The lambdas read the sub-view-model through the captured viewModel, not through
        // OverlayViewModel, so they test the instance present at subscription time.
        Subscribe(viewModel.DetailModifierOverlayViewModel, () => viewModel.DetailModifierOverlayViewModel.IsVisible, EnsureDetailModifierOverlay);
        Subscribe(viewModel.DetailAdjectiveOverlayViewModel, () => viewModel.DetailAdjectiveOverlayViewModel.IsVisible, EnsureDetailAdjectiveOverlay);
    }

    private static void Subscribe(INotifyPropertyChanged vm, Func<bool> isVisible, Action ensureAction)
    {
        vm.PropertyChanged += (_, e) =>
        {
            // A change to false does nothing here; once an overlay exists, its own IsVisible
            // binding hides it.
            if (e.PropertyName == nameof(KioskSalesOrderDetailSetOverlayViewModel.IsVisible) && isVisible())
                MainThread.BeginInvokeOnMainThread(ensureAction);
        };
    }

    private static void ConfigureOverlayInGrid(View overlay)
    {
        // Row 0 with a span of 5 in column 0 lets the overlay cover the first five rows of
        // MainGrid's first column.
        Grid.SetRow(overlay, 0);
        Grid.SetRowSpan(overlay, 5);
        Grid.SetColumn(overlay, 0);
    }
    private void EnsureDetailAdjectiveOverlay()
    {
        // Runs at most once per OverlayViewModel; the overlay is reused until OverlayViewModel is
        // replaced, which drops it.
        if (_DetailAdjectiveOverlay != null)
            return;

        _DetailAdjectiveOverlay = new KioskDetailAdjectiveOverlayView()
        {
            OverlayViewModel = OverlayViewModel!.DetailAdjectiveOverlayViewModel
        };
        ConfigureOverlayInGrid(_DetailAdjectiveOverlay);

        // FallbackValue false keeps the overlay hidden if the IsVisible path cannot be resolved.
        _DetailAdjectiveOverlay.SetBinding(IsVisibleProperty, new Binding(nameof(OverlayViewModel.DetailAdjectiveOverlayViewModel.IsVisible),
                                            source: OverlayViewModel!.DetailAdjectiveOverlayViewModel)
                                            { FallbackValue = false });

        // Added after the grid's existing children, so it is drawn above them.
        _MainGrid.Add(_DetailAdjectiveOverlay);
    }
    private void EnsureDetailModifierOverlay()
    {
        if (_DetailModifierOverlay != null)
            return;

        _DetailModifierOverlay = new KioskDetailModifierOverlayView()
        {
            OverlayViewModel = OverlayViewModel!.DetailModifierOverlayViewModel
        };
        ConfigureOverlayInGrid(_DetailModifierOverlay);

        _DetailModifierOverlay.SetBinding(IsVisibleProperty, new Binding(nameof(OverlayViewModel.DetailModifierOverlayViewModel.IsVisible),
                                            source: OverlayViewModel!.DetailModifierOverlayViewModel)
                                            { FallbackValue = false });

        _MainGrid.Add(_DetailModifierOverlay);
    }
    #endregion
}
