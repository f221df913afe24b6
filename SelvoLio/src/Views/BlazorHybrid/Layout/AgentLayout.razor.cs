using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Theming;
using MudBlazor;
using SelvoLio.Services;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SelvoLio.Views.BlazorHybrid.Layout;

/// <summary>The WebView shell of the cloud agent: a theme for the tool components, nothing more.</summary>
public class AgentLayout : LayoutComponentBase
  {
  /// <summary>The theme provider, then the page.</summary>
  /// <param name="builder">The render tree of this layout.</param>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    // Only the theme, with no popover, dialog or snackbar providers, so tool components rendered
    // here cannot open those surfaces.
    builder.OpenComponent<MudThemeProvider>(0);
    builder.AddComponentParameter(1, "Theme", DalmevoTheme.DefaultTheme);
    builder.CloseComponent();
    builder.AddContent(3, Body);
    }
  }
