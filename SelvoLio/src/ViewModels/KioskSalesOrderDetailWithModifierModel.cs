/*
 * Holds a sales order line being configured together with its modifier choices, and computes its
 * running total for display. The total reads AddInfo and the modifier models, not the Name and Qty
 * properties declared here.
 */
using System;
using System.Linq;
using Brimera.Objects;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels
{
    public class KioskSalesOrderDetailWithModifierModel : BaseObject
    {
        public Guid? SalesOrderDetailId { get; set; }
        public string Name { get; set; } = string.Empty;
        public double Qty { get; set; }
        public AddSalesOrderDetailInfo AddInfo { get; set; } = new AddSalesOrderDetailInfo();
        public ObservableCollection<KioskProductModifierModel> ProductModifierModels { get; set; } = new ObservableCollection<KioskProductModifierModel>();

        public KioskSalesOrderDetailWithModifierModel()
        {
        }

        public void NotifyFirstLoaded()
        {
        }

        /// <summary>
        /// Re-émet PropertyChanged("TotalPrice") afin que l'UI se mette à jour dynamiquement
        /// quand un AdjectiveComment est modifié sur l'un des ProductModifierModels.
        /// </summary>
        public void RefreshTotalPrice()
        {
            NotifyPropertyChanged(nameof(TotalPrice));
        }

        public decimal TotalPrice
        {
            get
            {
                var unitPrice = AddInfo.UnitPrice;
                if (AddInfo.IsFree.GetValueOrDefault()) unitPrice = 0m;
                // Multiplies the quantity by the unit price (zeroed when the line is free) plus
                // every modifier's total, then rounds to two decimals with midpoints away from
                // zero; the discount is added once afterwards, not per unit. For example, Qty 1,
                // price 2.00, modifiers totalling 0.125 and a discount of -0.50 give 2.13 - 0.50 =
                // 1.63.
                return Math.Round((decimal)AddInfo.Qty * (unitPrice + ProductModifierModels.Sum(it => it.TotalPrice)), 2, MidpointRounding.AwayFromZero) + AddInfo.DiscountValue;
            }
        }
    }
}
