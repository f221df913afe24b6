namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Catégories de chemin de pairing device, posées par le client device sur
    /// chaque envoi de pairing (request + confirm).
    /// </summary>
    public static class DevicePairingPaths
    {
        /// <summary>Chemin Local POS.</summary>
        public const string Local = "L";

        /// <summary>Chemin Hub POS.</summary>
        public const string Hub = "H";
    }
}
