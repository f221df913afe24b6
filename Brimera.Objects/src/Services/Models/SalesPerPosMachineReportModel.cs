/*
 * Builds the sales-per-till report: detail lines are summed by ClosedPosMachineName, a grand total
 * is printed, then one name and amount row is printed per machine.
 */
namespace Brimera.Objects.Services.Models;

public class SalesPerPosMachineReportModel : ReportModelBase
{
    public List<SalesDetailLine> SalesDetailLines { get; set; } = [];

    public SalesPerPosMachineReportModel() { }

    public SalesPerPosMachineReportModel(List<SalesDetailLine> salesDetailLines) 
        : this()
    {
        Title = "VENTE PAR CAISSE";
        LineItems.Clear();

        // Replaces SalesDetailLines with one synthetic line per machine, whose Name holds the
        // machine name and TotalDue the sum, ordered by name; e.g. lines of 10.00 and 5.50 on one
        // machine become a single 15.50 line.
        SalesDetailLines = [.. salesDetailLines
        .GroupBy(it => it.ClosedPosMachineName)
                 .Select(g => new SalesDetailLine
                 {
                     Name = g.Key,
                     TotalDue = g.Select(it => it.TotalDue).DefaultIfEmpty().Sum()
                 })
                 .OrderBy(it => it.Name)];

        // The grand total sums the per-machine lines, so it equals the sum of every input line's
        // TotalDue.
        TotalSales = SalesDetailLines.Select(it => it.TotalDue).Sum();

        LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3));

        LineItems.Add(new TextLineItem($"TOTAL : {TotalSales:0.00}", ETextAlignment.Center, EFontSize.Header3));

        foreach (var salesPerPOSMachine in SalesDetailLines)
        {
            LineItems.Add(new NameValueTextLineItem(salesPerPOSMachine.Name, ":", salesPerPOSMachine.TotalDue.ToString("0.00"),
                ETextAlignment.Left, EFontSize.Normal));
        }
    }

    public decimal TotalSales { get; set; }

    public override List<TextItem> ToTextItems(bool compactMode)
    {
        var textItems = new List<TextItem>();
        textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));
        return [.. textItems];
    }
}
