/*
 * Preview contracts for an accounting export. Each AccountingPreviewReconciliation row compares,
 * for one day, category and rate, the export's base and tax with the declared ones, and flags a
 * gap or a justified difference. Verdict folds the rows into one summary line.
 * PreviewAccountingExportResult bundles entries, totals, a balance flag, anomalies, reconciliation
 * rows and FecRows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class AccountingPreviewReconciliation
    {
        [DataMember]
        public DateTime Day { get; set; }
        [DataMember]
        public string Category { get; set; }
        [DataMember]
        public decimal Rate { get; set; }
        [DataMember]
        public decimal ExportBase { get; set; }
        [DataMember]
        public decimal DeclaredBase { get; set; }
        [DataMember]
        public decimal ExportTax { get; set; }
        [DataMember]
        public decimal DeclaredTax { get; set; }
        [DataMember]
        public bool Gap { get; set; }
        [DataMember]
        public bool Justified { get; set; }
        [DataMember]
        public string Reason { get; set; }

        /// <summary>
        /// Computed and carries no DataMember, so it is not serialized. For example, ExportBase
        /// 100.00 and DeclaredBase 98.50 give 1.50; the value is negative when the export is below
        /// the declared base.
        /// </summary>
        public decimal BaseGap => ExportBase - DeclaredBase;
        /// <summary>
        /// True when the row is a gap or a justified difference; it is not serialized either.
        /// </summary>
        public bool Differs => Gap || Justified;

        /// <summary>
        /// Counts gap rows and justified rows separately, so a row with both flags counts in both,
        /// and rows is enumerated once for each count. Empty input gives only the exact-match text.
        /// Two gaps and one justified row give "2 ÉCARTS AVEC LE RAPPORT QUOTIDIEN · 1 ÉCART
        /// JUSTIFIÉ PAR UN ACOMPTE".
        /// </summary>
        public static string Verdict(IEnumerable<AccountingPreviewReconciliation> rows)
        {
            var gaps = rows.Count(r => r.Gap);
            var justified = rows.Count(r => r.Justified);

            var core = gaps == 0
                ? "L'EXPORT REPREND EXACTEMENT LES VENTES DU RAPPORT QUOTIDIEN"
                : gaps + (gaps > 1 ? " ÉCARTS" : " ÉCART") + " AVEC LE RAPPORT QUOTIDIEN";

            return justified == 0
                ? core
                : core + " · " + justified + (justified > 1
                    ? " ÉCARTS JUSTIFIÉS PAR DES ACOMPTES"
                    : " ÉCART JUSTIFIÉ PAR UN ACOMPTE");
        }
    }

    [DataContract]
    public class PreviewAccountingExportResult
    {
        [DataMember]
        public List<AccountingPreviewEntry> Entries { get; set; } = new List<AccountingPreviewEntry>();
        [DataMember]
        public string Profil { get; set; }
        [DataMember]
        public int Version { get; set; }
        [DataMember]
        public string Empreinte { get; set; }
        [DataMember]
        public decimal TotalDebit { get; set; }
        [DataMember]
        public decimal TotalCredit { get; set; }
        [DataMember]
        public bool Balanced { get; set; }
        [DataMember]
        public List<AccountingPreviewAnomaly> Anomalies { get; set; } = new List<AccountingPreviewAnomaly>();
        [DataMember]
        public List<AccountingPreviewReconciliation> Reconciliation { get; set; } = new List<AccountingPreviewReconciliation>();
        [DataMember]
        public List<string[]> FecRows { get; set; } = new List<string[]>();
        [DataMember(EmitDefaultValue = false)]
        public string CabinetMails { get; set; }
    }
}
