using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.ApiClient.HubPairing;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Services;
using SelvoLio.Views.PosHost;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Globalization;
using System.Web;

namespace SelvoLio.TechnicalServices;

/// <summary>
/// Device pairing: reads the <c>renrilia://pair?v=1&amp;t=&lt;one-time-token&gt;&amp;a=&lt;every
/// cash-register address&gt;</c> QR, tries each published address in turn until the cash register
/// accepts the one-time token, and persists the returned machine identity through the settings
/// services. Hub pairing links and PELTARIX activation QRs are handed to their own services.
/// </summary>
/// <remarks>
/// The QR may name the kind of device it is meant for (<c>d</c>); a QR for another kind of device
/// is refused before any request is sent, and the device kind is also sent with the request so the
/// cash register can refuse it as well.
/// </remarks>
public class DevicePairingService
{
    // The refusals a user actually reads, in French or English depending on the current UI culture.
    private static bool IsFrench => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

    private static string NotAnInstallationQr => IsFrench
        ? "QR d'installation invalide. Afficher un nouveau QR depuis la fiche de la machine sur la caisse."
        : "Invalid installation QR. Display a new QR from the machine page on the cash register.";

    private static string ExpiredOrUsedQr => IsFrench
        ? "Ce QR a expiré ou a déjà été utilisé. Afficher un nouveau QR sur la caisse."
        : "This QR has expired or has already been used. Display a new QR on the cash register.";

    public static string MachineAlreadyPaired => IsFrench
        ? "Cette machine est déjà reliée à un autre appareil. Retirez d'abord l'ancien appareil depuis CarréPOS, puis affichez un nouveau QR."
        : "This machine is already linked to another device. Remove the old device from CarréPOS first, then display a new QR.";

    /// <summary>
    /// Names the kind of device the QR is for and the kind of device this one is; an empty or
    /// unknown kind reads as "another kind of device".
    /// </summary>
    public static string WrongDeviceKind(string qrKind, string ownKind) => IsFrench
        ? $"Ce QR est celui d'{KindLabel(qrKind, french: true)} ; cet appareil est {KindLabel(ownKind, french: true)}. Afficher le QR de la bonne machine sur la caisse."
        : $"This QR is for {KindLabel(qrKind, french: false)}; this device is {KindLabel(ownKind, french: false)}. Display the QR of the right machine on the cash register.";

    private static string KindLabel(string kind, bool french) => (kind, french) switch
    {
        ("Mobile", false) => "a CarrePad",
        ("Mobile", true) => "un CarrePad",
        ("Tab", false) => "a CarreTab",
        ("Tab", true) => "une CarreTab",
        ("Kiosk", false) => "a kiosk",
        ("Kiosk", true) => "une borne",
        (_, false) => "another kind of device",
        (_, true) => "un autre type d'appareil",
    };

    private static string HubPairingUnavailable => IsFrench
        ? "Appairage Hub indisponible sur cet appareil : le rachat du QR auprès du Hub n'est pas encore branché dans cette version. Rien n'a été modifié."
        : "Hub pairing is unavailable on this device: redeeming the QR with the Hub is not wired yet in this version. Nothing was changed.";

    /// <summary>
    /// Each candidate address is tried in turn, so an address that never answers is given up after
    /// this delay and the next one is tried.
    /// </summary>
    private static readonly TimeSpan S_AddressTimeout = TimeSpan.FromSeconds(4);

    private const string Scheme = "renrilia";
    private const string SupportedVersion = "1";

    private readonly IHttpClientFactory _HttpClientFactory;
    private readonly ISuperSettingsService _SettingsService;
    private readonly ISuperSecureSettingsService _SecureSettingsService;
    private readonly IPosMachineContext _PosMachineContext;
    private readonly MachineService _MachineService;
    private readonly HubPairingService _HubPairingService;
    private readonly ILogger<DevicePairingService> _Logger;
    private readonly ServerAddressStore _ServerAddressStore;
    private readonly IHubPairingRedeemer _HubRedeemer;
    private readonly PeltarixActivationService _PeltarixActivation;
    private readonly IPosRequestProvider _PosRequestProvider;

