/*
 * Groups nine log-event counters under one journal heading for printing. Each LogEventsReportItem
 * starts with its own nine LogEventReportItem instances, each preset with a title and, except the
 * free-items entry, a description; callers fill Total and Details. ToSingleReportItems flattens
 * the group into the heading object followed by the nine entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public class LogEventsReportItem : ReportItem
    {
        public string Title { get; set; } = "JOURNAL ANOMALIES";

        public LogEventReportItem SalesOrderAbort { get; set; } = new LogEventReportItem() { Title = "NB ABANDONS NON-VALIDÉS", Description = "Abandons avant validation" };

        public LogEventReportItem SalesOrderDetailMinus { get; set; } = new LogEventReportItem() { Title = "NB CORRECTIONS CMDES", Description = "Actions de diminutions quantités" };

        public LogEventReportItem SalesOrderDetailFree { get; set; } = new LogEventReportItem() { Title = "NB OFFERTS" };

        public LogEventReportItem SalesOrderPaymentMinus { get; set; } = new LogEventReportItem() { Title = "NB CORRECTIONS RGLTS", Description = "Corrections règlements" };

        public LogEventReportItem SalesOrderCancel { get; set; } = new LogEventReportItem() { Title = "NB ANNULATIONS", Description = "Commandes validées abandonnées" };

        public LogEventReportItem SalesOrderDetailCancel { get; set; } = new LogEventReportItem() { Title = "NB ARTICLES ANNULÉS", Description = "Nombre d'articles validés annulés" };

        public LogEventReportItem SalesOrderDetailDiscount { get; set; } = new LogEventReportItem() { Title = "REMISES ACCORDÉES", Description = "Montant des remises accordées" };

        public LogEventReportItem SalesOrderNegative { get; set; } = new LogEventReportItem() { Title = "NB TICKETS NÉGATIFS", Description = "Nombre de ticket négatif" };

        public LogEventReportItem ManualCashDrawerOpen { get; set; } = new LogEventReportItem() { Title = "NB TIROIR", Description = "Nombre d'ouverture tiroir manuelle" };

        /// <summary>
        /// Builds a new array on every read, in print order, which differs from declaration order:
        /// the manual drawer entry comes before the discount and negative-ticket entries.
        /// </summary>
        public LogEventReportItem[] ReportItems
        {
            get
            { 
                return new LogEventReportItem[] { 
                    this.SalesOrderAbort,
                    this.SalesOrderDetailMinus,
                    this.SalesOrderDetailFree,
                    this.SalesOrderPaymentMinus,
                    this.SalesOrderCancel,
                    this.SalesOrderDetailCancel,
                    this.ManualCashDrawerOpen,
                    this.SalesOrderDetailDiscount,
                    this.SalesOrderNegative
                };
            }
        }

        /// <summary>
        /// Returns ten items: this object first, so its Title can print as the heading, then the
        /// nine entries from ReportItems in that order.
        /// </summary>
        public override IEnumerable<ReportItem> ToSingleReportItems()
        {
            var list = new List<ReportItem>() { this };
            list.AddRange(this.ReportItems);
            return list.ToArray();
        }
    }

    public class LogEventReportItem : ReportItem
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Total { get; set; }

        /// <summary>
        /// Starts as an empty array, so an entry with no detail lines can be enumerated without a
        /// null check unless a caller sets it to null.
        /// </summary>
        public NameValueTextLineReportItem[] Details { get; set; } = new NameValueTextLineReportItem[] { };
    }
}
