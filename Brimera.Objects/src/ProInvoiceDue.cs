using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Facture Pro due : montants, date d'échéance et reste dû.
    /// </summary>
    [DataContract]
    public class ProInvoiceDue
    {
        [DataMember]
        public Guid SalesOrderId { get; set; }
        [DataMember]
        public string BillNumber { get; set; }
        [DataMember]
        public DateTime BillDate { get; set; }
        [DataMember]
        public DateTime DueDate { get; set; }
        /// <summary>Ticket(s) de caisse source.</summary>
        [DataMember]
        public string TicketNumbers { get; set; }
        [DataMember]
        public decimal TotalDue { get; set; }
        /// <summary>Montant encaissé sur la facture.</summary>
        [DataMember]
        public decimal Paid { get; set; }
        [DataMember]
        public decimal Remaining { get; set; }

        /// <summary>
        /// Compares calendar dates only, so an invoice due today is not overdue until tomorrow; a
        /// fully paid invoice is never overdue.
        /// </summary>
        public bool IsOverdue(DateTime today) => Remaining > 0m && DueDate.Date < today.Date;
        /// <summary>
        /// Reads the local clock on each access, so the result changes at midnight.
        /// </summary>
        public bool IsOverdueToday => IsOverdue(DateTime.Today);
    }
}
