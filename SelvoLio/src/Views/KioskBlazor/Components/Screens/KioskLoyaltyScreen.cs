/*
 * Renders the loyalty screen: wallpaper, title, a row of two choice buttons and a footer. Control
 * passes to the session through the button callbacks: LogLoyaltyAsync, GoToOrderModeAsync and
 * ReturnToWelcome. All looks come from the session's appearance config on each render, so a
 * missing config just passes null into every child. The only branch is a scanner hint, shown when
 * the app config marks the kiosk as QR scan compatible.
 */
using System.Runtime.CompilerServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Components.Shared;
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace SelvoLio.Views.KioskBlazor.Components.Screens {
    public class KioskLoyaltyScreen : KioskComponentBase {
        /// <summary>
        /// The flags are ORed, so this screen's mask covers Theme and Language only.
        /// </summary>
        protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language;
        /// <summary>
        /// This is null when the appearance config is absent. Each Config?. read below then yields
        /// null instead of throwing, so child components get a null Config.
        /// </summary>
        private Brimera.Objects.Kiosk.KioskLoyaltyConfig Config => Session.KioskAppearanceConfig?.Loyalty;
        /// <summary>
        /// The hint is looked up through KioskTranslation on every access rather than cached, so
        /// the current language's text is read at each render.
        /// </summary>
        private string ScannerHintText => KioskTranslation.Get("QrScannerHint");
        protected override void BuildRenderTree(RenderTreeBuilder __builder) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-screen k-loyalty");
            __builder.OpenComponent<KioskImage>(2);
            __builder.AddComponentParameter(3, "Config", Config?.WallPaper);
            __builder.AddComponentParameter(4, "Class", "k-screen-bg");
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\r\n\r\n    ");
            __builder.OpenComponent<KioskText>(6);
            __builder.AddComponentParameter(7, "Config", Config?.Title);
            __builder.AddComponentParameter(8, "Class", "k-screen-title");
            __builder.CloseComponent();
            __builder.AddMarkupContent(9, "\r\n\r\n    ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "k-loyalty-choices");
            __builder.OpenComponent<KioskButton>(12);
            __builder.AddComponentParameter(13, "Config", Config?.LogButton);
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after the session handler completes.
            __builder.AddComponentParameter(14, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Session.LogLoyaltyAsync));
            __builder.CloseComponent();
            __builder.AddMarkupContent(15, "\r\n        ");
            __builder.OpenComponent<KioskButton>(16);
            __builder.AddComponentParameter(17, "Config", Config?.SkipButton);
            __builder.AddComponentParameter(18, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Session.GoToOrderModeAsync));
            __builder.CloseComponent();
            // A null app config or null flag counts as false, so the hint stays hidden by default.
            // Sequence numbers 19 to 21 live only inside this branch, so the renderer can diff the
            // paragraph in and out.
            if (Session.KioskAppConfig?.IsQrScanCompatible ?? false) {
                __builder.OpenElement(19, "p");
                __builder.AddAttribute(20, "class", "k-loyalty-hint");
                __builder.AddContent(21, ScannerHintText);
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n\r\n    ");
            // The footer has the accessibility button in the start slot, the back button in the
            // middle and the language picker in the end slot.
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "k-screen-footer");
            __builder.OpenElement(25, "div");
            __builder.AddAttribute(26, "class", "k-screen-footer-start");
            __builder.OpenComponent<KioskAccessibilityButton>(27);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(28, "\r\n        ");
            __builder.OpenComponent<KioskButton>(29);
            __builder.AddComponentParameter(30, "Config", Config?.BackButton);
            __builder.AddComponentParameter(31, "Class", "k-btn");
            __builder.AddComponentParameter(32, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Session.ReturnToWelcome));
            __builder.CloseComponent();
            __builder.AddMarkupContent(33, "\r\n        ");
            __builder.OpenElement(34, "div");
            __builder.AddAttribute(35, "class", "k-screen-footer-end");
            __builder.OpenComponent<KioskLanguagePicker>(36);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
