/*
 * Shows a tabbed image library page at /images under the admin-only layout, and sets the layout
 * title when it initializes. A MudTabs strip holds three panels: Produits, Miniatures and Borne.
 * Each panel embeds a BlobImageLibrary for one category string, and all three use
 * BlazorHostSession.BlobUrl as the ResolveUrl delegate. The selected tab index lives in _Tab and
 * is bound both ways to MudTabs.
 */
using Brimera.CarreWebComponents.Components.ImageLibrary;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace SelvoLio.Views.BlazorHybrid.Pages;

[Route("/images")]
[Layout(typeof(AdminOnlyLayout))]
public class ImageLibraryPage : ComponentBase
{
    /// <summary>
    /// Index of the active tab, bound both ways to MudTabs; it starts at 0, so the Produits panel
    /// is shown when the page opens.
    /// </summary>
    private int _Tab;

    /// <summary>
    /// Null when no ancestor cascades an AdminLayout, which is why OnInitialized calls SetTitle
    /// through a null-conditional.
    /// </summary>
    [CascadingParameter] private AdminLayout? Layout { get; set; }

    protected override void OnInitialized() => Layout?.SetTitle("Bibliothèque d'images", "/");

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudTabs>(0);
        __builder.AddComponentParameter(1, "Elevation", 0);
        __builder.AddComponentParameter(2, "Rounded", false);
        __builder.AddComponentParameter(3, "ApplyEffectsToContainer", true);
        __builder.AddComponentParameter(4, "ActivePanelIndex", _Tab);
        // Writing the picked index back into _Tab, with this component as receiver, re-renders the
        // page, so ActivePanelIndex stays on the user's tab instead of snapping back to the old
        // value on the next render.
        __builder.AddComponentParameter(5, "ActivePanelIndexChanged",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, __value => _Tab = __value));
        __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<MudTabPanel>(7);
            __builder2.AddComponentParameter(8, "Text", "Produits");
            __builder2.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                // The three panels host the same component and differ only in the Category string;
                // they all pass BlazorHostSession.BlobUrl as ResolveUrl.
                __builder3.OpenComponent<BlobImageLibrary>(10);
                __builder3.AddComponentParameter(11, "Category", "ProductNormal");
                __builder3.AddComponentParameter(12, "ResolveUrl", (Func<string, string>)BlazorHostSession.BlobUrl);
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();     // MudTabPanel (Produits)
            __builder2.AddMarkupContent(13, "\r\n    ");
            __builder2.OpenComponent<MudTabPanel>(14);
            __builder2.AddComponentParameter(15, "Text", "Miniatures");
            __builder2.AddAttribute(16, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<BlobImageLibrary>(17);
                __builder3.AddComponentParameter(18, "Category", "ProductMin");
                __builder3.AddComponentParameter(19, "ResolveUrl", (Func<string, string>)BlazorHostSession.BlobUrl);
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();     // MudTabPanel (Miniatures)
            __builder2.AddMarkupContent(20, "\r\n    ");
            __builder2.OpenComponent<MudTabPanel>(21);
            __builder2.AddComponentParameter(22, "Text", "Borne");
            __builder2.AddAttribute(23, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.OpenComponent<BlobImageLibrary>(24);
                __builder3.AddComponentParameter(25, "Category", "KioskImage");
                __builder3.AddComponentParameter(26, "ResolveUrl", (Func<string, string>)BlazorHostSession.BlobUrl);
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();     // MudTabPanel (Borne)
        }));
        __builder.CloseComponent();
    }
}
