/*
 * Builds the order mode screen as a Blazor render tree: wallpaper, title, a row of mode buttons,
 * then a footer. Each mode button is added only when its flag in the session's app config is true,
 * and its click passes a fixed mode code to Session.SelectOrderModeAsync. Look and text come from
 * the OrderModeSelection part of the appearance config, which the Config property reads again on
 * every render. The footer offers the accessibility toggle, a return to welcome and the language
 * picker.
 */
using System.Runtime.CompilerServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Components.Shared;
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace SelvoLio.Views.KioskBlazor.Components.Screens {
    /// <summary>
    /// Eat-in or take-away choice screen. Each button appears only if that mode is active in the
    /// app config.
    /// </summary>
    public class KioskOrderModeScreen : KioskComponentBase {
        /// <summary>
        /// Names the same two change kinds as the loyalty screen, theme and language.
        /// </summary>
        protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language;
        /// <summary>
        /// Evaluated on each access, so a replaced appearance config is picked up on the next
        /// render. With no appearance config it is null, and every child component then receives a
        /// null config.
        /// </summary>
        private Brimera.Objects.Kiosk.KioskOrderModeSelectionConfig Config => Session.KioskAppearanceConfig?.OrderModeSelection;
        protected override void BuildRenderTree(RenderTreeBuilder __builder) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-screen k-ordermode");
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
            __builder.AddAttribute(11, "class", "k-mode-choices");
            // A missing app config hides both buttons, leaving the screen with no way forward
            // except back.
            if (Session.KioskAppConfig?.IsEatInActive ?? false) {
                // The sequence numbers stay tied to this source position whether or not the block
                // runs. This lets the Blazor diff tell the eat-in button (12) from the take-away
                // button (16) when only one of them is present.
                __builder.OpenComponent<KioskButton>(12);
                __builder.AddComponentParameter(13, "Config", Config?.EatInButton);
                __builder.AddComponentParameter(14, "Class", "k-mode-choice");
                // "SP" and "EMP" are the mode codes passed to the session. They must match the
                // values SelectOrderModeAsync expects.
                __builder.AddComponentParameter(15, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Session.SelectOrderModeAsync("SP")));
                __builder.CloseComponent();
            }
            // Checked separately from eat-in, so both buttons, one or none can appear. When both
            // are shown, eat-in comes first.
            if (Session.KioskAppConfig?.IsTakeAwayActive ?? false) {
                __builder.OpenComponent<KioskButton>(16);
                __builder.AddComponentParameter(17, "Config", Config?.TakeAwayButton);
                __builder.AddComponentParameter(18, "Class", "k-mode-choice");
                __builder.AddComponentParameter(19, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Session.SelectOrderModeAsync("EMP")));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\r\n\r\n\r\n    ");
            // The footer mirrors the loyalty screen, with accessibility at the start, back to
            // welcome and the language picker at the end.
            __builder.OpenElement(21, "div");
            __builder.AddAttribute(22, "class", "k-screen-footer");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "k-screen-footer-start");
            __builder.OpenComponent<KioskAccessibilityButton>(25);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(26, "\r\n        ");
            // The back button sits outside any condition, so it is rendered on every pass.
            __builder.OpenComponent<KioskButton>(27);
            __builder.AddComponentParameter(28, "Config", Config?.BackButton);
            __builder.AddComponentParameter(29, "Class", "k-btn");
            // The method group is wrapped by the EventCallback factory with this component as
            // receiver, so Blazor re-renders the screen after the handler runs.
            __builder.AddComponentParameter(30, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Session.ReturnToWelcome));
            __builder.CloseComponent();
            __builder.AddMarkupContent(31, "\r\n        ");
            __builder.OpenElement(32, "div");
            __builder.AddAttribute(33, "class", "k-screen-footer-end");
            __builder.OpenComponent<KioskLanguagePicker>(34);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
