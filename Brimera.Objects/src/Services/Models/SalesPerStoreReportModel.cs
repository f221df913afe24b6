/*
 * Prints a per-site total list straight to text items from SalesDetailLines and TotalSales, which
 * the caller fills, since the constructor only sets the title and no line items are built.
 */
namespace Brimera.Objects.Services.Models;

public class SalesPerStoreReportModel : ReportModelBase
{
    public List<SalesDetailLine> SalesDetailLines { get; set; } = [];

    public SalesPerStoreReportModel()
    {
        Title = "TOTAL PAR SITE (TTC)";
    }

    public decimal TotalSales { get; set; }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var textItems = new List<TextItem>();
        textItems.Add(TextItemsHelper.Default.GetTextItem(Title, ETextAlignment.Center, EFontSize.Header3, EFontWeight.Normal, EFontStyle.Normal, true, false));
        textItems.Add(TextItemsHelper.Default.GetTextItemEmpty(compactMode));
        // TotalSales is printed as set and is not recomputed from the lines.
        textItems.Add(TextItemsHelper.Default.GetTextItemForNameValue("TOTAL :", TotalSales.ToString("0.00"), " ", compactMode, EFontSize.Header3));
        textItems.Add(TextItemsHelper.Default.GetTextItemEmpty(compactMode));
        // Each row has three columns: the line's Name at width 18 in compact mode or 28 otherwise,
        // a colon at width 2, and the amount due right-aligned at width 12.
        int quantityWidth = compactMode ? 18 : 28;
        const int valueWidth = 2;
        const int percentWidth = 12;
        foreach (SalesDetailLine salesDetailLine in SalesDetailLines)
        {
            TextItem quantityItem = TextItemsHelper.Default.GetTextItem(salesDetailLine.Name);
            TextItem valueItem = TextItemsHelper.Default.GetTextItem(":", ETextAlignment.Right);
            TextItem percentItem = TextItemsHelper.Default.GetTextItem(salesDetailLine.TotalDue.ToString("0.00"), ETextAlignment.Right);
            textItems.AddRange(TextItemsHelper.Default.GetTextItemsForTable(quantityItem, quantityWidth, valueItem, valueWidth, percentItem, percentWidth));
        }

        return textItems;
    }
}
