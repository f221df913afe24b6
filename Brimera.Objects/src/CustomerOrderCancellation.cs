/*
 * Data contracts for planning a customer order cancellation: a request naming the order, a plan
 * listing the deposits found with their total, flags and refusal texts, and the accepted refund
 * modes. The plan builds the operator message and a summary of deposit modes from its Deposits
 * list. HasInvoice, GetMessage and GetDepositMode are computed and not serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
namespace Brimera.Objects
{
  // Modes de remboursement connus d'un acompte.
  public static class CustomerOrderRefundModes
  {
    public const string Origin = "ORIGIN";
    public static bool IsKnown(string mode)
    {
      // Only these three exact, case-sensitive values pass; null and any other text give false.
      return mode == Origin || mode == "ESP" || mode == "CB";
    }
  }

  [DataContract]
  public class CustomerOrderCancellationPlanRequest
  {
    [DataMember]
    public Guid SalesOrderId { get; set; }
    [DataMember]
    public string UserLogin { get; set; }
    [DataMember]
    public string PosMachineName { get; set; }
  }

  // Un acompte listé dans le plan d'annulation.
  [DataContract]
  public class CustomerOrderDeposit
  {
    [DataMember]
    public Guid SalesOrderId { get; set; }
    [DataMember]
    public string ReceiptNumber { get; set; }
    [DataMember]
    public decimal Amount { get; set; }
    [DataMember]
    public DateTime? Date { get; set; }
    [DataMember]
    public string Mode { get; set; }
    [DataMember]
    public string InvoiceNumber { get; set; }
    // true si une facture est liée à cet acompte.
    public bool HasInvoice { get { return !String.IsNullOrEmpty(InvoiceNumber); } }
  }

  [DataContract]
  public class CustomerOrderCancellationPlan
  {
    [DataMember]
    public string Refusal { get; set; }
    [DataMember]
    public string OrderName { get; set; }
    /// <summary>
    /// Starts as an empty list, so GetMessage and GetDepositMode can enumerate a new plan.
    /// </summary>
    [DataMember]
    public List<CustomerOrderDeposit> Deposits { get; set; } = new List<CustomerOrderDeposit>();
    [DataMember]
    public decimal DepositsTotal { get; set; }
    [DataMember]
    public bool ResumeCancellation { get; set; }
    [DataMember]
    public bool HasAdvances { get; set; }
    [DataMember]
    public bool CanKeep { get; set; }
    [DataMember]
    public string KeepRefusal { get; set; }
    [DataMember]
    public string RefundRefusal { get; set; }
    // Message listant les acomptes (montant, n° de ticket, facture liée) à rembourser avant annulation.
    public string GetMessage(Func<decimal, string> format)
    {
      StringBuilder message = new StringBuilder();
      // Writes one line per deposit. With a formatter giving "50,00 €", a deposit of 50 on receipt
      // R1 with invoice F9 yields "ACOMPTE DE 50,00 € (R1, FACTURE F9)".
      foreach (CustomerOrderDeposit deposit in Deposits)
      {
        message.Append("ACOMPTE DE ").Append(format(deposit.Amount)).Append(" (").Append(deposit.ReceiptNumber);
        if (deposit.HasInvoice) message.Append(", FACTURE ").Append(deposit.InvoiceNumber);
        message.AppendLine(")");
      }
      // The plural sentence is used only for more than one deposit; one deposit, and also none,
      // get the singular.
      message.Append(Deposits.Count > 1
        ? "POUR ANNULER, IL FAUT D'ABORD LES REMBOURSER."
        : "POUR ANNULER, IL FAUT D'ABORD LE REMBOURSER.");

      return message.ToString();
    }

    // Modes distincts des acomptes, joints par " + " ; sinon le libellé générique.
    public string GetDepositMode()
    {
      // Null and empty modes are dropped and duplicates merged, so deposits in ESP, ESP and no
      // mode give "ESP".
      List<string> modes = Deposits
        .Select(d => d.Mode)
        .Where(m => !String.IsNullOrEmpty(m))
        .Distinct()
        .ToList();

      if (modes.Count == 0) return "MODE DE L'ACOMPTE";

      return String.Join(" + ", modes);
    }
  }
}
