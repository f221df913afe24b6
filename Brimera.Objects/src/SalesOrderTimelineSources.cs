using System.Collections.Generic;
using Brimera.Common;

namespace Brimera.Objects
{
    /// <summary>
    /// Sources d'une timeline : ticket cité, ses détails, notes, factures,
    /// événements, paiements, duplicatas, justificatifs, tickets liés, bons et
    /// ticket d'origine.
    /// </summary>
    public class SalesOrderTimelineSources
    {
        /// <summary>
        /// Every source may be null; builders of a timeline must treat null as empty.
        /// </summary>
        public SalesOrder? SalesOrder { get; set; }

        public IEnumerable<SalesOrderDetail>? Details { get; set; }

        /// <summary>
        /// Notes are carried as SalesOrder records, like linked tickets and the origin.
        /// </summary>
        public IEnumerable<SalesOrder>? Notes { get; set; }

        public IEnumerable<SalesOrderBill>? Bills { get; set; }
        public IEnumerable<EventLog>? Events { get; set; }
        public IEnumerable<SalesOrderPayment>? Payments { get; set; }
        public IEnumerable<SalesOrderDuplicata>? Duplicatas { get; set; }
        public IEnumerable<SalesOrderProof>? Proofs { get; set; }

        /// <summary>Tickets liés.</summary>
        public IEnumerable<SalesOrder>? LinkedTickets { get; set; }

        /// <summary>Bons rattachés au ticket.</summary>
        public IEnumerable<SalesOrderVoucher>? Vouchers { get; set; }

        /// <summary>Ticket d'origine.</summary>
        public SalesOrder? Origin { get; set; }
    }
}
