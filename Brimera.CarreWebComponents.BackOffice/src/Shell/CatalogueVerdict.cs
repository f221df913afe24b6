/*
 * Builds each BackOffice tile's verdict from pos settings. ReadStatesAsync fetches the business
 * entity's configuration states and returns null on any failure. FromPos turns that array, plus
 * the connected-services result, into one verdict per switch definition. A null or unparsable
 * array makes every tile outside the backup codes answer PosOffline.
 */
namespace Brimera.CarreWebComponents.BackOffice.Shell;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.ApiClient.ConnectedServices;
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

/// The disabled reason of each BackOffice tile, in the contract's definition order.
public sealed record CatalogueVerdict(string Code, string MinRole, string? Reason)
{
    public bool IsEnabled => Reason == null;

    /// Unreadable settings (`null` or malformed): every tile answers `PosOffline`, except the
    /// backup ones, which stay enabled.
    public static IReadOnlyList<CatalogueVerdict> FromPos(SystemConfigurationState[]? states, ConnectedServicesResult services)
    {
        List<WebAppSwitch>? switches = null;
        // Each definition code is looked up in the states array. A JsonException from malformed
        // settings is treated the same as missing settings.
        try { if (states != null) switches = WebAppSwitchRules.Read(code => states.FirstOrDefault(state => state.SystemConfigurationItemCode == code)); }
        catch (JsonException) { switches = null; }

        if (switches == null)
        {
            return [.. WebAppSwitchRules.Definitions.Select(def => new CatalogueVerdict(def.Code, def.MinRole, BackOfficeApps.BackupCodes.Contains(def.Code) ? null : "PosOffline"))];
        }

        // Connected services count only while verifiable and not yet expired; otherwise null is
        // passed, so ReasonOf decides without them.
        string[]? knownServices = services.State != ConnectedServicesState.Unverifiable && System.DateTimeOffset.UtcNow < services.ExpiresAtUtc ? [.. services.Services] : null;
        return [.. WebAppSwitchRules.Definitions
            .Select(def => new CatalogueVerdict(def.Code, def.MinRole, WebAppSwitchRules.ReasonOf(def.Code, switches, knownServices)))];
    }

    public static async Task<SystemConfigurationState[]?> ReadStatesAsync(SystemConfigurationStateApiService api, ILogger logger, string posId, CancellationToken cancellationToken)
    {
        try
        {
            // WaitAsync stops waiting when cancelled, and the filter below lets that cancellation
            // propagate. Any other failure is logged and yields null.
            var reply = await api.GetBusinessEntitySystemConfigurationStatesApiAsync().WaitAsync(cancellationToken);
            if (reply is not null && reply.IsSuccess && reply.Data is { } states) return states;
            logger.LogWarning("Réglages des applications illisibles pour {PosId} : {Reason}", posId, reply?.ErrorMessage);
        }
        catch (System.Exception ex) when (ex is not System.OperationCanceledException || !cancellationToken.IsCancellationRequested)
        {
            logger.LogWarning("Réglages des applications illisibles pour {PosId} ({ErrorType})", posId, ex.GetType().Name);
        }
        return null;
    }
}
