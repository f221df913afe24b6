using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    // Ligne du journal de caisse mensuel
    [DataContract]
    public class CashBookMonthLine
    {
        /// <summary>
        /// The cash book lists these in the order set by CashBookMonth.InBookOrder, which sorts by
        /// InventoryDate when it is set and by this Date otherwise.
        /// </summary>
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public string Type { get; set; }
        [DataMember] public decimal Opening { get; set; }
        [DataMember] public decimal Sales { get; set; }
        [DataMember] public decimal Contributions { get; set; }
        [DataMember] public decimal Withdrawals { get; set; }
        [DataMember] public decimal Difference { get; set; }
        [DataMember] public decimal Balance { get; set; }
        /// <summary>
        /// This is null on lines that are not inventory lines, so a null count here is different
        /// from counting zero.
        /// </summary>
        [DataMember] public decimal? Counted { get; set; }   // renseigné pour les lignes d'inventaire
        [DataMember] public string Reason { get; set; }      // raison saisie lors de l'inventaire
        [DataMember] public bool IsInventory { get; set; }   // ligne d'inventaire
        /// <summary>
        /// A live line is computed on the fly, so it does not come from a saved entry.
        /// </summary>
        [DataMember] public bool IsLive { get; set; }        // ligne calculée en direct
        [DataMember] public DateTime? InventoryDate { get; set; } // date réelle du comptage
    }
}
