/*
 * Serializable per-customer sales figures: order and guest counts, a nullable last order date, and
 * totals with tax, without tax, tax amount and payments received.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerReportResult
  {
    [DataMember]
    public int SalesOrderCount { get; set; }
    [DataMember]
    public DateTime? LastSalesOrderDate { get; set; }
    [DataMember]
    public int SalesOrderGuestCount { get; set; }
    [DataMember]
    public decimal SalesOrdersTotalDueWithTax { get; set; }
    [DataMember]
    public decimal SalesOrdersTotalExcludingTax { get; set; }
    [DataMember]
    public decimal SalesOrdersTotalTaxAmount { get; set; }
    [DataMember]
    public decimal SalesOrdersTotalPaymentReceived { get; set; }
  }
}
