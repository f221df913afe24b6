/*
 * Holds one denomination line of a cash device. It has a unit value, the counts held in the
 * recycler and the cassette, and a quantity picked up, and the totals are computed from these on
 * each read. Each quantity setter raises change notifications for the computed totals that depend
 * on it, so a bound view refreshes them. For example, UnitValue 2, RecyclerQty 10 and CaseteQty 5
 * give TotalQty 15, TotalValue 30, TotalRecycler 20 and TotalCasete 10. PickupQty 4 then gives
 * RemainingQty 11 and TotalPickupValue 8.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Line d'extractiion de la caisse.
    /// </summary>
    [DataContract]
    public class CashDroLevelItem : BaseObject
    {
        private decimal _UnitValue;
        [Display(Name = "Valeur")]
        [DataMember]
        public decimal UnitValue
        {
            get
            {
                return _UnitValue;
            }
            set
            {
                // An unchanged value is ignored, so assigning the same amount raises no
                // notifications.
                if (_UnitValue != value)
                {
                    _UnitValue = value;
                    // Every total is scaled by the unit value, so all four computed totals are
                    // notified along with the property itself.
                    NotifyPropertyChanged("UnitValue");
                    NotifyPropertyChanged("TotalValue");
                    NotifyPropertyChanged("TotalQty");
                    NotifyPropertyChanged("TotalCasete");
                    NotifyPropertyChanged("TotalRecycler");
                }
            }
        }

        private int _RecyclerQty;
        [Display(Name = "Qté recycleur")]
        [DataMember]
        public int RecyclerQty
        {
            get
            {
                return _RecyclerQty;
            }
            set
            {
                if (_RecyclerQty != value)
                {
                    _RecyclerQty = value;
                    // TotalCasete does not use the recycler count, so it is not notified here.
                    NotifyPropertyChanged("RecyclerQty");
                    NotifyPropertyChanged("TotalValue");
                    NotifyPropertyChanged("TotalQty");
                    NotifyPropertyChanged("TotalRecycler");
                }
            }
        }

        private int _CaseteQty;
        [Display(Name = "Qté cassette")]
        [DataMember]
        public int CaseteQty
        {
            get
            {
                return _CaseteQty;
            }
            set
            {
                if (_CaseteQty != value)
                {
                    _CaseteQty = value;
                    NotifyPropertyChanged("CaseteQty");
                    NotifyPropertyChanged("TotalValue");
                    NotifyPropertyChanged("TotalQty");
                    NotifyPropertyChanged("TotalCasete");
                }
            }
        }

        /// <summary>
        /// TotalValue = TotalQty * UnitValue.
        /// </summary>
        [Display(Name = "Tot. valeur")]
        public decimal TotalValue
        {
            get
            {
                // The int quantity is converted to decimal, so the product is exact.
                return TotalQty * UnitValue;
            }
        }

        /// <summary>
        /// TotalQty = RecyclerQty + CaseteQty.
        /// </summary>
        [Display(Name = "Tot. qté")]
        [DataMember]
        public int TotalQty
        {
            get
            {
                // Both counts are summed as entered, with no range check.
                return CaseteQty + RecyclerQty;
            }
        }

        /// <summary>
        /// TotalRecycler = RecyclerQty * UnitValue.
        /// </summary>
        [Display(Name = "Tot. recycleur")]
        public decimal TotalRecycler
        {
            get
            {
                return RecyclerQty * UnitValue;
            }
        }

        /// <summary>
        /// TotalCasete = CaseteQty * UnitValue.
        /// </summary>
        [Display(Name = "Tot. cassette")]
        public decimal TotalCasete
        {
            get
            {
                return CaseteQty * UnitValue;
            }
        }

        /// <summary>
        /// Niveau mini pour ce type (>= UnitValue).
        /// </summary>
        [Display(Name = "Niv. min")]
        public int MinLevel { get; set; }

        /// <summary>
        /// Niveau nominale pour ce type (>= UnitValue).
        /// </summary>
        [Display(Name = "Fond de caisse")]
        public int NominalLevel { get; set; }

        /// <summary>
        /// Indication si le niveau est atteint.
        /// </summary>
        [Display(Name = "Etat")]
        public string State { get; set; }

        private int _PickupQty;
        [Display(Name = "Qté sélectionnée")]
        [DataMember]
        public int PickupQty
        {
            get
            {
                return _PickupQty;
            }
            set
            {
                if (_PickupQty != value)
                {
                    // Only the pickup-derived values are notified, because the stock totals do not
                    // use PickupQty.
                    _PickupQty = value;
                    NotifyPropertyChanged("PickupQty");
                    NotifyPropertyChanged("RemainingQty");
                    NotifyPropertyChanged("TotalPickupValue");
                }
            }
        }

        [Display(Name = "Qté restante")]
        [DataMember]
        public int RemainingQty
        {
            get
            {
                // Nothing clamps this value, so picking 20 from a stock of 15 gives -5.
                return TotalQty - PickupQty;
            }
        }

        [Display(Name = "Tot. valeur sélectionnée")]
        public decimal TotalPickupValue
        {
            get
            {
                // Uses only the picked count, whatever the stock holds.
                return PickupQty * UnitValue;
            }
        }
    }
}
