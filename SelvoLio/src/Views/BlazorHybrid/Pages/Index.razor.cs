/*
 * Renders the admin home menu at / as one MudList with three groups, in this order. First come the
 * rows from the static S_Entries table, with developer-only rows filtered in or out by
 * DeveloperMode. Next comes an optional Assistant row linking to /agent, gated by AssistantShown.
 * Last, after a divider and a "Référentiels" subheader, there is one link per definition in
 * ReferentialCatalog.All. The visibility checks are re-read each time the list renders, and
 * OnInitialized sets the layout title when a layout is cascaded.
 */
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace SelvoLio.Views.BlazorHybrid.Pages;

[Route("/")]
[Layout(typeof(AdminOnlyLayout))]
public class Index : ComponentBase
{
    /// <summary>
    /// One menu row. Icon is SVG inner markup handed to MudListItem, Route is the link target, and
    /// a DeveloperOnly row appears only while developer mode is on.
    /// </summary>
    private record Entry(string Label, string Description, string Icon, string Route, bool DeveloperOnly = false);

    /// <summary>
    /// Rows render in array order. Of the five rows, only the last one (/mudspike) is
    /// developer-only.
    /// </summary>
    private static readonly Entry[] S_Entries =
    [
        new Entry("Produits",
            "Catalogue des produits de l'établissement",
            "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M20,2H4C3,2,2,2.9,2,4v3.01C2,7.73,2.43,8.35,3,8.7V20c0,1.1,1.1,2,2,2h14c0.9,0,2-0.9,2-2V8.7c0.57-0.35,1-0.97,1-1.69V4 C22,2.9,21,2,20,2z M15,14H9v-2h6V14z M20,7H4V4h16V7z\"/></g>",
            "/products"),
        new Entry("Bibliothèque d'images",
            "Images de produits et de la borne",
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M22 16V4c0-1.1-.9-2-2-2H8c-1.1 0-2 .9-2 2v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2zm-11-4l2.03 2.71L16 11l4 5H8l3-4zM2 6v14c0 1.1.9 2 2 2h14v-2H4V6H2z\"/>",
            "/images"),
        new Entry("Journal",
            "Événements de caisse et de connexion",
            "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M13 3c-4.97 0-9 4.03-9 9H1l3.89 3.89.07.14L9 12H6c0-3.87 3.13-7 7-7s7 3.13 7 7-3.13 7-7 7c-1.93 0-3.68-.79-4.94-2.06l-1.42 1.42C8.27 19.99 10.51 21 13 21c4.97 0 9-4.03 9-9s-4.03-9-9-9zm-1 5v5l4.28 2.54.72-1.21-3.5-2.08V8H12z\"/>",
            "/journal"),
        new Entry("Diagnostic",
            "État du serveur CarréPOS et de sa base",
            "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M15.11,12.45L14,10.24l-3.11,6.21C10.73,16.79,10.38,17,10,17s-0.73-0.21-0.89-0.55L7.38,13H2v5c0,1.1,0.9,2,2,2h16 c1.1,0,2-0.9,2-2v-5h-6C15.62,13,15.27,12.79,15.11,12.45z\"/><path d=\"M20,4H4C2.9,4,2,4.9,2,6v5h6c0.38,0,0.73,0.21,0.89,0.55L10,13.76l3.11-6.21c0.34-0.68,1.45-0.68,1.79,0L16.62,11H22V6 C22,4.9,21.1,4,20,4z\"/></g></g>",
            "/diagnostic"),
        new Entry("Spike MudBlazor",
            "Banc de mesure du rendu sur un terminal",
            "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M19.8,18.4L14,10.67V6.5l1.35-1.69C15.61,4.48,15.38,4,14.96,4H9.04C8.62,4,8.39,4.48,8.65,4.81L10,6.5v4.17L4.2,18.4 C3.71,19.06,4.18,20,5,20h14C19.82,20,20.29,19.06,19.8,18.4z\"/></g>",
            "/mudspike",
            DeveloperOnly: true),
    ];

    [CascadingParameter] private AdminLayout? Layout { get; set; }
    /// <summary>
    /// The provider is injected rather than the developer-mode service itself, so a host that never
    /// registers that service still renders the page.
    /// </summary>
    [Inject] private IServiceProvider Services { get; set; } = default!;

    /// <summary>
    /// GetService returns null when no IBackOfficeDeveloperMode is registered, and the pattern
    /// match then yields false, so developer rows stay hidden. The value is looked up again on
    /// every access.
    /// </summary>
    private bool DeveloperMode =>
        Services.GetService(typeof(IBackOfficeDeveloperMode)) is IBackOfficeDeveloperMode dev && dev.IsEnabled;

    /// <summary>
    /// Static, and re-evaluated on every render. When IsCarreBO is true the registry is not
    /// consulted at all. Otherwise First throws InvalidOperationException if Apps has no app whose
    /// Code is "agent", and that exception aborts the render.
    /// </summary>
    private static bool AssistantShown
        => SystemConfig.IsCarreBO || ZalneRexRegistry.Apps.First(app => app.Code == "agent").IsShownOnDevice;