    public DevicePairingService(
        IHttpClientFactory httpClientFactory,
        ISuperSettingsService settingsService,
        ISuperSecureSettingsService secureSettingsService,
        IPosMachineContext posMachineContext,
        MachineService machineService,
        HubPairingService hubPairingService,
        ILogger<DevicePairingService> logger,
        ServerAddressStore serverAddressStore,
        IHubPairingRedeemer hubRedeemer = null,
        PeltarixActivationService peltarixActivation = null,
        IPosRequestProvider posRequestProvider = null)
    {
        _PosRequestProvider = posRequestProvider;
        _HubRedeemer = hubRedeemer;
        _PeltarixActivation = peltarixActivation;
        _HttpClientFactory = httpClientFactory;
        _SettingsService = settingsService;
        _SecureSettingsService = secureSettingsService;
        _PosMachineContext = posMachineContext;
        _MachineService = machineService;
        _HubPairingService = hubPairingService;
        _Logger = logger;
        _ServerAddressStore = serverAddressStore;
    }

    /// <summary>
    /// A failed pairing must not be destructive: the settings are only written once a cash register
    /// has returned a valid machine identity, and they are written exactly once.
    /// </summary>
    public Task<ApiResult<string>> PairAsync(
        string qrText,
        bool allowAnyOrigin,
        CancellationToken cancellationToken = default,
        bool localOnly = false)
    {
        if (SystemConfig.IsPeltarix || PeltarixActivationClient.IsActivationQr(qrText))
        {
            // PELTARIX activation is handled before every other QR shape is tried.
            if (!SystemConfig.IsPeltarix)
            {
                return Task.FromResult(ApiResult<string>.Failure(
                    IsFrench ? "Ce QR est celui d'une activation PELTARIX ; il n'est pas pris en charge par cette application." : "This is an PELTARIX activation QR; this application does not support it."));
            }
            if (localOnly || !PeltarixActivationClient.IsActivationQr(qrText) || _PeltarixActivation == null)
            {
                return Task.FromResult(ApiResult<string>.Failure(PeltarixActivationClient.NotAnActivationQr));
            }
            return PairWithPeltarixAsync(qrText, cancellationToken);
        }

        if (string.IsNullOrWhiteSpace(qrText) || !Uri.TryCreate(qrText.Trim(), UriKind.Absolute, out var url))
        {
            return Task.FromResult(ApiResult<string>.Failure(NotAnInstallationQr));
        }

        if (!url.Scheme.Equals(Scheme, StringComparison.OrdinalIgnoreCase))
        {
            // A web link on the Hub's /auth/qr path goes to the Hub pairing service; anything else,
            // and any such link during a local-only check, is refused.
            if (localOnly || !url.AbsolutePath.Equals("/auth/qr", StringComparison.OrdinalIgnoreCase))
            {
                return Task.FromResult(ApiResult<string>.Failure(NotAnInstallationQr));
            }
            return _HubPairingService.PairAsync(qrText, allowAnyOrigin, cancellationToken);
        }

        if (HubPairingQr.TryParse(url, out var simulated, out var hub, out _))
        {
            return localOnly
                ? Task.FromResult(ApiResult<string>.Failure(NotAnInstallationQr))
                : PairWithHubAsync(hub, simulated, allowAnyOrigin, cancellationToken);
        }

        // A cash-register QR meant for another kind of device is refused before any address is tried.
        if (TryReadCashRegisterQr(url, out _, out _, out _) && !DevicePairingKinds.Matches(ReadQrKind(url), AppHost.PairingKind))
        {
            return Task.FromResult(ApiResult<string>.Failure(WrongDeviceKind(ReadQrKind(url), AppHost.PairingKind)));
        }

        if (!TryReadCashRegisterQr(url, out var token, out var addresses, out var machineName))
        {
            return Task.FromResult(ApiResult<string>.Failure(IsFrench
                ? "QR d'installation invalide ou version non prise en charge. Afficher un nouveau QR ; mettre l'application à jour si nécessaire."
                : "Invalid installation QR or unsupported version. Display a new QR; update the app if necessary."));
        }

        return PairWithCashRegisterAsync(token, addresses, machineName, cancellationToken, localOnly);
    }

