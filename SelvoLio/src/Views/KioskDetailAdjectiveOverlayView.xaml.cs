/*
 * Gives the view's inner content the overlay view model held in a bindable property, rather than
 * the binding context inherited from the parent.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskDetailAdjectiveOverlayView : ContentView
{
    public KioskDetailAdjectiveOverlayViewModel? OverlayViewModel
    {
        get => (KioskDetailAdjectiveOverlayViewModel?)GetValue(OverlayViewModelProperty);
        set => SetValue(OverlayViewModelProperty, value);
    }

    public KioskDetailAdjectiveOverlayView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Set after the base call, so the inner content binds to the overlay view model.
        Content.BindingContext = OverlayViewModel;
    }
}
