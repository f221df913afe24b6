using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Ligne de l'option d'impression "PreuveDeValeur".
    /// Taux de TVA + TVA + TTC + HT pour chaque taux appliqué dans la vente.
    /// </summary>
    [DataContract]
    public class ProofValueLine : BaseObject
    {
        public ProofValueLine()
        {

        }

        #region Properties

        /// <summary>
        /// Taux de TVA appliqué.
        /// </summary>
        [DataMember]
        public double TaxRate { get; set; }

        /// <summary>
        /// Montant de TVA pour le taux donné.
        /// </summary>
        [DataMember]
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// Montant TTC pour le taux donné.
        /// </summary>
        [DataMember]
        public decimal AllTaxesIncluded { get; set; }

        /// <summary>
        /// Montant HT pour le taux donné.
        /// </summary>
        [DataMember]
        public decimal ExcludingTax { get; set; }

        /// <summary>
        /// This field has no use visible in this type.
        /// </summary>
        [DataMember]
        public int TotalFractionInfo { get; set; }

        /// <summary>
        /// Optionnellement libellé alternatif.
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        #endregion
        /// <summary>
        /// Argument order differs from placeholder order: {3} is the rate, and "p" multiplies it by
        /// 100, so 0.2 shows as 20 %. The rate must therefore be a fraction, not 20. The current
        /// culture formats the currency.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{3:p} - TTC : {0:c}, HT : {1:c}, TVA : {2:c}", this.AllTaxesIncluded, this.ExcludingTax, this.TaxAmount, this.TaxRate);
        }
    }
}
