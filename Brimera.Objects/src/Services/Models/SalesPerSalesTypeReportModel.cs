/*
 * Turns sales detail lines into a per-sales-type summary. Revenue lines are grouped by sales type
 * name, and each row counts distinct orders and sums the amount due. Rows are sorted by name, then
 * the constructor fills each row's share of the total and the print line items that ToTextItems
 * renders.
 */
namespace Brimera.Objects.Services.Models;

public class SalesPerSalesTypeReportModel : ReportModelBase
{
    public class SalesTypeRow
    {
        public string Name { get; set; }
        public int TicketCount { get; set; }
        public decimal TotalDue { get; set; }
        /// <summary>
        /// Null while the total is zero, which leaves the percent column blank instead of dividing
        /// by zero.
        /// </summary>
        public decimal? Share { get; set; }
    }

    public List<SalesTypeRow> Rows { get; set; } = [];

    public SalesPerSalesTypeReportModel()
    {
    }

    public SalesPerSalesTypeReportModel(List<SalesDetailLine> salesDetailLines)
    {
        Title = "VENTES PAR TYPE DE VENTE";
        // A null sales type name falls into the same empty-name row, and an order with several
        // lines of one type counts once in TicketCount.
        Rows = salesDetailLines
            .Where(TotalSalesReportModel.IsRevenue)
            .GroupBy(it => it.SalesTypeName ?? string.Empty)
            .Select(g => new SalesTypeRow
            {
                Name = g.Key,
                TicketCount = g.Select(it => it.SalesOrderId).Distinct().Count(),
                TotalDue = g.Sum(it => it.TotalDue)
            })
            .OrderBy(r => r.Name)
            .ToList();
        TotalSales = Rows.Sum(r => r.TotalDue);
        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));
        LineItems.Add(new TextLineItem($"TOTAL : {TotalSales:0.00}", ETextAlignment.Center, EFontSize.Header3));
        foreach (SalesTypeRow row in Rows)
        {
            if (TotalSales != 0)
            {
                // For example 30.00 of a 120.00 total gives 0.25, printed with the P format.
                row.Share = row.TotalDue / TotalSales;
            }

            LineItems.Add(new QtyNameValuePercentTextLineItem(
                qty: row.TicketCount.ToString(),
                name: row.Name,
                value: row.TotalDue.ToString("0.00"),
                percent: row.Share.HasValue ? row.Share.Value.ToString("P") : string.Empty,
                textAlignment: ETextAlignment.Left,
                fontSize: EFontSize.Normal));
        }
    }

    public decimal TotalSales { get; set; }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        return TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode);
    }
}
