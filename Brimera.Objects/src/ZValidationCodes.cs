namespace Brimera.Objects
{
    /// <summary>
    /// Codes de refus du contrôle d'autorisation de clôture Z/X confinant le couple utilisateur ×
    /// point de vente.
    /// </summary>
    public static class ZValidationCodes
    {
        /// <summary>Couple utilisateur × point de vente refusé par le plan de confinement.</summary>
        public const string NotAuthorized = "NotAuthorized";

        /// <summary>Contrôle demandé et impossible à conduire, mode tolérant (erreur technique, référentiel absent, tenant inconnu).</summary>
        public const string NotChecked = "NotChecked";

        /// <summary>Refus spécifique : commandes en attente au point de vente.</summary>
        public const string PendingOrders = "PendingOrders";

        /// <summary>Refus spécifique : règlements orphelins (règlements du point de vente sans ticket du même point de vente).</summary>
        public const string PaymentsWithoutTicket = "PaymentsWithoutTicket";

        /// <summary>Refus spécifique : service vide.</summary>
        public const string EmptyService = "EmptyService";

        /// <summary>Défaillance tolérante : écart de clôture absent.</summary>
        public const string ClosingGap = "ClosingGap";

        /// <summary>Aucun point de vente à restreindre.</summary>
        public const string NotFound = "NotFound";

        /// <summary>La fenêtre n'est plus l'état courant.</summary>
        public const string NotCurrent = "NotCurrent";

        /// <summary>Rejet par le verrou de sécurité de clôture.</summary>
        public const string SecurityRefused = "SecurityRefused";

        /// <summary>Rejet du reversement de fonds.</summary>
        public const string FundWithdrawal = "FundWithdrawal";

        /// <summary>Caisse non enregistrée.</summary>
        public const string PosMachineNotRegistered = "PosMachineNotRegistered";
    }
}
