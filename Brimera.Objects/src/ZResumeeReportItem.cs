/*
 * Summary of a Z report: its number, archive date, FirstSodDate and LastSodDate, up to five tax
 * lines and up to fourteen payment lines, all serialized as data members. Three totals,
 * AllTaxIncluded, TaxAmount and ExcludingTax, are summed from the tax lines on read and are not
 * serialized.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class ZResumeeReportItem : ReportItem
{

    public ZResumeeReportItem() { }

    [DataMember(Name = "ReportNumber")]
    public string ReportNumber { get; set; }

    /// <summary>
    /// ArchivedDate, FirstSodDate and LastSodDate are non-nullable DateTime, so an unset value is
    /// DateTime.MinValue rather than absent.
    /// </summary>
    [DataMember(Name = "ArchivedDate")]
    public System.DateTime ArchivedDate { get; set; }

    [DataMember(Name = "FirstSodDate")]
    public System.DateTime FirstSodDate { get; set; }

    [DataMember(Name = "LastSodDate")]
    public System.DateTime LastSodDate { get; set; }

    /// <summary>
    /// Tax lines are numbered from 0 and payment lines from 1; any slot may stay null, and the
    /// totals below skip null tax slots.
    /// </summary>
    [DataMember(Name = "TaxLine0")]
    public TaxLine TaxLine0 { get; set; }

    [DataMember(Name = "TaxLine1")]
    public TaxLine TaxLine1 { get; set; }

    [DataMember(Name = "TaxLine2")]
    public TaxLine TaxLine2 { get; set; }

    [DataMember(Name = "TaxLine3")]
    public TaxLine TaxLine3 { get; set; }

    [DataMember(Name = "TaxLine4")]
    public TaxLine TaxLine4 { get; set; }

    /// <summary>
    /// Adds AllTaxesIncluded of each non-null tax line, starting from zero: with TaxLine0 at 120,
    /// TaxLine2 at 55 and the rest null the result is 175; with every slot null it is 0.
    /// </summary>
    public decimal AllTaxIncluded
    {
        get
        {
            decimal result = default(decimal);
            if (this.TaxLine0 != null)
            {
                result += this.TaxLine0.AllTaxesIncluded;
            }
            if (this.TaxLine1 != null)
            {
                result += this.TaxLine1.AllTaxesIncluded;
            }
            if (this.TaxLine2 != null)
            {
                result += this.TaxLine2.AllTaxesIncluded;
            }
            if (this.TaxLine3 != null)
            {
                result += this.TaxLine3.AllTaxesIncluded;
            }
            if (this.TaxLine4 != null)
            {
                result += this.TaxLine4.AllTaxesIncluded;
            }
            return result;
        }
    }

    /// <summary>
    /// Same null-skipping sum over the TaxAmount of each slot, e.g. 20 in TaxLine0 and 5 in
    /// TaxLine1 give 25.
    /// </summary>
    public decimal TaxAmount
    {
        get
        {
            decimal result = default(decimal);
            if (this.TaxLine0 != null)
            {
                result += this.TaxLine0.TaxAmount;
            }
            if (this.TaxLine1 != null)
            {
                result += this.TaxLine1.TaxAmount;
            }
            if (this.TaxLine2 != null)
            {
                result += this.TaxLine2.TaxAmount;
            }
            if (this.TaxLine3 != null)
            {
                result += this.TaxLine3.TaxAmount;
            }
            if (this.TaxLine4 != null)
            {
                result += this.TaxLine4.TaxAmount;
            }
            return result;
        }
    }

    /// <summary>
    /// Same null-skipping sum over ExcludingTax; there are only five slots, so a sixth tax line
    /// would need a new property here and in each of the three sums.
    /// </summary>
    public decimal ExcludingTax
    {
        get
        {
            decimal result = default(decimal);
            if (this.TaxLine0 != null)
            {
                result += this.TaxLine0.ExcludingTax;
            }
            if (this.TaxLine1 != null)
            {
                result += this.TaxLine1.ExcludingTax;
            }
            if (this.TaxLine2 != null)
            {
                result += this.TaxLine2.ExcludingTax;
            }
            if (this.TaxLine3 != null)
            {
                result += this.TaxLine3.ExcludingTax;
            }
            if (this.TaxLine4 != null)
            {
                result += this.TaxLine4.ExcludingTax;
            }
            return result;
        }
    }

    /// <summary>
    /// Fourteen fixed payment slots with no computed total; unused slots stay null.
    /// </summary>
    [DataMember(Name = "PaymentLine1")]
    public PaymentLine PaymentLine1 { get; set; }

    [DataMember(Name = "PaymentLine2")]
    public PaymentLine PaymentLine2 { get; set; }

    [DataMember(Name = "PaymentLine3")]
    public PaymentLine PaymentLine3 { get; set; }

    [DataMember(Name = "PaymentLine4")]
    public PaymentLine PaymentLine4 { get; set; }

    [DataMember(Name = "PaymentLine5")]
    public PaymentLine PaymentLine5 { get; set; }

    [DataMember(Name = "PaymentLine6")]
    public PaymentLine PaymentLine6 { get; set; }

    [DataMember(Name = "PaymentLine7")]
    public PaymentLine PaymentLine7 { get; set; }

    [DataMember(Name = "PaymentLine8")]
    public PaymentLine PaymentLine8 { get; set; }

    [DataMember(Name = "PaymentLine9")]
    public PaymentLine PaymentLine9 { get; set; }

    [DataMember(Name = "PaymentLine10")]
    public PaymentLine PaymentLine10 { get; set; }

    [DataMember(Name = "PaymentLine11")]
    public PaymentLine PaymentLine11 { get; set; }

    [DataMember(Name = "PaymentLine12")]
    public PaymentLine PaymentLine12 { get; set; }

    [DataMember(Name = "PaymentLine13")]
    public PaymentLine PaymentLine13 { get; set; }

    [DataMember(Name = "PaymentLine14")]
    public PaymentLine PaymentLine14 { get; set; }
}
