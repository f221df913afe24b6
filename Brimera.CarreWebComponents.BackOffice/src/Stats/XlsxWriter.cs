/*
 * Builds a one-sheet XLSX workbook in memory with ClosedXML and returns its bytes: header text in
 * bold on row 1, then each row's cells from row 2, each cell typed by its runtime value, columns
 * fitted to content.
 */
using ClosedXML.Excel;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Écrit un classeur XLSX d'une feuille : l'en-tête en gras, puis les lignes ; une case
/// <see cref="XlsxCell.Money"/> porte le format monétaire, une date le format date.
/// </summary>
public static class XlsxWriter
{
    /// <summary>Excel refuses these characters in a sheet name, and names over 31 characters.</summary>
    private static readonly char[] S_SheetForbidden = [':', '\\', '/', '?', '*', '[', ']'];

    public static byte[] Write(string sheetName, IEnumerable<string> headers, IEnumerable<IReadOnlyList<XlsxCell>> rows)
    {
        using var workbook = new XLWorkbook();
        // Each forbidden character becomes a space and the ends are trimmed, so "Ventes/Jour"
        // gives "Ventes Jour"; a name left empty falls back to "Sheet1".
        var name = new string((sheetName ?? string.Empty).Select(c => Array.IndexOf(S_SheetForbidden, c) < 0 ? c : ' ').ToArray()).Trim();
        var sheet = workbook.AddWorksheet(name.Length == 0 ? "Sheet1" : name.Length > 31 ? name[..31] : name);

        int column = 1;
        foreach (var header in headers)
        {
            sheet.Cell(1, column++).SetValue(header);
        }
        sheet.Row(1).Style.Font.Bold = true;

        int row = 2;
        // Rows may differ in length; a shorter row leaves its trailing cells blank.
        foreach (var cells in rows)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                var target = sheet.Cell(row, i + 1);
                switch (cells[i].Value)
                {
                    // A null value leaves the cell empty, which is how a pivot's missing values
                    // stay blank.
                    case null: break;
                    case DateTime date:
                        target.SetValue(date);
                        target.Style.DateFormat.Format = "dd/MM/yyyy";
                        break;
                    case decimal or double or float or int or long or short:
                        // Every numeric type is stored as a double, and only cells flagged Money
                        // get the two-decimal money format.
                        target.SetValue(Convert.ToDouble(cells[i].Value));
                        if (cells[i].Money) target.Style.NumberFormat.Format = "#,##0.00";
                        break;
                    case var other:
                        target.SetValue(other.ToString());
                        break;
                }
            }
            row++;
        }

        sheet.Columns().AdjustToContents();
        using var stream = new MemoryStream();
        workbook.SaveAs(stream);
        return stream.ToArray();
    }
}
