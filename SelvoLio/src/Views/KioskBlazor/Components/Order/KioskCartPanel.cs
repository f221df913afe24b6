/*
 * Renders the cart as a modal overlay, drawn only while the session reports the cart open: a
 * header with title and article-count badge, then either an empty-cart message or one keyed row
 * per cart line plus an optional discount list, then a footer with the total and back/pay buttons.
 * All data comes from Session and every action goes back to it: closing, editing a line, changing
 * quantity, deleting lines and moving to payment are Session calls bound as event callbacks.
 * Styling for each part is read from the optional Cart section of the kiosk appearance config, so
 * a missing node reaches the child components as null, with local fallbacks only for the count
 * text, detail color, remove-icon style and quantity glyphs.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Models;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.KioskBlazor.Theming;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.KioskBlazor.Components.Order;

/// <summary>
/// Right-side cart overlay: article list, per-line quantity/removal, totals and the customer
/// actions.
/// </summary>
public class KioskCartPanel : KioskComponentBase
{
    /// <summary>
    /// Includes Accessibility alongside Theme, Language and Cart because Frame reads
    /// Session.IsAccessibilityMode when building the panel style; the order footer, which has no
    /// such dependency, leaves it out.
    /// </summary>
    protected override EKioskChange Mask =>
        EKioskChange.Theme | EKioskChange.Language | EKioskChange.Accessibility | EKioskChange.Cart;

    /// <summary>
    /// Null when either the appearance config or its Cart section is absent, which is why every
    /// Cart access below uses the null-conditional operator.
    /// </summary>
    private KioskCartConfig? Cart => Session.KioskAppearanceConfig?.Cart;

    /// <summary>
    /// The cart's own border wins; the General border from the base class is used only when the
    /// cart sets none.
    /// </summary>
    private UIBorderConfig? EffectiveBorder => Cart?.Border ?? General?.Border;

    /// <summary>
    /// Builds the panel's inline style by concatenating the overlay frame style, which depends on
    /// accessibility mode, with the border style for the same border.
    /// </summary>
    private string Frame(UIBorderConfig? border) =>
        Theme.OverlayFrame(border, Session.IsAccessibilityMode) + Theme.Border(border);

    private string ArticleCountText
    {
        get
        {
            // The badge's configured text doubles as a composite format string whose {0}
            // placeholder receives the total quantity.
            var format = Cart?.ArticleCountBadge?.Text;
            if (string.IsNullOrEmpty(format))
            {
                // With no format configured the badge shows the bare number, e.g. "3".
                return Session.TotalQuantity.ToString();
            }
            // A format that is not a valid composite format makes string.Format throw a
            // FormatException, which surfaces during rendering.
            var count = string.Format(format, Session.TotalQuantity);
            // Appends a plain English "s" only above one: with format "{0} article", 3 gives "3
            // articles", while 1 and 0 give "1 article" and "0 article".
            return Session.TotalQuantity > 1 ? count + "s" : count;
        }
    }

    /// <summary>
    /// When the Detail text has no configured color, detail lines fall back to the theme's
    /// on-surface CSS variable; when a color is set this yields null so the configured color is not
    /// overridden.
    /// </summary>
    private string? DetailFallback => string.IsNullOrEmpty(Cart?.Detail?.ForeColor)
        ? "color:var(--k-on-surface);"
        : null;

    /// <summary>
    /// Produces a CSS color declaration from the remove button's fore color, e.g. "#c00" gives
    /// "color:#c00;", or null when none is set; it also colors discount amounts.
    /// </summary>
    private string? RemoveColor =>
        Cart?.RemoveButtonText?.ForeColor is { Length: > 0 } color ? $"color:{color};" : null;

    /// <summary>
    /// Concatenates the color and a positive font size into one inline style; because C# string
    /// concatenation treats null as empty, the result is "" rather than null when neither is
    /// configured, and a size of zero or less is skipped.
    /// </summary>
    private string? RemoveIconStyle => RemoveColor
        + (Cart?.RemoveButtonText?.FontSize is int size and > 0
            ? $"font-size:{KioskBlazorStyle.Px(size)};"
            : null);

    /// <summary>
    /// Returns the icon's glyph when it is non-empty, otherwise the given fallback, so the quantity
    /// buttons show "-" and "+" when no icon glyph is configured.
    /// </summary>
    private static string Glyph(UIImageButtonConfig? icon, string fallback) =>
        icon?.Glyph is { Length: > 0 } glyph ? glyph : fallback;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Nothing at all is rendered while the cart is closed, so no cart state or child component
        // survives between openings.
        if (Session.IsCartOpen)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-overlay");
            // A click anywhere on the dimmed overlay closes the cart.
            __builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Session.CloseCart));

            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "k-panel k-cart");
            __builder.AddAttribute(5, "style", Frame(EffectiveBorder));
            // Stopping propagation of clicks on the panel keeps them from reaching the overlay's
            // handler, which would otherwise close the cart on every tap inside it.
            __builder.AddEventStopPropagationAttribute(6, "onclick", true);

            __builder.OpenElement(7, "header");
            __builder.AddAttribute(8, "class", "k-panel-head");
            __builder.AddMarkupContent(9, "<span class=\"k-icon k-panel-icon k-cart-icon\">&#xE8CC;</span> ");
            __builder.OpenComponent<KioskText>(10);
            __builder.AddComponentParameter(11, "Config", Cart?.Title);
            __builder.CloseComponent();
            __builder.AddMarkupContent(12, " ");
            __builder.OpenComponent<KioskText>(13);
            __builder.AddComponentParameter(14, "Config", Cart?.ArticleCountBadge);
            // The computed count text replaces the text from the badge config, whose own text
            // serves only as the format.
            __builder.AddComponentParameter(15, "Text", ArticleCountText);
            __builder.AddComponentParameter(16, "Class", "k-cart-badge");
            __builder.CloseComponent();
            __builder.CloseElement();

            // The empty state replaces both the line list and the discount list; the footer below
            // is still rendered.
            if (Session.IsCartEmpty)
            {
                __builder.OpenElement(17, "p");
                __builder.AddAttribute(18, "class", "k-cart-empty");
                __builder.AddContent(19, KioskTranslation.Get("EmptyCartLabel"));
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(20, "ul");
                __builder.AddAttribute(21, "class", "k-cart-lines");
                // Each iteration reuses the same sequence numbers, so the key set next is what
                // lets Blazor match rows by identity when lines are added, removed or reordered
                // instead of by position.
                foreach (var line in Session.CartLines)
                {
                    __builder.OpenElement(22, "li");
                    __builder.AddAttribute(23, "class", "k-cart-line");
                    // The key must be set right after opening the element and before its
                    // attributes' children, and uses the line Id so a row keeps its child
                    // component state while its line remains in the cart.
                    __builder.SetKey(line.Id);

                    __builder.OpenElement(24, "div");
                    __builder.AddAttribute(25, "class", "k-cart-image");
                    __builder.AddAttribute(26, "style", Theme.Image(Cart?.ProductImage));
                    __builder.OpenComponent<KioskImage>(27);
                    __builder.AddComponentParameter(28, "Config", Cart?.ProductImage);
                    // The image component is told to load lazily, so images of lines scrolled out
                    // of view need not be fetched up front.
                    __builder.AddComponentParameter(29, "Url", line.ImageUrl);
                    __builder.AddComponentParameter(30, "Lazy", true);
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(31, " ");

                    __builder.OpenElement(32, "div");
                    __builder.AddAttribute(33, "class", "k-cart-line-body");

                    __builder.OpenElement(34, "div");
                    __builder.AddAttribute(35, "class", "k-cart-line-main");

                    __builder.OpenElement(36, "div");
                    __builder.AddAttribute(37, "class", "k-cart-name-row");
                    __builder.OpenComponent<KioskText>(38);
                    __builder.AddComponentParameter(39, "Config", Cart?.ProductItemButton?.Text);
                    __builder.AddComponentParameter(40, "Text", line.Name);
                    __builder.AddComponentParameter(41, "Class", "k-cart-name");
                    __builder.CloseComponent();
                    // The customize link appears only for lines whose modifiers can be edited;
                    // tapping it passes the line to Session.EditLineAsync.
                    if (line.HasEditableModifiers)
                    {
                        __builder.OpenComponent<KioskText>(42);
                        __builder.AddComponentParameter(43, "Config", Cart?.CustomizeLabel);
                        __builder.AddComponentParameter(44, "Class", "k-cart-edit");
                        __builder.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create(this, () => Session.EditLineAsync(line)));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                    __builder.AddMarkupContent(46, " ");

                    __builder.OpenElement(47, "div");
                    __builder.AddAttribute(48, "class", "k-cart-qty");
                    // Adjustable lines get minus/quantity/plus controls; other lines show the same
                    // quantity text read-only in the else branch.
                    if (line.IsQuantityAdjustable)
                    {
                        __builder.OpenComponent<KioskButton>(49);
                        __builder.AddComponentParameter(50, "Config", Cart?.PlusMinusQuantityButton);
                        __builder.AddComponentParameter(51, "Icon", Cart?.MinusIcon);
                        __builder.AddComponentParameter(52, "Glyph", Glyph(Cart?.MinusIcon, "-"));
                        __builder.AddComponentParameter(53, "Class", "k-qty-btn");
                        // The lambdas capture the foreach variable, which is a fresh variable per
                        // iteration in C#, so each button acts on its own line.
                        __builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create(this, () => Session.DecreaseQuantityAsync(line)));
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(55, " ");
                        __builder.OpenComponent<KioskText>(56);
                        __builder.AddComponentParameter(57, "Config", Cart?.Qty);
                        __builder.AddComponentParameter(58, "Text", line.QtyText);
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(59, " ");
                        __builder.OpenComponent<KioskButton>(60);
                        __builder.AddComponentParameter(61, "Config", Cart?.PlusMinusQuantityButton);
                        __builder.AddComponentParameter(62, "Icon", Cart?.PlusIcon);
                        __builder.AddComponentParameter(63, "Glyph", Glyph(Cart?.PlusIcon, "+"));
                        __builder.AddComponentParameter(64, "Class", "k-qty-btn");
                        __builder.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create(this, () => Session.IncreaseQuantityAsync(line)));
                        __builder.CloseComponent();
                    }
                    else
                    {
                        __builder.OpenComponent<KioskText>(66);
                        __builder.AddComponentParameter(67, "Config", Cart?.Qty);
                        __builder.AddComponentParameter(68, "Text", line.QtyText);
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                    __builder.AddMarkupContent(69, " ");

                    __builder.OpenComponent<KioskText>(70);
                    __builder.AddComponentParameter(71, "Config", Cart?.Price);
                    __builder.AddComponentParameter(72, "Text", line.TotalText);
                    __builder.AddComponentParameter(73, "Class", "k-cart-price");
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(74, " ");

                    __builder.OpenElement(75, "span");
                    __builder.AddAttribute(76, "class", "k-icon k-cart-remove");
                    __builder.AddAttribute(77, "style", RemoveIconStyle);
                    // The remove icon is a plain span with a click handler rather than a button
                    // component, styled by RemoveIconStyle.
                    __builder.AddAttribute(78, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Session.DeleteLineAsync(line)));
                    __builder.AddContent(79, "\uE5CD");
                    __builder.CloseElement();

                    // Closes the main row; the optional detail texts below sit under it inside the
                    // line body.
                    __builder.CloseElement();

                    // Adjectives and the modifiers summary are each rendered only when non-null,
                    // both with the Detail config and the same fallback color.
                    if (line.Adjectives is { } adjective)
                    {
                        __builder.OpenComponent<KioskText>(80);
                        __builder.AddComponentParameter(81, "Config", Cart?.Detail);
                        __builder.AddComponentParameter(82, "Text", adjective);
                        __builder.AddComponentParameter(83, "Class", "k-cart-detail");
                        __builder.AddComponentParameter(84, "Style", DetailFallback);
                        __builder.CloseComponent();
                    }
                    if (line.ModifiersSummary is { } summary)
                    {
                        __builder.OpenComponent<KioskText>(85);
                        __builder.AddComponentParameter(86, "Config", Cart?.Detail);
                        __builder.AddComponentParameter(87, "Text", summary);
                        __builder.AddComponentParameter(88, "Class", "k-cart-detail");
                        __builder.AddComponentParameter(89, "Style", DetailFallback);
                        __builder.CloseComponent();
                    }

                    // These close the line body and then the list item opened for this line.
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();

                // The discount list is rendered only when there is at least one discount line, and
                // only when the cart has articles.
                if (Session.DiscountLines.Count > 0)
                {
                    __builder.OpenElement(90, "ul");
                    __builder.AddAttribute(91, "class", "k-cart-discounts");
                    foreach (var discount in Session.DiscountLines)
                    {
                        __builder.OpenElement(92, "li");
                        // Keyed by discount Id for the same identity-based diffing as the cart
                        // lines.
                        __builder.SetKey(discount.Id);
                        __builder.OpenComponent<KioskText>(93);
                        __builder.AddComponentParameter(94, "Config", Cart?.Detail);
                        __builder.AddComponentParameter(95, "Text", discount.Name);
                        __builder.AddComponentParameter(96, "Style", DetailFallback);
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(97, " ");
                        __builder.OpenComponent<KioskText>(98);
                        __builder.AddComponentParameter(99, "Config", Cart?.Price);
                        __builder.AddComponentParameter(100, "Text", discount.TotalText);
                        // Discount amounts use the remove button's color instead of the price
                        // color, and get no color override when that color is unset.
                        __builder.AddComponentParameter(101, "Style", RemoveColor);
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(102, " ");
                        __builder.OpenElement(103, "span");
                        __builder.AddAttribute(104, "class", "k-icon k-cart-remove");
                        __builder.AddAttribute(105, "style", RemoveIconStyle);
                        // Discounts are removed through the same Session.DeleteLineAsync call used
                        // for article lines, passing the discount itself.
                        __builder.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Session.DeleteLineAsync(discount)));
                        __builder.AddContent(107, "\uE872");
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
            }

            __builder.OpenElement(108, "footer");
            __builder.AddAttribute(109, "class", "k-cart-foot");

            __builder.OpenElement(110, "div");
            __builder.AddAttribute(111, "class", "k-cart-totals");
            __builder.OpenComponent<KioskText>(112);
            __builder.AddComponentParameter(113, "Config", Cart?.TotalLabel);
            __builder.CloseComponent();
            __builder.AddMarkupContent(114, " ");
            __builder.OpenComponent<KioskText>(115);
            __builder.AddComponentParameter(116, "Config", Cart?.TotalPrice);
            // A null result from FormatAmount is turned into empty text.
            __builder.AddComponentParameter(117, "Text", SystemConfig.FormatAmount(Session.TotalDue) ?? "");
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(118, " ");

            __builder.OpenElement(119, "div");
            __builder.AddAttribute(120, "class", "k-cart-actions");
            __builder.OpenComponent<KioskButton>(121);
            __builder.AddComponentParameter(122, "Config", Cart?.BackButton);
            __builder.AddComponentParameter(123, "Class", "k-btn");
            __builder.AddComponentParameter(124, "Fill", true);
            // The back button closes the cart exactly as a click on the overlay does.
            __builder.AddComponentParameter(125, "OnClick", EventCallback.Factory.Create(this, Session.CloseCart));
            __builder.CloseComponent();
            __builder.AddMarkupContent(126, " ");
            __builder.OpenComponent<KioskButton>(127);
            __builder.AddComponentParameter(128, "Config", Cart?.PayButton);
            __builder.AddComponentParameter(129, "Class", "k-btn");
            __builder.AddComponentParameter(130, "Fill", true);
            // Payment cannot be started from an empty cart, though the button is still shown.
            __builder.AddComponentParameter(131, "Disabled", Session.IsCartEmpty);
            __builder.AddComponentParameter(132, "OnClick", EventCallback.Factory.Create(this, Session.GoToPaymentModeAsync));
            __builder.CloseComponent();
            __builder.CloseElement();

            // These close, in order, the footer, the panel and the overlay opened at the top of
            // the render.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
