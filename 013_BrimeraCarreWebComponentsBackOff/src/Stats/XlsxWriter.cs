using System.Globalization;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Écrit un classeur XLSX d'une feuille : l'en-tête en gras, puis une ligne par liste de cases ; un
/// nombre reste un nombre (monétaire avec son format), une date une date, le reste du texte.
/// </summary>
public static class XlsxWriter
{
    // Style indexes of styles.xml: 0 plain, 1 bold header, 2 money, 3 date.
    private const int BoldStyle = 1;
    private const int MoneyStyle = 2;
    private const int DateStyle = 3;

    public static byte[] Write(string sheetName, IEnumerable<string> headers, IEnumerable<IReadOnlyList<XlsxCell>> rows)
    {
        using var stream = new MemoryStream();
        using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true))
        {
            Add(zip, "[Content_Types].xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
                + "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>"
                + "<Override PartName=\"/xl/styles.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml\"/>"
                + "</Types>");
            Add(zip, "_rels/.rels",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
                + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/>"
                + "</Relationships>");
            Add(zip, "xl/workbook.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
                + "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">"
                + $"<sheets><sheet name=\"{Escape(SheetName(sheetName))}\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            Add(zip, "xl/_rels/workbook.xml.rels",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
                + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>"
                + "<Relationship Id=\"rId2\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles\" Target=\"styles.xml\"/>"
                + "</Relationships>");
            Add(zip, "xl/styles.xml",
                "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
                + "<styleSheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\">"
                + "<numFmts count=\"1\"><numFmt numFmtId=\"164\" formatCode=\"#,##0.00\"/></numFmts>"
                + "<fonts count=\"2\"><font><sz val=\"11\"/><name val=\"Calibri\"/></font><font><b/><sz val=\"11\"/><name val=\"Calibri\"/></font></fonts>"
                + "<fills count=\"2\"><fill><patternFill patternType=\"none\"/></fill><fill><patternFill patternType=\"gray125\"/></fill></fills>"
                + "<borders count=\"1\"><border><left/><right/><top/><bottom/><diagonal/></border></borders>"
                + "<cellStyleXfs count=\"1\"><xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\"/></cellStyleXfs>"
                + "<cellXfs count=\"4\">"
                + "<xf numFmtId=\"0\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\"/>"
                + "<xf numFmtId=\"0\" fontId=\"1\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyFont=\"1\"/>"
                + "<xf numFmtId=\"164\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>"
                + "<xf numFmtId=\"14\" fontId=\"0\" fillId=\"0\" borderId=\"0\" xfId=\"0\" applyNumberFormat=\"1\"/>"
                + "</cellXfs></styleSheet>");

            var sheet = new StringBuilder();
            sheet.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>")
                 .Append("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            int rowNumber = 1;
            AppendRow(sheet, rowNumber++, headers.Select(header => new XlsxCell(header)).ToList(), bold: true);
            foreach (var row in rows)
            {
                AppendRow(sheet, rowNumber++, row, bold: false);
            }
            sheet.Append("</sheetData></worksheet>");
            Add(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
        }
        return stream.ToArray();
    }

    private static void AppendRow(StringBuilder sheet, int rowNumber, IReadOnlyList<XlsxCell> cells, bool bold)
    {
        sheet.Append("<row r=\"").Append(rowNumber).Append("\">");
        for (int column = 0; column < cells.Count; column++)
        {
            string reference = ColumnName(column) + rowNumber.ToString(CultureInfo.InvariantCulture);
            XlsxCell cell = cells[column];
            switch (cell.Value)
            {
                case null:
                    break;
                case DateTime date:
                    sheet.Append($"<c r=\"{reference}\" s=\"{DateStyle}\"><v>{date.ToOADate().ToString(CultureInfo.InvariantCulture)}</v></c>");
                    break;
                case DateTimeOffset date:
                    sheet.Append($"<c r=\"{reference}\" s=\"{DateStyle}\"><v>{date.DateTime.ToOADate().ToString(CultureInfo.InvariantCulture)}</v></c>");
                    break;
                case byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal:
                    string number = Convert.ToString(cell.Value, CultureInfo.InvariantCulture)!;
                    int style = bold ? BoldStyle : cell.Money ? MoneyStyle : 0;
                    sheet.Append($"<c r=\"{reference}\"{(style == 0 ? string.Empty : $" s=\"{style}\"")}><v>{number}</v></c>");
                    break;
                default:
                    string text = Convert.ToString(cell.Value, CultureInfo.CurrentCulture) ?? string.Empty;
                    sheet.Append($"<c r=\"{reference}\" t=\"inlineStr\"{(bold ? $" s=\"{BoldStyle}\"" : string.Empty)}><is><t xml:space=\"preserve\">{Escape(text)}</t></is></c>");
                    break;
            }
        }
        sheet.Append("</row>");
    }

    /// <summary>0 → A, 25 → Z, 26 → AA.</summary>
    private static string ColumnName(int index)
    {
        string name = string.Empty;
        for (int n = index + 1; n > 0; n = (n - 1) / 26)
        {
            name = (char)('A' + (n - 1) % 26) + name;
        }
        return name;
    }

    /// <summary>Excel refuses a sheet name over 31 characters or holding one of : \ / ? * [ ].</summary>
    private static string SheetName(string name)
    {
        string cleaned = new string((name ?? string.Empty).Select(c => ":\\/?*[]".Contains(c) ? ' ' : c).ToArray()).Trim();
        if (cleaned.Length == 0) cleaned = "Sheet1";
        return cleaned.Length > 31 ? cleaned[..31] : cleaned;
    }

    private static string Escape(string text) => SecurityElement.Escape(text) ?? string.Empty;

    private static void Add(ZipArchive zip, string path, string content)
    {
        using var writer = new StreamWriter(zip.CreateEntry(path, CompressionLevel.Optimal).Open(), new UTF8Encoding(false));
        writer.Write(content);
    }
}
