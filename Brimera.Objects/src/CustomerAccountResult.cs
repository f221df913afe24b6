/*
 * Carries one customer's account figures as a data contract: the balance and its optional minimum
 * limit, session and professional amounts due, open invoices and reminder data, sales order
 * counts, identity details and recent payments.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class CustomerAccountResult
    {
        [DataMember()]
        public decimal AccountBalance { get; set; }
        /// <summary>
        /// With EmitDefaultValue false, a null limit is left out of the serialized output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal? BalanceMinLimit { get; set; }
        [DataMember()]
        public decimal SessionTotalDue { get; set; }
        [DataMember()]
        public decimal ProInvoicesDue { get; set; }
        /// <summary>
        /// Zero amounts are left out of the serialized output. Deserializing then leaves the
        /// property at its default of 0, so readers see the same value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal ProOverdue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal ProLegacyDue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal ProLegacyInvoiced { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal ProCredit { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public ProInvoiceDue[] ProOpenInvoices { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ProLastReminderDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int ProRemindersDue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal ProToBill { get; set; }
        /// <summary>
        /// Not a DataMember, so it is never serialized; it is recomputed on each read, for example
        /// 120.50 invoices plus 30 legacy gives 150.50. ProOverdue and ProCredit are not part of
        /// it.
        /// </summary>
        public decimal ProTotalDue { get { return ProInvoicesDue + ProLegacyDue; } }
        [DataMember()]
        public string Email { get; set; }
        [DataMember()]
        public int SalesOrderInAccountCount { get; set; }
        [DataMember()]
        public int SalesOrderToBillCount { get; set; }
        // Details:
        [DataMember()]
        public string CustomerLogin { get; set; }
        [DataMember()]
        public string CustomerAccountNumber { get; set; }
        [DataMember()]
        public string FirstName { get; set; }
        [DataMember()]
        public string LastName { get; set; }
        [DataMember()]
        public Guid CustomerId { get; set; }
        [DataMember()]
        public DateTime LastOperationDate { get; set; }
        [DataMember()]
        public string Description { get; set; }
        /// <summary>
        /// May be null when no payments were set.
        /// </summary>
        [DataMember()]
        public SalesOrderPayment[] LastOperations { get; set; }
    }
}
