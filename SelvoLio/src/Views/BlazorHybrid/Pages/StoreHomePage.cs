/*
 * Routes /home to the StoreHome component under HostLayout. After this instance's first render
 * only, it reports that render to the injected host through TraceHomeRendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brimera.CarreWebComponents.BackOffice.Stores;
using SelvoLio.Services;
using SelvoLio.Views.BlazorHybrid.Layout;

namespace SelvoLio.Views.BlazorHybrid.Pages;

/// <summary>
/// Accueil du back-office cloud. Le composant vit dans le RCL BackOffice.
/// </summary>
[Layout(typeof(HostLayout))]
[Route("/home")]
public class StoreHomePage : ComponentBase
{
    [Inject]
    BackOfficeCloudHost Host { get; set; } = default!;

    protected override void OnAfterRender(bool firstRender)
    {
        // firstRender is true once per instance, so later re-renders do not trace again.
        if (firstRender)
            Host.TraceHomeRendered();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<StoreHome>(0);
        __builder.CloseComponent();
    }
}
