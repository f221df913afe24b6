using System.Runtime.Serialization;

namespace Brimera.Objects
{
    // Fond de caisse d'un type utilisé pour la première fois, avec la valeur suggérée pour l'inventaire.
    [DataContract]
    public class CashBookFirstUseLine
    {
        /// <summary>
        /// A payment type with no known cash fund, and the value offered as a starting point for
        /// its first inventory.
        /// </summary>
        [DataMember] public string Type { get; set; }
        [DataMember] public decimal SuggestedValue { get; set; }
    }
}
