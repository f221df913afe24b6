/*
 * Builds the order screen's filter row entirely from Session state on each render, so the
 * component keeps no state of its own. The row holds a no-filter chip, an allergen chip, an
 * optional tag chip and a loyalty badge, and each one hands its click to a Session async method.
 * Mask combines the theme, language, filter and cart change flags. When neither the filters nor
 * the badge are visible, a fixed empty placeholder div is emitted instead of the panel.
 */
using SelvoLio.Views.KioskBlazor.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.KioskBlazor.Components.Order;

/// <summary>
/// The order screen's filter panel: the no-filter chip plus the allergen/tag filter chips,
/// with the loyalty badge after them. The lit chip marks the current filter. The panel colors
/// come from the configured theme. When neither the filters nor the badge are visible, an
/// empty placeholder keeps the panel's spot.
/// </summary>
public class KioskFilterBar : KioskComponentBase
{
    /// <inheritdoc />
    protected override EKioskChange Mask
        => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Filters | EKioskChange.Cart;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The two visibilities are ORed, so a visible badge alone still opens the full panel. For
        // example, with filters hidden and the badge shown, the div contains only the badge
        // button.
        if (Session.IsFilterPanelVisible || Session.IsLoyaltyBadgeVisible)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "k-filters");
            // If the appearance config or its Order section is null, the null-conditional chain
            // passes null to Theme.Panel.
            __builder.AddAttribute(2, "style", Theme.Panel(Session.KioskAppearanceConfig?.Order?.FilterPanel));
            if (Session.IsFilterPanelVisible)
            {
                __builder.OpenElement(3, "button");
                // This chip is lit exactly when no filter is active, which is the opposite test
                // from the other chips. Concatenating null adds nothing, so the class is either
                // "k-chip k-chip-on" or "k-chip " with a trailing space.
                __builder.AddAttribute(4, "class", "k-chip " + (Session.HasAnyActiveFilter ? null : "k-chip-on"));
                __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Session.ClearFiltersAsync));
                __builder.AddContent(6, Session.NoFilterLabel);
                __builder.CloseElement();
                __builder.OpenElement(7, "button");
                __builder.AddAttribute(8, "class", "k-chip " + (Session.HasActiveAllergenFilter ? "k-chip-on" : null));
                __builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Session.SelectAllergenFilterAsync));
                __builder.AddContent(10, Session.AllergenFilterLabel);
                __builder.CloseElement();
                // The tag chip sits inside the filter-panel branch, so it needs both
                // IsFilterPanelVisible and IsTagFilterVisible.
                if (Session.IsTagFilterVisible)
                {
                    __builder.OpenElement(11, "button");
                    __builder.AddAttribute(12, "class", "k-chip " + (Session.HasActiveTagFilter ? "k-chip-on" : null));
                    __builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Session.SelectTagFilterAsync));
                    __builder.AddContent(14, Session.TagFilterLabel);
                    __builder.CloseElement();
                }
            }
            // The badge is checked apart from the filter panel, so it can appear with or without
            // the chips.
            if (Session.IsLoyaltyBadgeVisible)
            {
                __builder.OpenElement(15, "button");
                __builder.AddAttribute(16, "class", "k-chip k-loyalty-badge");
                __builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Session.ShowLoyaltyOffersAsync));
                __builder.AddContent(18, Session.LoyaltyBadgeText);
                __builder.CloseElement();
            }
            __builder.CloseElement(); // <!-- .k-filters -->
            // The early return keeps the placeholder out of the filled panel. The placeholder uses
            // its own sequence number, 19, so it never shares a number with panel content.
            return;
        }
        // The placeholder keeps the k-filters class next to k-filters-empty.
        __builder.AddMarkupContent(19, "<div class=\"k-filters k-filters-empty\"></div>");
    }
}
