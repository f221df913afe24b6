/*
 * Turns a list of receipt text items into an A4 PDF and returns its bytes. BuildPdfDocumentModel
 * puts each item into one row of a borderless two-column table inside a single section. BuildCell
 * turns an item into either a styled text cell or, for QR items, an image cell. GetPdf passes the
 * finished model to the injected PDF generator and copies the output into a byte array. Any
 * exception while building or generating comes back as a result with code 1 instead of being
 * thrown.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services;

public class TextItemsPdfHelper
{
    /// <summary>
    /// Width given to every QR image cell; the two table columns below are 9.65 each, 19.3 in
    /// total, which equals A4's 21 cm width minus the 0.85 left and right margins.
    /// </summary>
    private const double QrCodeWidthCm = 3.00;
    private readonly IPdfGenerator _PdfGenerator;
    private readonly IQrCodeGenerator _QrCodeGenerator;

    /// <summary>
    /// Both generators are required, so a null argument fails here at construction rather than on
    /// the first PDF.
    /// </summary>
    public TextItemsPdfHelper(IPdfGenerator pdfGenerator, IQrCodeGenerator qrCodeGenerator)
    {
        _PdfGenerator = pdfGenerator ?? throw new ArgumentNullException(nameof(pdfGenerator));
        _QrCodeGenerator = qrCodeGenerator ?? throw new ArgumentNullException(nameof(qrCodeGenerator));
    }

    public PdfPrintResult GetPdf(List<TextItem> textItems, string documentName)
    {
        try
        {
            // Model building sits inside the try too, so a failure in BuildCell, such as QR
            // generation throwing, or a null textItems list also yields a code 1 result.
            var model = BuildPdfDocumentModel(textItems, documentName);
            using var pdfStream = _PdfGenerator.GeneratePdf(model);
            // The bytes are copied out before both streams are disposed at the end of the method,
            // so the result stays usable afterwards.
            using var memStream = new MemoryStream();
            pdfStream.CopyTo(memStream);
            return new PdfPrintResult
            {
                Content = memStream.ToArray(),
                DocumentName = documentName,
                ResultCode = 0,
                ResultMessage = "Success"
            };
        }
        catch (Exception ex)
        {
            return new PdfPrintResult
            {
                Content = null,
                DocumentName = documentName,
                ResultCode = 1,
                ResultMessage = $"Error generating PDF: {ex.Message}"
            };
        }
    }

    public PdfDocumentModel BuildPdfDocumentModel(List<TextItem> textItems, string documentName)
    {
        // A null documentName becomes the title "Receipt", but the result still reports the null
        // name.
        var model = new PdfDocumentModel
        {
            Title = documentName ?? "Receipt",
            PageSettings = new PdfPageSettings
            {
                PageSize = PdfPageSize.A4,
                Orientation = PdfPageOrientation.Portrait,
                Margins = new PdfMargins
                {
                    Top = 1.13,
                    Bottom = 1.13,
                    Left = 0.85,
                    Right = 0.85
                }
            }
        };

        var section = new PdfSection();
        model.Sections.Add(section);

        var table = new PdfTable
        {
            Style = new PdfTableStyle
            {
                Borders = new PdfBorder { Width = 0, Top = false, Bottom = false, Left = false, Right = false },
                AlternateRowColors = false
            },
            Columns = new List<PdfTableColumn>
            {
                new PdfTableColumn { Width = 9.65, Alignment = PdfAlignment.Left },
                new PdfTableColumn { Width = 9.65, Alignment = PdfAlignment.Left }
            }
        };

        // Rows follow the list order, one row per item; an empty list gives a table with no rows.
        foreach (var textItem in textItems)
        {
            var row = new PdfTableRow();
            row.Cells.Add(BuildCell(textItem));
            // The right column is always a blank cell, so every row has exactly as many cells as
            // there are columns.
            row.Cells.Add(new PdfTableCell
            {
                Content = "",
                Borders = new PdfBorder { Width = 0, Top = false, Bottom = false, Left = false, Right = false }
            });
            table.Rows.Add(row);
        }

        section.Elements.Add(table);

        return model;
    }

    private PdfTableCell BuildCell(TextItem textItem)
    {
        // Only a QR item with non-empty text becomes an image; a QR item with empty text falls
        // through and is printed as a text cell.
        if (textItem.PrintItemType == EPrintItemType.QrCode && !string.IsNullOrEmpty(textItem.Text))
        {
            return new PdfTableCell
            {
                Content = "",
                Image = _QrCodeGenerator.GeneratePng(textItem.Text, 8),
                ImageWidth = QrCodeWidthCm,
                Alignment = GetTextAlignment(textItem),
                Borders = new PdfBorder { Width = 0, Top = false, Bottom = false, Left = false, Right = false },
                PaddingTop = 0,
                PaddingBottom = 4
            };
        }

        var bold = textItem.FontWeight == Objects.EFontWeight.Bold;
        var fontSize = GetFontSize(textItem);

        // Null or empty text becomes a single space, so the cell content is never empty.
        var content = string.IsNullOrEmpty(textItem.Text) ? " " : textItem.Text;

        var style = new PdfTextStyle
        {
            FontName = "Courier New",
            FontSize = fontSize,
            Bold = bold,
            Italic = textItem.FontStyle == Objects.EFontStyle.Italic,
            Underline = textItem.Underline
        };

        PdfColor? background = null;
        // Inverse items get a black background and white text.
        if (textItem.InverseWhiteBlack)
        {
            background = PdfColor.Black;
            style.Color = PdfColor.White;
        }

        return new PdfTableCell
        {
            Content = content,
            Style = style,
            Alignment = GetTextAlignment(textItem),
            BackgroundColor = background,
            Borders = new PdfBorder { Width = 0, Top = false, Bottom = false, Left = false, Right = false },
            PaddingTop = 0,
            PaddingBottom = 4
        };
    }

    private PdfAlignment GetTextAlignment(TextItem textItem)
    {
        // Left and any value not listed map to left alignment.
        return textItem.TextAlignment switch
        {
            ETextAlignment.Center => PdfAlignment.Center,
            ETextAlignment.Right => PdfAlignment.Right,
            ETextAlignment.Justify => PdfAlignment.Justify,
            _ => PdfAlignment.Left
        };
    }

    private int GetFontSize(TextItem textItem)
    {
        // For example, DoubleSize gives 24, Font7x4 gives 14, and any size not listed gives 10.
        return textItem.FontSize switch
        {
            EFontSize.Normal or EFontSize.Font7x9 or EFontSize.Font7x4 => 14,
            EFontSize.DoubleSize => 24,
            EFontSize.Font3x9 => 9,
            EFontSize.Small => 8,
            EFontSize.Picto => 14,
            EFontSize.CodeBar => 18,
            _ => 10
        };
    }
}
