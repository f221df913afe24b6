namespace Brimera.Objects;

/// <summary>
/// Numbered 0 to 5. ESalesLocationItemType depends on SalesOrderDetail being 0.
/// </summary>
public enum ESalesOrderItemType
{
    SalesOrderDetail = 0,
    SalesOrderDetailItem = 1,
    SalesOrderDetailAdjective = 2,
    SalesOrderDetailSpecialOffer = 3,
    SalesOrderDetailLevel = 4,
    SalesOrderLine = 5
}
