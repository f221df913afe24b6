/*
 * Defines two serializable report lines of quantity, label and amount. QtyNameValueLine keeps its
 * values in backing fields and raises NotifyPropertyChanged only on a real change.
 * QtyOptNameValueLine uses plain auto-properties, holds the quantity as an int and adds a Count.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Ligne d'Etat présentant Quantité Libellé Montant.
    /// </summary>
    [DataContract]
    public class QtyNameValueLine : BaseObject
    {
        private string _Name;
        private decimal _Value;
        private double _Qty;
        [DataMember]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        [DataMember]
        public decimal Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Decimal equality ignores scale, so assigning 1.00 over 1.0 raises nothing.
                if (_Value != value)
                {
                    _Value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }
        [DataMember]
        public double Qty
        {
            get
            {
                return _Qty;
            }
            set
            {
                // Double != is true for NaN against NaN, so assigning NaN again raises Qty every
                // time.
                if (_Qty != value)
                {
                    _Qty = value;
                    NotifyPropertyChanged("Qty");
                }
            }
        }
    }
    /// <summary>
    /// Ligne d'Etat présentant Quantité Libellé Montant Compteur.
    /// </summary>
    [DataContract]
    public class QtyOptNameValueLine : BaseObject
    {
        /// <summary>
        /// Name starts empty rather than null. Value is left at its decimal default of zero, and
        /// Qty and Count are set to zero.
        /// </summary>
        public QtyOptNameValueLine()
        {
            this.Name = string.Empty;
            this.Qty = 0;
            this.Count = 0;
        }

        #region Properties
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public int Qty { get; set; }

        [DataMember]
        public int Count { get; set; }


        #endregion
    }
}
