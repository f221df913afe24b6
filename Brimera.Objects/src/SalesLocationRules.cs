using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Règles fonctionnelles des lieux de vente (plan restaurant) — pures :
    /// filtrage des commandes posées sur une tablette, résolution d'un nom
    /// de table.
    /// </summary>
    public static class SalesLocationRules
    {
        /// <summary>
        /// Commandes d'une tablette : celles dont le SalesLocationItemId désigne
        /// cette tablette (une commande sans Id n'est jamais sur une tablette).
        /// </summary>
        public static List<SalesOrder> OrdersOn(IEnumerable<SalesOrder> orders, SalesLocationItem table)
        {
            // A null list or a null table gives a new empty list, never null, so callers can
            // iterate it at once.
            if (orders == null || table == null) return new List<SalesOrder>();
            // Null entries and orders without an item id are skipped; the input order is kept and
            // duplicates stay.
            return orders.Where(order => order != null
                                      && order.SalesLocationItemId.HasValue
                                      && order.SalesLocationItemId.Value == table.SalesLocationItemId).ToList();
        }

        /// <summary>
        /// La tablette nommée name quand elle est la seule à porter ce nom,
        /// sinon null.
        /// </summary>
        public static SalesLocationItem UniqueByName(IEnumerable<SalesLocationItem> tables, string name)
        {
            // A null or empty name never matches, even a table whose name is empty.
            if (tables == null || string.IsNullOrEmpty(name)) return null;
            // Take(2) stops after a second match because two are enough to show the name is
            // ambiguous; the comparison is ordinal and case-sensitive.
            var matches = tables.Where(table => table != null && table.Name == name).Take(2).ToList();
            // Zero or two or more matches both give null, so a caller cannot tell a missing name
            // from a duplicate.
            return matches.Count == 1 ? matches[0] : null;
        }
    }
}
