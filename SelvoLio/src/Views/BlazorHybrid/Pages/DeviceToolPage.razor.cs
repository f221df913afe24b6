using Brimera.CarreWebComponents.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.PosHost;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoLio.Views.BlazorHybrid.Pages;

/// <summary>The back-office tools of the workstation – account, security, information, logs – now inside the occupant's WebView.</summary>
/// <remarks>
/// The tools live in their own shell page (routed content, back on Escape and the Back
/// action), under the same <c>device</c> administration brand.<br/>
/// Hosted within <see cref="HostLayout"/>: exiting the subject returns to the catalogue
/// page that opened it (the native host shows the catalogue again).
/// </remarks>
[Layout(typeof(HostLayout))]
[Route("/settings/device/{Tool}")]
public class DeviceToolPage : ComponentBase, IDisposable
  {
  /// <summary>The tools reachable through the catalogue, by route segment.</summary>
  public const string ToolAccount = "account", ToolSecurity = "security", ToolAbout = "about", ToolLogs = "logs";

  /// <summary>The style of the tool container.</summary>
  /// <remarks>The pad blocks bind the shared color tokens; MudBlazor supplies them in the tool container.</remarks>
  private const string ToolStyle = """
    <style>
        .dtp {
            --p-background: var(--mud-palette-background); --p-surface: var(--mud-palette-surface); --p-on-surface: var(--mud-palette-text-primary);
            --p-muted: var(--mud-palette-text-secondary); --p-divider: var(--mud-palette-lines-default); --p-control: var(--mud-palette-background-gray);
            --p-primary: var(--mud-palette-primary); --p-on-primary: var(--mud-palette-primary-text);
            --ps-accent-soft: var(--mud-palette-action-default-hover); --ps-line: var(--mud-palette-divider);
        }
        /* L'accent reste le bleu du kit : le principal sombre de MudBlazor est un gris perle, un interrupteur coché y perdrait son bouton blanc. */
    </style>
    """;

  /// <summary>See <see cref="OnParametersSet()"/>.</summary>
  private BasePageViewModel _Vm;


  /// <summary>See <see cref="OnParametersSet()"/>.</summary>
  [Parameter]
  public string Tool { get; set; } = string.Empty;


  /// <summary>See <see cref="OnParametersSet"/>.</summary>
  [Inject]
  private BlazorHostSession Session { get; set; }


  /// <summary>See <see cref="OnParametersSet"/> and <see cref="Back"/>.</summary>
  [Inject]
  private NavigationOrchestratorService Navigation { get; set; }


  /// <summary>See <see cref="OnParametersSet"/>.</summary>
  [Inject]
  private IServiceProvider Services { get; set; }


  protected override void OnParametersSet()
    {
    // Another tool may already be open in this instance (the same page type re-creates,
    // but an in-place parameter change would not).
    _Vm?.OnDisappearing();

    // An unknown tool segment leaves no view model, and the page renders only its style.
    _Vm = Tool switch
      {
      // Every tool is its own route; the VM of the leaving one has been told above
      // that it disappears.
      ToolAccount => Services.GetRequiredService<AccountSettingsViewModel>(),

      ToolSecurity => Services.GetRequiredService<SecuritySettingsViewModel>(),

      ToolAbout => Services.GetRequiredService<AboutSettingsViewModel>(),

      ToolLogs => Services.GetRequiredService<TechnicalLogsViewModel>(),

      _ => default
      };

    // The native back arrow and the Escape key speak the tool's own language; they are
    // installed around this instance only (Dispose detaches them).
    Session.AttachBackOfficeTool(CloseAsync, Back);

    // The workstation VM lifecycle: the page is handled like the native pages, with
    // OnAppearing first, Loaded() once when not loaded yet, then the navigation hook.
    if (_Vm is { } vm)
      {
      // A view model loaded earlier is not loaded again; only appearing and navigation are
      // repeated.
      vm.OnAppearing();
      if (!vm.IsLoaded) vm.Loaded();
      vm.OnNavigateTo();
      }
    }


  /// <summary>Runs the standard exit of the current tool and tells whether it was taken over – then no further back host should run.</summary>
  /// <remarks>A busy tool ignores it; the settings tools confirm their current values, the logs go backward.</remarks>
  private bool Back ()
    {
    switch (_Vm)
      {
      case AccountSettingsViewModel { IsBusy: false } account:
        account.ValidCommand.Execute(null);
        break;

      case SecuritySettingsViewModel { IsBusy: false } security:
        security.ValidCommand.Execute(null);
        break;

      case AboutSettingsViewModel { IsBusy: false } about:
        about.ValidCommand.Execute(null);
        break;

      case TechnicalLogsViewModel { IsBusy: false } logs:
        logs.GoBackwardCommand.Execute(null);
        break;
      }

    // Always claims the back, even when the tool is busy, so a busy tool swallows the gesture
    // rather than letting another back host run.
    return true;
    }


  /// <summary>
  /// Marshalled through InvokeAsync because the session may call it from outside the renderer's
  /// dispatcher.
  /// </summary>
  private Task CloseAsync () => InvokeAsync(Navigation.GoBackAsync);


  public void Dispose()
    {
    // Balances the OnAppearing of the last tool shown.
    _Vm?.OnDisappearing();

    // Otherwise a late Escape from another page would close a tool that is not there anymore.
    Session.AttachBackOfficeTool(null, null);
    }


  /// <summary>The pad view of the current tool, then the style of its container.</summary>
  /// <param name="builder">The render tree of this page.</param>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    if (_Vm is not null)
      {
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "dtp");
      builder.OpenComponent<PadSettings>(2);
      builder.AddComponentParameter(3, "Vm", _Vm);
      // Keyed on the view model so switching tools builds a new pad view instead of reusing the
      // previous one's state.
      builder.SetKey(_Vm);
      builder.CloseComponent();
      builder.CloseElement();
      }

    builder.AddMarkupContent(4, ToolStyle);
    }
  }
