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
        Today = 3,        // a user's figures on the opened cash drawer report, today
        Shift = 4,        // a user's figures on the opened cash drawer report, his shift
        Period = 5,       // a user's figures between two dates
    }
}
