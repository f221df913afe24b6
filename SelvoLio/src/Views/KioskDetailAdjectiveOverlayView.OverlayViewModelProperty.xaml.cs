/*
 * Declares a bindable view-model property whose new value becomes the binding context of the
 * view's content.
 */
using SelvoLio.ViewModels;
using System.Runtime.CompilerServices;

namespace SelvoLio.Views;

public partial class KioskDetailAdjectiveOverlayView : ContentView
{

    /// <summary>
    /// Only Content gets the new context, so the view's own context still comes from its parent;
    /// Content must already be set when this changes.
    /// </summary>
    public static readonly BindableProperty OverlayViewModelProperty =
        BindableProperty.Create(
            nameof(OverlayViewModel),
            typeof(KioskDetailAdjectiveOverlayViewModel),
            typeof(KioskDetailAdjectiveOverlayView),
            propertyChanged: (b, _, n) => { ((KioskDetailAdjectiveOverlayView)b).Content.BindingContext = n; });
}
