/*
 * Builds a ConfigTransaction that lists every setting the pairing flow edits, each registered as a
 * getter and a setter. The setters write the stored setting and, for several entries, also live
 * process state (BusinessContext.Current, SystemConfig, the POS machine context), so a value
 * applied through the transaction reaches running code as well as storage. Secure values go
 * through the secure settings service and the rest through the plain one.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;

namespace SelvoLio.Services;

/// <summary>
/// Captures the operator's single pairing edit set.
/// </summary>
public static class PairingSnapshot
{
    /// <summary>
    /// Captures the complete set edited by the PAD side.
    /// </summary>
    /// <remarks>Creates the transaction used by the PAD restart fallback.</remarks>
    public static ConfigTransaction Capture(ISuperSettingsService settings, ISuperSecureSettingsService secure, IPosMachineContext posMachineContext, ServerAddressStore addresses)
    {
        var transaction = new ConfigTransaction();
        transaction.Track(() => settings.ApiConnectionMode, value =>
        {
            settings.ApiConnectionMode = value;
            // The enum cast maps by underlying numeric value, so the two connection-mode enums
            // must keep matching values.
            Brimera.ApplicationObjects.BusinessContext.Current.ApiConnectionMode = (Brimera.ApplicationObjects.EApiConnectionMode)value;
        });
        transaction.Track(() => settings.RenriLiaIp, value => settings.RenriLiaIp = value);
        // The primary address and the address list travel as one exported value, so applying it
        // keeps them consistent through a single Import call.
        transaction.Track(addresses.Export, value => addresses.Import(value.Primary, value.Addresses));
        // Id and label are tracked as one tuple so they are always set together, in settings, the
        // machine context and SystemConfig.
        transaction.Track(() => (Id: settings.PosMachineId, Label: settings.PosMachineName), value =>
        {
            settings.PosMachineId = value.Id;
            settings.PosMachineName = value.Label;
            posMachineContext.SetPosMachineId(value.Id, value.Label);
            Brimera.ApplicationObjects.SystemConfig.MachineName = value.Label;
        });
        // The chained assignment stores the value in secure settings and then puts the same value
        // into BusinessContext.
        transaction.Track(() => secure.ServerSecretKey, value => Brimera.ApplicationObjects.BusinessContext.Current.ServerSecretKey = secure.ServerSecretKey = value);
        transaction.Track(() => settings.HubBaseAddress, value => settings.HubBaseAddress = value);
        transaction.Track(() => settings.HubStoreName, value => settings.HubStoreName = value);
        // The hub and cloud entries update only the stored settings; no live context is touched.
        transaction.Track(() => secure.HubPosId, value => secure.HubPosId = value);
        transaction.Track(() => secure.HubApiKey, value => secure.HubApiKey = value);
        transaction.Track(() => secure.CloudUserName, value => secure.CloudUserName = value);
        transaction.Track(() => secure.CloudPassword, value => secure.CloudPassword = value);
        transaction.Track(() => secure.PeltarixPairingToken, value => secure.PeltarixPairingToken = value);
        // The WebApi entries mirror each value into BusinessContext, as the secret key does.
        transaction.Track(() => settings.WebApiPosId, value => Brimera.ApplicationObjects.BusinessContext.Current.WebApiPosId = settings.WebApiPosId = value);
        transaction.Track(() => settings.WebApiSvrIndex, value => Brimera.ApplicationObjects.BusinessContext.Current.WebApiSvrIndex = settings.WebApiSvrIndex = value);
        transaction.Track(() => secure.WebApiUser, value => Brimera.ApplicationObjects.BusinessContext.Current.WebApiUserName = secure.WebApiUser = value);
        transaction.Track(() => secure.WebApiPassword, value => Brimera.ApplicationObjects.BusinessContext.Current.WebApiPassword = secure.WebApiPassword = value);
        return transaction;
    }
}
