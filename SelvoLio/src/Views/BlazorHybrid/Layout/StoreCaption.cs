using Brimera.CarreWebComponents.BackOffice.Shell;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.BlazorHybrid.Layout;

/// <summary>
/// The page of the WebView under the name of the store it works on: while a cloud store is open
/// (<see cref="IBackOfficeStores.Current"/>), its display name heads the content; otherwise the
/// content shows alone.
/// </summary>
public class StoreCaption : ComponentBase
{
    [Inject]
    private IServiceProvider Services { get; set; } = default!;

    /// <summary>The routed page.</summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Read on every render, so opening or leaving a store shows on the next page. A host that
        // registers no store host shows the content alone, as the back office's pages do.
        if ((Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores)?.Current is { } store)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "bo-store-caption");
            builder.AddContent(2, StoreNames.Of(store));
            builder.CloseElement();
        }
        builder.AddContent(3, ChildContent);
    }
}
