/*
 * Builds the VAT detail report. The constructor sets aside gift card and off-sales lines and sums
 * the rest per tax rate into TaxReportItem.TaxLines, with a goods and services split per rate.
 * Off-sales lines are summed separately into their own tax lines, and gift card lines into a
 * single total. BuildLineItems turns this into LineItems, and AddVatDue replaces that detail with
 * a declared tax due report. ToTextItems renders the same content from the data itself rather than
 * from LineItems, so a change to one layout must be copied to the other.
 */
namespace Brimera.Objects.Services.Models;

public class TaxReportModel : ReportModelBase
{
    /// <summary>
    /// Amount including taxes of the goods of each TVA rate.
    /// </summary>
    public Dictionary<double, decimal> GoodsByRate { get; set; } = [];

    /// <summary>
    /// Tax-included amount of the service lines of each tax rate, keyed like GoodsByRate.
    /// </summary>
    public Dictionary<double, decimal> ServicesByRate { get; set; } = [];

    /// <summary>
    /// Holds the tax lines, off-sales tax lines and gift card total that both renderings read.
    /// </summary>
    public TaxReportItem TaxReportItem { get; set; } = new();

    public TaxReportModel()
    {
    }

    public TaxReportModel(IEnumerable<SalesDetailLine> salesDetailLines)
    {
        Title = "DETAIL PAR TVA";
        // A line stays only when neither the GiftCard nor the OffSales bit is set in xFlags; only
        // these lines feed TaxLines and the goods and services split.
        List<SalesDetailLine> lines = salesDetailLines.Where(sdl => (sdl.xFlags & (int)ESalesOrderDetailFlags.GiftCard) == 0 && (sdl.xFlags & (int)ESalesOrderDetailFlags.OffSales) == 0).ToList();
        TaxReportItem.TaxLines = BuildTaxLines(lines);
        ServicesByRate = lines.Where(IsService).GroupBy(sdl => sdl.TaxRate).ToDictionary(g => g.Key, g => g.Sum(sdl => sdl.TotalDue));
        GoodsByRate = lines.Where(sdl => !IsService(sdl)).GroupBy(sdl => sdl.TaxRate).ToDictionary(g => g.Key, g => g.Sum(sdl => sdl.TotalDue));
        // Off-sales and gift card lines are taken from the unfiltered input, so a line carrying
        // both bits counts in OffSalesTaxLines and in TotalGiftCard.
        TaxReportItem.OffSalesTaxLines = BuildTaxLines(salesDetailLines.Where(sdl => (sdl.xFlags & (int)ESalesOrderDetailFlags.OffSales) == (int)ESalesOrderDetailFlags.OffSales));
        TaxReportItem.TotalGiftCard = salesDetailLines.Where(sdl => (sdl.xFlags & (int)ESalesOrderDetailFlags.GiftCard) == (int)ESalesOrderDetailFlags.GiftCard).Sum(it => it.TotalDue);
        // Line items are built last, after every total they print is set.
        BuildLineItems();
    }

    /// <summary>
    /// Lines with OperationCategory 2 count as services; any other value, null included, counts as
    /// goods.
    /// </summary>
    private static bool IsService(SalesDetailLine sdl)
    {
        return sdl.OperationCategory.GetValueOrDefault() == 2;
    }

    /// <summary>
    /// "dont biens" / "dont services" breakdown of a TVA group. A group may contain only one of
    /// the two categories, in which case only the non-zero amount is displayed.
    /// </summary>
    private IEnumerable<KeyValuePair<string, decimal>> PartsOf(double rate)
    {
        // Goods come before services, and a rate missing from a dictionary yields nothing for that
        // part.
        if (GoodsByRate.TryGetValue(rate, out decimal goods) && goods != 0)
        {
            yield return new KeyValuePair<string, decimal>("dont biens", goods);
        }

        if (ServicesByRate.TryGetValue(rate, out decimal services) && services != 0)
        {
            yield return new KeyValuePair<string, decimal>("dont services", services);
        }
    }

