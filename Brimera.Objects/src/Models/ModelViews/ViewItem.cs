/*
 * Display row over an adjective order line, showing either the line itself or one of its
 * adjectives.
 */
namespace Brimera.Objects.Models.ModelViews;

public class ViewItem(AdjectiveSalesOrderDetailModel model, EViewItemType type, AdjectiveSalesOrderDetailAdjectiveModel salesOrderDetailAdjective)
{
    public EViewItemType Type { get; set; } = type;
    public bool IsSalesOrderDetail => Type == EViewItemType.SalesOrderDetail;
    public bool IsSalesOrderDetailAdjective => Type == EViewItemType.SalesOrderDetailAdjective;
    public AdjectiveSalesOrderDetailModel Model { get; set; } = model;
    public AdjectiveSalesOrderDetailAdjectiveModel SalesOrderDetailAdjective { get; set; } = salesOrderDetailAdjective;

    public Guid GetItemId()
    {
        // Detail rows, which carry a null adjective, return the line's id; adjective rows return
        // the adjective's id, so for them the adjective must be non-null.
        return !IsSalesOrderDetailAdjective ? Model.SalesOrderDetailId : SalesOrderDetailAdjective.SalesOrderDetailAdjectiveId;
    }
}
