/*
 * Turns an order period's prepackaging sheet into an XLSX workbook and a PDF document model, and
 * builds the file name from its dates and the configuration flag. Both outputs walk the sheet the
 * same way: a title row for each group, then one row per product. A configuration row follows a
 * product only when the sheet is built with configurations and that product has some. A product or
 * configuration row holds its name, one cell per quantity and then the total, so it lines up with
 * the headers while each row carries one quantity per column. Every visible label comes from the
 * text delegate by key.
 */
using System.Data;
using System.Globalization;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>The prepackaging sheet of an order period, or of one day if <see cref="Begin"/> is <see cref="EndIncluded"/>.</summary>
public sealed record FactoryOrderSheet(
    DateTime Begin,
    DateTime EndIncluded,
    IReadOnlyList<FactoryOrderColumn> Columns,
    IReadOnlyList<FactoryOrderGroup> Groups,
    IReadOnlyList<string> Unread,
    bool WithConfigurations,
    DateTime GeneratedAt)
{
    /// <summary>True for a period, false for a single day.</summary>
    public bool IsPeriod => Begin.Date != EndIncluded.Date;
}

/// <summary>The XLSX and PDF files of the prepackaging sheet.</summary>
public static class FactoryOrdersExport
{
    /// <summary>The file name of a period.</summary>
    public static string FileName(FactoryOrderSheet sheet, string extension) =>
        $"{sheet.Begin:yyyy-MM-dd}{(sheet.IsPeriod ? $"_{sheet.EndIncluded:yyyy-MM-dd}" : string.Empty)}-Préparation commandes{(sheet.WithConfigurations ? " avec variation" : string.Empty)}.{extension}";

    /// <summary>The sheet as an XLSX workbook.</summary>
    public static byte[] Xlsx(FactoryOrderSheet sheet, Func<string, string> text)
    {
        // Rows are gathered first and written in one call at the end, with headers kept apart from
        // the data rows.
        var rows = new List<IReadOnlyList<XlsxCell>>();
        foreach (var group in sheet.Groups)
        {
            // A group row holds only its name cell; the remaining columns stay empty.
            rows.Add([new XlsxCell(group.Name, false)]);
            foreach (var row in group.Rows)
            {
                rows.Add(Line(row.FullProductName, row));
                if (sheet.WithConfigurations && row.HasConfigurations)
                {
                    // A configuration with a null name gets an empty name cell, so the row keeps
                    // its cell count.
                    rows.AddRange(row.Configurations.Select(configuration =>
                        Line(configuration.ConfigurationName ?? string.Empty, configuration)));
                }
            }
        }

        // Headers are the product label, one title per sheet column and the total label, matching
        // the cell order that Line builds.
        var headers = new List<string> { text("FactoryProduct") };
        headers.AddRange(sheet.Columns.Select(column => column.Title));
        headers.Add(text("FactoryTotal"));

        return XlsxWriter.Write(text("FactoryTitle"), headers, rows);
    }

