/*
 * Builds the sales-by-article report from sales detail lines. It prints a grand total of TotalDue,
 * then category, sub-category and product rows. Each level is grouped by its name and sorted by
 * key, showing the summed TotalDue and, for products, the summed quantity. The one-argument
 * constructor uses the default title and no description.
 */
namespace Brimera.Objects.Services.Models;

public class SalesDetailReportModel : ReportModelBase
{
    public SalesDetailReportModel() { }

    public SalesDetailReportModel(IEnumerable<SalesDetailLine> allSalesDetailLines) : this(allSalesDetailLines,null, null)
    {
    }

    public SalesDetailReportModel(IEnumerable<SalesDetailLine> allSalesDetailLines, string ? title, string? description = null)
    {
        Title = (title ?? "DETAIL PAR ARTICLE");

        var salesDetailLines = allSalesDetailLines;

        decimal total = allSalesDetailLines.Select(it => it.TotalDue).DefaultIfEmpty().Sum();

        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));

        // An empty or null description becomes a null text line, which keeps a spacer under the
        // title.
        LineItems.Add(new TextLineItem(string.IsNullOrEmpty(description) ? null : description,
            ETextAlignment.Center, EFontSize.Small));

        LineItems.Add(new NameValueTextLineItem("TOTAL", " ", $"{total:0.00}", ETextAlignment.Left,
            EFontSize.Normal, EFontWeight.Bold));

        LineItems.Add(new TextLineItem());
        var grp1 = salesDetailLines.GroupBy(sod => sod.ProductCategoryName);
        foreach (var g in grp1.OrderBy(g => g.Key))
        {
            var label = g.Key;
            // Category totals sum TotalDue over all the lines in the category, so they equal the
            // sum of their sub-category totals.
            var gtotal = g.Sum(it => it.TotalDue);

            LineItems.Add(new NameValueTextLineItem(label, " ", $"{gtotal:0.00}", ETextAlignment.Left,
                EFontSize.Normal, EFontWeight.Bold));

            foreach (var g2 in g.GroupBy(it => it.ProductSubCategoryName).OrderBy(it=>it.Key))
            {
                var subLabel = g2.Key;
                var gtotal2 = g2.Sum(it => it.TotalDue);

                LineItems.Add(new NameValueTextLineItem(subLabel, " ", $"{gtotal2:0.00}", ETextAlignment.Left,
                    EFontSize.Normal, EFontWeight.Bold, 10));

                foreach (var g3 in g2.GroupBy(it => it.Name).OrderBy(g => g.Key))
                {
                    var label3 = g3.Key;
                    var gqty3 = g3.Sum(it => it.Qty);
                    var gtotal3 = g3.Sum(it => it.TotalDue);

                    // Quantities print with at most three decimals, e.g. 1.5 as 1.5 and 2 as 2;
                    // amounts always print with two.
                    LineItems.Add(new QtyNameValueTextLineItem($"{gqty3:0.###}", label3, $"{gtotal3:0.00}", ETextAlignment.Left,
                        EFontSize.Normal));
                }
            }

            // Blank line separating categories.
            LineItems.Add(new TextLineItem());
        }
    }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var textItems = new List<TextItem>();

        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        // Returns a new list copied from the converted items.
        return [.. textItems];
    }
}
