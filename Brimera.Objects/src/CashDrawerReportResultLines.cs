namespace Brimera.Objects
{
    /// <summary>
    /// Values stored in CashDrawerReportType; a null type means a per business entity report.
    /// </summary>
    public class CashDrawerReportTypes
    {
        /// <summary>
        /// Report par enregistrement/session BE
        /// </summary>
        public const string BusinessEntity = null;
        /// <summary>
        /// Report par enregistrement/session Pos
        /// </summary>
        public const string PosMachine = "POS-MACHINE";
        /// <summary>
        /// Report par enregistrement d'une ouverture d'un utilisateur
        /// </summary>
        public const string Usr = "USR";
    }

    /// <summary>
    /// One display line of the treasury summary; IsBalance marks the balance line that starts each
    /// block.
    /// </summary>
    public class CashDrawerTreasuryLine
    {
        public string Label { get; set; }
        public decimal Amount { get; set; }
        public bool IsBalance { get; set; }
    }
}
