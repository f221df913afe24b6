using System.Globalization;
using System.Web;
using Brimera.Objects.ApiClient.HubPairing;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;

namespace SelvoLio.TechnicalServices;

/// <summary>
/// The device's link to a Hub: its POS id and API key (secure settings), the Hub's address and the establishment's
/// name (settings). A Hub QR, or a link on the Hub's /auth/qr page, is redeemed with the Hub by the registered
/// IHubPairingRedeemer; nothing is stored unless the Hub answers with a complete credential.
/// </summary>
public class HubPairingService
{
    private readonly ISuperSettingsService _SettingsService;
    private readonly ISuperSecureSettingsService _SecureSettingsService;
    private readonly MachineService _MachineService;
    private readonly IHubPairingRedeemer _Redeemer;

    /// <summary>
    /// The redeemer is optional. Without one, PairAsync fails and nothing is stored.
    /// </summary>
    public HubPairingService(ISuperSettingsService settingsService, ISuperSecureSettingsService secureSettingsService, MachineService machineService, IHubPairingRedeemer redeemer = null)
    {
        _SettingsService = settingsService;
        _SecureSettingsService = secureSettingsService;
        _MachineService = machineService;
        _Redeemer = redeemer;
    }

    private static bool IsFrench => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

    /// <summary>
    /// Both id and key are needed. The Hub address is not checked.
    /// </summary>
    public bool IsPaired => !string.IsNullOrEmpty(_SecureSettingsService.HubPosId) && !string.IsNullOrEmpty(_SecureSettingsService.HubApiKey);

    public string PosId => _SecureSettingsService.HubPosId;

    public string StoreName => _SettingsService.HubStoreName;

    public async Task<ApiResult<string>> PairAsync(string qrText, bool allowAnyOrigin, CancellationToken cancellationToken = default)
    {
        if (!TryReadHubQr(qrText, out var hub, out var token))
        {
            return ApiResult<string>.Failure(IsFrench ? "Ce QR n'est pas un QR d'appairage Hub." : "This is not a Hub pairing QR.");
        }
        if (_Redeemer is null)
        {
            return ApiResult<string>.Failure(IsFrench
                ? "Appairage Hub indisponible sur cet appareil. Rien n'a été modifié."
                : "Hub pairing is unavailable on this device. Nothing was changed.");
        }

        var redeem = await _Redeemer.RedeemAsync(hub, token, _MachineService.GetDeviceId(), allowAnyOrigin, cancellationToken);
        // Success also needs a non-empty PosId and ApiKey. The Hub's own error text is used when
        // it gives one.
        if (!redeem.IsSuccess || redeem.PosId is not { Length: > 0 } || redeem.ApiKey is not { Length: > 0 })
        {
            return ApiResult<string>.Failure(redeem.Error ?? (IsFrench ? "Le Hub a refusé l'appairage. Afficher un nouveau QR." : "The Hub refused pairing. Display a new QR."));
        }
        // A simulated redeem reports success but writes no setting.
        if (!redeem.IsSimulated)
        {
            Store(hub, redeem.PosId, redeem.ApiKey, redeem.StoreName);
        }
        // The store name is shown when present, otherwise the POS id.
        return ApiResult<string>.Success(redeem.StoreName is { Length: > 0 } store ? store : redeem.PosId);
    }

    public void Store(Uri hub, string posId, string apiKey, string storeName)
    {
        // A null store name is stored as empty.
        _SettingsService.HubBaseAddress = hub.AbsoluteUri;
        _SettingsService.HubStoreName = storeName ?? string.Empty;
        _SecureSettingsService.HubPosId = posId;
        _SecureSettingsService.HubApiKey = apiKey;
    }

    public void Unpair()
    {
        // The Hub address is kept. Clearing id and key is enough to make IsPaired false.
        _SecureSettingsService.HubPosId = string.Empty;
        _SecureSettingsService.HubApiKey = string.Empty;
        _SettingsService.HubStoreName = string.Empty;
    }

    /// <summary>The Hub's pairing QR (renrilia://pair?…&amp;x=H), or a link on its /auth/qr page carrying the token in t.</summary>
    private static bool TryReadHubQr(string qrText, out Uri hub, out string token)
    {
        hub = null;
        token = null;
        if (string.IsNullOrWhiteSpace(qrText) || !Uri.TryCreate(qrText.Trim(), UriKind.Absolute, out var url))
        {
            return false;
        }
        // The Hub's own QR format is tried first, then the /auth/qr link form.
        if (HubPairingQr.TryParse(url, out token, out hub, out _))
        {
            return true;
        }
        // Read before the checks, so on a false return token may still hold a value while hub is
        // null.
        token = HttpUtility.ParseQueryString(url.Query)["t"];
        // The link must be http or https, the path must be /auth/qr in any letter case, and t must
        // be non-blank.
        if ((url.Scheme != Uri.UriSchemeHttps && url.Scheme != Uri.UriSchemeHttp)
            || !url.AbsolutePath.Equals("/auth/qr", StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(token))
        {
            return false;
        }
        hub = new Uri(url.GetLeftPart(UriPartial.Authority) + "/");
        return true;
    }
}
