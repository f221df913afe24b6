namespace Brimera.Objects.Kiosk
{
    /// <summary>
    /// Résultat de traitement d'un paiement d'une commande.
    /// </summary>
    public enum EPaymentStatus
    {
        /// <summary>
        /// Pending = 0 is the default; Unknown is the last value, not the default.
        /// </summary>
        Pending,
        Approved,
        Declined,
        Error,
        Cancelled,
        Processing,
        Timeout,
        Unknown,
        // Names the kiosk payment screen gives to these statuses.
        Success = Approved,
        Refused = Declined,
        InProgress = Processing,
    }
}
