using System.Collections.Generic;
using Brimera.Objects;

namespace Brimera.Objects.Services.Models
{
    /// <summary>The totals declared on a Z ticket, against which the count is reconciled. Every amount is the signed
    /// total of one printed section for the reconciled period, in euros; ZRevenue is declared unsigned.</summary>
    public class ZReconciliationInput
    {
        public decimal TotalSales { get; set; }              // the TVA block Total (TTC)
        public decimal SalesB2C { get; set; }
        public decimal SalesB2B { get; set; }
        public decimal SalesToInvoice { get; set; }
        public decimal TotalCollected { get; set; }
        public decimal InvoicePayments { get; set; }         // the part of TotalCollected that settles invoices
        public decimal Tips { get; set; }
        public decimal GiftCardSales { get; set; }
        public decimal OffSales { get; set; }
        public decimal CollectedServices { get; set; }
        public decimal CollectedGoods { get; set; }
        public decimal CollectedGoodsAdvances { get; set; }
        public decimal Excess { get; set; }
        public decimal AccountPostings { get; set; }         // the account entries this period posted
        public decimal AccountAdvanceUsed { get; set; }      // the account advance consumed
        public decimal VoucherUsed { get; set; }             // client vouchers redeemed this period
        public decimal VoucherIssued { get; set; }           // client vouchers issued this period
        public decimal AccountDeposits { get; set; }         // account deposits this period
        /// <summary>
        /// Settlements already declared on an earlier day's Z ticket belong to that day, so they
        /// are kept apart from this period's movements.
        /// </summary>
        public decimal SettlementsAlreadyDeclared { get; set; } // settlements earlier days' Z tickets already declared
        public decimal AdvancesReceived { get; set; }        // cash the day's tickets took on customer accounts
        public decimal DepositsReceived { get; set; }        // cash the day's tickets took as order deposits
        public decimal DepositInvoicePayments { get; set; }
        public decimal? ZRevenue { get; set; }               // the receipt's total revenue, declared unsigned
        public decimal ProfessionalsExpected { get; set; }
        public bool ProfessionalsDetailed { get; set; }
        public decimal ProfessionalsOpening { get; set; }
        public decimal ProfessionalsSales { get; set; }
        public decimal ProfessionalsPayments { get; set; }
        public bool IsPeriod { get; set; }                   // a week, month or year
        /// <summary>
        /// These rows feed ZOutstandingReportModel.Build, so a null entry among them is skipped
        /// there.
        /// </summary>
        public List<ZOutstandingRowInput> OutstandingRows { get; set; } = new List<ZOutstandingRowInput>(); // the account table, opening through closing
    }

    /// <summary>One named amount of the reconciliation self-check: the amount read on the receipt (Left) and the terms
    /// it is compared with.</summary>
    public class ZReconciliationLine
    {
        public string Name { get; set; }
        public decimal Left { get; set; }
        /// <summary>
        /// TermLabels and Terms are parallel lists, with one label per term at the same index. Keep
        /// both the same length when adding a term.
        /// </summary>
        public System.Collections.Generic.List<string> TermLabels { get; set; } = new System.Collections.Generic.List<string>(); // one label per term
        public System.Collections.Generic.List<decimal> Terms { get; set; } = new System.Collections.Generic.List<decimal>();
        public string Note { get; set; }
        public bool IsOk { get; set; }
        public bool IsRollForward { get; set; }
        /// <summary>
        /// Difference is the signed gap between Left and the terms.
        /// </summary>
        public decimal Difference { get; set; }
        public bool IsHidden { get; set; }
        public bool IsCashDown { get; set; }
        public decimal Services { get; set; }
        public decimal Goods { get; set; }
    }

    public class ZReconciliationData
    {
        public System.Collections.Generic.List<ZReconciliationLine> Lines { get; set; } = new System.Collections.Generic.List<ZReconciliationLine>();
        public bool HasGap { get; set; }
        /// <summary>
        /// This reason is set when the check could not be evaluated.
        /// </summary>
        public string NotEvaluatedReason { get; set; }
        public bool OpenServiceExcluded { get; set; }
    }
}
