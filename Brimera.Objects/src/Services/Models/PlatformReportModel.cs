/*
 * Builds the per-platform sales report from ticket header lines. Tickets with a null or empty
 * SourceOrigin count as till sales and the rest as platform sales. Each of the two groups gets a
 * count, a total and its share of the overall total. Platform tickets are then listed per
 * CreateUserLogin with their share of the platform total.
 */
namespace Brimera.Objects.Services.Models;

public class PlatformReportModel : ReportModelBase
{
    public PlatformReportModel() { }

    public PlatformReportModel(IEnumerable<SalesHeaderLine> salesHeaderLines) : this()
    {
        Title = "TOTAL PAR PLATEFORME";

        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));
        LineItems.Add(new TextLineItem(null, ETextAlignment.Center, EFontSize.Normal));

        var total = salesHeaderLines.Select(it => it.TotalDue).DefaultIfEmpty().Sum();

        // Caisses: empty source origin
        var caissesCount = salesHeaderLines.Where(it => string.IsNullOrEmpty(it.SourceOrigin)).Count();
        var caisseLabel = "CAISSES";
        var caissesTotal = salesHeaderLines.Where(it => string.IsNullOrEmpty(it.SourceOrigin))
            .Select(it => it.TotalDue).DefaultIfEmpty().Sum();
        // The share is a fraction such as 0.25, printed with the percent format; when the overall
        // total is zero the share stays null and prints as an empty string.
        decimal? caissesTotalPercentage = total == 0 ? null : (caissesTotal / total);

        LineItems.Add(new QtyNameValuePercentTextLineItem(caissesCount.ToString(), caisseLabel,
            caissesTotal.ToString("0.00"), caissesTotalPercentage?.ToString("P") ?? string.Empty, ETextAlignment.Left, EFontSize.Normal));

        // Platform: Not empty source origin
        var platesFormesCount = salesHeaderLines.Where(it => !string.IsNullOrEmpty(it.SourceOrigin)).Count();
        var platesFormesLabel = "PLATEFORMES";
        var platesFormesTotal = salesHeaderLines.Where(it => !string.IsNullOrEmpty(it.SourceOrigin))
            .Select(it => it.TotalDue).DefaultIfEmpty().Sum();
        decimal? platesFormesTotalPercentage = total == 0 ? null : (platesFormesTotal / total);

        LineItems.Add(new QtyNameValuePercentTextLineItem(platesFormesCount.ToString(), platesFormesLabel,
            platesFormesTotal.ToString("0.00"), platesFormesTotalPercentage?.ToString("P") ?? string.Empty, ETextAlignment.Left, EFontSize.Normal));

        // The platform detail block is only added when at least one ticket has a SourceOrigin.
        if (platesFormesCount > 0)
        {
            LineItems.Add(new TextLineItem("DETAIL PLATEFORMES", ETextAlignment.Center, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, true));

            // Groups platform tickets by the login of the user who created them and sorts the rows
            // by that name.
            var litsComparisons = salesHeaderLines.Where(it => !string.IsNullOrEmpty(it.SourceOrigin))
                .GroupBy(it => it.CreateUserLogin)
                .Select(g => new SalesLineComparison()
                {
                    Count = g.Count(),
                    Name = g.Key,
                    Value = g.Select(it => it.TotalDue).DefaultIfEmpty().Sum()
                })
                .OrderBy(it => it.Name).ToList();

            // Guards the division; with a zero platform total, ValueP is left unassigned on every
            // row. E.g. a login with 50.00 of a 200.00 platform total gets 0.25.
            if (platesFormesTotal != decimal.Zero)
            {
                foreach (var lineComparisons in litsComparisons)
                    lineComparisons.ValueP = lineComparisons.Value / platesFormesTotal;
            }

            foreach (var lineComparisons in litsComparisons)
                LineItems.Add(new QtyNameValuePercentTextLineItem(
                    lineComparisons.Qty.ToString(), lineComparisons.Name,
                    lineComparisons.Value.ToString("0.00"), lineComparisons.ValuePSTring, ETextAlignment.Left, EFontSize.Normal));
        }
    }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var textItems = new List<TextItem>();

        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

        // Copies the converted items into a new list for the caller.
        return [.. textItems];
    }
}
