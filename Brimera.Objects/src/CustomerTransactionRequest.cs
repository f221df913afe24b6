/*
 * Serializable requests for customer account operations. One records a transaction with a value, a
 * payment type and an int type, and can be tied to sales order ids and immediate payments. The
 * other cancels an invoice settlement payment, with a reason and the acting user and POS machine.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  [DataContract]
  public class CustomerTransactionRequest
  {
    [DataMember]
    public decimal TransactionValue { get; set; }
    [DataMember]
    public string TransactionPaymentType { get; set; }
    [DataMember]
    public string AdditionnalInfo { get; set; }
    [DataMember]
    public Guid CustomerId { get; set; }
    [DataMember]
    public int TransactionType { get; set; }
    [DataMember]
    public Guid[] AffectedSalesOrderIds { get; set; }
    [DataMember]
    public string UserLogin { get; set; }
    [DataMember]
    public string PosMachineName { get; set; }
    [DataMember]
    public SalesOrderPayment[] ImmediateTransactionPayments { get; set; }
  }

  // Annulation d'un paiement de règlement de facture.
  [DataContract]
  public class CancelInvoiceSettlementRequest
  {
    [DataMember]
    public Guid SalesOrderPaymentId { get; set; }
    [DataMember]
    public string Reason { get; set; }
    [DataMember]
    public string UserLogin { get; set; }
    [DataMember]
    public string PosMachineName { get; set; }
  }
}