    /// <summary>
    /// Each line becomes a dated tax-included amount. DailyTaxHelper.SumOfDays combines them and
    /// supplies the excluding-tax and tax amounts, and the result lists the highest rate first.
    /// </summary>
    private static TaxLine[] BuildTaxLines(IEnumerable<SalesDetailLine> salesDetailLines)
    {
        return DailyTaxHelper.SumOfDays(
                salesDetailLines.Select(sdl => new DailyTaxAmount
                {
                    Day = sdl.ArchivedDate,
                    TaxRate = sdl.TaxRate,
                    AmountTtc = sdl.TotalDue
                }))
            .OrderByDescending(l => l.TaxRate)
            .Select(l => new TaxLine
            {
                TaxRate = l.TaxRate,
                AllTaxesIncluded = l.AmountTtc,
                ExcludingTax = l.AmountExcludingTax,
                TaxAmount = l.TaxAmount
            })
            .ToArray();
    }

    private void BuildLineItems()
    {
        // Clearing matters because AddVatDue runs this again; without it the lines would appear
        // twice.
        LineItems.Clear();
        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));
        LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Small));

        // A set VatDue replaces the whole detail, off-tax section included. When it has no data,
        // only the title and a blank line remain.
        if (VatDue != null)
        {
            if (VatDue.HasData)
            {
                LineItems.AddRange(VatDue.LineItems);
            }

            return;
        }

        // With no taxed lines, the TVA CA section and its totals are left out.
        if (TaxReportItem.TaxLines.Length > 0)
        {
            LineItems.Add(new TextLineItem("TVA CA", ETextAlignment.Left, EFontSize.Header3));
            foreach (TaxLine taxLine in TaxReportItem.TaxLines)
            {
                LineItems.Add(new NameValueTextLineItem($"TOTAL HT {taxLine.TaxRate:P}", ":", $"{taxLine.ExcludingTax:0.00}"));
                LineItems.Add(new NameValueTextLineItem($"TOTAL TVA {taxLine.TaxRate:P}", ":", $"{taxLine.TaxAmount:0.00}"));
                LineItems.Add(new NameValueTextLineItem($"TOTAL TTC {taxLine.TaxRate:P}", ":", $"{taxLine.AllTaxesIncluded:0.00}"));
                // The goods and services split is looked up by the tax line's rate, so it depends
                // on the two rates matching exactly.
                foreach (KeyValuePair<string, decimal> part in PartsOf(taxLine.TaxRate))
                {
                    LineItems.Add(new NameValueTextLineItem($" {part.Key}", ":", $"{part.Value:0.00}"));
                }

                LineItems.Add(new TextLineItem());
            }

            LineItems.Add(new NameValueTextLineItem("TOTAL HT CA", ":", $"{TaxReportItem.TotalExcludingTax:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
            LineItems.Add(new NameValueTextLineItem("TOTAL TVA CA", ":", $"{TaxReportItem.TotalTaxAmount:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
            LineItems.Add(new NameValueTextLineItem("TOTAL TTC CA", ":", $"{TaxReportItem.TotalAllTaxesIncluded:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
        }

        // The HORS TVA heading is printed whenever HasOffTaxes holds, with the off-sales and gift
        // card lines each added only when HasOffSales holds or the gift card total is non-zero.
        if (TaxReportItem.HasOffTaxes)
        {
            LineItems.Add(new TextLineItem());
            LineItems.Add(new TextLineItem("HORS TVA", ETextAlignment.Left, EFontSize.Header3));
            if (TaxReportItem.HasOffSales)
            {
                LineItems.Add(new NameValueTextLineItem("HORS CA", ":", $"{TaxReportItem.OffSalesTotalAllTaxesIncluded:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
            }

            if (TaxReportItem.TotalGiftCard != 0)
            {
                LineItems.Add(new NameValueTextLineItem("CARTES CADEAUX", ":", $"{TaxReportItem.TotalGiftCard:0.00}", ETextAlignment.Left, EFontSize.Normal, EFontWeight.Bold));
            }
        }
    }

    /// <summary>
    /// The declared tax due report, replacing the detail per rate when set.
    /// </summary>
    public ZVatDueReportModel VatDue { get; private set; }

    /// <summary>
    /// Sets the declared tax due report and rebuilds the print lines around it.
    /// </summary>
    public void AddVatDue(ZVatDueReportModel vatDue)
    {
        // VatDue must be set before the rebuild, since BuildLineItems reads it to choose the
        // layout.
        VatDue = vatDue;
        BuildLineItems();
    }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var d = new List<TextItem>();
        d.Add(TextItemsHelper.Default.GetTextItem(Title, ETextAlignment.Center, EFontSize.Header3, EFontWeight.Normal, EFontStyle.Normal, true, false));
        d.Add(TextItemsHelper.Default.GetTextItemEmpty(compactMode));

        // Same rule as BuildLineItems: a set VatDue replaces all detail, and one without data
        // leaves only the title.
        if (VatDue != null)
        {
            if (VatDue.HasData)
            {
                d.AddRange(VatDue.ToTextItems(compactMode));
            }

            return d;
        }

        // Unlike BuildLineItems, the heading here is CA, and the totals below are printed even
        // when there are no tax lines.
        d.Add(TextItemsHelper.Default.GetTextItem("CA", ETextAlignment.Left, EFontSize.Header3));
        foreach (TaxLine taxLine in TaxReportItem.TaxLines)
        {
            d.Add(TextItemsHelper.Default.GetTextItemForNameValue($"TOTAL HT {taxLine.TaxRate:p}", $"{taxLine.ExcludingTax:0.00}", ":", compactMode));
            d.Add(TextItemsHelper.Default.GetTextItemForNameValue($"TOTAL TVA {taxLine.TaxRate:p}", $"{taxLine.TaxAmount:0.00}", ":", compactMode));
            d.Add(TextItemsHelper.Default.GetTextItemForNameValue($"TOTAL TTC {taxLine.TaxRate:p}", $"{taxLine.AllTaxesIncluded:0.00}", ":", compactMode));
            foreach (KeyValuePair<string, decimal> part in PartsOf(taxLine.TaxRate))
            {
                d.Add(TextItemsHelper.Default.GetTextItemForNameValue($" {part.Key}", $"{part.Value:0.00}", ":", compactMode));
            }

            d.Add(TextItemsHelper.Default.GetTextItemEmpty(compactMode));
        }

        // Total labels drop the CA suffix used in LineItems.
        d.Add(TextItemsHelper.Default.GetTextItemForNameValue("TOTAL HT", $"{TaxReportItem.TotalExcludingTax:0.00}", ":", compactMode, EFontSize.Normal, EFontWeight.Bold));
        d.Add(TextItemsHelper.Default.GetTextItemForNameValue("TOTAL TVA", $"{TaxReportItem.TotalTaxAmount:0.00}", ":", compactMode, EFontSize.Normal, EFontWeight.Bold));
        d.Add(TextItemsHelper.Default.GetTextItemForNameValue("TOTAL TTC", $"{TaxReportItem.TotalAllTaxesIncluded:0.00}", ":", compactMode, EFontSize.Normal, EFontWeight.Bold));

        if (TaxReportItem.HasOffTaxes)
        {
            d.Add(TextItemsHelper.Default.GetTextItemEmpty(compactMode));
            d.Add(TextItemsHelper.Default.GetTextItem("HORS TVA", ETextAlignment.Left, EFontSize.Header3));
            if (TaxReportItem.HasOffSales)
            {
                d.Add(TextItemsHelper.Default.GetTextItemForNameValue("HORS CA", $"{TaxReportItem.OffSalesTotalAllTaxesIncluded:0.00}", ":", compactMode, EFontSize.Normal, EFontWeight.Bold));
            }

            if (TaxReportItem.TotalGiftCard != 0)
            {
                d.Add(TextItemsHelper.Default.GetTextItemForNameValue("CARTES CADEAUX", $"{TaxReportItem.TotalGiftCard:0.00}", ":", compactMode, EFontSize.Normal, EFontWeight.Bold));
            }
        }

        return d;
    }
}
