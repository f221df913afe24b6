/*
 * Builds a pivot of two rows over two columns and writes it with PivotExports.PivotXlsx. It then
 * reopens the bytes with ClosedXML and checks the sheet name, the header row, the numeric cells, a
 * blank cell and the totals row.
 */
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects.Analysis;
using ClosedXML.Excel;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class PivotExportsTests
{
    [Fact]
    public void PivotSheetHasTheHeaderThenAmountsAsNumbersBlankWhereMissingAndTheEngineTotal()
    {
        // The grand total comes from the pivot's Total field, and the last assertion expects it in
        // the bottom-right cell.
        var pivot = new PivotResult { Total = 30m };
        pivot.Columns.AddRange(["Bar", "Salle"]);
        pivot.Rows.Add(new PivotLine("Café", new Dictionary<string, decimal> { ["Bar"] = 10m }, 10m));
        pivot.Rows.Add(new PivotLine("Thé", new Dictionary<string, decimal> { ["Bar"] = 5m, ["Salle"] = 15m }, 20m));
        pivot.ColumnTotals["Bar"] = 15m;
        pivot.ColumnTotals["Salle"] = 15m;

        using var workbook = new XLWorkbook(new MemoryStream(PivotExports.PivotXlsx(pivot, "Articles", "Article", "TOTAL", monetary: true)));
        var sheet = workbook.Worksheet(1);

        Assert.Equal("Articles", sheet.Name);
        Assert.Equal(["Article", "Bar", "Salle", "TOTAL"], Enumerable.Range(1, 4).Select(column => sheet.Cell(1, column).GetString()));
        Assert.True(sheet.Cell(1, 1).Style.Font.Bold);
        Assert.Equal(10d, sheet.Cell(2, 2).GetDouble());
        // Café has no Salle entry, so its Salle cell is expected to stay empty rather than hold
        // zero.
        Assert.True(sheet.Cell(2, 3).IsEmpty());
        // The layout is the header, then two data rows, then the totals row, so row 4 carries the
        // label passed as the last string argument.
        Assert.Equal("TOTAL", sheet.Cell(4, 1).GetString());
        Assert.Equal(30d, sheet.Cell(4, 4).GetDouble());
    }
}
