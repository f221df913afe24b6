using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Theming;
using MudBlazor;
using SelvoLio.Services;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using Brimera.Blazor.Core.Controls;
using Microsoft.Extensions.Localization;

namespace SelvoLio.Views.BlazorHybrid.Layout;

/// <summary>A tool that changes the company identity: the occupant must be an administrator.</summary>
/// <remarks>
/// The catalogue already hides those tiles, but a WebView page can be opened from another
/// route (a bookmark, a future link) – the check lives where the back office enters.
/// A non-administrator is sent back to the entry the occupant came from, or left.
/// </remarks>
[Layout(typeof(AdminLayout))]
public class AdminOnlyLayout : LayoutComponentBase
  {
  /// <summary>True when the occupant may render the tool.</summary>
  private bool _Allowed;


  /// <summary>
  /// Its current instance is set when the occupant lives outside the handheld (cloud entry): the page then owns its tab's history, and leaving is a redirect rather than <see cref="BlazorHostSession.LeaveAsync"/>, which would close the whole WebView.
  /// </summary>
  [Inject]
  private BackOfficeCloudHost CloudHost { get; set; }

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [Inject]
  private NavigationManager Navigation { get; set; }

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [Inject]
  private BlazorHostSession Session { get; set; }

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [Inject]
  private IBackOfficeRole Role { get; set; }


  /// <summary>Decides whether the tool content is rendered.</summary>
  /// <returns>A task that completes once the role is known.</returns>
  protected override async Task OnInitializedAsync()
    {
    // Until the role is known nothing is rendered, since _Allowed starts false.
    _Allowed = await Role.IsAdminAsync();
    if (_Allowed)
      return;

    // Entered from the cloud: the tool owns its tab, leaving goes to its home page.
    if (CloudHost.Current is not null)
      Navigation.NavigateTo("/home");

    // Otherwise the page the occupant came from; and if there is no place to
    // return to, leave the administration altogether.
    else if (Session.BackOfficeEntryRoute is { Length: > 0 } back && back != "/")
      Navigation.NavigateTo(back);
    else
      await Session.LeaveAsync();
    }


  /// <summary>Renders the tool only for an administrator.</summary>
  /// <param name="builder">The render tree of this layout.</param>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    // A refused occupant sees an empty page while the redirect or the leave takes effect.
    if (_Allowed)
      builder.AddContent(0, Body);
    }
  }
