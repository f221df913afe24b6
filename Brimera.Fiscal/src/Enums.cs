namespace Brimera.Fiscal
{
    /// <summary>
    /// Chaînes fiscales distinctes, indépendantes les unes des autres.
    /// </summary>
    public enum ChainKind
    {
        /// <summary>
        /// Each kind is a separate signing chain, so a record's previous signature is the head of
        /// its own kind only, never of another kind.
        /// </summary>
        Receipt,
        Note,
        Bill,
        Duplicata,
        Proof,
        FinancialOperation,
        ReceiptGT,
        ServiceGT,
        PeriodGT,
        MonthGT,
        FinancialPeriodGT,
        Archive,
        Jet,
        JetFlushable,
        GcrTransaction,
        GcrPayment
    }

    /// <summary>
    /// Closure granularities; each is a distinct period level.
    /// </summary>
    public enum ClosureKind
    {
        Day,
        Month,
        FinancialYear
    }

    /// <summary>
    /// Catégories GCR.
    /// </summary>
    public enum GcrCategory
    {
        /// <summary>Catégorie non résolue.</summary>
        NotSet,
        /// <summary>
        /// Any category other than NotSet maps to a GCR tax code; NotSet is rejected when
        /// formatting.
        /// </summary>
        Tlb1,
        Tps1,
        Tnt1,
        Tma1
    }
}
