using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.Objects.ApiClient.ConnectedServices;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoLio.Views;

/// <summary>
/// The configuration state a webapp's availability is decided against:
/// the webapp, time-tracker and POS Plus configuration managers plus the
/// store's connected-services result.
/// </summary>
public sealed record ZalneRexConfigSet(
    ZalneRexSystemConfigurationStateManager? WebApp,
    TimeTrackerSystemConfigurationManager? TimeTracker,
    RenriLiaPlusSystemConfigurationStateManager? Plus,
    ConnectedServicesResult ConnectedServices);

/// <summary>
/// Describes one webapp the launcher can surface: its code, display name,
/// thumbnail, host, required role, start route and the minimum POS version
/// that exposes it.
/// </summary>
public sealed record ZalneRexDefinition(
    string Code,
    string Name,
    string Image,
    string Url,
    string Role,
    Func<string> ReturnUrl,
    string MinPosVersion,
    Func<ZalneRexConfigSet, bool>? EnabledOverride = null,
    string GoBackwardTriggerPage = "/login",
    bool PerDevice = false,
    string? RequiredConnectedService = null,
    string? HybridRoute = null)
{
  /// <summary>
  /// True if this webapp should surface as a launcher tile for the current
  /// POS: it must be licensed, then <see cref="PerDevice"/> apps follow the
  /// webapp configuration's <c>UseZalneRex</c> flag, apps with an
  /// <see cref="EnabledOverride"/> follow that override, and all others
  /// follow the per-app toggle in the webapp configuration.
  /// </summary>
  public bool IsAllowedByPos(ZalneRexConfigSet configSet)
  {
    // Licensing is checked first, so no configuration flag or override can surface an app whose
    // required connected service is not allowed.
    if (!IsLicensed(configSet)) return false;
    // Per-device apps check only the global UseZalneRex flag, never a per-app toggle or an
    // override, and are excluded from ToggleableApps for that reason.
    if (PerDevice) return configSet.WebApp?.Config.UseZalneRex == true;
    // The override replaces the per-app toggle entirely, so an app with an override ignores
    // IsWebAppEnabled even when the override returns false. A missing webapp configuration manager
    // makes a toggleable app unavailable.
    return EnabledOverride?.Invoke(configSet) ?? configSet.WebApp?.Config.IsWebAppEnabled(Code) == true;
  }

  /// <summary>
  /// True if the store's connected-services result allows this app's
  /// <see cref="RequiredConnectedService"/>.
  /// </summary>
  public bool IsLicensed(ZalneRexConfigSet configSet)
      => IsLicensed(configSet.ConnectedServices);

  /// <inheritdoc cref="IsLicensed(ZalneRexConfigSet)" />
  public bool IsLicensed(ConnectedServicesResult connectedServices)
      => connectedServices.Allows(RequiredConnectedService);

  /// <summary>
  /// Device-local flag, stored in preferences, recording whether the
  /// launcher has already surfaced this tile on this device.
  /// </summary>
  public bool IsShownOnDevice
  {
    // The key embeds Code, so two definitions sharing a code would share one shown flag; an unset
    // key reads as not shown.
    get => Preferences.Default.Get("ZalneRex." + Code + ".Shown", false);
    set => Preferences.Default.Set("ZalneRex." + Code + ".Shown", value);
  }

  /// <summary>
  /// True if <paramref name="userStore"/>'s POS version is at least
  /// <see cref="MinPosVersion"/>. See <see cref="RenriLiaVersion.IsAtLeast"/>.
  /// </summary>
  public bool IsSupportedBy(UserStore? userStore)
      => RenriLiaVersion.IsAtLeast(userStore?.Version, MinPosVersion);
}

/// <summary>
/// Catalogue of every webapp the kiosk knows about. The filtered views are re-evaluated on each
/// enumeration, so callers that enumerate them repeatedly rescan Apps each time.
/// </summary>
public static class ZalneRexRegistry
{
  /// <summary>
  /// The webapps toggled per POS in the webapp configuration: those with
  /// neither an <see cref="ZalneRexDefinition.EnabledOverride"/> nor
  /// <see cref="ZalneRexDefinition.PerDevice"/>.
  /// </summary>
  public static IEnumerable<ZalneRexDefinition> ToggleableApps => Apps.Where(it => it.EnabledOverride is null && !it.PerDevice);

  /// <summary>
  /// The webapps flagged <see cref="ZalneRexDefinition.PerDevice"/>.
  /// </summary>
  public static IEnumerable<ZalneRexDefinition> DeviceApps => Apps.Where(it => it.PerDevice);

  /// <summary>
  /// Order here is the launcher order, and the Where filters above keep it. Several apps share the
  /// backoffice host and differ only by start route, so Code, not Url, identifies an app. ReturnUrl
  /// is a function so values such as the current theme are read at launch time rather than once
  /// when this array is built.
  /// </summary>
  public static readonly ZalneRexDefinition[] Apps =
  [
    new("timemanager", "Gestion des pointages",
      "timetrackingapp.png",
      "https://timemanager.webapps.example", Role.Manager,
      () => "/timemanager/dashboard?theme=" + (Application.Current?.UserAppTheme == AppTheme.Dark ? "dark" : "light"),
      "4.7.2605.620",
      cfg => cfg.TimeTracker?.ConfigGeneral.IsManagerEnabled == true,
      HybridRoute: "/timetracking"),

    new("renriliaplus", "Carré POS Plus",
      "renriliaplusapp.png",
      "https://plus.webapps.example", Role.Admin,
      () => "/home",
      "4.7.2605.623",
      cfg => cfg.Plus?.RenriLiaPlusConfig.IsRenriLiaPlusEnabled == true),

    new("kioskconfig", "Configuration borne",
      "kiosksettingsapp.png",
      "https://kioskconfig.webapps.example", Role.Admin,
      () => "/home",
      "4.7.2605.623"),

    new("agent", "Agent",
      "agentapp.png",
      "https://agent.webapps.example", Role.Manager,
      () => "/agent",
      "4.7.2605.623",
      PerDevice: true,
      RequiredConnectedService: "CarreAgent"),

    new("backoffice", "Back-office",
      "produitsapp.png",
      "https://backoffice.webapps.example", Role.Manager,
      () => "/products",
      "4.7.2605.623"),

    new("stats", "Statistiques",
      "statistiquesapp.png",
      "https://backoffice.webapps.example", Role.Manager,
      () => "/stats",
      "4.7.2605.623",
      HybridRoute: "/stats"),

    new("zreports", "Rapports Z",
      "archivesapp.png",
      "https://backoffice.webapps.example", Role.Manager,
      () => "/zreports",
      "4.7.2605.623",
      HybridRoute: "/zreports"),

    new("customers", "Clients",
      "clientsapp.png",
      "https://backoffice.webapps.example", Role.Manager,
      () => "/customers",
      "4.7.2605.623",
      HybridRoute: "/customers"),

    new("bills", "Factures",
      "facturesapp.png",
      "https://backoffice.webapps.example", Role.Manager,
      () => "/bills",
      "4.7.2605.623",
      HybridRoute: "/bills"),

    new("quotations", "Devis",
      "devisapp.png",
      "https://backoffice.webapps.example", Role.User,
      () => "/quotations",
      "4.7.2605.623",
      _ => PosHost.AppHost.HasQuotations,
      HybridRoute: "/quotations"),
  ];
}
