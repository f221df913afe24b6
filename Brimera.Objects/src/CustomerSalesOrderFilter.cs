/*
 * Serializable criteria for listing one customer's sales orders. CashInStatus and
 * WithNegativesSalesOrders are nullable and can stay unset, unlike the plain bool
 * WithToBillWithBill.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerSalesOrderFilter : BaseObject
  {
    public CustomerSalesOrderFilter() { }

    [DataMember]
    public Guid CustomerId { get; set; }
    [DataMember]
    public ECashInStatus? CashInStatus { get; set; }
    [DataMember]
    public string DocumentType { get; set; }
    [DataMember]
    public bool? WithNegativesSalesOrders { get; set; }
    [DataMember]
    public bool WithToBillWithBill { get; set; }
    [DataMember]
    public string SalesOrderName { get; set; }
  }
}
