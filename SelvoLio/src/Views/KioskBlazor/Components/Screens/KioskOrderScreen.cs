/*
 * Renders the order screen as one container whose layout class and --k-pages-size CSS variable
 * depend on whether the order layout is vertical. Inside it are the wallpaper, an optional banner,
 * and four children that get no parameters here: page navigation, filter bar, tile grid and order
 * footer. LayoutStyle reads the side menu width or the top menu height from the order config.
 */
using System;
using System.Runtime.CompilerServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.KioskBlazor.Components.Order;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Components.Shared;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.KioskBlazor.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace SelvoLio.Views.KioskBlazor.Components.Screens {
    public class KioskOrderScreen : KioskComponentBase {
        protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Accessibility;
        private Brimera.Objects.Kiosk.KioskOrderConfig Order => Session.KioskAppearanceConfig?.Order;
        /// <summary>
        /// With no General config, the layout defaults to vertical.
        /// </summary>
        private bool IsVerticalLayout => General?.IsOrderLayoutVertical ?? true;
        private string LayoutStyle {
            get {
                if (IsVerticalLayout) {
                    // The width defaults to 28 percent and is clamped to the range 1 to 99. For
                    // example, 28 stays 28, 150 becomes 99 and 0 becomes 1, so the pages panel
                    // never fills the whole screen or vanishes.
                    var sideWidth = Order?.SideMenuPanel?.WidthPercentOrDefault ?? 28;
                    var clamped = Math.Clamp(sideWidth, 1.0, 99.0);
                    return "--k-pages-size:" + KioskBlazorStyle.Percent(clamped) + ";";
                }
                // A height of 0, or a missing config, sets the variable to auto instead of a zero
                // pixel size.
                var h = Order?.TopMenuPanel?.Height ?? 0;
                return "--k-pages-size:" + (h > 0 ? KioskBlazorStyle.Px(h) : "auto") + ";";
            }
        }
        protected override void BuildRenderTree(RenderTreeBuilder __builder) {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-screen k-order " + (IsVerticalLayout ? "k-order-v" : "k-order-h"));
            __builder.AddAttribute(2, "style", LayoutStyle);
            __builder.OpenComponent<KioskImage>(3);
            __builder.AddComponentParameter(4, "Config", General?.WallPaper);
            __builder.AddComponentParameter(5, "Class", "k-order-bg");
            __builder.CloseComponent();
            // The banner is left out in accessibility mode.
            if (!Session.IsAccessibilityMode) {
                __builder.OpenComponent<KioskImage>(6);
                __builder.AddComponentParameter(7, "Config", General?.Banner);
                __builder.AddComponentParameter(8, "Class", "k-order-banner");
                __builder.CloseComponent();
            }
            __builder.OpenComponent<KioskPageNav>(9);
            __builder.CloseComponent();
            __builder.AddMarkupContent(10, "\r\n    ");
            __builder.OpenComponent<KioskFilterBar>(11);
            __builder.CloseComponent();
            __builder.AddMarkupContent(12, "\r\n    ");
            __builder.OpenComponent<KioskTileGrid>(13);
            __builder.CloseComponent();
            __builder.AddMarkupContent(14, "\r\n    ");
            __builder.OpenComponent<KioskOrderFooter>(15);
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
