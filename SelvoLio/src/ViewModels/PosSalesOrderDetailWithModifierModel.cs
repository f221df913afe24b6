using Brimera.Objects;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels
{
    public class PosSalesOrderDetailWithModifierModel : BaseObject
    {
        /// <summary>
        /// Intentionally empty; all fields start from their initialisers.
        /// </summary>
        public PosSalesOrderDetailWithModifierModel()
        {
        }

        public Guid? SalesOrderDetailId { get; set; }

        public string Name { get; set; } = string.Empty;

        public AddSalesOrderDetailInfo AddInfo { get; set; } = new AddSalesOrderDetailInfo();

        public ObservableCollection<PosProductModifierModel> ProductModifierModels { get; set; } = new ObservableCollection<PosProductModifierModel>();

        /// <summary>
        /// Not used by TotalPrice, which multiplies by AddInfo.Qty instead.
        /// </summary>
        public double Qty { get; set; }

        public void NotifyFirstLoaded()
        {
        }

        /// <summary>
        /// Déclenche manuellement la notification de TotalPrice pour forcer la mise à jour
        /// lorsque la hiérarchie imbriquée change.
        /// </summary>
        public void RefreshTotalPrice()
        {
            NotifyPropertyChanged(nameof(TotalPrice));
        }

        /// <summary>
        /// Prix total pour cette ligne d'article/modifier.
        /// Calcul : Quantité × (PrixUnitaire + Σ(TotalPrice des modifiers)) + Remise
        /// </summary>
        public decimal TotalPrice
        {
            get
            {
                // Prix unitaire propre à ce produit (0 si offert)
                decimal selfPrice = AddInfo.UnitPrice;

                // Only an explicit true zeroes the price; null or false keep the unit price.
                if (AddInfo.IsFree == true)
                {
                    selfPrice = 0;
                }

                // Rounded to two decimals before the discount is added, e.g. Qty 3 × (1.005 +
                // 0.50) = 4.515 gives 4.52, then a discount of -1.00 gives 3.52. Modifier totals
                // are not individually rounded here.
                decimal totalPrice = Math.Round(
                    (decimal)AddInfo.Qty * (
                        selfPrice +
                        ProductModifierModels.Sum(it => it.TotalPrice)
                    ), 2, MidpointRounding.AwayFromZero
                )
                    + AddInfo.DiscountValue;

                return totalPrice;
            }
        }
    }
}
