/*
 * Lays out a full-height page with a header row and a scrolling body. The header shows an optional
 * back button and PageTitle, and the body hosts ChildContent. The back button calls the injected
 * INavigationService, and its CanGoBack is read on each render to decide whether the button
 * appears.
 */
using Brimera.CarreWebComponents.Resources;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.Components.Shared;

public class FullPageContainer : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
    
    [Parameter, EditorRequired]
    public string PageTitle { get; set; } = string.Empty;
    
    [Parameter]
    public bool ShowBackButton { get; set; } = true;
    
    [Inject] private IStringLocalizer<Resources.Shared> Localizer { get; set; } = null!;
    [Inject] private INavigationService NavigationService { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex flex-col h-full bg-surface");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "flex items-center gap-4 p-4 border-b border-border bg-slate-50");
        // Both conditions must hold. ShowBackButton lets the caller turn the button off, and
        // CanGoBack hides it when the service has no page to return to. The check runs only while
        // rendering, so a change in CanGoBack appears only after the component renders again.
        if (ShowBackButton && NavigationService.CanGoBack)
        {
            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "class", "flex items-center gap-2 px-3 py-1.5 border border-border rounded-lg text-sm font-medium text-secondary hover:bg-white hover:text-primary transition-colors bg-white shadow-sm");
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
            builder.AddMarkupContent(7, "<svg width=\"16\" height=\"16\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\" viewBox=\"0 0 24 24\"><path d=\"M19 12H5M12 19l-7-7 7-7\"></path></svg>\r\n                ");
            builder.AddContent(8, (string)Localizer["Back"]);
            builder.CloseElement();
        }
        builder.OpenElement(9, "h2");
        builder.AddAttribute(10, "class", "text-lg font-bold text-primary m-0 tracking-tight");
        builder.AddContent(11, PageTitle);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(12, "\r\n    ");

        builder.OpenElement(13, "div");
        // flex-1 with overflow-y-auto makes only the body scroll while the header row stays in
        // place.
        builder.AddAttribute(14, "class", "flex-1 overflow-y-auto p-6");
        builder.AddContent(15, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
    }
    
    /// <summary>
    /// Leaves all navigation work to the service.
    /// </summary>
    private void GoBack()
    {
        NavigationService.GoBack();
    }
}