    private async Task<ApiResult<string>> PairWithPeltarixAsync(string qrText, CancellationToken cancellationToken)
    {
        var result = await _PeltarixActivation.ActivateAsync(qrText, cancellationToken);
        if (result.IsSuccess)
        {
            PairingCount++;
        }
        return result;
    }

    /// <summary>
    /// Describes what the QR means WITHOUT performing the exchange, so it can be confirmed first.
    /// <para>
    /// "allowAnyOrigin" is not consulted here; it only matters once pairing is actually performed.
    /// </para>
    /// </summary>
    public PairingTarget Describe(string qrText)
    {
        if (string.IsNullOrWhiteSpace(qrText) || !Uri.TryCreate(qrText.Trim(), UriKind.Absolute, out var url))
        {
            return null;
        }

        if (!url.Scheme.Equals(Scheme, StringComparison.OrdinalIgnoreCase))
        {
            return url.AbsolutePath.Equals("/auth/qr", StringComparison.OrdinalIgnoreCase)
                ? new PairingTarget(EApiConnectionMode.CarreHub, url.Host, null)
                : null;
        }
        if (HubPairingQr.TryParse(url, out _, out var hub, out _))
        {
            return new PairingTarget(EApiConnectionMode.CarreHub, hub.Host, null);
        }

        var query = HttpUtility.ParseQueryString(url.Query);
        var token = query["p"]?.Split('|')[0].Trim();

        return TryReadCashRegisterQr(url, out _, out var addresses, out var machine)
            ? new PairingTarget(EApiConnectionMode.Local, addresses[0], machine.Length > 0 ? machine : null, string.IsNullOrEmpty(token) ? null : token)
            : null;
    }

    /// <summary>
    /// Confirmation has to say what the scan will replace, not just that something is about to happen:
    /// when this device is already set up as another machine, the message says so.
    /// <para>
    /// The name is compared ordinal-case-insensitively, and so is the stored address against the
    /// addresses of the QR.
    /// </para>
    /// </summary>
    public string GetConfirmationMessage(string qrText)
    {
        if (string.IsNullOrWhiteSpace(qrText) || !Uri.TryCreate(qrText.Trim(), UriKind.Absolute, out var url)
            || !url.Scheme.Equals(Scheme, StringComparison.OrdinalIgnoreCase)
            || !TryReadCashRegisterQr(url, out _, out var addresses, out var machine))
        {
            return null;
        }

        var french = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

        var confirmation = machine.Length > 0
            ? french
                ? $"Associer cet appareil à la machine « {machine} » ?"
                : $"Pair this device with machine “{machine}”?"
            : french
                ? "Associer cet appareil à la machine définie par la caisse ?"
                : "Pair this device with the machine selected by the cash register?";

        // Re-pairing the same machine at one of the same addresses replaces nothing, so the warning
        // is only added when a different machine is already configured.
        var destructive = !string.IsNullOrWhiteSpace(_SettingsService.PosMachineName)
            && Guid.TryParse(_SettingsService.PosMachineId, out var existing)
            && existing != Guid.Empty
            && !(machine.Length > 0
                 && string.Equals(_SettingsService.PosMachineName, machine, StringComparison.OrdinalIgnoreCase)
                 && addresses.Contains(_SettingsService.RenriLiaIp, StringComparer.OrdinalIgnoreCase));

        if (destructive)
        {
            confirmation += french
                ? $"\n\nCet appareil est actuellement configuré comme « {_SettingsService.PosMachineName} ». Il ne le sera plus après cette opération."
                : $"\n\nThis device is currently set up as “{_SettingsService.PosMachineName}”. It will no longer be after this.";
        }

        return confirmation;
    }

