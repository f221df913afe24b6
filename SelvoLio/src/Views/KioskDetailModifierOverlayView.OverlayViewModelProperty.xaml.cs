/*
 * Registers a bindable view-model property on the overlay view and, on each change, passes the new
 * value on as the binding context of the view's inner content.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Platform;

namespace SelvoLio.Views;

#pragma warning disable MVVMTK0045

public partial class KioskDetailModifierOverlayView : ContentView
{

    /// <summary>
    /// The change callback reaches the new value through Content, so Content must already be set
    /// before this property is assigned, or the callback throws.
    /// </summary>
    public static readonly BindableProperty OverlayViewModelProperty =
        BindableProperty.Create(
            nameof(OverlayViewModel),
            typeof(KioskDetailModifierOverlayViewModel),
            typeof(KioskDetailModifierOverlayView),
            propertyChanged: (b, _, n) =>
            {
                ((KioskDetailModifierOverlayView)b).Content.BindingContext = n;
            });
}