    /// <summary>The sheet as a PDF document.</summary>
    public static PdfDocumentModel Pdf(FactoryOrderSheet sheet, Func<string, string> text)
    {
        // More than two quantity columns switch the page to landscape, which widens the printable
        // area from 18 to 26.7 cm.
        var wide = sheet.Columns.Count > 2;
        var printableWidth = wide ? 26.7 : 18d; // A4, 1.5 cm margins

        // The name column takes a share that shrinks as columns are added (see NameShare), leaving
        // more room for quantities.
        var nameWidth = printableWidth * NameShare(sheet.Columns.Count);
        var totalColumnWidth = printableWidth * (sheet.Columns.Count <= 4 ? 0.1 : 0.08);
        // Quantity columns split what is left evenly. For example, 5 columns in landscape give a
        // name width of 26.7 × 0.30 = 8.01 and a total width of 26.7 × 0.08 = 2.136, so each
        // column gets (26.7 − 8.01 − 2.136) / 5 ≈ 3.31. The zero check avoids dividing by zero.
        var quantityWidth = sheet.Columns.Count == 0 ? 0 : (printableWidth - nameWidth - totalColumnWidth) / sheet.Columns.Count;

        // A period shows both dates and a single day shows only Begin, each through a localized
        // format string.
        var period = sheet.IsPeriod
            ? string.Format(CultureInfo.CurrentCulture, text("FactoryPdfPeriod"), sheet.Begin, sheet.EndIncluded)
            : string.Format(CultureInfo.CurrentCulture, text("FactoryPdfDay"), sheet.Begin);
        var title = text("FactoryPdfTitle") + " " + period + (sheet.WithConfigurations ? text("FactoryPdfWithConfigurations") : string.Empty);

        // The first header is empty because the name column needs no title in the PDF.
        var table = new PdfTable
        {
            Headers = [string.Empty, .. sheet.Columns.Select(column => column.PdfTitle), text("FactoryTotal")],
            Style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 0.5 },
                HeaderBackgroundColor = HeaderColor,
                HeaderTextStyle = new PdfTextStyle { FontSize = 9, Bold = true }
            }
        };

        table.Columns.Add(new PdfTableColumn { Width = nameWidth });
        table.Columns.AddRange(sheet.Columns.Select(column => new PdfTableColumn
        {
            Name = column.PdfTitle,
            Width = quantityWidth,
            Alignment = PdfAlignment.Center
        }));
        table.Columns.Add(new PdfTableColumn { Name = text("FactoryTotal"), Width = totalColumnWidth, Alignment = PdfAlignment.Center });

        foreach (var group in sheet.Groups)
        {
            table.Rows.Add(new PdfTableRow
            {
                Cells =
                [
                    new PdfTableCell
                    {
                        // The group cell spans the name, every quantity column and the total, so
                        // it fills the whole row.
                        Content = group.Name,
                        ColumnSpan = sheet.Columns.Count + 2,
                        BackgroundColor = CategoryColor,
                        Style = new PdfTextStyle { FontSize = 11, Bold = true }
                    }
                ]
            });

            foreach (var row in group.Rows)
            {
                // Product rows are bold at size 10, so they stand out from the smaller gray
                // configuration rows beneath them.
                table.Rows.Add(Line(row.FullProductName, row, new PdfTextStyle { FontSize = 10, Bold = true }));
                if (!sheet.WithConfigurations || !row.HasConfigurations)
                {
                    continue;
                }

                foreach (var configuration in row.Configurations)
                {
                    // The configuration name is trimmed of whitespace and surrounding double
                    // quotes before the non-breaking-space indent is prefixed. A null name leaves
                    // only the indent.
                    table.Rows.Add(Line(
                        Indent + configuration.ConfigurationName?.Trim().Trim('"'),
                        configuration,
                        new PdfTextStyle { FontSize = 9, Color = ConfigurationColor }));
                }
            }
        }

        var section = new PdfSection
        {
            Header = title,
            HeaderStyle = new PdfTextStyle { FontSize = 16, Bold = true }
        };
        // The generation time always comes first, above the table.
        section.Elements.Add(Paragraph(string.Format(CultureInfo.CurrentCulture, text("FactoryPdfGenerated"), sheet.GeneratedAt)));
        // The list of unread sites is printed only when at least one site could not be read.
        if (sheet.Unread.Count > 0)
        {
            section.Elements.Add(Paragraph(string.Format(CultureInfo.CurrentCulture, text("FactoryUnread"), string.Join(", ", sheet.Unread))));
        }
        section.Elements.Add(table);

        // The orientation follows the same wide flag that chose the printable width, so the column
        // widths fit the page.
        return new PdfDocumentModel
        {
            Title = title,
            Subject = text("FactoryTitle"),
            PageSettings = new PdfPageSettings
            {
                Orientation = wide ? PdfPageOrientation.Landscape : PdfPageOrientation.Portrait,
                Margins = new PdfMargins { Top = 1.5, Bottom = 1.5, Left = 1.5, Right = 1.5 }
            },
            Sections = [section]
        };
    }

    /// <summary>The share of the printable width taken by the articles and categories column.</summary>
    private static double NameShare(int count) => count switch
    {
        <= 3 => 0.37,
        4 => 0.32,
        <= 6 => 0.30,
        <= 8 => 0.28,
        <= 10 => 0.25,
        _ => 0.20
    };

    /// <summary>One row of the PDF.</summary>
    private static PdfTableRow Line(string name, FactoryOrderRow row, PdfTextStyle style) =>
        new()
        {
            Cells =
            [
                new PdfTableCell { Content = name, Style = style },
                .. row.Quantities.Select(quantity => new PdfTableCell
                {
                    Content = quantity?.ToString("0.##", CultureInfo.CurrentCulture) ?? string.Empty,
                    Style = style,
                    Alignment = PdfAlignment.Center
                }),
                new PdfTableCell
                {
                    Content = row.Total.ToString("0.##", CultureInfo.CurrentCulture),
                    Style = style,
                    Alignment = PdfAlignment.Center,
                    BackgroundColor = CategoryColor
                }
            ]
        };

    /// <summary>A paragraph of the PDF.</summary>
    private static PdfParagraph Paragraph(string content) => new()
    {
        Text = content,
        Style = new PdfTextStyle { FontSize = 10 },
        SpacingAfter = 0.2
    };

    /// <summary>The lighter gray of a category row.</summary>
    private static readonly PdfColor CategoryColor = new() { R = 244, G = 245, B = 247 };

    /// <summary>The gray of a header row.</summary>
    private static readonly PdfColor HeaderColor = new() { R = 233, G = 236, B = 239 };

    /// <summary>The gray of a configuration row.</summary>
    private static readonly PdfColor ConfigurationColor = new() { R = 85, G = 85, B = 85 };

    /// <summary>The indentation of a configuration name.</summary>
    private const string Indent = "\u00A0\u00A0\u00A0\u00A0";

    /// <summary>
    /// Builds the XLSX cell row: name, each quantity as given, then the total, in the same order as
    /// the headers.
    /// </summary>
    internal static IReadOnlyList<XlsxCell> Line(string name, FactoryOrderRow row)
    {
        var cells = new List<XlsxCell> { new(name, false) };
        cells.AddRange(row.Quantities.Select(quantity => new XlsxCell(quantity, false)));
        cells.Add(new XlsxCell(row.Total, false));
        return cells;
    }
}
