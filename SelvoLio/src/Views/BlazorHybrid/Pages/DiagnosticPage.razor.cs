/*
 * Loads and shows the workstation's diagnostics to administrators, sitting under AdminOnlyLayout
 * and inside AdminLayout, whose title it sets through the cascaded value. OnInitializedAsync fills
 * the fields in turn: first the application profiles, then the connected services of the current
 * POS, then the diagnostics and version from the API source. BuildRenderTree reads those fields on
 * each render, so a progress bar shows until the diagnostics arrive or an error is set. Dispose
 * cancels the token that the first two loads share.
 */
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects.ApiClient.AppProfiles;
using Brimera.Objects.ApiClient.ConnectedServices;
using Brimera.Objects.Api.Universal.Payloads;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace SelvoLio.Views.BlazorHybrid.Pages;

/// <summary>The diagnostic subject of the back-office.</summary>
[Layout(typeof(AdminOnlyLayout))]
[Route("/diagnostic")]
public class DiagnosticPage : ComponentBase, IDisposable
  {
  /// <summary>Cancels the pending loads when the page goes away.</summary>
  private readonly CancellationTokenSource _Cancellation = new CancellationTokenSource();

  /// <summary>See <see cref="Lines(MachineDiagnostics, string)"/>.</summary>
  private MachineDiagnostics _Diagnostics;

  /// <summary>See <see cref="Lines(MachineDiagnostics, string)"/>.</summary>
  private string _Version;

  /// <summary>The load error, or null when the information is available.</summary>
  private string _Error;
  /// <summary>
  /// Holds the connected services of the current POS. When no POS id is set, an Unknown result is
  /// built locally and the provider is not called.
  /// </summary>
  private ConnectedServicesResult _Services;
  private AppProfileResult<string> _ProfileApplications;

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [CascadingParameter]
  private AdminLayout Layout { get; set; }

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [Inject]
  private IPosContext Pos { get; set; }

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [Inject]
  private BackOfficeProfileService Profiles { get; set; }

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [Inject]
  private IConnectedServicesProvider ConnectedServicesProvider { get; set; }

  /// <summary>See <see cref="OnInitializedAsync()"/>.</summary>
  [Inject]
  private ApiSystemSource Source { get; set; }


  protected override async Task OnInitializedAsync()
    {
    // Without a cascaded AdminLayout, the title is simply not set.
    Layout?.SetTitle("Diagnostic");
    _ProfileApplications = await Profiles.GetApplicationsAsync(_Cancellation.Token);
    // A blank or whitespace PosId skips the provider call and gives an Unknown result with a fixed
    // message.
    _Services = string.IsNullOrWhiteSpace(Pos.PosId)
      ? ConnectedServicesResult.Unknown("Aucun établissement sélectionné.")
      : await ConnectedServicesProvider.GetAsync(new ConnectedServicesTarget(Pos.PosId, null, null, null), _Cancellation.Token);
    // Only the diagnostics and version calls are guarded by this try, and neither of them takes
    // the cancellation token.
    try
      {
      _Diagnostics = await Source.GetDiagnosticsAsync();
      _Version = await Source.GetAppVersionAsync();
      // A null answer that throws no exception still counts as an error: the source's last error
      // is used, or a fixed message when it has none.
      if (_Diagnostics is null)
        _Error = Source.LastError ?? "Le serveur n'a pas répondu.";
      }
    catch (Exception ex)
      {
      // The error reads as type name, colon, message, for example "InvalidOperationException : …".
      _Error = $"{ex.GetType().Name} : {ex.Message}";
      }
    }


  /// <summary>The information as lines, empty or zero values on the side of "Not applicable".</summary>
  private static IEnumerable<(string, string)> Lines (MachineDiagnostics diagnostics, string version)
    {
    yield return ("Version CarréPOS", diagnostics.RenriLiaVersion);
    yield return ("Version applicative", version);
    yield return ("Windows", diagnostics.WindowsVersion);
    yield return ("Taille de la base", diagnostics.DatabaseSizeFormatted);
    yield return ("Dernière écriture", diagnostics.DatabaseLastWriteTime?.ToString("dd/MM/yyyy HH:mm"));
    yield return ("Disque libre", Bytes(diagnostics.DiskFreeSpaceBytes, diagnostics.DiskTotalSizeBytes));
    yield return ("Répertoire d'installation", diagnostics.InstallDirectory);
    yield return ("Répertoire de sauvegarde", diagnostics.BackupDirectory);
    // False gives null, so the flag shows as N/A rather than as a negative answer.
    yield return ("Mode développement", diagnostics.IsDevMode ? "OUI" : null);
    yield return ("Mode trace", diagnostics.IsTraceMode ? "OUI" : null);
    }


  /// <summary>
  /// Converts bytes to gibibytes by three divisions by 1024, with one decimal, and adds the free
  /// share as a whole percent. For example, free 53,687,091,200 of 107,374,182,400 gives 50.0 Go of
  /// 100.0 Go and 50 %. A total of zero or less returns null, which also avoids dividing by zero.
  /// </summary>
  private static string Bytes (long free, long total)
    => total <= 0 ? null : $"{free / 1024d / 1024d / 1024d:0.0} Go sur {total / 1024d / 1024d / 1024d:0.0} Go ({(double)free / total:P0})";

  /// <summary>Releases the cancellation source.</summary>
  public void Dispose()
    {
    // Cancelling first stops a profile or services load still pending on this token; only then is
    // the source released.
    _Cancellation.Cancel();
    _Cancellation.Dispose();
    }


  /// <summary>The error, a progress bar or the table of lines, then the service and profile states.</summary>
  /// <param name="builder">The render tree of this page.</param>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    // Copied to a local so the alert's child fragment captures this value instead of reading the
    // field later.
    var error = _Error;
    if (error is not null)
      {
      builder.OpenComponent<MudAlert>(0);
      builder.AddComponentParameter(1, "Severity", Severity.Error);
      builder.AddComponentParameter(2, "Class", "ma-4");
      builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, error)));
      builder.CloseComponent();
      }
    else if (_Diagnostics is null)
      {
      builder.OpenComponent<MudProgressLinear>(5);
      builder.AddComponentParameter(6, "Indeterminate", true);
      builder.CloseComponent();
      }
    else
      {
      builder.OpenComponent<MudSimpleTable>(7);
      builder.AddComponentParameter(8, "Dense", true);
      builder.AddComponentParameter(9, "Striped", true);
      builder.AddComponentParameter(10, "Elevation", 0);
      builder.AddAttribute(11, "ChildContent", (RenderFragment)(table =>
        {
        table.OpenElement(12, "tbody");
        // Each row reuses sequence numbers 13 to 21, since they identify code positions and not
        // individual rows.
        foreach (var (label, value) in Lines(_Diagnostics, _Version))
          {
          table.OpenElement(13, "tr");
          table.OpenElement(14, "td");
          table.AddContent(15, label);
          table.CloseElement();
          table.OpenElement(17, "td");
          table.AddAttribute(18, "style", "text-align:right");
          table.OpenElement(19, "span");
          // A null class value leaves the attribute out, so only empty values get the disabled
          // style.
          table.AddAttribute(20, "class", string.IsNullOrEmpty(value) ? "mud-text-disabled" : null);
          table.AddContent(21, string.IsNullOrEmpty(value) ? "N/A" : value);
          table.CloseElement();
          table.CloseElement();
          table.CloseElement();
          }
        table.CloseElement();
        }));
      builder.CloseComponent();

      // Timings are read from the source at render time and shown only when present.
      var timings = Source.Timings;
      if (timings is not null)
        {
        builder.OpenComponent<MudAlert>(22);
        builder.AddComponentParameter(23, "Severity", Severity.Info);
        builder.AddComponentParameter(24, "Dense", true);
        builder.AddComponentParameter(25, "Class", "ma-2");
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(content => content.AddContent(27, timings)));
        builder.CloseComponent();
        }
      }

    // Rendered in every state, including while loading and after an error.
    builder.OpenComponent<ConnectedServicesStatus>(28);
    builder.AddComponentParameter(29, "Result", _Services);
    builder.CloseComponent();

    builder.OpenComponent<AppProfileStatus>(31);
    builder.AddComponentParameter(32, "Result", _ProfileApplications);
    builder.CloseComponent();
    }
  }
