/*
 * Renders PdfDocumentModel values with MigraDocPdfGenerator, then reopens the returned stream with
 * PdfSharpCore's reader. The tests check the page count, the title, the embedded font, and the
 * order of the text strings drawn on the page.
 */
using System.Text;
using Brimera.Infrastructure.Pdf;
using Brimera.TechnicalServices;
using PdfSharpCore.Pdf.Content;
using PdfSharpCore.Pdf.Content.Objects;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace Brimera.Tests.Infrastructure;

public class MigraDocPdfGeneratorTests
{
    /// <summary>
    /// Builds two columns, 8 and 4 wide with the second right-aligned, a header row, and data rows
    /// numbered from 0 with amounts such as "3,00".
    /// </summary>
    private static PdfTable Table(int rows)
    {
        var table = new PdfTable
        {
            Columns = [new PdfTableColumn { Width = 8 }, new PdfTableColumn { Width = 4, Alignment = PdfAlignment.Right }],
            Headers = ["Article", "Montant"],
        };
        for (int i = 0; i < rows; i++)
            table.Rows.Add(new PdfTableRow { Cells = [new PdfTableCell { Content = "Article " + i }, new PdfTableCell { Content = i + ",00" }] });
        return table;
    }

    [Fact]
    public void GeneratePdf_WritesEverySectionAndPage()
    {
        var document = new PdfDocumentModel
        {
            Title = "Rapport",
            Sections =
            [
                new PdfSection
                {
                    Header = "Ventes",
                    Settings = new PdfSectionSettings
                    {
                        Header = new PdfHeaderFooter { LeftText = "Brimera", RightText = "13/12/2026" },
                        Footer = new PdfHeaderFooter { LeftText = "Confidentiel", ShowPageNumber = true },
                    },
                    // Enough rows to run onto a second page.
                    Elements = [new PdfParagraph { Text = "Détail" }, Table(80)],
                },
                new PdfSection { Header = "Totaux", Elements = [Table(2)] },
            ],
        };

        using Stream pdf = new MigraDocPdfGenerator().GeneratePdf(document);
        // The stream is copied so its bytes can be parsed and also scanned as text.
        var bytes = new MemoryStream();
        pdf.CopyTo(bytes);

        // The copy leaves the position at the end, so it is rewound before reading.
        bytes.Position = 0;
        var read = PdfReader.Open(bytes, PdfDocumentOpenMode.ReadOnly);
        // Two pages for the 80 rows plus one for the second section give 3. The second section, at
        // only two rows, therefore starts a page of its own.
        Assert.Equal(3, read.PageCount);
        // In the next check, the six capitals and "+" are the tag that PDF puts before a subset
        // font's name, and #20 is a space escaped in a PDF name. Latin1 maps each byte to one
        // character.
        Assert.Equal("Rapport", read.Info.Title);
        // The text is drawn with the fonts embedded in Brimera.Infrastructure.
        Assert.Matches(@"/BaseFont /[A-Z]{6}\+Open#20Sans", Encoding.Latin1.GetString(bytes.ToArray()));
    }

    [Fact]
    public void GeneratePdf_NumbersEachListFromOne()
    {
        var document = new PdfDocumentModel
        {
            Sections =
            [
                new PdfSection
                {
                    Elements =
                    [
                        new PdfList { Items = ["Café", "Thé"], ListStyle = PdfListStyle.Number },
                        new PdfParagraph { Text = "Suite" },
                        new PdfList { Items = ["Eau"], ListStyle = PdfListStyle.Number },
                    ],
                },
            ],
        };

        using Stream pdf = new MigraDocPdfGenerator().GeneratePdf(document);
        // Reads the first page's content stream and keeps the string operand of each Tj operator
        // in drawing order.
        var read = PdfReader.Open(pdf, PdfDocumentOpenMode.ReadOnly);
        var shown = ContentReader.ReadContent(read.Pages[0])
            .OfType<COperator>().Where(op => op.OpCode.OpCodeName == OpCodeName.Tj)
            .Select(op => ((CString)op.Operands[0]).Value);
        // The second list starts again at "1." even though a paragraph separates it from the
        // first.
        Assert.Equal(["1.", "Café", "2.", "Thé", "Suite", "1.", "Eau"], shown);
    }
}
