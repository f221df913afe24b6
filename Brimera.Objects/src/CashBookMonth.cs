using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    // Journal de caisse d'un mois pour un conteneur donné.
    [DataContract]
    public class CashBookMonth
    {
        public CashBookMonth()
        {
            // The lists start empty so callers can add to them without checking for null.
            Lines = new List<CashBookMonthLine>();
            FirstUseLines = new List<CashBookFirstUseLine>();
            Zs = new List<CashBookMonthZ>();
        }

        // Conteneur auquel le journal correspond
        [DataMember] public string CashDrawerCode { get; set; }
        /// <summary>
        /// Year and Month together identify the calendar month of this book for the drawer in
        /// CashDrawerCode.
        /// </summary>
        [DataMember] public int Year { get; set; }
        [DataMember] public int Month { get; set; }
        [DataMember] public List<CashBookMonthLine> Lines { get; set; }
        // Un inventaire de démarrage est nécessaire
        [DataMember] public bool NeedsFirstInventory { get; set; }
        // Types dont le fond de caisse est inconnu et dont le premier mouvement est dans le mois affiché
        [DataMember] public List<CashBookFirstUseLine> FirstUseLines { get; set; }
        // Fond de caisse d'ouverture, null s'il est indisponible
        [DataMember] public decimal? CashFundOpening { get; set; }
        // Z associés à la période
        [DataMember] public List<CashBookMonthZ> Zs { get; set; }
        // Solde du coffre
        [DataMember] public decimal VaultBalance { get; set; }

        // Ordre des lignes : date (date d'inventaire si renseignée), espèces en premier, puis type
        public static List<CashBookMonthLine> InBookOrder(IEnumerable<CashBookMonthLine> lines)
        {
            // Cash lines ("ESP") come before other types on the same date. The ordinal string
            // comparison keeps the order of the remaining types the same whatever the culture.
            return lines
                .OrderBy(line => line.InventoryDate ?? line.Date)
                .ThenBy(line => line.Type == "ESP" ? 0 : 1)
                .ThenBy(line => line.Type, System.StringComparer.Ordinal)
                .ToList();
        }

        /// <summary>
        /// The lines must already be in book order, because the last line of each type holds its
        /// closing balance. For example, cash balances 100 then 130 and a card balance of 40 give
        /// 130 + 40 = 170. No lines give 0.
        /// </summary>
        public static decimal TotalBalance(IEnumerable<CashBookMonthLine> orderedLines)
        {
            return orderedLines
                .GroupBy(line => line.Type)
                .Sum(mode => mode.Last().Balance);
        }
    }
}
