using System;

namespace Brimera.Objects
{
    /// <summary>One accounting entry of an export (a FEC line): date, journal, account, debit or credit, piece.</summary>
    public class AccountingExportLine
    {
        public DateTime Date { get; set; }
        public string JournalCode { get; set; }
        public string CompteNum { get; set; }
        public string CompteLib { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public string PieceRef { get; set; }
    }
}
