/*
 * Renders a back-office header menu inside a small host component and checks that clicking its
 * activator reveals its single item.
 */
using Brimera.Blazor.Core.Controls;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The Options menu of a back-office page header: a tap on it shows its items.</summary>
public class HeaderMenuTests
{
    /// <summary>
    /// Builds the render tree by hand so the menu sits beside a MudPopoverProvider, which MudBlazor
    /// needs in the tree to render popover content such as menu lists.
    /// </summary>
    private sealed class Page : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPopoverProvider>(0);
            builder.CloseComponent();
            builder.OpenComponent<HeaderMenu>(1);
            builder.AddComponentParameter(2, "Label", "Options");
            // The menu's child content is a render fragment that adds one item with its label.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(items =>
            {
                items.OpenComponent<HeaderMenuItem>(4);
                items.AddComponentParameter(5, "Label", "Nouvelle marque");
                items.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    [Fact]
    public async Task TappingTheMenuShowsItsItems()
    {
        await using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        var page = context.Render<Page>();

        page.Find(".mud-menu-activator button").Click();

        // The popover opens asynchronously, so the check retries for up to five seconds.
        page.WaitForAssertion(() => Assert.Contains("Nouvelle marque", page.Markup), TimeSpan.FromSeconds(5));
    }
}
