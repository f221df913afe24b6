using System;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Request the register sends to Peltarix to turn one activation code into credentials.
    /// </summary>
    public class PeltarixActivationRequest
    {
        /// <summary>
        /// Name of the activated server, as printed in the letter or the QR link.
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// The activation code.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Identifier of the device asking for the activation.
        /// </summary>
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// The credentials Peltarix hands back for one activation ; the register stores them on the server record.
    /// </summary>
    public class PeltarixActivationResponse
    {
        /// <summary>
        /// The name the server is reached under.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// The point of sale this code activated.
        /// </summary>
        public string PosId { get; set; }

        /// <summary>
        /// API key of the HUB's account.
        /// </summary>
        public string HubApiKey { get; set; }

        /// <summary>
        /// User name of the credentials.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password of the credentials.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Index of the server record.
        /// </summary>
        public int ServerIndex { get; set; }

        /// <summary>
        /// Pairing token for the PosMachine's devices.
        /// </summary>
        public string PairingToken { get; set; }
    }
}
