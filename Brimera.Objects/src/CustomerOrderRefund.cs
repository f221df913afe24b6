/*
 * Data contracts for the two ways of cancelling a customer order that has deposits: refunding them
 * in a given mode, or keeping them. A result object carries the outcome. It reports cancelled,
 * already-done and kept flags and an error message. It also lists one CustomerOrderRefund per
 * deposit, linking the source receipt to its negative receipt and an optional credit note.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  // Remboursement des acomptes puis annulation de la commande.
  [DataContract]
  public class RefundDepositsAndCancelRequest
  {
    [DataMember]
    public Guid SalesOrderId { get; set; }
    [DataMember]
    public string Reason { get; set; }
    /// <summary>
    /// Free text in the contract; CustomerOrderRefundModes holds the values its IsKnown accepts.
    /// </summary>
    [DataMember]
    public string RefundMode { get; set; }
    [DataMember]
    public string UserLogin { get; set; }
    [DataMember]
    public string PosMachineName { get; set; } 
  }
  
  // Conservation des acomptes puis annulation de la commande.
  [DataContract]
  public class KeepDepositsAndCancelRequest
  {
    [DataMember]
    public Guid SalesOrderId { get; set; }
    [DataMember]
    public string Reason { get; set; }
    [DataMember]
    public string UserLogin { get; set; }
    [DataMember]
    public string PosMachineName { get; set; }
  }
  
  // Un acompte remboursé (ticket source + ticket négatif + montant + avoir).
  [DataContract]
  public class CustomerOrderRefund
  {
    [DataMember]
    public Guid DepositSalesOrderId { get; set; }
    [DataMember] 
    public string DepositReceiptNumber { get; set; }
    [DataMember]
    public Guid NegativeSalesOrderId { get; set; }
    [DataMember] 
    public string NegativeReceiptNumber { get; set; }
    [DataMember]
    public decimal Amount { get; set; }
    [DataMember] 
    public string CreditNoteNumber { get; set; }
    [DataMember] 
    public bool RefundedNow { get; set; }
    /// <summary>
    /// Computed from CreditNoteNumber and not serialized; false for null or empty.
    /// </summary>
    public bool HasCreditNote { get { return !String.IsNullOrEmpty(CreditNoteNumber); } }
  }

  // Résultat d'une opération d'annulation.
  [DataContract]
  public class CustomerOrderCancellationResult
  {
    [DataMember] 
    public string ErrorMessage { get; set; }
    [DataMember] 
    public bool Cancelled { get; set; }
    [DataMember] 
    public bool AlreadyDone { get; set; }
    [DataMember] 
    public bool Kept { get; set; }
    /// <summary>
    /// Starts empty, so refunds can be added without a null check.
    /// </summary>
    [DataMember] 
    public System.Collections.Generic.List<CustomerOrderRefund> Refunds { get; set; } = new System.Collections.Generic.List<CustomerOrderRefund>();
  }
}
