/*
 * Bindable modifier group for an order line that aggregates its chosen modifier lines; only Index
 * and IsCompleted raise change notifications.
 */
using System.Collections.ObjectModel;

namespace Brimera.Objects.Models.ModelViews;

public class ProductModifierModel : BaseObject
{
    private int _Index;
    private bool _IsCompleted;

    public Product Product { get; set; }
    public bool IsLoaded { get; set; }
    public ProductModifier ProductModifier { get; set; }
    public SalesOrderDetailWithModifierModel Parent { get; set; }
    public ObservableCollection<ModifierSalesOrderDetailModel> ModifierSalesOrderDetailModels { get; set; } = [];

    public int Index
    {
        get
        {
            return _Index;
        }
        set
        {
            if (_Index != value)
            {
                _Index = value;

                NotifyPropertyChanged(nameof(Index));
            }
        }
    }

    public bool IsCompleted
    {
        get
        {
            return _IsCompleted;
        }
        set
        {
            if (_IsCompleted != value)
            {
                _IsCompleted = value;

                NotifyPropertyChanged(nameof(IsCompleted));
            }
        }
    }

    /// <summary>
    /// Recomputed from the lines on each read, and never announced here.
    /// </summary>
    public decimal TotalPrice => ModifierSalesOrderDetailModels.Sum(it => it.TotalPrice);
    /// <summary>
    /// Quantities are summed as doubles, then rounded half away from zero: 1.5 gives 2 and 2.5
    /// gives 3.
    /// </summary>
    public int TotalQty => (int)Math.Round(ModifierSalesOrderDetailModels.Sum(it => it.Qty), 0, MidpointRounding.AwayFromZero);
    /// <summary>
    /// Reads ProductModifier, so it must be set first; IsRadio additionally needs GMaxSelCount
    /// equal to 1.
    /// </summary>
    public bool IsOnOff => ProductModifier.IMaxSelCount == 1;
    public bool IsRadio => ProductModifier.GMaxSelCount == 1 && ProductModifier.IMaxSelCount == 1;
}
