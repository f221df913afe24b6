/*
 * Order line with its modifier groups. AddInfo must be set before TotalPrice is read, and
 * RefreshTotalPrice has to be called after any price change because nothing else announces
 * TotalPrice.
 */
using System.Collections.ObjectModel;

namespace Brimera.Objects.Models.ModelViews;

public class SalesOrderDetailWithModifierModel : BaseObject
{
    public Guid? SalesOrderDetailId { get; set; }
    public double Qty { get; set; }
    public string Name { get; set; }
    public AddSalesOrderDetailInfo AddInfo { get; set; }
    public ObservableCollection<ProductModifierModel> ProductModifierModels { get; set; } = [];

    public void NotifyFirstLoaded()
    {
    }

    public void RefreshTotalPrice()
    {
        NotifyPropertyChanged(nameof(TotalPrice));
    }

    public decimal TotalPrice
    {
        get
        {
            var unitPrice = AddInfo.UnitPrice;

            if (AddInfo.IsFree == true)
            {
                unitPrice = 0;
            }

            var totalPriceModifiers = ProductModifierModels.Sum(it => it.TotalPrice);

            // For example, Qty 2, unit 3.50 and modifiers 0.75 give 8.50, and a DiscountValue of
            // -1.00 then gives 7.50. A free line zeroes only the unit price, so it still pays for
            // its modifiers.
            var priceWithoutDiscount = Math.Round((decimal)AddInfo.Qty * (unitPrice + totalPriceModifiers), 2, MidpointRounding.AwayFromZero);

            return priceWithoutDiscount + AddInfo.DiscountValue;
        }
    }
}
