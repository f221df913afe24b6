/*
 * Order line with its adjectives, which ToViewItems flattens into one list for display.
 */
namespace Brimera.Objects.Models.ModelViews;

public class AdjectiveSalesOrderDetailModel
{
    public Guid SalesOrderDetailId { get; set; }
    public double Qty { get; set; }
    public string Name { get; set; }
    public List<AdjectiveSalesOrderDetailAdjectiveModel> SalesOrderDetailAdjectives { get; set; } = [];

    /// <summary>
    /// The line's own row comes first, with a null adjective, followed by one row per adjective in
    /// list order; an empty list yields only the line row.
    /// </summary>
    public IEnumerable<ViewItem> ToViewItems()
    {
        List<ViewItem> viewItems =
        [
            new ViewItem(this, EViewItemType.SalesOrderDetail, null)
        ];

        foreach (var salesOrderDetailAdjective in SalesOrderDetailAdjectives)
        {
            viewItems.Add(new ViewItem(this, EViewItemType.SalesOrderDetailAdjective, salesOrderDetailAdjective));
        }

        return viewItems;
    }
}
