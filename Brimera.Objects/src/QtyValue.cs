using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Element de comptage pour les lecteurs de codes barres. Volontairement utilisable pour traiter 
    /// le prix au poids.
    /// </summary>
    [DataContract]
    public class QtyValue : BaseObject
    {
        #region Construction
        public QtyValue()
        {

        }
        #endregion
        #region Propriety
        [DataMember]
        public decimal? Value
        {
            get;
            set;
        }

        [DataMember]
        public double? Qty
        {
            get;
            set;
        }
        /// <summary>
        /// Quantité totale. Pour un produit au poids, la quantité (Qty) est en kg et Value est le prix au kilo 
        /// le résultat est donc dans la monnaie locale.
        /// </summary>
        public double Total
        {
            get
            {
                // A missing Value counts as 1, so Total is then just the quantity. A missing Qty
                // gives 0. For example, 1.5 kg at 4.20 gives 6.3.
                return (this.Qty ?? 0.0) * (double)(this.Value ?? 1M);
            }
        }

        /// <summary>
        /// Total comme demandé plus haut arrondi a deux décimales
        /// </summary>
        public decimal TotalAsDecimal
        {
            get
            {
                var qty = this.Qty ?? 0.0;
                var val = this.Value ?? 1M;

                // Rounds half away from zero to cents, so 0.125 becomes 0.13. The cast from double
                // to decimal throws for quantities beyond the decimal range.
                return Math.Round((decimal)qty * val, 2, MidpointRounding.AwayFromZero);
            }
        }
        #endregion
    }
}
