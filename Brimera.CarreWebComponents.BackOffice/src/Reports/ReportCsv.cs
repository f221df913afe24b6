/*
 * Builds the CSV sheets of a multi-site report and packs them into one zip archive. Files always
 * produces the information sheet and the per-site sheet. It adds the consolidated sheets only when
 * the consolidated data is consolidable and the matching section was loaded. Each sheet builder
 * formats rows through Line, Money and Count and encodes them with WithBom, so every sheet is
 * UTF-8 with a byte-order mark. The text delegate supplies every header and fixed label. Zip then
 * writes each name and bytes pair as an archive entry.
 */
using System.Globalization;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.IO.Compression;
using System.Text;
using Brimera.Objects.Analysis;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>CSV serializer for multi-site reports.</summary>
public static class ReportCsv
{
    public static IReadOnlyList<(string Name, byte[] Bytes)> Files(ReportExportData data, Func<string, string> text)
    {
        var files = new List<(string Name, byte[] Bytes)>
        {
            ("00-informations.csv", Information(data, text)),
            ("01-etablissements.csv", Sites(data, text))
        };
        // When the data is not consolidable, only the first two sheets are returned, whatever
        // section flags are set.
        if (!data.Consolidated.IsConsolidable)
            return files;

        // The sales-type sheet is driven by having at least one row rather than by a
        // loaded-section flag.
        if (data.Consolidated.SalesTypes.Count > 0)
            files.Add(("02-types-de-vente.csv", SalesTypes(data, text)));
        if (data.Loaded.HasFlag(ReportSections.Payments))
            files.Add(("03-reglements-encaisses.csv", Payments(data, text)));
        if (data.Loaded.HasFlag(ReportSections.Declared))
            files.Add(("04-reglements-declares.csv", Declared(data, text)));
        if (data.Loaded.HasFlag(ReportSections.Vat))
            files.Add(("05-tva.csv", Vat(data, text)));
        if (data.Loaded.HasFlag(ReportSections.Products))
            files.Add(("06-articles.csv", Products(data, text)));
        return files;
    }

    public static byte[] Zip(IEnumerable<(string Name, byte[] Bytes)> files)
    {
        using var memory = new MemoryStream();
        // Passing true leaves the memory stream open after the archive is disposed. The archive
        // must be disposed, which writes its central directory, before ToArray reads the bytes;
        // the inner using block ensures this.
        using (var archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
            foreach (var (name, bytes) in files)
            {
                // The entry stream is disposed at the end of each iteration, before the next entry
                // is created, because Create mode allows only one open entry at a time.
                using var stream = archive.CreateEntry(name, CompressionLevel.Optimal).Open();
                stream.Write(bytes, 0, bytes.Length);
            }
        return memory.ToArray();
    }

    /// <summary>
    /// EndExclusive minus one day gives the last day included, so the file name shows an inclusive
    /// range.
    /// </summary>
    public static string ZipName(ReportPeriod period) =>
        $"rapport-multi-etablissements_{period.Begin:yyyy-MM-dd}_{period.EndExclusive.AddDays(-1):yyyy-MM-dd}.zip";

    private static byte[] Information(ReportExportData data, Func<string, string> text)
    {
        var lines = new List<string>
        {
            Line([text("InfoField"), text("InfoValue")]),
            Line([text("Period"), $"{data.Period.Begin:yyyy-MM-dd} → {data.Period.EndExclusive.AddDays(-1):yyyy-MM-dd}"]),
            Line([text("GeneratedAt"), data.GeneratedAt.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)]),
            Line([text("SitesExpected"), data.Consolidated.SitesExpected.ToString(CultureInfo.InvariantCulture)]),
            Line([text("SitesIncluded"), data.Consolidated.SitesIncluded.ToString(CultureInfo.InvariantCulture)]),
            Line([text("Currency"), string.Join(", ", data.Consolidated.Currencies)]),
            Line([text("Consolidable"), data.Consolidated.IsConsolidable ? text("Yes") : text("No")])
        };
        // Missing sites are appended as one row each after the fixed rows.
        lines.AddRange(data.Consolidated.MissingSites.Select(site =>
            Line([text("MissingSite"), site.Name + " (" + ReportLabels.State(site, text) + ")"])));
        return WithBom(lines);
    }

