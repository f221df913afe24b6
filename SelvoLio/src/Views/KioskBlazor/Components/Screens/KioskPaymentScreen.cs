/*
 * Renders the payment screen: wallpaper, title, the total with its message, TpeMessage text
 * showing the session's TransactionStatus, a logo image and a message, all styled from the payment
 * appearance config. Text values are read from the session on every render. The logo's URL comes
 * from GifUrl, which adds a token fixed per component instance. A cancel button appears only while
 * the session allows cancelling, and an extra button appears in config mode.
 */
using System;
using System.Runtime.CompilerServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace SelvoLio.Views.KioskBlazor.Components.Screens {
    public class KioskPaymentScreen : KioskComponentBase {
        protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Payment;
        private Brimera.Objects.Kiosk.KioskPaymentConfig Config => Session.KioskAppearanceConfig?.Payment;
        private string GifUrl {
            get {
                var baseUrl = Theme.ImageUrl(Config?.Logo);
                // A null base URL is passed through as null rather than being turned into a bare
                // query string.
                if (baseUrl is null) {
                    return null;
                }
                // The token is appended with the right separator: "a.gif" becomes "a.gif?r=123",
                // while "a.gif?v=2" becomes "a.gif?v=2&r=123".
                return baseUrl + (baseUrl.Contains('?') ? '&' : '?') + "r=" + _ReplayToken;
            }
        }
        /// <summary>
        /// The token is captured once, when the component is constructed. The URL therefore stays
        /// the same across re-renders of one instance but differs between instances, so the browser
        /// sees a different resource address each time the screen is created.
        /// </summary>
        private readonly long _ReplayToken = Environment.TickCount64;
        protected override void BuildRenderTree(RenderTreeBuilder __builder) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-screen k-payment");
            __builder.OpenComponent<KioskImage>(2);
            __builder.AddComponentParameter(3, "Config", General?.WallPaper);
            __builder.AddComponentParameter(4, "Class", "k-screen-bg");
            __builder.CloseComponent();
            __builder.AddMarkupContent(5, "\r\n\r\n    ");
            __builder.OpenComponent<KioskText>(6);
            __builder.AddComponentParameter(7, "Config", Config?.Title);
            __builder.CloseComponent();
            __builder.AddMarkupContent(8, "\r\n    ");
            __builder.OpenComponent<KioskText>(9);
            __builder.AddComponentParameter(10, "Config", Config?.Total);
            __builder.AddComponentParameter(11, "Text", Session.TotalWithMessage);
            __builder.AddComponentParameter(12, "Class", "k-pay-total");
            __builder.CloseComponent();
            __builder.AddMarkupContent(13, "\r\n    ");
            __builder.OpenComponent<KioskText>(14);
            __builder.AddComponentParameter(15, "Config", Config?.TpeMessage);
            __builder.AddComponentParameter(16, "Text", Session.TransactionStatus);
            __builder.CloseComponent();
            __builder.AddMarkupContent(17, "\r\n    ");
            __builder.OpenComponent<KioskImage>(18);
            __builder.AddComponentParameter(19, "Config", Config?.Logo);
            __builder.AddComponentParameter(20, "Url", GifUrl);
            __builder.CloseComponent();
            __builder.AddMarkupContent(21, "\r\n    ");
            __builder.OpenComponent<KioskText>(22);
            __builder.AddComponentParameter(23, "Config", Config?.Message);
            __builder.CloseComponent();
            // The cancel button takes its look from the payment-mode selection back button and its
            // text from the number-input cancel button. It is disabled once a cancel has been
            // requested, so further taps cannot call CancelKioskPayment while
            // IsPaymentCancelRequested stays true.
            if (Session.CanCancelPayment) {
                __builder.OpenComponent<KioskButton>(24);
                __builder.AddComponentParameter(25, "Config", Session.KioskAppearanceConfig?.PaymentModeSelection?.BackButton);
                __builder.AddComponentParameter(26, "Text", Session.KioskAppearanceConfig?.NumberInput?.CancelButton?.Text?.Text);
                __builder.AddComponentParameter(27, "Class", "k-btn");
                __builder.AddComponentParameter(28, "Disabled", Session.IsPaymentCancelRequested);
                __builder.AddComponentParameter(29, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Session.CancelKioskPayment));
                __builder.CloseComponent();
            }
            // In config mode, a k-pay-cancel button calls ConfirmCancelPayment directly, whatever
            // CanCancelPayment says. Its sequence numbers 30 to 32 are kept apart from the branch
            // above.
            if (Session.IsConfigMode) {
                __builder.OpenElement(30, "button");
                __builder.AddAttribute(31, "class", "k-pay-cancel");
                __builder.AddAttribute(32, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Session.ConfirmCancelPayment));
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }
    }
}
