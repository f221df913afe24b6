/*
 * Declares the bindable property that attaches a KioskCartOverlayViewModel to the kiosk cart
 * overlay view, so that each change of that value, whether set directly or through a binding, is
 * passed to the view's OnOverlayViewModelChanged with both the old and the new view model.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.CompilerServices;
using Brimera.Objects.UIConfig;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;
using System.Text.Json;

namespace SelvoLio.Views
{
    /// <summary>
    /// Vue MAUI du panier Kiosk, affichée en overlay.
    /// </summary>
    public partial class KioskCartOverlayView : ContentView
    {

        /// <summary>
        /// The default is null, so the callback may receive null as the old value on first
        /// assignment, or as the new value when the view model is cleared. The casts pass null
        /// through unchanged. The OneWay mode means values flow only from the binding source into
        /// the view.
        /// </summary>
        public static readonly BindableProperty OverlayViewModelProperty = BindableProperty.Create(
            propertyName: nameof(OverlayViewModel),
            returnType: typeof(KioskCartOverlayViewModel),
            declaringType: typeof(KioskCartOverlayView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            validateValue: null,
            propertyChanged: (bindable, oldValue, newValue) => ((KioskCartOverlayView)bindable).OnOverlayViewModelChanged((KioskCartOverlayViewModel)oldValue, (KioskCartOverlayViewModel)newValue),
            propertyChanging: null,
            coerceValue: null,
            defaultValueCreator: null);
    }
}
