using System.Globalization;
using Brimera.Objects.ApiClient.HubPairing;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Configuration;

namespace SelvoLio.TechnicalServices;

/// <summary>
/// PELTARIX activation: the QR received by mail is exchanged with HelloPeltarix (at the address the setting
/// Peltarix:ActivationAddress gives; none is set by default, and then nothing is activated) for the point of sale's
/// credentials, which are kept as the web-API login and the Hub link.
/// </summary>
public class PeltarixActivationService
{
    private readonly IHttpClientFactory _HttpClientFactory;
    private readonly IConfiguration _Configuration;
    private readonly MachineService _MachineService;
    private readonly ISuperSettingsService _SettingsService;
    private readonly ISuperSecureSettingsService _SecureSettingsService;
    private readonly HubPairingService _HubPairingService;

    public PeltarixActivationService(IHttpClientFactory httpClientFactory, IConfiguration configuration, MachineService machineService,
        ISuperSettingsService settingsService, ISuperSecureSettingsService secureSettingsService, HubPairingService hubPairingService)
    {
        _HttpClientFactory = httpClientFactory;
        _Configuration = configuration;
        _MachineService = machineService;
        _SettingsService = settingsService;
        _SecureSettingsService = secureSettingsService;
        _HubPairingService = hubPairingService;
    }

    private static bool IsFrench => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

    public async Task<ApiResult<string>> ActivateAsync(string qrText, CancellationToken cancellationToken = default)
    {
        // A missing or relative address stops here, before any setting is touched.
        if (!Uri.TryCreate(_Configuration["Peltarix:ActivationAddress"], UriKind.Absolute, out var helloPeltarix))
        {
            return ApiResult<string>.Failure(IsFrench
                ? "Aucun service d'activation PELTARIX n'est configuré sur cet appareil. Rien n'a été modifié."
                : "No PELTARIX activation service is configured on this device. Nothing was changed.");
        }

        // Uses the GenericApi named client configuration.
        var client = new PeltarixActivationClient(_HttpClientFactory.CreateClient(EHttpClientConfiguration.GenericApi.ToString()));
        var result = await client.ActivateAsync(helloPeltarix, qrText, _MachineService.GetDeviceId(), cancellationToken);
        if (!result.IsSuccess)
        {
            return ApiResult<string>.Failure(result.ErrorMessage);
        }

        var activation = result.Data;
        // Settings are written only after HelloPeltarix has answered with success.
        _SecureSettingsService.WebApiUser = activation.UserName;
        _SecureSettingsService.WebApiPassword = activation.Password;
        _SettingsService.WebApiPosId = activation.PosId;
        _SettingsService.WebApiSvrIndex = activation.ServerIndex;
        // The Hub link reuses the Hub address already in settings. It must be an absolute URI or
        // new Uri throws, and by then the web-API settings above are already written.
        _HubPairingService.Store(new Uri(_SettingsService.HubBaseAddress), activation.PosId, activation.HubApiKey, activation.ServerName);
        // The server name is shown when present, otherwise the POS id.
        return ApiResult<string>.Success(activation.ServerName is { Length: > 0 } name ? name : activation.PosId);
    }
}
