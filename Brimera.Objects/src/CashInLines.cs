using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// One payment taken on a ticket (or an account operation), as the server's cash-in reports
    /// return it. Value is the amount of the payment, ValueCashIn what was cashed in for it.
    /// </summary>
    [DataContract]
    public class CashInSalesOrderLine
    {
        [DataMember] [Display(Name = "Date création")] public DateTime CreateDate { get; set; }
        [DataMember] [Display(Name = "Date clôture")] public DateTime ClosedDate { get; set; }
        [DataMember] [Display(Name = "Date archive")] public DateTime ArchivedDate { get; set; }
        [DataMember] [Display(Name = "Caisse")] public string CreatePosMachineName { get; set; }
        [DataMember] [Display(Name = "Encaisseur")] public string CreateUserLogin { get; set; }
        [DataMember] [Display(Name = "Propriétaire ticket")] public string SalesOrderCreateUserLogin { get; set; }
        [DataMember] [Display(Name = "Ticket")] public string SalesOrderName { get; set; }
        [DataMember] [Display(Name = "N° reçu")] public string ReceiptNumber { get; set; }
        [DataMember] [Display(Name = "N° Z")] public string ReportNumber { get; set; }
        [DataMember] [Display(Name = "Client")] public string CustomerLogin { get; set; }
        [DataMember] public Guid? SalesOrderPaymentId { get; set; }
        [DataMember] [Display(Name = "Code opération")] public string OperationType { get; set; }
        [DataMember] [Display(Name = "Type d'encaissement")] public string PaymentType { get; set; }
        [DataMember] [Display(Name = "Montant reçu")] public decimal Value { get; set; }
        [DataMember] [Display(Name = "Montant encaissé")] public decimal ValueCashIn { get; set; }
        [DataMember] [Display(Name = "Pourboire")] public decimal TipValue { get; set; }
        [DataMember] [Display(Name = "Majoration")] public decimal FinalExcessValue { get; set; }
        [DataMember] [Display(Name = "Info quantité")] public int QtyInfo { get; set; }
    }

    /// <summary>
    /// One payment type of a cash drawer count: what the report expected, what the user counted,
    /// and the tips and excess of each.
    /// </summary>
    [DataContract]
    public class CashInCashControlLine
    {
        [DataMember] public DateTime ArchivedDate { get; set; }
        [DataMember] public string CashDrawerCode { get; set; }
        [DataMember] public string CreatePosMachineName { get; set; }
        [DataMember] public string CreateUserLogin { get; set; }
        [DataMember] public string ReportNumber { get; set; }
        [DataMember] public string PaymentType { get; set; }
        [DataMember] public decimal Value { get; set; }
        [DataMember] public decimal OriginalValue { get; set; }
        [DataMember] public decimal ReportValue { get; set; }
        [DataMember] public decimal? ReportTipValue { get; set; }
        [DataMember] public decimal? UserTipValue { get; set; }
        [DataMember] public decimal? ReportExcessValue { get; set; }
        [DataMember] public decimal? UserExcessValue { get; set; }
    }

    /// <summary>Money taken out of a cash drawer (shop expense, credit, deposit to the bank).</summary>
    [DataContract]
    public class CashDrawerOutLine
    {
        /// <summary>"O" when the line was cancelled.</summary>
        [DataMember] public string IsCanceled { get; set; }
        [DataMember] public DateTime CreateDate { get; set; }
        [DataMember] public string CashDrawerCode { get; set; }
        [DataMember] public string CreatePosMachineName { get; set; }
        [DataMember] public string CreateUserLogin { get; set; }
        [DataMember] public string Category { get; set; }
        [DataMember] public string Comment { get; set; }
        /// <summary>Payment type code of the money taken out.</summary>
        [DataMember] public string Type { get; set; }
        [DataMember] public decimal Value { get; set; }
    }

    /// <summary>Money put into a cash drawer outside sales (from the cash book, category APPORT).</summary>
    [DataContract]
    public class CashDrawerInLine
    {
        [DataMember] public DateTime CreateDate { get; set; }
        [DataMember] public string Category { get; set; }
        /// <summary>"O" when the line was cancelled.</summary>
        [DataMember] public string IsCanceled { get; set; }
        [DataMember] public string Type { get; set; }
        [DataMember] public decimal Value { get; set; }
    }

    [DataContract]
    public class NameValueLine
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public decimal Value { get; set; }
    }

    /// <summary>One payment type of a report: count, amounts received, cashed in, given back and tipped.</summary>
    [DataContract]
    public class PaymentLine
    {
        [DataMember] public string Code { get; set; }
        [DataMember] public string PaymentType { get; set; }
        [DataMember] public int Qty { get; set; }
        [DataMember] public decimal PaymentValue { get; set; }
        [DataMember] public decimal ValueCashIn { get; set; }
        [DataMember] public decimal ValueMonneyBack { get; set; }
        [DataMember] public decimal ValueTip { get; set; }
    }
}
