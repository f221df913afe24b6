namespace Brimera.Objects
{
    /// <summary>Flux d'e-facturation et de transmission fiscale par facture.</summary>
    public static class TransmissionChannels
    {
        /// <summary>TVA e-reporting.</summary>
        public const int EReporting = 1;

        /// <summary>Facture électronique.</summary>
        public const int ElectronicInvoice = 2;
    }
}
