using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Kinds of paired devices, and the check binding a QR code to the device scanning it.
    /// The kind comes from the DeviceType and from the configured device name, which
    /// identifies dedicated devices such as the TAB and the self-service KIOSK ("BORNE").
    /// </summary>
    public static class DevicePairingKinds
    {
        /// <summary>
        /// Order matters: Mobile is decided by the type alone, ahead of the name. A device named
        /// "TAB" is a Tab even when its type is Kiosk. Neither name nor type matching gives the
        /// empty kind.
        /// </summary>
        public static string Of(string deviceType, string deviceName)
        {
            // Comparison is case-sensitive and ordinal, unlike Matches.
            if (deviceType == DeviceType.Mobile.Code)
                return DeviceType.Mobile.Code;

            // The name is checked alongside the type, so a dedicated device is recognised even
            // when its type says otherwise.
            if (deviceName == "TAB" || deviceType == DeviceType.Tab.Code)
                return DeviceType.Tab.Code;

            if (deviceName == "BORNE" || deviceType == DeviceType.Kiosk.Code)
                return DeviceType.Kiosk.Code;

            // Empty means unknown. Matches treats it as compatible with any QR kind.
            return string.Empty;
        }

        /// <summary>
        /// A QR code without a kind (old format) matches any device.
        /// </summary>
        public static bool Matches(string qrKind, string deviceKind)
        {
            // Either side empty accepts the pairing. Otherwise the kinds must be equal, ignoring
            // case: "tab" matches "TAB".
            return string.IsNullOrEmpty(qrKind) || string.IsNullOrEmpty(deviceKind)
                || string.Equals(qrKind, deviceKind, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Request asking the HUB for a short-lived QR pairing token.
    /// </summary>
    [DataContract]
    public class DevicePairingTokenRequest
    {
        /// <summary>
        /// PosMachine the token is issued for.
        /// </summary>
        [DataMember]
        public Guid PosMachineId { get; set; }

        /// <summary>
        /// Path value carried with the request.
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Emitter value carried with the request.
        /// </summary>
        [DataMember]
        public string Emitter { get; set; }
    }

    /// <summary>
    /// Token to embed in the pairing QR code.
    /// </summary>
    [DataContract]
    public class DevicePairingTokenResult
    {
        /// <summary>
        /// The value embedded in the QR code and sent back in DevicePairRequest.
        /// </summary>
        [DataMember]
        public string Token { get; set; }

        /// <summary>
        /// Absolute expiration, UTC.
        /// </summary>
        [DataMember]
        public DateTime ExpiresUtc { get; set; }

        /// <summary>
        /// Enough for the QR capture app to pair without any configuration.
        /// </summary>
        [DataMember]
        public string QrUrl { get; set; }

        /// <summary>
        /// The HUB's reachable IP addresses: lets the receiving device fall back to another
        /// address when the one in the QR code is not reachable.
        /// </summary>
        [DataMember]
        public string[] Addresses { get; set; }
    }

    /// <summary>
    /// Consumption of a pairing token by the device being configured.
    /// </summary>
    [DataContract]
    public class DevicePairRequest
    {
        /// <summary>
        /// Token read from the QR code.
        /// </summary>
        [DataMember]
        public string Token { get; set; }

        /// <summary>
        /// Stable device identifier: the HUB records it as the seat it is paired with.
        /// </summary>
        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// Kind of device being paired (see DevicePairingKinds).
        /// </summary>
        [DataMember]
        public string DeviceKind { get; set; }
    }

    /// <summary>
    /// Equipment identity handed to a paired device: what it needs to reach the HUB's account directly.
    /// </summary>
    [DataContract]
    public class DevicePairResult
    {
        /// <summary>
        /// Version of this identity payload.
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Point of sale identifier.
        /// </summary>
        [DataMember]
        public string PosId { get; set; }

        /// <summary>
        /// PosMachine the device is attached to.
        /// </summary>
        [DataMember]
        public Guid PosMachineId { get; set; }

        /// <summary>
        /// Name of that PosMachine.
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// URL of the API hosted by the register itself, called directly on the local network.
        /// Null when no local API is offered.
        /// </summary>
        [DataMember]
        public string LocalApiBaseUrl { get; set; }

        /// <summary>
        /// Secret shared with the register itself, letting this device call its local API.
        /// </summary>
        [DataMember]
        public string ServerSecretKey { get; set; }

        /// <summary>
        /// Path value handed to the device.
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Account address: inside a HUB, points to the HUB and not to the point of sale answering.
        /// </summary>
        [DataMember]
        public string HubBaseAddress { get; set; }

        /// <summary>
        /// Point of sale identifier addressed on the HUB.
        /// </summary>
        [DataMember]
        public string HubPosId { get; set; }

        /// <summary>
        /// API key of the HUB's account: with it the device reaches the account it is attached
        /// to without any login. Null when there is no account.
        /// </summary>
        [DataMember]
        public string ApiKey { get; set; }
    }
}