    private static byte[] Sites(ReportExportData data, Func<string, string> text)
    {
        // This single decision shapes the header, every site row and the total row, so all of them
        // keep the same column count.
        var showGuests = SiteReport.ShowGuestsColumn(data.Sites);
        var lines = new List<string>
        {
            Line([text("Site"), text("State"), text("Reason"), text("Currency"), text("Revenue"), text("Tickets"),
                  .. showGuests ? new[] { text("Guests") } : [], text("AverageTicket")])
        };
        foreach (var site in data.Sites)
        {
            var cells = new List<string> { site.Name, ReportLabels.State(site, text), site.Message ?? string.Empty, site.Currency };
            if (site.Totals is { } totals)
            {
                cells.AddRange([Money(totals.Ttc), Count(totals.Tickets)]);
                // When the column exists but this site hides guests, an empty cell keeps later
                // columns aligned.
                if (showGuests) cells.Add(site.GuestsVisible ? Count(totals.Guests) : string.Empty);
                cells.Add(Money(totals.AverageTicket));
            }
            else
            {
                // Sites without totals get blank cells for Revenue, Tickets and AverageTicket,
                // plus Guests when that column is shown: 4 cells instead of 3.
                cells.AddRange(Enumerable.Repeat(string.Empty, showGuests ? 4 : 3));
            }
            lines.Add(Line(cells));
        }
        // The total row needs both a consolidable flag and non-null Totals. The State column shows
        // included over expected sites, e.g. "3/4". Currency falls back to "EUR" when no currency
        // is listed.
        if (data.Consolidated is { IsConsolidable: true, Totals: { } consolidated })
            lines.Add(Line([
                text("Total"),
                $"{data.Consolidated.SitesIncluded}/{data.Consolidated.SitesExpected}",
                string.Empty,
                data.Consolidated.Currencies.FirstOrDefault() ?? "EUR",
                Money(consolidated.Ttc),
                Count(consolidated.Tickets),
                .. showGuests ? new[] { Count(consolidated.Guests) } : [],
                Money(consolidated.AverageTicket)
            ]));
        return WithBom(lines);
    }

    private static byte[] SalesTypes(ReportExportData data, Func<string, string> text)
    {
        var lines = new List<string> { Line([text("SalesType"), text("Revenue"), text("Tickets")]) };
        // A blank or whitespace label falls back to the row's Key.
        lines.AddRange(data.Consolidated.SalesTypes.Select(line =>
            Line([string.IsNullOrWhiteSpace(line.Label) ? line.Key : line.Label, Money(line.Ttc), Count(line.Tickets)])));
        return WithBom(lines);
    }

    private static byte[] Payments(ReportExportData data, Func<string, string> text)
    {
        var lines = new List<string> { Line([text("PaymentType"), text("Collected"), text("Count")]) };
        lines.AddRange(data.Consolidated.Payments.Select(line =>
            Line([line.Label, Money(line.Collected), Count(line.Count)])));
        return WithBom(lines);
    }

    private static byte[] Declared(ReportExportData data, Func<string, string> text)
    {
        var lines = new List<string> { Line([text("PaymentType"), text("DeclaredAmount"), text("Expected"), text("Gap")]) };
        lines.AddRange(data.Consolidated.Declared.Select(line =>
            Line([line.Label, Money(line.Declared), Money(line.Reported), Money(line.Gap)])));
        return WithBom(lines);
    }

    private static byte[] Vat(ReportExportData data, Func<string, string> text)
    {
        var lines = new List<string>
        {
            Line([text("Site"), text("VatRate"), text("VatCode"), text("BaseHt"), text("VatAmount"), text("Revenue")])
        };
        // Consolidated VAT rows come first, labelled with the Consolidated text, followed by each
        // contributing site's own rows.
        lines.AddRange(data.Consolidated.Vat.Select(line =>
            Csv(text("Consolidated"), line)));
        foreach (var site in data.Sites.Where(site => site.Contributes))
            lines.AddRange(site.Vat.Select(line => Csv(site.Name, line)));
        return WithBom(lines);
    }

    private static byte[] Products(ReportExportData data, Func<string, string> text)
    {
        var lines = new List<string>
        {
            Line([text("ProductId"), text("Product"), text("Quantity"), text("Revenue"), text("Site")])
        };
        // Identified products leave the Site column empty. Quantity goes through Money, so it gets
        // the same number formatting as amounts.
        lines.AddRange(data.Consolidated.Products.Select(line =>
            Line([line.ProductId ?? string.Empty, line.Label, Money(line.Quantity), Money(line.Ttc), string.Empty])));
        // Unidentified products have no ProductId and carry the site name instead, or an empty
        // cell when it is null.
        lines.AddRange(data.Consolidated.UnidentifiedProducts.Select(line =>
            Line([string.Empty, line.Label, Money(line.Quantity), Money(line.Ttc), line.SiteName ?? string.Empty])));
        return WithBom(lines);
    }

    private static string Line(IEnumerable<string> cells) => PivotEngine.CsvLine(cells);
    private static string Money(decimal value) => PivotEngine.CsvNumber(value, true);
    private static string Count(int value) => value.ToString(CultureInfo.InvariantCulture);

    private static byte[] WithBom(IEnumerable<string> lines)
    {
        var bom = Encoding.UTF8.GetPreamble();
        // Rows are joined with CRLF, with no line break after the last row; an empty row list
        // yields only the byte-order mark.
        var content = Encoding.UTF8.GetBytes(string.Join("\r\n", lines));
        var result = new byte[bom.Length + content.Length];
        bom.CopyTo(result, 0);
        content.CopyTo(result, bom.Length);
        return result;
    }

    /// <summary>
    /// Rate is a fraction: multiplying by 100 and formatting with French culture gives up to two
    /// decimals with a comma. For example, 0.055 becomes "5,5" and 0.2 becomes "20".
    /// </summary>
    internal static string Csv(string site, VatLine line) => Line(
    [
        site, (line.Rate * 100m).ToString("0.##", CultureInfo.GetCultureInfo("fr-FR")), line.Code,
        Money(line.BaseHt), Money(line.Vat), Money(line.Ttc)
    ]);
}
