/*
 * Two async contracts. One redeems a token at a hub URI for a device id, with an allowAnyOrigin
 * flag. The other issues a HubPairingToken for a machine name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects.ApiClient.HubPairing
{
    public interface IHubPairingRedeemer
    {
        Task<HubRedeemResult> RedeemAsync(Uri hub, string token, string deviceId, bool allowAnyOrigin, CancellationToken cancellationToken = default);
    }

    public interface IHubPairingTokenIssuer
    {
        Task<HubPairingToken> IssueAsync(string machineName, CancellationToken cancellationToken = default);
    }
}
