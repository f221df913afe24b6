/*
 * Aggregates a set of sales orders and their tax lines for a sales listing. The closed-date range
 * and the totals are computed with LINQ on first read and cached in nullable backing fields; none
 * of them are data members, and SalesOrders must be set before any is read.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class SalesOrderLinesReportItem : ReportItem
{
    public SalesOrderLinesReportItem() { }

    [DataMember(Name = "TaxLines")]
    public TaxLine[] TaxLines { get; set; }

    [DataMember(Name = "SalesOrders")]
    public SalesOrder[] SalesOrders { get; set; }

    private System.DateTime? _MinClosedDate;
    public System.DateTime? MinClosedDate
    {
        get
        {
            if (!this._MinClosedDate.HasValue)
            {
                // The cache check uses HasValue, so a null minimum is recomputed on every read,
                // and a value once cached is kept even if SalesOrders is later replaced.
                this._MinClosedDate = this.SalesOrders.Min(so => so.ClosedDate);
            }
            return _MinClosedDate;
        }
    }

    private System.DateTime? _MaxClosedDate;
    public System.DateTime? MaxClosedDate
    {
        get
        {
            if (!this._MaxClosedDate.HasValue)
            {
                this._MaxClosedDate = this.SalesOrders.Max(so => so.ClosedDate);
            }
            return _MaxClosedDate;
        }
    }

    private decimal? _TotalDue;
    public decimal TotalDue
    {
        get
        {
            if (!this._TotalDue.HasValue)
            {
                this._TotalDue = this.SalesOrders.Sum(so => so.TotalDue);
            }
            return _TotalDue.Value;
        }
    }

    private decimal? _TotalDueTaxExcluding;
    public decimal TotalDueTaxExcluding
    {
        get
        {
            if (!this._TotalDueTaxExcluding.HasValue)
            {
                this._TotalDueTaxExcluding = this.SalesOrders.Sum(so => so.TotalDueWoTax);
            }
            return _TotalDueTaxExcluding.Value;
        }
    }

    private decimal? _TotalTaxAmount;
    public decimal TotalTaxAmount
    {
        get
        {
            if (!this._TotalTaxAmount.HasValue)
            {
                // Recomputed from both sums instead of reusing the other cached totals, e.g. 120
                // due and 100 without tax give 20.
                this._TotalTaxAmount = this.SalesOrders.Sum(so => so.TotalDue) - this.SalesOrders.Sum(so => so.TotalDueWoTax);
            }
            return _TotalTaxAmount.Value;
        }
    }
}
