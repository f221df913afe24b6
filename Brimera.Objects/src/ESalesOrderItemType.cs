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
    SalesOrderLine = 5,
    // Names the till's cart gives: a line's sub-lines (set elements), adjectives, offers and levels.
    SubSalesOrderDetail = SalesOrderDetailItem,
    SetDetailElement = SalesOrderDetailItem,
    Adjective = SalesOrderDetailAdjective,
    SpecialOffer = SalesOrderDetailSpecialOffer,
    Level = SalesOrderDetailLevel,
}
