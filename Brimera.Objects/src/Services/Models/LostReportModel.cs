/*
 * Builds the printable losses report from lost sales: a title, the number of lost tickets, a
 * summary of lost detail lines by reason, then a breakdown by product category and product with a
 * total for each category. The constructor fills the inherited LineItems list in print order.
 * ToTextItems later turns that list into text items through the shared TextItemsHelper.
 */
namespace Brimera.Objects.Services.Models;

public class LostReportModel : ReportModelBase
{
    public LostReportModel() { }

    public LostReportModel(IEnumerable<SalesHeaderLine> lostSalesOrderHeaderLines,
        IEnumerable<SalesDetailLine> lostSalesOrderDetailLines)
    {
        Title = "DETAIL DES PERTES";

        // Starts from an empty list so the title is the first line item.
        LineItems.Clear();

        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));
        // A null text line in small font acts as a spacer under the title.
        LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));

        // ==========================================================
        // Nombre de tickets
        // ==========================================================
        if (lostSalesOrderHeaderLines.Count() > 0)
        {
            LineItems.Add(new NameValueTextLineItem("TICKETS PERTES", ":", lostSalesOrderHeaderLines.Count().ToString(), ETextAlignment.Left, EFontSize.Normal,
        EFontWeight.Bold));
            LineItems.Add(new TextLineItem());
        }

        // ==========================================================
        // Synthèse par raison
        // ==========================================================
        var reportDetails = lostSalesOrderDetailLines.Where(it => it.AdditionalInfo is not null);

        var reportGrp = reportDetails.GroupBy(it => it.AdditionalInfo);

        if (reportGrp.Count() > 0)
        {
            LineItems.Add(new NameValueTextLineItem("PERTES PAR RAISON", ":", reportGrp.Count().ToString(), ETextAlignment.Left, EFontSize.Normal,
        EFontWeight.Bold));

            foreach (var g in reportGrp.OrderBy(g => g.Key))
            {
                var qty = g.Select(it => it.Qty).DefaultIfEmpty().Sum();
                // The key cannot be null here because of the filter above.
                var reason = g.Key!;
                // Reason totals use each line's TotalDue, e.g. two lines due 4.00 and 6.50 print
                // as 10.50.
                var total = g.Select(it => it.TotalDue).DefaultIfEmpty().Sum();

                LineItems.Add(new QtyNameValueTextLineItem(qty.ToString(), reason,
                    total.ToString("0.00"), ETextAlignment.Left, EFontSize.Normal));
            }

            LineItems.Add(new TextLineItem());
        }

        // ==========================================================
        // Détail par famille → produit
        // ==========================================================
        var grp1 = lostSalesOrderDetailLines.GroupBy(it => it.ProductCategoryName);

        foreach (var g1 in grp1.OrderBy(g => g.Key))
        {
            LineItems.Add(new TextLineItem(g1.Key, ETextAlignment.Left, EFontSize.Normal,
                EFontWeight.Bold));

            foreach (var g2 in g1.GroupBy(it => it.Name).OrderBy(g => g.Key))
            {
                var qty2 = g2.Select(it => it.Qty).DefaultIfEmpty().Sum();
                var name = g2.Key;
                // Product totals are recomputed as UnitPrice times Qty rather than taken from
                // TotalDue, e.g. 3 items at 2.50 give 7.50.
                var total = g2.Select(it => it.UnitPrice * (decimal)it.Qty).DefaultIfEmpty().Sum();

                LineItems.Add(new QtyNameValueTextLineItem(qty2.ToString(), name,
                    total.ToString("0.00"), ETextAlignment.Left, EFontSize.Normal));
            }

            LineItems.Add(new LineWithMinusLineItem(100, ETextAlignment.Right));

            // Note: Total de la famille

            var qty3 = g1.Select(it => it.Qty).DefaultIfEmpty().Sum();
            var name3 = "TOTAL";
            var total3 = g1.Select(it => it.UnitPrice * (decimal)it.Qty).DefaultIfEmpty().Sum();

            LineItems.Add(new QtyNameValueTextLineItem(qty3.ToString(), name3,
                total3.ToString("0.00"), ETextAlignment.Right, EFontSize.Normal));

            LineItems.Add(new TextLineItem());
        }
    }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var textItems = new List<TextItem>();
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));
        // Returns a fresh list copied from the converted items.
        return [.. textItems];
    }
}
