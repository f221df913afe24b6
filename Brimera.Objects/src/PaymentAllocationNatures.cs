namespace Brimera.Objects
{
    /// <summary>
    /// Nature d'une part d'un règlement, posée par un encaissement POS :
    /// SIMPLE = règlement courant ; DIFFERE = reste dû mis au différé ; ACOMPTE = montant conservé pour
    /// l'avance ; IMPUTATION_ACOMPTE = montant conservé reversé sur un reste dû à la solder.
    /// Reflet en constantes des valeurs du répartiteur Service.Processing.GeHo.AllocationNatures (ne
    /// peut être référencé tel quel depuis le socle, qui ne dépend pas des services).
    /// </summary>
    public static class PaymentAllocationNatures
    {
        /// <summary>
        /// Values are persisted and compared as exact uppercase strings and must match the
        /// allocator's values character for character.
        /// </summary>
        public const string Simple = "SIMPLE";
        public const string Differe = "DIFFERE";
        public const string Acompte = "ACOMPTE";
        /// <summary>
        /// Used when a kept deposit is applied against an outstanding balance, as opposed to
        /// Acompte, which creates the deposit.
        /// </summary>
        public const string ImputationAcompte = "IMPUTATION_ACOMPTE";
    }
}