    async Task<ApiResult<string>> PairWithCashRegisterAsync(string token, string[] addresses, string machineName, CancellationToken cancellationToken, bool localOnly)
    {
        var request = new ApiRequest
        {
            Verb = "POST",
            Url = "/PosMachine/PairDevice",
            Content = ObjectHelper.SerializeObject(
                new DevicePairRequest { Token = token, DeviceId = _MachineService.GetDeviceId(), DeviceKind = AppHost.PairingKind },
                excludeNull: true),
        };

        foreach (var address in addresses)
        {
            try
            {
                // One bound per attempt, linked to the caller's token: an address that never answers
                // must not cost the rest of the list its window on HttpClient's 100-second default.
                using var attempt = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                attempt.CancelAfter(S_AddressTimeout);

                // A local-only check sends the request only to a resolved local address on port 3081,
                // never to the host name as written in the QR.
                var target = new Uri($"http://{address}/MobApi/ExecuteApiRequest");
                if (localOnly)
                {
                    var resolved = IPAddress.TryParse(target.DnsSafeHost, out var destination)
                        ? new[] { destination }
                        : await Dns.GetHostAddressesAsync(target.DnsSafeHost, attempt.Token);
                    var local = target.Port == 3081 ? resolved.FirstOrDefault(NetworkDiagnosticService.IsLocal) : null;
                    if (local == null)
                    {
                        return ApiResult<string>.Failure(IsFrench
                            ? "Ce diagnostic n'accepte que le QR local de la caisse sur le port 3081 ; aucun appel extérieur envoyé."
                            : "This diagnostic only accepts the local register QR on port 3081; no external request sent.");
                    }
                    target = new UriBuilder("http", local.ToString(), 3081, "MobApi/ExecuteApiRequest").Uri;
                }
                using var httpClient = _HttpClientFactory.CreateClient(localOnly ? "NetworkDiagnosticService" : EHttpClientConfiguration.GenericApi.ToString());
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                    "Basic",
                    Convert.ToBase64String(Encoding.UTF8.GetBytes("API_USER:API_PASSWORD")));

                using var httpContent = new StringContent(ObjectHelper.SerializeObject(request, excludeNull: true), Encoding.UTF8, "application/json");
                using var http = await httpClient.PostAsync(target, httpContent, attempt.Token);

                // 423 is the cash register's refusal to switch a machine already linked to another device.
                if (http.StatusCode == HttpStatusCode.Locked)
                {
                    return ApiResult<string>.Failure(MachineAlreadyPaired);
                }

                // 422 is the cash register refusing a device of the wrong kind; the QR's own kind is
                // not known here, so it is left empty.
                if (http.StatusCode == HttpStatusCode.UnprocessableEntity)
                {
                    return ApiResult<string>.Failure(WrongDeviceKind(string.Empty, AppHost.PairingKind));
                }

                if (http.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Conflict or HttpStatusCode.Gone)
                {
                    // Every address refuses the same invalid, expired or already-used token, so
                    // nothing is gained by asking the next one.
                    return ApiResult<string>.Failure(ExpiredOrUsedQr);
                }

                // 400 is "this is not an installation QR at all" — self-explanatory, so it reads as
                // that rather than as a generic network failure.
                if (http.StatusCode == HttpStatusCode.BadRequest)
                {
                    return ApiResult<string>.Failure(NotAnInstallationQr);
                }

                http.EnsureSuccessStatusCode();

                var apiResponse = ObjectHelper.DeserializeObject<ApiResponse>(await http.Content.ReadAsStringAsync(attempt.Token));

                cancellationToken.ThrowIfCancellationRequested();

                if (apiResponse?.StatusCode == "200")
                {
                    var device = ObjectHelper.DeserializeObject<PairedDevice>(apiResponse.Content);
                    if (device is { MachineName.Length: > 0 } && device.PosMachineId != Guid.Empty)
                    {
                        if (machineName.Length > 0 && !string.Equals(machineName, device.MachineName, StringComparison.OrdinalIgnoreCase))
                        {
                            _Logger.LogWarning("[Appairage] La machine rendue ne correspond pas au nom du QR");
                            return ApiResult<string>.Failure(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr"
                                ? "La machine renvoyée par la caisse ne correspond pas au QR. Afficher un nouveau QR de la machine souhaitée."
                                : "The machine returned by the cash register does not match the QR. Display a new QR for the intended machine.");
                        }
                        return Apply(device, address, addresses);
                    }
                }

                // The same refusals, reported in the response body instead of the HTTP status.
                return apiResponse?.StatusCode switch
                {
                    "423" => ApiResult<string>.Failure(MachineAlreadyPaired),

                    // A device of the wrong kind; the QR's own kind is not known here.
                    "422" => ApiResult<string>.Failure(WrongDeviceKind(string.Empty, AppHost.PairingKind)),

                    "401" or "409" or "410" => ApiResult<string>.Failure(ExpiredOrUsedQr),
                    "400" => ApiResult<string>.Failure(NotAnInstallationQr),

                    _ => ApiResult<string>.Failure(apiResponse?.StatusDescription is { Length: > 0 } reason ? reason : (IsFrench ? "La caisse a refusé l'appairage. Afficher un nouveau QR." : "The cash register refused pairing. Display a new QR.")),
                };
            }
            catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
            {
                _Logger.LogWarning("[Appairage] {Address} injoignable : {Message}", address, ex.Message);
                // This address timed out or refused, but the next one may be the one that actually
                // answers — falling through to the next is the whole point of trying every address.
            }
        }

