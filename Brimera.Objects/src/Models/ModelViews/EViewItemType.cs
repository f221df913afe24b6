/*
 * Kind of item in a view: an order line or an order line adjective.
 */
namespace Brimera.Objects.Models.ModelViews
{
    public enum EViewItemType
    {
        SalesOrderDetail = 0,
        SalesOrderDetailAdjective = 1,
    }
}
