/*
 * Display row that is either the parent line or one of its modifier lines, chosen by Type; the two
 * Is flags follow Type, so reassigning Type switches the kind of row.
 */
namespace Brimera.Objects.Models.ModelViews;

public class ModifierViewItem(SalesOrderDetailWithModifierModel model, EModifierViewItemType type, ModifierSalesOrderDetailModel modifierSalesOrderDetail)
{
    public EModifierViewItemType Type { get; set; } = type;
    public bool IsSalesOrderDetail => Type == EModifierViewItemType.SalesOrderDetail;
    public bool IsModifierSalesOrderDetail => Type == EModifierViewItemType.ModifierSalesOrderDetail;
    public SalesOrderDetailWithModifierModel Model { get; set; } = model;
    public ModifierSalesOrderDetailModel ModifierSalesOrderDetail { get; set; } = modifierSalesOrderDetail;
}