    /// <summary>
    /// With no cascaded layout, the page renders without setting a title.
    /// </summary>
    protected override void OnInitialized() => Layout?.SetTitle("Administration", "/");

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudList<string>>(0);
        __builder.AddComponentParameter(1, "Class", "pa-0");
        __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            // The filter short-circuits, so DeveloperMode is read only for developer-only entries,
            // once per such entry. With developer mode off, four rows render; with it on, all five
            // render.
            foreach (var entry in S_Entries.Where(e => !e.DeveloperOnly || DeveloperMode))
            {
                // Every pass of the loop reuses sequence numbers 3 to 15 and sets no key, so
                // Blazor matches these rows to the previous render by their position in the list.
                __builder2.OpenComponent<MudListItem<string>>(3);
                __builder2.AddComponentParameter(4, "Icon", entry.Icon);
                __builder2.AddComponentParameter(5, "Href", entry.Route);
                __builder2.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<MudText>(7);
                    __builder3.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                    {
                        // AddContent inserts the label as encoded text, not markup.
                        __builder4.AddContent(9, entry.Label);
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(10, "\r\n            ");
                    __builder3.OpenComponent<MudText>(11);
                    __builder3.AddComponentParameter(12, "Typo", Typo.caption);
                    __builder3.AddComponentParameter(13, "Class", "mud-text-secondary");
                    __builder3.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                    {
                        __builder4.AddContent(15, entry.Description);
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }

            // The Assistant row is kept out of S_Entries because its visibility depends on
            // AssistantShown, not DeveloperMode. It always sits after the table rows and before
            // the divider.
            if (AssistantShown)
            {
                __builder2.OpenComponent<MudListItem<string>>(16);
                __builder2.AddComponentParameter(17, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M21,12.22C21,6.73,16.74,3,12,3c-4.69,0-9,3.65-9,9.28C2.4,12.62,2,13.26,2,14v2c0,1.1,0.9,2,2,2h1v-6.1 c0-3.87,3.13-7,7-7s7,3.13,7,7V19h-8v2h8c1.1,0,2-0.9,2-2v-1.22c0.59-0.31,1-0.92,1-1.64v-2.3C22,13.14,21.59,12.53,21,12.22z\"/><circle cx=\"9\" cy=\"13\" r=\"1\"/><circle cx=\"15\" cy=\"13\" r=\"1\"/><path d=\"M18,11.03C17.52,8.18,15.04,6,12.05,6c-3.03,0-6.29,2.51-6.03,6.45c2.47-1.01,4.33-3.21,4.86-5.89 C12.19,9.19,14.88,11,18,11.03z\"/></g></g>");
                __builder2.AddComponentParameter(18, "Href", "/agent");
                __builder2.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<MudText>(20);
                    __builder3.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                    {
                        __builder4.AddContent(22, "Assistant");
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(23, "\r\n            ");
                    __builder3.OpenComponent<MudText>(24);
                    __builder3.AddComponentParameter(25, "Typo", Typo.caption);
                    __builder3.AddComponentParameter(26, "Class", "mud-text-secondary");
                    __builder3.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                    {
                        // This caption is added as markup, so the literal is inserted without HTML
                        // encoding, unlike the entry descriptions, which go through AddContent.
                        __builder4.AddMarkupContent(28, "Questions, gestes sur la caisse, à la voix");
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }

            // A divider and a "Référentiels" subheader separate the fixed menu from the
            // referential links below.
            __builder2.OpenComponent<MudDivider>(29);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(30, "\r\n    ");
            __builder2.OpenComponent<MudListSubheader>(31);
            __builder2.AddAttribute(32, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
            {
                __builder3.AddMarkupContent(33, "Référentiels");
            }));
            __builder2.CloseComponent();
            // One row per definition, in the order ReferentialCatalog.All enumerates them. An
            // empty catalog leaves the subheader with no rows under it.
            foreach (ReferentialDefinition definition in ReferentialCatalog.All)
            {
                __builder2.OpenComponent<MudListItem<string>>(34);
                __builder2.AddComponentParameter(35, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 13h2v-2H3v2zm0 4h2v-2H3v2zm0-8h2V7H3v2zm4 4h14v-2H7v2zm0 4h14v-2H7v2zM7 7v2h14V7H7z\"/>");
                // The link is "/ref/" followed by the Slug as-is, so a definition with Slug
                // "units" leads to /ref/units.
                __builder2.AddComponentParameter(36, "Href", "/ref/" + definition.Slug);
                __builder2.AddAttribute(37, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<MudText>(38);
                    __builder3.AddAttribute(39, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                    {
                        __builder4.AddContent(40, definition.Title);
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(41, "\r\n            ");
                    __builder3.OpenComponent<MudText>(42);
                    __builder3.AddComponentParameter(43, "Typo", Typo.caption);
                    __builder3.AddComponentParameter(44, "Class", "mud-text-secondary");
                    __builder3.AddAttribute(45, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                    {
                        // Like the fixed rows, each referential row shows its Title on top and its
                        // Description as a secondary caption, both as encoded text.
                        __builder4.AddContent(46, definition.Description);
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }
        }));
        __builder.CloseComponent();
    }
}
