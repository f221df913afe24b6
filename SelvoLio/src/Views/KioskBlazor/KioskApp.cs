/*
 * Root Blazor component of the kiosk: it renders one root div whose inline style carries the theme
 * variables and a content height, then a stage holding the screen for the current session step,
 * followed by the cart panel, overlays, dialog bridge, toast, busy mask and a dev screen-name
 * overlay, plus a config toolbar in config mode. Session, Theme and General come from the base
 * class, and the computed properties read them on each render. On initialization the session gets
 * this component's InvokeAsync so it can schedule re-renders. After the first render the native
 * startup splash is released.
 */
using SelvoLio.Views.KioskBlazor.Components;
using SelvoLio.Views.KioskBlazor.Components.Order;
using SelvoLio.Views.KioskBlazor.Components.Overlays;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Components.Screens;
using SelvoLio.Views.KioskBlazor.Components.Shared;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.KioskBlazor.Theming;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.KioskBlazor
{
    /// <summary>
    /// The Blazor kiosk root. It resolves the current <see cref="KioskSession"/> and picks one
    /// of the seven screens by <see cref="KioskSession.Step"/>. Every kiosk change in
    /// <see cref="Mask"/> triggers a re-render.
    /// </summary>
    public class KioskApp : KioskComponentBase
    {
        // Re-render on theme, step and accessibility changes.
        protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Step | EKioskChange.Accessibility;

        // Accessibility mode applies to every screen but the welcome screen. The content is
        // confined to a lower band, with a filler image above it, except on the payment and
        // completed screens.
        private bool IsAccessibilityLayout => Session.IsAccessibilityMode && Session.Step != EKioskBlazorStep.Welcome;
        /// <summary>
        /// Example: accessibility mode on the Order step gives both the k-pmr class and the band;
        /// on Payment it gives k-pmr but a full-height stage and no filler.
        /// </summary>
        private bool IsBandedForAccessibility =>
            IsAccessibilityLayout && Session.Step is not EKioskBlazorStep.Payment and not EKioskBlazorStep.Completed;
        /// <summary>
        /// Only read when banded, so Welcome, Payment and Completed never reach it; the default arm
        /// is effectively used by PaymentMode. Any missing config level yields null, which is
        /// passed straight to KioskImage as its Config.
        /// </summary>
        private UIImageConfig PmrFillerImage => Session.Step switch
        {
            EKioskBlazorStep.Order => General?.PmrWallPaper,
            EKioskBlazorStep.Loyalty => Session.KioskAppearanceConfig?.Loyalty?.WallPaper,
            EKioskBlazorStep.OrderMode => Session.KioskAppearanceConfig?.OrderModeSelection?.WallPaper,
            _ => General?.WallPaper,
        };

        /// <summary>
        /// Appends one extra variable after the theme's own. Example: banded with an
        /// AccessibleHeightPercent of 60 yields "--k-content-height:60%;", otherwise "100%";
        /// Percent formats with "0.##" in the invariant culture.
        /// </summary>
        private string RootStyle => Theme.RootVariables +
                                    "--k-content-height:" + KioskBlazorStyle.Percent(IsBandedForAccessibility ? Theme.AccessibleHeightPercent : 100) + ";";

        // Stable screen names, passed to the dev screen-name overlay.
        private string KioskScreenName => Session.Step switch
        {
            EKioskBlazorStep.Welcome => "KioskWelcomeScreen",
            EKioskBlazorStep.Loyalty => "KioskLoyaltyScreen",
            EKioskBlazorStep.OrderMode => "KioskOrderModeScreen",
            EKioskBlazorStep.Order => "KioskOrderScreen",
            EKioskBlazorStep.PaymentMode => "KioskPaymentModeScreen",
            EKioskBlazorStep.Payment => "KioskPaymentScreen",
            _ => "KioskCompletedScreen",
        };

        protected override void OnInitialized()
        {
            // Base initialization runs before the renderer is attached.
            base.OnInitialized();

            // Attach to the resolved session. Session changes are marshalled onto the
            // Blazor dispatcher.
            Session.AttachRenderer(InvokeAsync);
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // The splash is released only on the first render; later renders skip it.
            base.OnAfterRender(firstRender);
            // First paint committed: lift the native splash.
            if (firstRender) SelvoLio.Services.StartupSplash.Release("KioskApp");
        }

        /// <summary>
        /// The integer sequence numbers are how Blazor's diff matches nodes between renders, so
        /// each must stay constant and unique per source position when elements are added or moved.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            {
                __builder.OpenElement(0, "div");
                // When accessibility layout is off, null concatenates as empty, leaving the class
                // "k-root " with a trailing space.
                __builder.AddAttribute(1, "class", "k-root " + (IsAccessibilityLayout ? "k-pmr" : null));
                __builder.AddAttribute(2, "style", RootStyle);
                {
                    // The filler div is emitted before the stage, so it sits above the content
                    // band in document order.
                    if (IsBandedForAccessibility)
                    {
                        __builder.OpenElement(3, "div");
                        __builder.AddAttribute(4, "class", "k-pmr-filler");
                        {
                            __builder.OpenComponent<KioskImage>(5);
                            // TypeCheck only forces the argument to the UIImageConfig type; the
                            // value passes through unchanged.
                            __builder.AddComponentParameter(6, "Config", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<UIImageConfig>(PmrFillerImage));
                            __builder.AddComponentParameter(7, "Class", "k-pmr-filler-img");
                            __builder.CloseComponent();
                        }

                        __builder.CloseElement();
                    }

                    __builder.OpenElement(8, "div");
                    __builder.AddAttribute(9, "class", "k-stage");
                    {
                        // The switch has no default arm, so a step outside these seven renders an
                        // empty stage, while KioskScreenName would still report the completed
                        // screen's name.
                        switch (Session.Step)
                        {
                            case EKioskBlazorStep.Welcome:
                                __builder.OpenComponent<KioskWelcomeScreen>(10);
                                __builder.CloseComponent();
                                break;
                            case EKioskBlazorStep.Loyalty:
                                __builder.OpenComponent<KioskLoyaltyScreen>(11);
                                __builder.CloseComponent();
                                break;
                            case EKioskBlazorStep.OrderMode:
                                __builder.OpenComponent<KioskOrderModeScreen>(12);
                                __builder.CloseComponent();
                                break;
                            case EKioskBlazorStep.Order:
                                __builder.OpenComponent<KioskOrderScreen>(13);
                                __builder.CloseComponent();
                                break;
                            case EKioskBlazorStep.PaymentMode:
                                __builder.OpenComponent<KioskPaymentModeScreen>(14);
                                __builder.CloseComponent();
                                break;
                            case EKioskBlazorStep.Payment:
                                __builder.OpenComponent<KioskPaymentScreen>(15);
                                __builder.CloseComponent();
                                break;
                            case EKioskBlazorStep.Completed:
                                __builder.OpenComponent<KioskCompletedScreen>(16);
                                __builder.CloseComponent();
                                break;
                        }
                    }
                    __builder.CloseElement();
                    // Whitespace text nodes between siblings; they carry no content.
                    __builder.AddMarkupContent(17, "\r\n\r\n    ");
                    // The cart panel and every component after it render on every step, after the
                    // stage, so they follow it in document order.
                    __builder.OpenComponent<KioskCartPanel>(18);
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(19, "\r\n    ");
                    {
                        __builder.OpenComponent<KioskOverlayHost>(20);
                        __builder.CloseComponent();
                    }

                    __builder.AddMarkupContent(21, "\r\n    ");
                    {
                        __builder.OpenComponent<KioskDialogBridge>(22);
                        __builder.CloseComponent();
                    }

                    __builder.AddMarkupContent(23, "\r\n    ");
                    {
                        __builder.OpenComponent<KioskToast>(24);
                        __builder.CloseComponent();
                    }

                    __builder.AddMarkupContent(25, "\r\n    ");
                    {
                        __builder.OpenComponent<KioskBusyMask>(26);
                        __builder.CloseComponent();
                    }

                    __builder.AddMarkupContent(27, "\r\n    ");
                    {
                        // Titles is a CSS selector list; PageName and Route are passed as
                        // delegates, so the overlay reads the step-derived values whenever it
                        // invokes them rather than a copy taken at this render.
                        __builder.OpenComponent<BlazorShared.DevScreenName>(28);
                        __builder.AddComponentParameter(29, "Titles", ".k-screen-title, .k-completed-title, .k-order-banner");
                        __builder.AddComponentParameter(30, "PageName", (global::System.Func<string>)(() => KioskScreenName));
                        __builder.AddComponentParameter(31, "Route", (global::System.Func<string>)(() => Session.Step.ToString()));
                        __builder.CloseComponent();
                    }

                    // The toolbar is rendered last, and only while the session is in config mode.
                    if (Session.IsConfigMode)
                    {
                        __builder.OpenComponent<KioskConfigToolbar>(32);
                        __builder.CloseComponent();
                    }
                }
                __builder.CloseElement();
            }
        }
    }
}
