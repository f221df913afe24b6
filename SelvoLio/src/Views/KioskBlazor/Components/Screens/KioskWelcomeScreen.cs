/*
 * Renders the idle welcome screen, where a click anywhere calls Session.StartOrderAsync. The
 * background is chosen in priority order: a sandboxed iframe for a welcome web URL, otherwise the
 * current carousel image when the carousel is enabled, otherwise the wallpaper. An overlay with
 * title, logo, order button and message sits on top unless the config hides it. A service corner
 * counts taps in this component's own field and, on the fourth tap, calls
 * Session.UnlockAndExitAsync.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace SelvoLio.Views.KioskBlazor.Components.Screens {
    public class KioskWelcomeScreen : KioskComponentBase {
        private const int ServiceCornerTapCount = 4;
        /// <summary>
        /// The count belongs to this instance and has no time window, so taps made at any interval
        /// still add up while the instance lives.
        /// </summary>
        private int _ServiceTapCount;
        protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Carousel;
        private Brimera.Objects.Kiosk.KioskWelcomeConfig Welcome => Session.KioskAppearanceConfig?.Welcome;
        private async Task OnServiceCornerTapAsync() {
            // The count is increased before the compare. Taps 1, 2 and 3 return early; tap 4
            // reaches the reset and the unlock.
            if (++_ServiceTapCount < ServiceCornerTapCount) {
                return;
            }
            // The count is reset before awaiting, so if the screen stays up after the call, the
            // next unlock again needs four taps.
            _ServiceTapCount = 0;
            await Session.UnlockAndExitAsync().ConfigureAwait(true);
        }
        protected override void BuildRenderTree(RenderTreeBuilder __builder) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-screen k-welcome");
            __builder.AddAttribute(2, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Session.StartOrderAsync));
            if (!string.IsNullOrEmpty(Session.WelcomeWebUrl)) {
                __builder.OpenElement(3, "iframe");
                __builder.AddAttribute(4, "class", "k-welcome-web");
                __builder.AddAttribute(5, "src", Session.WelcomeWebUrl);
                __builder.AddAttribute(6, "tabindex", "-1");
                __builder.AddAttribute(7, "sandbox", "allow-scripts allow-same-origin allow-forms");
                __builder.CloseElement();
            } else if ((Welcome?.IsCarousel ?? false) && Session.CurrentCarouselImage is { } _current) {
                __builder.OpenComponent<KioskImage>(8);
                __builder.AddComponentParameter(9, "Config", _current);
                __builder.AddComponentParameter(10, "Class", "k-welcome-media");
                __builder.CloseComponent();
            } else {
                __builder.OpenComponent<KioskImage>(11);
                __builder.AddComponentParameter(12, "Config", Welcome?.WallPaper);
                __builder.AddComponentParameter(13, "Class", "k-welcome-media");
                __builder.CloseComponent();
            }
            // Only an explicit true hides the overlay; a null config or a null flag keeps it
            // visible.
            if (Welcome?.IsOverlayHidden != true) {
                __builder.OpenElement(14, "div");
                __builder.AddAttribute(15, "class", "k-welcome-overlay");
                __builder.OpenComponent<KioskText>(16);
                __builder.AddComponentParameter(17, "Config", Welcome?.Title);
                __builder.AddComponentParameter(18, "Text", Session.WelcomeTitle);
                __builder.AddComponentParameter(19, "Class", "k-welcome-title");
                __builder.CloseComponent();
                __builder.AddMarkupContent(20, "\r\n            ");
                __builder.OpenComponent<KioskImage>(21);
                __builder.AddComponentParameter(22, "Config", Welcome?.Logo);
                __builder.AddComponentParameter(23, "Class", "k-welcome-logo");
                __builder.CloseComponent();
                __builder.AddMarkupContent(24, "\r\n            ");
                // The order button gets no OnClick here; starting an order is left to the root
                // div's onclick.
                __builder.OpenComponent<KioskButton>(25);
                __builder.AddComponentParameter(26, "Config", Welcome?.OrderButton);
                __builder.AddComponentParameter(27, "Class", "k-btn k-welcome-cta");
                __builder.CloseComponent();
                __builder.AddMarkupContent(28, "\r\n            ");
                __builder.OpenComponent<KioskText>(29);
                __builder.AddComponentParameter(30, "Config", Welcome?.Message);
                __builder.AddComponentParameter(31, "Class", "k-welcome-message");
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.OpenElement(32, "div");
            __builder.AddAttribute(33, "class", "k-service-corner");
            // Stopping propagation keeps corner taps from bubbling up to the root div's handler,
            // which would otherwise start an order on every service tap.
            __builder.AddEventStopPropagationAttribute(34, "onclick", true);
            __builder.AddAttribute(35, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnServiceCornerTapAsync));
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
