using System.Globalization;
using System.Text;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects;
using Brimera.Objects.Analysis;

namespace Brimera.CarreWebComponents.BackOffice.CashBook;

/// <summary>
/// Export du livre de caisse d'un mois alimenté : CSV (point-virgule, BOM, euros
/// au format français) ou XLSX (en-tête en gras, monétaire avec son format).
/// </summary>
public static class CashBookExport
{
    /// <summary>En-tête du livre de caisse (10 colonnes, A..J).</summary>
    public static readonly string[] Headers =
        ["DATE", "COMPTAGE", "MODE", "DEPART", "COMPTE", "VENTES", "ENTREES", "SORTIES", "RESTE", "MOTIF"];

    /// <summary>Nom de fichier de l'export : <c>EXPORT_LIVRE_DE_CAISSE_aaaaMM</c>.</summary>
    public static string FileStem(DateTime month) => $"EXPORT_LIVRE_DE_CAISSE_{month:yyyyMM}";

    /// <summary>Nom de l'onglet : <c>mmm-yy</c> (ex. juil-26), en français.</summary>
    public static string SheetName(DateTime month) =>
        month.ToString("MMM-yy", CultureInfo.GetCultureInfo("fr-FR"));

    /// <summary>
    /// A null line list is treated as empty, giving a header-only export rather than an exception.
    /// </summary>
    private static List<CashBookMonthLine> Ordered(CashBookMonth month) =>
        CashBookMonth.InBookOrder(month.Lines ?? []);

    /// <summary>CSV (UTF-8 + BOM, point-virgule, euros au format français), la
    /// 1ère ligne étant l'en-tête du livre de caisse.</summary>
    public static byte[] Csv(CashBookMonth month)
    {
        // The header always comes first, followed by the lines in book order, matching the ten
        // columns A to J.
        List<string> lines = [PivotEngine.CsvLine(Headers)];
        // The time column uses the current culture, so its output depends on the server's
        // settings.
        foreach (CashBookMonthLine line in Ordered(month))
            lines.Add(PivotEngine.CsvLine([
                line.Date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                line.InventoryDate is { } d ? d.ToString("HH:mm", CultureInfo.CurrentCulture) : string.Empty,
                line.Type ?? string.Empty,
                PivotEngine.CsvNumber(line.Opening, true),
                line.IsInventory ? "OUI" : string.Empty,
                PivotEngine.CsvNumber(line.Sales, true),
                PivotEngine.CsvNumber(line.Contributions, true),
                PivotEngine.CsvNumber(line.Withdrawals, true),
                PivotEngine.CsvNumber(line.Balance, true),
                line.Reason ?? string.Empty]));
        // A UTF-8 byte order mark is written ahead of the text so that spreadsheet software
        // opening the file detects the encoding; the text itself is encoded without a preamble to
        // avoid a doubled mark.
        byte[] bom = new UTF8Encoding(true).GetPreamble();
        // Every line ends with CRLF, including the last, so the file ends with a line break; an
        // empty month still yields the header line.
        byte[] content = new UTF8Encoding(false).GetBytes(string.Join("\r\n", lines) + "\r\n");
        byte[] buffer = new byte[bom.Length + content.Length];
        int pos = 0;
        bom.CopyTo(buffer, pos); pos += bom.Length;
        content.CopyTo(buffer, pos);
        return buffer;
    }

    /// <summary>XLSX : en-tête en gras, monétaire avec son format, date en date.</summary>
    public static byte[] Xlsx(CashBookMonth month)
    {
        // The sheet is named from the month's own year and month, on the first day, so it matches
        // the file stem; an out-of-range month throws here.
        return XlsxWriter.Write(
            SheetName(new DateTime(month.Year, month.Month, 1)),
            Headers,
            Ordered(month).Select(line => (IReadOnlyList<XlsxCell>)[
                new(line.Date.Date, false),
                new(line.InventoryDate is { } d ? d.ToString("HH:mm", CultureInfo.CurrentCulture) : string.Empty, false),
                new(line.Type ?? string.Empty, false),
                new(line.Opening, true),
                new(line.IsInventory ? "OUI" : string.Empty, false),
                new(line.Sales, true),
                new(line.Contributions, true),
                new(line.Withdrawals, true),
                new(line.Balance, true),
                new(line.Reason ?? string.Empty, false)]));
    }
}
