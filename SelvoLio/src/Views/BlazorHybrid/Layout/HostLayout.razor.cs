using SelvoLio.Views.BlazorShared;
using Brimera.Blazor.Core.Theming;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Components.Dialogs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using MudBlazor;

namespace SelvoLio.Views.BlazorHybrid.Layout;

/// <summary>The WebView shell of the POS administration.</summary>
/// <remarks>
/// No application bar here: the occupant navigates between the subjects through the
/// tiles of the Universe catalogue, and the back gesture goes back to it.<br/>
/// This layout owns nothing but the chrome of the WebView: the MudBlazor surfaces the
/// components render into, and the logical back.
/// </remarks>
public class HostLayout : LayoutComponentBase, IDisposable
  {
  /// <summary>A single JavaScript interop gateway for the WebView page.</summary>
  private DotNetObjectReference<HostLayout> _Self;

  /// <summary>True when the main window asks for the dark theme.</summary>
  private bool _IsDark;

  /// <summary>
  /// The routed page, named by the development screen caption.
  /// </summary>
  [CascadingParameter(Name = nameof(DevRouteData))]
  private RouteData DevRouteData { get; set; }

  /// <summary>See <see cref="OnParametersSet()"/> and <see cref="Close"/>.</summary>
  [Inject]
  private BlazorHostSession Session { get; set; }

  /// <summary>The navigation of the WebView.</summary>
  [Inject]
  private NavigationManager NavigationManager { get; set; }

  /// <summary>See <see cref="OnParametersSet()"/>.</summary>
  [Inject]
  private Brimera.CarreWebComponents.Services.NavigationOrchestratorService Navigation { get; set; }

  /// <summary>See <see cref="OnAfterRenderAsync(bool)"/>.</summary>
  [Inject]
  private Microsoft.JSInterop.IJSRuntime JS { get; set; }


  /// <summary>Starts with the theme the main window currently asks for.</summary>
  public HostLayout()
    {
    // Application.Current can be null before the MAUI application exists; the layout then starts
    // in the light theme.
    _IsDark = Application.Current?.RequestedTheme == AppTheme.Dark;
    }


  /// <summary>Follows the theme of the main window.</summary>
  protected override void OnInitialized()
    {
    // Raised by the main window. Components parameters won't do since those are set when the route changes.
    var app = Application.Current;
    // The handler is removed in Dispose; without that the application would keep this layout alive
    // and call StateHasChanged on a disposed component.
    if (app is not null) app.RequestedThemeChanged += OnRequestedThemeChanged;
    }


  /// <summary>Reflects the latest requested theme from the main window.</summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The theme information.</param>
  private void OnRequestedThemeChanged(object sender, AppThemeChangedEventArgs e)
    {
    // The event can be raised off the renderer's dispatcher, so the field and the re-render are
    // marshalled through InvokeAsync.
    InvokeAsync(() =>
    {
    _IsDark = e.RequestedTheme == AppTheme.Dark;
    StateHasChanged();
    });
    }


  /// <summary>Anchors the logical back at the entry route; going back past it closes the administration.</summary>
  protected override void OnParametersSet()
    {
    // Without an entry route the orchestrator keeps its previous start and back behaviour.
    var back = Session.BackOfficeEntryRoute;
    if (back is null)
      return;

    // Runs on every parameter set, so a later entry route replaces the start anchor rather than
    // stacking.
    Navigation.SetStartUri(back);
    Navigation.BackBehavior = "close";
    }


  /// <summary>Hands the page to the native window once.</summary>
  /// <param name="firstRender">True only for the first render of this layout.</param>
  /// <returns>A task that completes when the browser chrome is attached.</returns>
  protected override async Task OnAfterRenderAsync (bool firstRender)
    {
    // The reference is created and attached once; creating it on each render would leak references
    // the script never releases.
    if (!firstRender)
      return;

    _Self = DotNetObjectReference.Create(this);
    await JS.InvokeVoidAsync("carreHost.attach", _Self);
    }


  /// <summary>Leaves the administration.</summary>
  /// <returns>A task that completes when the request has been handed to the native side.</returns>
  /// <remarks>
  /// Stateless on the native side: the stack comes from the catalogue view.
  /// </remarks>
  [JSInvokable]
  public Task Close () => Session.LeaveAsync();


  /// <summary>Releases the interop gateway.</summary>
  public void Dispose()
    {
    var app = Application.Current;
    if (app is not null) app.RequestedThemeChanged -= OnRequestedThemeChanged;
    // Disposing the reference stops the page script from calling Close on a disposed layout.
    _Self?.Dispose();
    }


  /// <summary>The MudBlazor surfaces, the shell defaults and the routed page inside the store caption.</summary>
  /// <param name="builder">The render tree of this layout.</param>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    // The theme provider and the other providers come before the page content so that popovers,
    // dialogs and snackbars opened by the page find their hosts.
    builder.OpenComponent<MudThemeProvider>(0);
    builder.AddComponentParameter(1, "Theme", DalmevoTheme.DefaultTheme);
    // Passed on every render, so a theme change only needs StateHasChanged.
    builder.AddComponentParameter(2, "IsDarkMode", _IsDark);
    builder.CloseComponent();

    builder.OpenComponent<MudPopoverProvider>(4);
    builder.CloseComponent();

    builder.OpenComponent<MudDialogProvider>(6);
    builder.CloseComponent();

    builder.OpenComponent<DialogDefaults>(8);
    builder.CloseComponent();

    builder.OpenComponent<PageDefaults>(10);
    builder.CloseComponent();

    builder.OpenComponent<MudSnackbarProvider>(12);
    builder.CloseComponent();

    builder.OpenComponent<DialogHost>(14);
    builder.CloseComponent();

    builder.OpenComponent<DevScreenName>(16);
    builder.AddComponentParameter(17, "Titles", "h1, h2, h3, h4, h5, h6");
    // A delegate rather than a string, so the name is read when the caption asks for it and is
    // empty while no route is known.
    builder.AddComponentParameter(18, "PageName", new Func<string>(() => DevRouteData?.PageType.Name ?? string.Empty));
    builder.CloseComponent();

    builder.OpenComponent<StoreCaption>(20);
    // The routed page renders inside the store caption, after all the providers.
    builder.AddAttribute(21, "ChildContent", (RenderFragment)(content => content.AddContent(22, Body)));
    builder.CloseComponent();
    }
  }
