namespace Brimera.Objects
{
    /// <summary>Nature métier d'un ticket de caisse, déduite de la source de la vente.</summary>
    public static class TicketNatures
    {
        /// <summary>
        /// "VENTE" is also the Type_operation value for sales in the fiscal headers.
        /// </summary>
        public const string Sale = "VENTE";
        public const string Deposit = "ACOMPTE";
        public const string DepositArrhes = "ARRHES";
        /// <summary>Reliquat final recalculé après déductions d'encaissement.</summary>
        public const string FinalWithDeductions = "FINAL_A_DEDUCTIONS";
        /// <summary>Vente en compte livrée sans encaissement : reliquat ouvert au tiers, à régler plus tard.</summary>
        public const string SaleOnAccountWithoutPayment = "VENTE_EN_COMPTE_SANS_REGLEMENT";
    }
}
