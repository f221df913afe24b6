/*
 * Builds a landscape PDF document model from a loaded report export. It starts with a cover
 * section showing the period, the generation time, currencies, site coverage and a per-site table,
 * then adds optional sections for sales types, payments, declared closings, VAT and products.
 * Build drives the whole flow. Each later section needs its flag in data.Loaded, and none of them
 * is added when the consolidation is not consolidable. Section, Paragraph and Table are small
 * factories that fix fonts and spacing, and Money, Quantity and Count format numbers with the
 * current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

public static class ReportPdf
{
    /// <summary>Cap on printed product lines; the remainder is only counted.</summary>
    private const int MaxProductLines = 200;

    /// <summary>
    /// The text callback turns a fixed key such as "Title" or "MissingSites" into a display string;
    /// the strings passed to string.Format must carry the placeholders this method fills. The cover
    /// section is always added, whatever the data.
    /// </summary>
    public static PdfDocumentModel Build(ReportExportData data, Func<string, string> text)
    {
        // The subject prints the last included day, EndExclusive minus one day, so a one-day
        // period shows the same date on both sides of the arrow.
        var document = new PdfDocumentModel
        {
            Title = text("Title"),
            Subject = $"{data.Period.Begin:yyyy-MM-dd} → {data.Period.EndExclusive.AddDays(-1):yyyy-MM-dd}",
            PageSettings = new PdfPageSettings
            {
                Orientation = PdfPageOrientation.Landscape,
                Margins = new PdfMargins { Top = 1.5, Bottom = 1.5, Left = 1.5, Right = 1.5 },
            },
        };

        var consolidated = data.Consolidated;
        // Falls back to "EUR" when the consolidation lists no currency; every consolidated amount
        // in the later sections carries this first currency as its suffix.
        var currency = consolidated.Currencies.FirstOrDefault() ?? "EUR";

        // ---- Page 1: identification ----
        var cover = new PdfSection
        {
            Header = text("Title"),
            HeaderStyle = new PdfTextStyle { FontSize = 16, Bold = true },
        };
        cover.Elements.Add(Paragraph($"{text("Period")} : {data.Period.Begin:yyyy-MM-dd} → {data.Period.EndExclusive.AddDays(-1):yyyy-MM-dd}", bold: true));
        // The timestamp uses the invariant culture, so its layout is fixed, while amounts and
        // counts follow the current culture.
        cover.Elements.Add(Paragraph(text("GeneratedAt") + " : " + data.GeneratedAt.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)));
        cover.Elements.Add(Paragraph(text("Currency") + " : " + string.Join(", ", consolidated.Currencies)));
        cover.Elements.Add(Paragraph($"{text("SitesIncluded")} : {consolidated.SitesIncluded} / {consolidated.SitesExpected}", bold: true));
        if (!consolidated.IsConsolidable)
        {
            // The conflict message receives the full comma-separated currency list as its {0}
            // argument.
            cover.Elements.Add(Paragraph(
                string.Format(CultureInfo.CurrentCulture, text("CurrencyConflict"), string.Join(", ", consolidated.Currencies)),
                bold: true));
        }
        if (consolidated.MissingSites.Count > 0)
        {
            // Each missing site is rendered as "Name (state)", with the state label resolved
            // through the same text callback.
            cover.Elements.Add(Paragraph(
                string.Format(CultureInfo.CurrentCulture, text("MissingSites"),
                    string.Join(", ", consolidated.MissingSites.Select(site => site.Name + " (" + ReportLabels.State(site, text) + ")"))),
                bold: true));
        }
        // The site table stays on the cover even under a currency conflict, since per-site amounts
        // are printed without a currency suffix and the Currency column names each site's unit.
        cover.Elements.Add(SitesTable(data, text));
        document.Sections.Add(cover);

        if (!consolidated.IsConsolidable)
        {
            // No consolidated money with a currency conflict: never print
            // fake operations or an empty chain total.
            return document;
        }

        // ---- Page 2: sales types ----
        if (consolidated.SalesTypes.Count > 0)
        {
            // A blank or whitespace label falls back to the line's key, so no row has an empty
            // first cell.
            document.Sections.Add(Section(text("SalesTypes"), Table(
                new[] { text("SalesType"), text("Revenue"), text("Tickets") }, new[] { 12.0, 8, 6 },
                consolidated.SalesTypes.Select(line => (IReadOnlyList<string>)new[]
                {
                    string.IsNullOrWhiteSpace(line.Label) ? line.Key : line.Label,
                    Money(line.Ttc, currency), Count(line.Tickets),
                }))));
        }

        // ---- Page 3: payments ----
        if (data.Loaded.HasFlag(ReportSections.Payments))
        {
            // Added whenever the flag is set, even if there are no payment lines, in which case
            // the table has only its headers.
            document.Sections.Add(Section(text("Payments"), Table(
                new[] { text("PaymentType"), text("Collected"), text("Count") }, new[] { 12.0, 8, 6 },
                consolidated.Payments.Select(line => (IReadOnlyList<string>)new[]
                {
                    line.Label, Money(line.Collected, currency), Count(line.Count),
                }))));
        }

        // ---- Page 4: declared closings ----
        if (data.Loaded.HasFlag(ReportSections.Declared))
        {
            // Each row shows the declared amount, the reported amount under the Expected header,
            // and the gap as supplied by the line; nothing is recomputed here.
            var declared = Section(text("Declared"), Table(
                new[] { text("PaymentType"), text("DeclaredAmount"), text("Expected"), text("Gap") }, new[] { 9.0, 6, 6, 5 },
                consolidated.Declared.Select(line => (IReadOnlyList<string>)new[]
                {
                    line.Label, Money(line.Declared, currency), Money(line.Reported, currency), Money(line.Gap, currency),
                })));
            // The footnote goes after the table because Section already placed the table as the
            // first element.
            declared.Elements.Add(Paragraph(text("DeclaredClosedOnly")));
            document.Sections.Add(declared);
        }

        // ---- Page 5: VAT ----
        if (data.Loaded.HasFlag(ReportSections.Vat))
        {
            // The consolidated VAT table comes first, then one bold site name and table for each
            // contributing site that has VAT lines, with amounts in that site's own currency.
            var vat = Section(text("Vat"), Paragraph(text("Consolidated"), bold: true));
            vat.Elements.Add(VatTable(text, consolidated.Vat, currency));
            foreach (var site in data.Sites.Where(site => site.Contributes && site.Vat.Count > 0))
            {
                vat.Elements.Add(Paragraph(site.Name, bold: true));
                vat.Elements.Add(VatTable(text, site.Vat, site.Currency));
            }
            document.Sections.Add(vat);
        }

        // ---- Page 6: products ----
        if (data.Loaded.HasFlag(ReportSections.Products))
        {
            // Only the first MaxProductLines products are printed, in the order the consolidation
            // lists them; a null ProductId prints as an empty cell.
            var products = Section(text("Products"), Table(
                new[] { text("ProductId"), text("Product"), text("Quantity"), text("Revenue") }, new[] { 4.0, 12, 4, 6 },
                consolidated.Products.Take(MaxProductLines).Select(line => (IReadOnlyList<string>)new[]
                {
                    line.ProductId ?? string.Empty, line.Label, Quantity(line.Quantity), Money(line.Ttc, currency),
                })));
            // With 250 products, 200 rows are printed and MoreProducts receives 50.
            if (consolidated.Products.Count > MaxProductLines)
            {
                products.Elements.Add(Paragraph(string.Format(CultureInfo.CurrentCulture,
                    text("MoreProducts"), consolidated.Products.Count - MaxProductLines)));
            }
            if (consolidated.UnidentifiedProducts.Count > 0)
            {
                // The Unidentified template gets the count as {0} and the formatted sum of their
                // Ttc as {1}.
                products.Elements.Add(Paragraph(string.Format(CultureInfo.CurrentCulture,
                    text("Unidentified"), consolidated.UnidentifiedProducts.Count,
                    Money(consolidated.UnidentifiedProducts.Sum(line => line.Ttc), currency))));
            }
            document.Sections.Add(products);
        }

        return document;
    }

    private static PdfTable SitesTable(ReportExportData data, Func<string, string> text)
    {
        // The same flag shapes the site rows, the total row and the header list, so all three keep
        // the same column count.
        var showGuests = SiteReport.ShowGuestsColumn(data.Sites);

        var rows = data.Sites.Select(site =>
        {
            var cells = new List<string>
            {
                site.Name,
                ReportLabels.State(site, text) + (string.IsNullOrWhiteSpace(site.Message) ? string.Empty : " : " + site.Message),
                site.Currency,
                site.Totals is { } t1 ? Money(t1.Ttc, string.Empty) : string.Empty,
                site.Totals is { } t2 ? Count(t2.Tickets) : string.Empty, 
                
            };
            // With the Guests column, a site with no totals gets an empty cell, a site whose
            // guests are hidden gets "N/A", and otherwise the guest count is shown. Without the
            // column nothing is inserted, so the average ticket stays the last cell.
            cells.AddRange(showGuests ? [site.Totals is { } t3 ? site.GuestsVisible ? Count(t3.Guests) : "N/A" : string.Empty] :[]);
            cells.Add(site.Totals is { } t4 ? Money(t4.AverageTicket, string.Empty) : string.Empty);
            return (IReadOnlyList<string>)cells;
        }).ToList();

        // The total row is added only when the consolidation is consolidable and has totals. Its
        // second cell shows included over expected sites, for example "3/4".
        if (data.Consolidated is { IsConsolidable: true, Totals: { } total })
        {
            rows.Add(new[]
            {
                text("Total"),
                $"{data.Consolidated.SitesIncluded}/{data.Consolidated.SitesExpected}",
                data.Consolidated.Currencies.FirstOrDefault() ?? "EUR",
                Money(total.Ttc, string.Empty),
                Count(total.Tickets),

            }.Concat(showGuests ? [Count(total.Guests)] : []).Concat([ Money(total.AverageTicket, string.Empty)]).ToArray());
        }

        // The seven-column and six-column header and width arrays must match the row shape chosen
        // by showGuests.
        return showGuests?Table(
            new[] { text("Site"), text("State"), text("Currency"), text("Revenue"), text("Tickets"), text("Guests"), text("AverageTicket") },
            new[] { 6.0, 9, 2, 3.5, 2, 2, 2.5 }, rows):
            Table( new[] { text("Site"), text("State"), text("Currency"), text("Revenue"), text("Tickets"), text("AverageTicket") },
            new[] { 6.0, 9, 2, 3.5, 2, 2.5 }, rows );
    }

    private static PdfTable VatTable(Func<string, string> text, IReadOnlyList<VatLine> lines, string currency)
    {
        // Rate is stored as a fraction: 0.055 becomes 5.5 and prints "5.5 % " followed by the
        // code. A final row sums the base, VAT and Ttc columns over all lines, which gives zeros
        // when the list is empty.
        List<IReadOnlyList<string>> rows = [.. lines.Select(line => (IReadOnlyList<string>)new[]
        {
            (line.Rate * 100m).ToString("0.##", CultureInfo.CurrentCulture) + " % " + line.Code,
            Money(line.BaseHt, currency), Money(line.Vat, currency), Money(line.Ttc, currency),
        }), (new[]
        {
            text("Total"), Money(lines.Sum(line => line.BaseHt), currency),
            Money(lines.Sum(line => line.Vat), currency), Money(lines.Sum(line => line.Ttc), currency),
        })];

        return Table(new[] { text("VatRate"), text("BaseHt"), text("VatAmount"), text("Revenue") },
            new[] { 8.0, 6, 6, 6 }, rows);
    }

    /// <summary>
    /// Section headers are 13-point bold, smaller than the 16-point cover header.
    /// </summary>
    private static PdfSection Section(string header, IPdfElement first) => new()
    {
        Header = header,
        HeaderStyle = new PdfTextStyle { FontSize = 13, Bold = true },
        Elements = { first },
    };

    private static PdfParagraph Paragraph(string content, bool bold = false) => new()
    {
        Text = content,
        Style = new PdfTextStyle { FontSize = 10, Bold = bold },
        SpacingAfter = 0.1,
    };

    /// <summary>
    /// Widths are indexed by header position, so they need at least as many entries as the headers;
    /// row cells are not checked against the header count.
    /// </summary>
    private static PdfTable Table(IReadOnlyList<string> headers, IReadOnlyList<double> widths,
        IEnumerable<IReadOnlyList<string>> rows)
    {
        var table = new PdfTable { Headers = [.. headers], RepeatHeaderOnEveryPage = true };
        for (var index = 0; index < headers.Count; index++)
        {
            // Only the first column is left-aligned; the numeric columns after it are
            // right-aligned.
            table.Columns.Add(new PdfTableColumn
            {
                Name = headers[index],
                Width = widths[index],
                Alignment = index == 0 ? PdfAlignment.Left : PdfAlignment.Right,
            });
        }
        foreach (var row in rows)
        {
            // Every cell gets a fresh 9-point style, one step below the 10-point paragraphs.
            table.Rows.Add(new PdfTableRow
            {
                Cells = [.. row.Select(cell => new PdfTableCell { Content = cell, Style = new PdfTextStyle { FontSize = 9 } })],
            });
        }
        return table;
    }

    /// <summary>
    /// An empty currency drops the suffix. For example, 1234.5 with "EUR" prints "1,234.50 EUR"
    /// under an English culture.
    /// </summary>
    private static string Money(decimal value, string currency) =>
        value.ToString("N2", CultureInfo.CurrentCulture) + (currency.Length == 0 ? string.Empty : " " + currency);

    /// <summary>
    /// Quantities keep two decimals because they are decimal values that can be fractional.
    /// </summary>
    private static string Quantity(decimal value) => value.ToString("N2", CultureInfo.CurrentCulture);
    /// <summary>
    /// Counts have no decimals but do use group separators, so 1234 prints as "1,234" under an
    /// English culture.
    /// </summary>
    private static string Count(int value) => value.ToString("N0", CultureInfo.CurrentCulture);
}
