/*
 * Hosts a toast overlay whose inner content binds to the OverlayViewModel property rather than to
 * the view's inherited binding context.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class KioskToastOverlayView : ContentView
{
    /// <summary>
    /// Each change pushes the new view model onto Content's binding context, so assigning it later
    /// rebinds the inner layout.
    /// </summary>
    public static readonly BindableProperty OverlayViewModelProperty =
        BindableProperty.Create(
            nameof(OverlayViewModel),
            typeof(KioskToastOverlayViewModel),
            typeof(KioskToastOverlayView),
            null,
            BindingMode.OneWay,
            propertyChanged: (b, _, n) =>
            {
                ((KioskToastOverlayView)b).Content.BindingContext = n;
            });
    public KioskToastOverlayViewModel OverlayViewModel
    {
        get => (KioskToastOverlayViewModel)GetValue(OverlayViewModelProperty);
        set => SetValue(OverlayViewModelProperty, value);
    }

    public KioskToastOverlayView()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Runs after the base call, which passes the parent's context down to Content; this puts
        // the overlay view model back.
        Content.BindingContext = OverlayViewModel;
    }
}
