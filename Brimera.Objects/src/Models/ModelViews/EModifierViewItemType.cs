/*
 * Kind of item in a modifier view: an order line or a modifier line.
 */
namespace Brimera.Objects.Models.ModelViews
{
    public enum EModifierViewItemType
    {
        SalesOrderDetail = 0,
        ModifierSalesOrderDetail = 1,      
    }
}
