using Brimera.ApplicationObjects;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents.Agent.Http;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Services;

namespace SelvoLio.Views.BlazorHybrid.Agent;

/// <summary>Session courante du module Agent : le POS connecte, l'operateur et son jeton Cloud.</summary>
public sealed class AgentSession(
  UserService users,
  PosMachineService machines,
  IPosContext pos,
  IApiRequestProvider cloud,
  BackOfficeCloudHost cloudHost) : IPosSession, IAgentHost, IAgentAccess
{
  /// <summary>
  /// Code looked up in ZalneRexRegistry.Apps to find this module's base URL.
  /// </summary>
  public const string AppCode = "agent";

  /// <summary>
  /// Resolved once per process. First throws during type initialisation if no registered app has
  /// the "agent" code.
  /// </summary>
  private static readonly Uri S_Standard = new(ZalneRexRegistry.Apps.First(a => a.Code == AppCode).Url);

  /// <summary>
  /// The registry's address, unless the setting agent.baseUrlOverride of a Debug build points the agent at this
  /// machine (AgentEndpointOverride).
  /// </summary>
  public Uri BaseAddress => AgentEndpointOverride.Resolve(Preferences.Default.Get(AgentEndpointOverride.PreferenceKey, string.Empty), S_Standard, BuildInfo.IsDebug);

  /// <summary>
  /// Returns null when no POS id is set, so callers treat a blank or whitespace id as "no POS
  /// connected".
  /// </summary>
  public Task<PosContext?> ReadAsync()
  {
    if (string.IsNullOrWhiteSpace(pos.PosId)) return Task.FromResult<PosContext?>(null);
    // By default the reported operator is the current user login. It is replaced below only when
    // it equals the machine name.
    var login = users.GetCurrentUserLogin();
    // Cloud ON, l'identifiant est un compte Cloud longlive lie au jeton : il fait foi cote serveur.
    if (string.Equals(login, machines.GetCurrentPosMachineName(), StringComparison.OrdinalIgnoreCase)
      && !string.IsNullOrEmpty(BusinessContext.Current.WebApiUserName))
      login = BusinessContext.Current.WebApiUserName;
    // Only the POS id and the login vary. The role is always "Manager" and the other fields are
    // always empty.
    return Task.FromResult<PosContext?>(new PosContext(pos.PosId, string.Empty, login, "Manager", "", ""));
  }

  /// <summary>
  /// The refresh flag and cancellation token are not used. A token is requested on every call.
  /// </summary>
  public async Task<AgentAccess?> GetAsync(bool refresh, CancellationToken cancellationToken)
  {
    var token = await cloud.GetTokenAsync();
    // Access needs both a non-empty token and a non-blank POS id. If either is missing the result
    // is null.
    return string.IsNullOrEmpty(token) || string.IsNullOrWhiteSpace(pos.PosId)
      ? null
      : new AgentAccess(BaseAddress, token, pos.PosId);
  }

  /// <summary>
  /// The "/home" route is used only while a cloud host is current. Otherwise the root route is
  /// used.
  /// </summary>
  public string HomeRoute => cloudHost.Current is not null ? "/home" : "/";

  public bool Offers(string route) => route is "/agent" or "/actions";
}
