using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Règles du « Dernier Ticket » : progression
    /// jour → mois précédent puis affichage « PAS DE DERNIER TICKET ».
    /// </summary>
    public static class LastReceiptRules
    {
        public const string NoLastReceiptMessage = "PAS DE DERNIER TICKET";

        /// <summary>Bornes par défaut de recherche (décroissantes) : veille puis mois précédent.</summary>
        public static DateTime[] SearchBegins(DateTime now)
        {
            // Newest bound first; for now on 15 March this gives 14 March, then 1 February.
            return new[]
            {
                now.Date.AddDays(-1),
                new DateTime(now.Year, now.Month, 1).AddMonths(-1)
            };
        }

        /// <summary>Plus récent des tickets imprimables, ou null s'il n'y en a pas.</summary>
        public static SalesOrder FindLast(IEnumerable<SalesOrder> closedSalesOrders)
        {
            // A null source is treated as having no receipt rather than throwing.
            if (closedSalesOrders == null) return null;
            return closedSalesOrders
                .Where(so => IsPrintable(so))
                .OrderByDescending(so => so.ClosedDate)
                .FirstOrDefault();
        }

        /// <summary>
        /// Only plain sales tickets that were never cancelled, lost, negated or used to create a
        /// negation qualify; the type strings must match exactly, case included.
        /// </summary>
        public static bool IsPrintable(SalesOrder so)
        {
            return so != null
                && !so.IsNegativeSalesOrder
                && !so.IsNegativeSalesOrderCreated
                && !so.IsLost
                && !so.IsCancelled
                && so.DocumentType == "Ticket"
                && so.SalesOrderType == "Vente"
                && !so.CanceledDate.HasValue;
        }
    }
}
