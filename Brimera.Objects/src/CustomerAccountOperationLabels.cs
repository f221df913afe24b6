namespace Brimera.Objects
{
    /// <summary>
    /// Libellés des opérations de compte client : règlement, annulation, dépôt ou
    /// retrait sur compte client.
    ///
    /// Ces libellés ne sont pas traduits.
    /// </summary>
    public static class CustomerAccountOperationLabels
    {
        /// <summary>
        /// These printed labels are matched as text, so changing a string changes existing
        /// documents and any comparisons against them.
        /// </summary>
        public const string Reglement = "RÈGLEMENT DE FACTURE";
        public const string Cancellation = "ANNULATION DE RÈGLEMENT";
        public const string Deposit = "DÉPÔT";
        public const string Withdrawal = "RETRAIT";
        public const string Other = "OPÉRATION DE COMPTE";

        /// <summary>Sur l'opération qui annule, à côté de ce qu'elle annule.</summary>
        public const string LinkCancels = "ANNULE";

        /// <summary>Sur l'opération annulée, à côté de ce qui l'annule.</summary>
        public const string LinkCancelledBy = "ANNULÉ PAR";

        /// <summary>
        /// Refus de réimprimer un document qui n'est pas un document de compte client.
        /// </summary>
        public const string NotAnAccountOperation = "CE N'EST PAS UNE OPÉRATION DE COMPTE CLIENT";

        /// <summary>
        /// Refus de réimprimer un document comptable sans motif.
        /// </summary>
        public const string ReprintReasonRequired = "MOTIF DE LA RÉIMPRESSION OBLIGATOIRE";
    }
}
