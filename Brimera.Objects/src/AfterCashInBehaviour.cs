/*
 * Pairs each after-cash-in behaviour with the label the till shows, and finds an entry by value or
 * by label. Every call of GetAfterCashInBehaviours builds new instances, so entries from two calls
 * are never the same object and should be compared by Value.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    /// <summary>What a sales type does once an order is cashed in, with the names offered (as LevelMode).</summary>
    public class AfterCashInBehaviour
    {
        public EAfterCashInBehaviour Value { get; set; }

        public string DisplayName { get; set; }

        public static IEnumerable<AfterCashInBehaviour> GetAfterCashInBehaviours()
        {
            return new[]
            {
                new AfterCashInBehaviour { Value = EAfterCashInBehaviour.Nothing, DisplayName = "AUCUNE" },
                new AfterCashInBehaviour { Value = EAfterCashInBehaviour.Close, DisplayName = "FERMER" },
                new AfterCashInBehaviour { Value = EAfterCashInBehaviour.New, DisplayName = "NOUVELLE COMMANDE" },
                new AfterCashInBehaviour { Value = EAfterCashInBehaviour.Disconnect, DisplayName = "DÉCONNEXION" }
            };
        }

        public static AfterCashInBehaviour GetById(EAfterCashInBehaviour value) => GetAfterCashInBehaviours().FirstOrDefault(it => it.Value == value);

        /// <summary>
        /// The label must match exactly, case included, so "fermer" gives null, as does any unknown
        /// name.
        /// </summary>
        public static AfterCashInBehaviour GetByName(string value) => GetAfterCashInBehaviours().FirstOrDefault(it => it.DisplayName == value);
    }
}
