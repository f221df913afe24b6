namespace Brimera.Objects
{
    /// <summary>
    /// Plain int enum with no data contract; the integer value is what is stored and exchanged.
    /// </summary>
    public enum EUserReportKind
    {
        Sales = 0,        // "Rapport de Vente"  — UserXReport + UserZReport
        Archive = 1,      // "Rapport Général"   — FiscalDayReport + FiscalMonthReport
        CashIn = 2,       // "Encaissements"     — CashTransactionReport
    }
}
