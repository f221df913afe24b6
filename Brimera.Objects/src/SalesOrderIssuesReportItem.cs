/*
 * Counters and amounts describing irregular events on sales orders, such as aborts, cancellations,
 * negative tickets, free, discounted and lost lines, drawer openings and reprints. Every stored
 * value is a serialized data member; ToSingleReportItems turns a subset of them into an ordered
 * list of name, value and unit lines for printing. Counts are int, amounts decimal and quantities
 * double, which affects how each value is rendered.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract()]
public class SalesOrderIssuesReportItem : ReportItem
{

    public SalesOrderIssuesReportItem() { }

    [DataMember(Name = "TransferredNotice")]
    public string TransferredNotice { get; set; }

    /// <summary>
    /// Abort and cancel counts pair with decimal Value amounts that print as separate lines in
    /// euros.
    /// </summary>
    [DataMember(Name = "SalesOrderAbortCount")]
    public int SalesOrderAbortCount { get; set; }

    [DataMember(Name = "SalesOrderAbortValue")]
    public decimal SalesOrderAbortValue { get; set; }

    [DataMember(Name = "SalesOrderCancelCount")]
    public int SalesOrderCancelCount { get; set; }

    [DataMember(Name = "SalesOrderCancelValue")]
    public decimal SalesOrderCancelValue { get; set; }

    [DataMember(Name = "SalesOrderNegativeCount")]
    public int SalesOrderNegativeCount { get; set; }

    [DataMember(Name = "SalesOrderDetailMinusCount")]
    public int SalesOrderDetailMinusCount { get; set; }

    [DataMember(Name = "SalesOrderDetailCancelCount")]
    public int SalesOrderDetailCancelCount { get; set; }

    [DataMember(Name = "SalesOrderDetailCancelValue")]
    public decimal SalesOrderDetailCancelValue { get; set; }

    [DataMember(Name = "SalesOrderDetailFreeCount")]
    public int SalesOrderDetailFreeCount { get; set; }

    [DataMember(Name = "ManualCashDrawerOpendCount")]
    public int ManualCashDrawerOpendCount { get; set; }

    [DataMember(Name = "SalesOrderCount")]
    public int SalesOrderCount { get; set; }

    [DataMember(Name = "SalesOrderDuplicataCount")]
    public int SalesOrderDuplicataCount { get; set; }

    [DataMember(Name = "SalesOrderNotePrintCount")]
    public int SalesOrderNotePrintCount { get; set; }

    [DataMember(Name = "SalesOrderReceiptPrintCount")]
    public int SalesOrderReceiptPrintCount { get; set; }

    [DataMember(Name = "SalesOrderPaymentMinusCount")]
    public int SalesOrderPaymentMinusCount { get; set; }

    [DataMember(Name = "SalesOrderDetailDiscountCount")]
    public int SalesOrderDetailDiscountCount { get; set; }

    /// <summary>
    /// Lost lines carry a count, a quantity and a sale amount that all print, plus a cost amount
    /// that ToSingleReportItems leaves out.
    /// </summary>
    [DataMember(Name = "SalesOrderDetailLostCount")]
    public int SalesOrderDetailLostCount { get; set; }

    [DataMember(Name = "SalesOrderDetailLostValue")]
    public decimal SalesOrderDetailLostValue { get; set; }

    [DataMember(Name = "SalesOrderDetailLostCostValue")]
    public decimal SalesOrderDetailLostCostValue { get; set; }

    /// <summary>
    /// Quantities are double, unlike the decimal amounts, so fractional quantities such as 1.5 are
    /// allowed and print with double formatting.
    /// </summary>
    [DataMember(Name = "SalesOrderDetailFreeQty")]
    public double SalesOrderDetailFreeQty { get; set; }

    [DataMember(Name = "SalesOrderDetailFreeValue")]
    public decimal SalesOrderDetailFreeValue { get; set; }

    [DataMember(Name = "SalesOrderDetailDiscountQty")]
    public double SalesOrderDetailDiscountQty { get; set; }

    [DataMember(Name = "SalesOrderDetailDiscountValue")]
    public decimal SalesOrderDetailDiscountValue { get; set; }

    [DataMember(Name = "SalesOrderDetailLostQty")]
    public double SalesOrderDetailLostQty { get; set; }

    [DataMember(Name = "SalesOrderMultiNotePrintCount")]
    public int SalesOrderMultiNotePrintCount { get; set; }

    /// <summary>
    /// Builds twenty-one lines in a fixed print order, one per counter, amount or quantity;
    /// TransferredNotice, SalesOrderCount, the note and receipt print counts and
    /// SalesOrderDetailLostCostValue are not included. The list is rebuilt on each call, so the
    /// lines reflect the property values at that moment.
    /// </summary>
    public override IEnumerable<ReportItem> ToSingleReportItems()
    {
        List<ReportItem> items = new List<ReportItem>();

        // One variable is reused: each block assigns a fresh instance before filling it, so every
        // added line is a distinct object.
        NameValueTextLineReportItem item = null;

        item = new NameValueTextLineReportItem();
        item.Name = "NB D'ABANDON";
        item.Value = SalesOrderAbortCount.ToString();
        // Singular unit for zero and one, plural only above one: 0 and 1 give "cmd", 2 gives
        // "cmds".
        item.Unity = SalesOrderAbortCount > 1 ? "cmds" : "cmd";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "CA D'ABANDON";
        // ToString without a format provider uses the current culture, so the decimal separator
        // follows the machine settings, and a decimal keeps its scale, e.g. 12.50 prints as
        // "12.50".
        item.Value = SalesOrderAbortValue.ToString();
        item.Unity = "eur";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB D'ANNULATION";
        item.Value = SalesOrderCancelCount.ToString();
        item.Unity = SalesOrderCancelCount > 1 ? "cmds" : "cmd";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "CA D'ANNULATION";
        item.Value = SalesOrderCancelValue.ToString();
        item.Unity = "eur";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB TICKET AVOIR";
        item.Value = SalesOrderNegativeCount.ToString();
        // Same pluralisation rule as the order counts, applied to tickets.
        item.Unity = SalesOrderNegativeCount > 1 ? "tckts" : "tckt";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        // Correction counts use a fixed unit that does not change with the count.
        item.Name = "NB CORRECTION QTE";
        item.Value = SalesOrderDetailMinusCount.ToString();
        item.Unity = "fois";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB ART ANNULE";
        item.Value = SalesOrderDetailCancelCount.ToString();
        item.Unity = "art";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "CA ART ANNULE";
        item.Value = SalesOrderDetailCancelValue.ToString();
        item.Unity = "eur";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB DUPLICATA TICKET";
        item.Value = SalesOrderDuplicataCount.ToString();
        item.Unity = "fois";
        items.Add(item);

        // Free, discount and loss blocks each print in the order count, quantity, then amount.
        item = new NameValueTextLineReportItem();
        item.Name = "NB LIGNE OFFERT";
        item.Value = SalesOrderDetailFreeCount.ToString();
        item.Unity = "L";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB QTE OFFERT";
        // Double quantity rendered with double formatting, so 2 prints as "2" and 1.5 as "1.5"
        // under a culture using a dot separator.
        item.Value = SalesOrderDetailFreeQty.ToString();
        item.Unity = "art";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "CA OFFERT";
        item.Value = SalesOrderDetailFreeValue.ToString();
        item.Unity = "eur";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB TIROIR MANUEL";
        item.Value = ManualCashDrawerOpendCount.ToString();
        item.Unity = "fois";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB MULTI-NOTE";
        item.Value = SalesOrderMultiNotePrintCount.ToString();
        // The only line with an empty unit.
        item.Unity = string.Empty;
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB CORRECTION RGLT";
        item.Value = SalesOrderPaymentMinusCount.ToString();
        item.Unity = "fois";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB LIGNE REMISE";
        item.Value = SalesOrderDetailDiscountCount.ToString();
        item.Unity = "L";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB QTE REMISE";
        item.Value = SalesOrderDetailDiscountQty.ToString();
        item.Unity = "art";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "CA REMISE";
        item.Value = SalesOrderDetailDiscountValue.ToString();
        item.Unity = "eur";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB LIGNE PERTE";
        item.Value = SalesOrderDetailLostCount.ToString();
        item.Unity = "L";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "NB QTE PERTE";
        item.Value = SalesOrderDetailLostQty.ToString();
        item.Unity = "Art";
        items.Add(item);

        item = new NameValueTextLineReportItem();
        item.Name = "CA PERTE";
        item.Value = SalesOrderDetailLostValue.ToString();
        item.Unity = "eur";
        items.Add(item);

        // Returned as the List itself; callers receive it through IEnumerable and its order is the
        // print order built above.
        return items;
    }
}
