/*
 * Totals a ticket's detail lines: the grand total of every line, then revenue, off-sales and gift
 * card totals chosen by each line's OffSales and GiftCard flags. These are printed as a title with
 * the grand total, followed by the non-zero categories.
 */
namespace Brimera.Objects.Services.Models;

public class TotalSalesReportModel : ReportModelBase
{
    /// <summary>
    /// A line counting in the revenue: not an off-sales operation, not a gift card.
    /// </summary>
    public static bool IsRevenue(SalesDetailLine line)
    {
        return !line.OffSales && !line.GiftCard;
    }

    public TotalSalesReportModel()
    {
    }

    public TotalSalesReportModel(List<SalesDetailLine> salesDetailLines)
    {
        Title = "TOTAL TICKET";
        TotalAll = salesDetailLines.Sum(it => it.TotalDue);
        TotalSales = salesDetailLines.Where(IsRevenue).Sum(it => it.TotalDue);
        // A line that is both off-sales and gift card counts only in TotalAll. Lines of 100
        // revenue, 20 off-sales, 30 gift card and 5 both give TotalAll 155 but categories summing
        // to 150.
        TotalOffSales = salesDetailLines.Where(it => it.OffSales && !it.GiftCard).Sum(it => it.TotalDue);
        TotalGiftCard = salesDetailLines.Where(it => !it.OffSales && it.GiftCard).Sum(it => it.TotalDue);
        BuildLineItems();
    }

    private void BuildLineItems()
    {
        // Cleared first so a second call does not duplicate lines.
        LineItems.Clear();
        LineItems.Add(new TextLineItem($"{Title} : {TotalAll:0.00}", ETextAlignment.Center, EFontSize.Header3));
        LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));
        // Categories equal to zero are left out, while the title line is always printed.
        if (TotalSales != 0)
        {
            LineItems.Add(new NameValueTextLineItem("TOTAL CA :", string.Empty, $"{TotalSales:0.00}", ETextAlignment.Left, EFontSize.Header3));
        }

        if (TotalOffSales != 0)
        {
            LineItems.Add(new NameValueTextLineItem("TOTAL HORS CA :", string.Empty, $"{TotalOffSales:0.00}", ETextAlignment.Left, EFontSize.Header3));
        }

        if (TotalGiftCard != 0)
        {
            LineItems.Add(new NameValueTextLineItem("CARTES CADEAUX:", string.Empty, $"{TotalGiftCard:0.00}", ETextAlignment.Left, EFontSize.Header3));
        }
    }

    public decimal TotalAll { get; set; }

    public decimal TotalSales { get; set; }

    public decimal TotalOffSales { get; set; }

    public decimal TotalGiftCard { get; set; }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var d = new List<TextItem>();
        d.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        return d;
    }
}
