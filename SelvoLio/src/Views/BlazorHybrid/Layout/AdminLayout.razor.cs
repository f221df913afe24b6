using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace SelvoLio.Views.BlazorHybrid.Layout;

/// <summary>The browsing shell of the back-office: a title bar and a single point of back.</summary>
/// <remarks>
/// No tabs, no streak: the occupant goes back to the catalogue page by page, the back
/// button following the user's navigation. On the home page, back means
/// <see cref="BlazorHostSession.LeaveAsync"/>, so this click must leave on its own.
/// </remarks>
[Layout(typeof(HostLayout))]
public class AdminLayout : LayoutComponentBase, IDisposable
  {
  /// <summary>The back target when the page does not declare one; defaults to the catalogue.</summary>
  private string _BackRoute;


  /// <summary>See <see cref="GoBackAsync"/>, <see cref="HomeRoute"/> and <see cref="IsAt"/>.</summary>
  [Inject]
  private NavigationManager NavigationManager { get; set; }

  /// <summary>See <see cref="GoBackAsync"/> and <see cref="OnInitialized()"/>.</summary>
  [Inject]
  private BlazorHostSession Session { get; set; }


  /// <summary>Go back one page on the navigation stack, or close the administration on the home page.</summary>
  /// <returns>A task that completes when the request has been handed over or the page moved on.</returns>
  private Task GoBackAsync()
    {
    // Home is the entry page (the catalogue): back leaves the administration. On any
    // other page, the back button follows the user's navigation; an explicit back
    // target always wins (deep pages asking for a known parent).
    if (IsHome) return Session.LeaveAsync();
    // When the back target is the current page, navigating to it would do nothing; the session's
    // own back is asked for instead.
    if (IsAt(BackRoute)) Session.RequestBack(); else NavigationManager.NavigateTo(BackRoute);

    return Task.CompletedTask;
    }


  /// <summary>Tells whether the current page is the home page.</summary>
  private bool IsHome => IsAt(HomeRoute);


  /// <summary>Tells whether the current page is the given internal route.</summary>
  /// <param name="route">The expected internal route.</param>
  private bool IsAt(string route)
    => NavigationManager.ToBaseRelativePath(NavigationManager.Uri).TrimEnd('/') == route.TrimStart('/');


  /// <summary>The home route: the catalogue, i.e. the route the administration was entered at.</summary>
  private string HomeRoute => Session.BackOfficeEntryRoute ?? "/";


  /// <summary>The page the back button goes back to; the home route by default.</summary>
  public string BackRoute
    {
    // A null back target falls back to the home route, so a page that never calls SetTitle goes
    // back to the entry route.
    get => _BackRoute ?? HomeRoute;
    private set => _BackRoute = value;
    }


  /// <summary>The shell title of the current page.</summary>
  public string Title { get; private set; } = "Back-office";


  /// <summary>Defaults the title on startup and on internal navigation events.</summary>
  protected override void OnInitialized()
    {
    // Removed in Dispose; the navigation manager outlives the layout.
    NavigationManager.LocationChanged += OnLocationChanged;
    }


  /// <summary>Resets the title to the default; each subject page declares its own.</summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The event parameters.</param>
  private void OnLocationChanged(object sender, LocationChangedEventArgs e)
    {
    // Cleared on every navigation, before the new page runs; a page that sets its title in
    // OnInitialized therefore keeps it, and one that does not shows the default.
    Title = "Back-office";
    _BackRoute = null;
    }



  /// <summary>Releases the location subscription.</summary>
  public void Dispose()
    {
    NavigationManager.LocationChanged -= OnLocationChanged;
    }

  /// <summary>Sets the shell title and the back target for the current page.</summary>
  /// <param name="title">The new title text.</param>
  /// <param name="backRoute">The page the back button goes back to.</param>

  public void SetTitle (string title, string backRoute = null)
    {
    // Skips the re-render when a page sets the same values again, e.g. on each parameter set.
    if (Title == title && _BackRoute == backRoute)
      return;

    Title = title;
    BackRoute = backRoute;
    // Through InvokeAsync because pages may call this from a continuation off the dispatcher.
    InvokeAsync(StateHasChanged);
    }


  [Inject]
  private IStringLocalizer<ShellText> L { get; set; }


  /// <summary>The title bar with its back button, above the scrolling page content.</summary>
  /// <param name="builder">The render tree of this layout.</param>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    builder.OpenComponent<MudLayout>(0);
    builder.AddComponentParameter(1, "Style", "display:flex;flex-direction:column;height:100vh;");
    builder.AddAttribute(2, "ChildContent", (RenderFragment)(layout =>
      {
      layout.OpenComponent<PageHeader>(3);
      layout.AddComponentParameter(4, "Title", Title);
      layout.AddAttribute(5, "LeftSection", (RenderFragment)(left =>
        {
        left.OpenComponent<HeaderButton>(6);
        left.AddComponentParameter(7, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
        left.AddComponentParameter(8, "Label", L["Back"].Value);
        left.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, GoBackAsync));
        left.CloseComponent();
        }));
      layout.CloseComponent();

      layout.OpenComponent<MudMainContent>(11);
      layout.AddComponentParameter(12, "Class", "pt-0");
      layout.AddComponentParameter(13, "Style", "flex:1 1 0;min-height:0;overflow-y:auto;");
      layout.AddAttribute(14, "ChildContent", (RenderFragment)(main =>
        {
        // Cascades this layout so pages such as the diagnostic page can call SetTitle.
        main.OpenComponent<CascadingValue<AdminLayout>>(15);
        main.AddComponentParameter(16, "Value", this);
        main.AddComponentParameter(17, "ChildContent", (RenderFragment)(content => content.AddContent(18, Body)));
        main.CloseComponent();
        }));
      layout.CloseComponent();
      }));
    builder.CloseComponent();
    }
  }
