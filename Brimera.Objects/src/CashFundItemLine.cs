using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Ligne du relevé /fund/items paginé : le mouvement lui-même enrichi du cumul d'espèces
    /// après le mouvement (window function côté serveur). TotalAfter est null quand le
    /// contexte a été tronqué — un prélèvement sous-estimerait sinon le manque en caisse.
    /// </summary>
    [DataContract]
    public class CashFundItemLine : CashFundItem
    {
        /// <summary>
        /// TotalAfterCashFundItem carries [DataMember] since the class is a [DataContract], so
        /// DataContractSerializer includes it.
        /// </summary>
        private decimal? _TotalAfterCashFundItem;

        [DataMember]
        public decimal? TotalAfterCashFundItem
        {
            get { return _TotalAfterCashFundItem; }
            set
            {
                if (_TotalAfterCashFundItem == value)
                    return;
                _TotalAfterCashFundItem = value;
                NotifyPropertyChanged(nameof(TotalAfterCashFundItem));
            }
        }
    }
}
