using System.Linq;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Models;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.KioskBlazor.Theming;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.KioskBlazor.Components.Order;

/// <summary>
/// The product-page navigation: in vertical mode the side menu panel of page buttons, in
/// horizontal mode the top menu panel. Every page keeps its configured image, colors and
/// name; the current page is highlighted from the theme.
/// KIOSK< navigation entre les onglets produit de la borne.
/// </summary>
public class KioskPageNav : KioskComponentBase
{
    /// <inheritdoc />
    protected override EKioskChange Mask => EKioskChange.Theme | EKioskChange.Language | EKioskChange.Catalog;

    private KioskOrderConfig Order => Session.KioskAppearanceConfig?.Order;

    /// <summary>
    /// With no general config the layout defaults to vertical, which also picks the side menu
    /// panel.
    /// </summary>
    private bool IsVertical => General?.IsOrderLayoutVertical ?? true;

    private UIBorderConfig PagesPanel => IsVertical ? this.Order?.SideMenuPanel : this.Order?.TopMenuPanel;

    /// <summary>Whether a page is the current one.</summary>
    private bool IsCurrent(KioskBlazorPage page) => ReferenceEquals(page, Session.CurrentPage);

    /// <summary>
    /// The page button's inline style: its configured colors (themed colors on the current
    /// page) plus an auto height, at least the configured button height when one is set.
    /// With everything empty the button keeps the theme look.
    /// </summary>
    private string PageStyle(KioskBlazorPage page, bool isCurrent)
    {
        // The current page always takes the theme's primary colors. Other pages use their own
        // colors only when a background color is set; with no text color the color property is
        // left empty.
        var colored = isCurrent
            ? "background-color:var(--k-primary);color:var(--k-on-primary);"
            : page.BackColor is null ? string.Empty : $"background-color:{page.BackColor};color:{page.TextColor};";
        var height = this.Order?.ProductPageButton?.Image?.HeightOrDefault ?? 0;
        // Height 0 or no configured button adds no minimum. For example 80 gives
        // "height:auto;min-height:" followed by the Px form of 80.
        return colored + "height:auto;" + (height > 0 ? "min-height:" + KioskBlazorStyle.Px(height) + ";" : string.Empty);
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "nav");
        __builder.AddAttribute(1, "class", "k-pages");
        __builder.AddAttribute(2, "style", Theme.Panel(PagesPanel));
        foreach (var page in Session.Pages)
        {
            __builder.OpenComponent<KioskButton>(3);
            __builder.AddComponentParameter(4, "Config", this.Order?.ProductPageButton);
            __builder.AddComponentParameter(5, "Class", IsCurrent(page) ? "k-page k-page-on" : "k-page");
            __builder.AddComponentParameter(6, "Style", PageStyle(page, IsCurrent(page)));
            __builder.AddComponentParameter(7, "Fill", IsVertical);
            __builder.AddComponentParameter(8, "ImageUrl", page.ImageUrl);
            __builder.AddComponentParameter(9, "Text", page.Name);
            // The lambda captures the loop variable; foreach gives each iteration its own
            // variable, so each button selects its own page.
            __builder.AddComponentParameter(10, "OnClick", EventCallback.Factory.Create(this, () => Session.SelectPageAsync(page)));
            // Keying by page id lets Blazor keep each button's component when pages are added,
            // removed or reordered. Ids must be unique within the list, or rendering fails.
            __builder.SetKey(page.Id);
            __builder.CloseComponent();
        }
        __builder.CloseElement(); // <!-- .k-pages -->
    }
}