        return ApiResult<string>.Failure(IsFrench ? "Caisse injoignable. Vérifier que l'appareil est sur le Wi-Fi de la caisse, puis réessayer." : "Cash register unreachable. Check that the device is on the cash register Wi-Fi, then try again.");
    }

    /// <summary>
    /// Redeems a Hub pairing QR. A simulated redemption is reported as such and stores nothing.
    /// </summary>
    private async Task<ApiResult<string>> PairWithHubAsync(Uri hub, string token, bool allowAnyOrigin, CancellationToken cancellationToken)
    {
        if (_HubRedeemer is null)
        {
            return ApiResult<string>.Failure(HubPairingUnavailable);
        }

        // The device's own id is sent so the Hub can tell which device is being paired.
        var redeem = await _HubRedeemer.RedeemAsync(hub, token, _MachineService.GetDeviceId(), allowAnyOrigin, cancellationToken);

        // A redemption without a complete credential (POS id and API key) is not committed.
        if (!redeem.IsSuccess || redeem.PosId is not { Length: > 0 } || redeem.ApiKey is not { Length: > 0 })
        {
            return ApiResult<string>.Failure(redeem.Error ?? (IsFrench ? "Le Hub a refusé l'appairage. Afficher un nouveau QR." : "The Hub refused pairing. Display a new QR."));
        }

        if (redeem.IsSimulated)
        {
            return ApiResult<string>.Success(IsFrench
                ? $"SIMULATION : Hub fictif, établissement « {redeem.StoreName} ». Rien n'a été enregistré."
                : $"SIMULATION: fictitious Hub, establishment “{redeem.StoreName}”. Nothing was saved.");
        }

        _HubPairingService.Store(hub, redeem.PosId, redeem.ApiKey, redeem.StoreName);
        PairingCount++;

        var store = redeem.StoreName;
        return ApiResult<string>.Success(store is { Length: > 0 } ? store : redeem.PosId);
    }

    /// <summary>
    /// Disconnecting clears every piece of material pairing applied: the address, the machine
    /// identity, the shared secret, the Hub link and the establishment origin override.
    /// </summary>
    public void Forget()
    {
        _SettingsService.RenriLiaIp = string.Empty;
        _ServerAddressStore.Import(string.Empty, string.Empty);
        _SettingsService.ApiConnectionMode = (int)EApiConnectionMode.Local;
        BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.Local;
        _SettingsService.PosMachineId = string.Empty;
        _SettingsService.PosMachineName = string.Empty;
        _PosMachineContext.SetPosMachineId(string.Empty, string.Empty);
        SystemConfig.MachineName = string.Empty;
        BusinessContext.Current.ServerSecretKey = _SecureSettingsService.ServerSecretKey = string.Empty;

        // The Hub link is removed along with the cash-register one.
        _HubPairingService.Unpair();

        // The establishment origin goes back to its default along with the link.
        SelvoLio.Services.EstablishmentOrigin.Forget();

        _Logger.LogInformation("[Appairage] Appareil déconnecté de sa caisse");
    }

    private ApiResult<string> Apply(PairedDevice device, string address, string[] addresses)
    {
        _SettingsService.RenriLiaIp = address;

        // The other addresses of the QR are remembered along with the one that answered.
        _ServerAddressStore.Remember(address, addresses);

        // A cash register is reachable only over this mode.
        _SettingsService.ApiConnectionMode = (int)EApiConnectionMode.Local;
        BusinessContext.Current.ApiConnectionMode = EApiConnectionMode.Local;

        // The cash-register API is reached at the paired address from now on.
        PosRequestProvider.BaseApiUrl = _SettingsService.RenriLiaEndpoint;
        _PosRequestProvider?.RefreshConnection();

        _SettingsService.PosMachineId = device.PosMachineId.ToString();
        _SettingsService.PosMachineName = device.MachineName;
        _PosMachineContext.SetPosMachineId(_SettingsService.PosMachineId, device.MachineName);
        SystemConfig.MachineName = device.MachineName;
        BusinessContext.Current.ServerSecretKey = _SecureSettingsService.ServerSecretKey = device.ServerSecretKey ?? string.Empty;

        // The Hub link travels with the cash-register one when the cash register sends a complete one.
        if (device.HubBaseAddress is { Length: > 0 } hubAddress && device.HubPosId is { Length: > 0 } hubPosId && device.ApiKey is { Length: > 0 } hubApiKey)
        {
            _SettingsService.HubBaseAddress = hubAddress.TrimEnd('/') + "/";
            _SecureSettingsService.HubPosId = hubPosId;
            _SecureSettingsService.HubApiKey = hubApiKey;
        }

        _Logger.LogInformation("[Appairage] Caisse {PosId}, machine {Machine}, par {Address}", device.PosId, device.MachineName, address);
        PairingCount++;

        // Shown on the pairing screen: the cash register's id and the machine name.
        return ApiResult<string>.Success("Caisse " + device.PosId + "\nMachine " + device.MachineName);
    }

    public int PairingCount { get; private set; }

    private static bool TryReadCashRegisterQr(Uri url, out string token, out string[] addresses, out string machineName)
    {
        token = string.Empty;
        addresses = Array.Empty<string>();
        machineName = string.Empty;

        var query = HttpUtility.ParseQueryString(url.Query);
        if (!url.Host.Equals("pair", StringComparison.OrdinalIgnoreCase) || query["v"] != SupportedVersion)
        {
            return false;
        }

        token = query["t"] ?? string.Empty;
        addresses = (query["a"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        machineName = (query["m"] ?? string.Empty).Trim();

        return !string.IsNullOrWhiteSpace(token)
            && addresses.Length > 0
            && addresses.All(address => Uri.TryCreate($"http://{address}", UriKind.Absolute, out var candidate)
                && candidate.Host.Length > 0
                && candidate.AbsolutePath == "/"
                && candidate.UserInfo.Length == 0
                && candidate.Query.Length == 0
                && candidate.Fragment.Length == 0);
    }

    /// <summary>The <c>d</c> pairing-kind query of a cash-register QR — empty when the QR names
    /// no kind. Read as-is (no trimming), so an unknown value fails equality exactly like a
    /// missing one.</summary>
    private static string ReadQrKind(Uri url) => HttpUtility.ParseQueryString(url.Query)["d"] ?? string.Empty;

    /// <summary>What one scanned QR would authorise, as the confirmation needs to read it.</summary>
    public sealed record PairingTarget(EApiConnectionMode Mode, string Host, string Machine, string Establishment = null);

    private sealed record PairedDevice(string PosId, Guid PosMachineId, string MachineName, string ServerSecretKey,
        string HubBaseAddress, string HubPosId, string ApiKey);
}
