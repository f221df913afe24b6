/*
 * Renders the order screen's bottom bar: a cart button with quantity and total badges, a give-up
 * button, the accessibility button and, only when its text is configured, a CGV button. Counts and
 * amounts come from Session, styles from the optional Order and General appearance config, and
 * each button binds directly to a Session method. The cart block is keyed by the session's cart
 * version so it is rebuilt whenever that version changes.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Kiosk;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Components.Shared;
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.KioskBlazor.Components.Order;

/// <summary>
/// Fixed bottom bar of order mode: cart, give-up and cgv, plus the always-visible
/// accessibility button. CGV is hidden unless its button text is configured.
/// </summary>
public class KioskOrderFooter : KioskComponentBase
{
    /// <summary>
    /// Leaves out Accessibility, so this bar does not ask for rerendering when only accessibility
    /// mode changes.
    /// </summary>
    protected override EKioskChange Mask =>
        EKioskChange.Theme | EKioskChange.Language | EKioskChange.Cart;

    private KioskOrderConfig? Order => Session.KioskAppearanceConfig?.Order;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "footer");
        __builder.AddAttribute(1, "class", "k-order-bar");
        __builder.AddAttribute(2, "style", Theme.Panel(Order?.BottomPanel));

        __builder.OpenElement(3, "div");
        // Adds k-badge-bump only when the cart holds at least one article; with zero the class
        // string is "k-order-cart " with a trailing space.
        __builder.AddAttribute(4, "class", "k-order-cart " + (Session.TotalQuantity > 0 ? "k-badge-bump" : null));
        // Keying on CartVersion makes Blazor discard and recreate this element whenever the
        // version changes, so the k-badge-bump class is applied to a fresh element rather than
        // left on an existing one.
        __builder.SetKey(Session.CartVersion);
        __builder.OpenComponent<KioskButton>(5);
        __builder.AddComponentParameter(6, "Config", Order?.ShowCartButton);
        __builder.AddComponentParameter(7, "Class", "k-btn");
        // The cart cannot be opened while the total quantity is zero.
        __builder.AddComponentParameter(8, "Disabled", Session.TotalQuantity == 0);
        __builder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, Session.OpenCartAsync));
        __builder.CloseComponent();
        __builder.AddMarkupContent(10, " ");
        __builder.OpenElement(11, "span");
        __builder.AddAttribute(12, "class", "k-badge k-badge-qty");
        __builder.AddAttribute(13, "style", Theme.Button(Order?.QuantityBadge));
        __builder.AddContent(14, Session.TotalQuantity);
        __builder.CloseElement();
        __builder.AddMarkupContent(15, " ");
        __builder.OpenElement(16, "span");
        __builder.AddAttribute(17, "class", "k-badge k-badge-total");
        __builder.AddAttribute(18, "style", Theme.Button(Order?.TotalBadge));
        __builder.AddContent(19, SystemConfig.FormatAmount(Session.TotalDue));
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(20, " ");

        __builder.OpenComponent<KioskButton>(21);
        __builder.AddComponentParameter(22, "Config", Order?.GiveUpButton);
        __builder.AddComponentParameter(23, "Class", "k-btn");
        __builder.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create(this, Session.CancelOrderAsync));
        __builder.CloseComponent();
        __builder.AddMarkupContent(25, " ");

        __builder.OpenElement(26, "div");
        __builder.AddAttribute(27, "class", "k-order-corner-start");
        __builder.OpenComponent<KioskAccessibilityButton>(28);
        __builder.CloseComponent();
        __builder.CloseElement();

        // The pattern proves General, CGVButton and its Text are non-null and the text non-empty
        // before the button is built, so the plain member access inside needs no null checks.
        if (General?.CGVButton?.Text?.Text is { Length: > 0 })
        {
            __builder.OpenComponent<KioskButton>(29);
            __builder.AddComponentParameter(30, "Config", General.CGVButton);
            __builder.AddComponentParameter(31, "Class", "k-btn k-order-corner-end");
            __builder.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create(this, Session.ShowCgvAsync));
            __builder.CloseComponent();
        }

        __builder.CloseElement();
    }
}
