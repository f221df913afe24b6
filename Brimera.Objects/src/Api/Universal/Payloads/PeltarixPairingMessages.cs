namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// The refusals a paired device's exchange ends with when the device is not paired or no longer
    /// paired. The apps recognise them, tell the two situations apart and turn them into one message
    /// for the merchant.
    /// </summary>
    public static class PeltarixPairingMessages
    {
        /// <summary>The device has no account paired at all.</summary>
        public const string NotPaired = "APPAREIL NON APPAIRÉ";

        /// <summary>The device was paired and another device has since been activated in its place.</summary>
        public const string Unpaired = "APPAREIL DÉSAPPAIRÉ";

        /// <summary>
        /// Tells a pairing refusal apart from any other server message, and says which of the two it is.
        /// </summary>
        /// <param name="message">The message the server refused with, as relayed by the register.</param>
        /// <param name="neverPaired">Set when the device has no account paired at all.</param>
        public static bool IsPairingRefusal(string message, out bool neverPaired)
        {
            // Always reset, so it is false whenever the method returns false.
            neverPaired = false;

            // Null or empty is not a pairing refusal.
            if (string.IsNullOrEmpty(message)) return false;

            // Checked before NotPaired, so a message containing both texts reads as unpaired.
            // Matching is a case-insensitive substring search, so the text may be wrapped in other
            // words.
            if (message.IndexOf(Unpaired, System.StringComparison.OrdinalIgnoreCase) >= 0) return true;

            if (message.IndexOf(NotPaired, System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // Only the NotPaired text sets this flag.
                neverPaired = true;
                return true;
            }

            // Any other message is not a pairing refusal.
            return false;
        }

        /// <summary>
        /// The message the apps show the merchant, in French or English, for a device never paired or a
        /// device replaced by another one.
        /// </summary>
        public static string ForTheMerchant(bool neverPaired, bool french)
        {
            // Any value other than french gives the English text.
            if (french)
            {
                return neverPaired
                    ? "Cet appareil n'est pas activé sur votre caisse. Scannez le QR d'activation reçu par courrier. Vos tickets sont gardés sur l'appareil et partiront ensuite."
                    : "Cet appareil n'est plus l'appareil de votre caisse : un nouveau code d'activation a été émis. Vos tickets sont gardés sur l'appareil. Pour les envoyer, réactivez cet appareil avec un nouveau code : l'autre appareil cessera alors de vendre.";
            }

            // The texts differ between the two situations. Never paired asks for the original QR
            // code; replaced asks for a new code and warns that the other device stops selling.
            return neverPaired
                ? "This device is not activated on your till. Scan the activation QR you received by e-mail. Your tickets are kept on the device and will be sent afterwards."
                : "This device is no longer your till's device: a new activation code was issued. Your tickets are kept on the device. To send them, activate this device again with a new code: the other device will then stop selling.";
        }
    }
}
