/*
 * Defines serializable aggregates for a customer-account summary. These cover per-month debtor and
 * creditor totals, an ageing array, top-debtor rows reusing CustomerAccountRow, and counts paired
 * with amounts for debtors, creditors, items to bill, overdue bills and accounts without movement.
 * These types only carry values.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerAccountMonth
    {
        [DataMember]
        public DateTime MonthEnd { get; set; }
        [DataMember]
        public decimal Debtors { get; set; }
        [DataMember]
        public decimal Creditors { get; set; }
    }

    /// <summary>
    /// Unlike its neighbours, it carries no DataContract or DataMember attributes.
    /// </summary>
    public sealed class CustomerAccountOperation
    {
        public Guid CustomerId { get; set; }
        public DateTime Date { get; set; }
        public decimal Charged { get; set; }
    }

    [DataContract]
    public class CustomerAccountDashboard
    {
        [DataMember]
        public CustomerAccountMonth[] Months { get; set; }
        /// <summary>
        /// Ageing amounts are a plain array, so its length and bucket order are set by whatever
        /// code fills it.
        /// </summary>
        [DataMember]
        public decimal[] Ageing { get; set; }
        [DataMember]
        public CustomerAccountRow[] TopDebtors { get; set; }
        [DataMember]
        public int DebtorCount { get; set; }
        [DataMember]
        public decimal DebtorAmount { get; set; }
        [DataMember]
        public int CreditorCount { get; set; }
        [DataMember]
        public decimal CreditorAmount { get; set; }
        // Comptes au solde non nul (débiteurs + créditeurs).
        [DataMember]
        public int NonZeroCount { get; set; }
        [DataMember]
        public decimal NetBalance { get; set; }
        [DataMember]
        public int ToBillCustomerCount { get; set; }
        [DataMember]
        public int ToBillTicketCount { get; set; }
        [DataMember]
        public decimal ToBillAmount { get; set; }
        [DataMember]
        public int OverdueBillCount { get; set; }
        [DataMember]
        public decimal OverdueAmount { get; set; }
        [DataMember]
        public int OverdueCustomerCount { get; set; }
        [DataMember]
        public int NoMovementCount { get; set; }
        [DataMember]
        public decimal NoMovementAmount { get; set; }
    }
}
