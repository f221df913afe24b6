/*
 * Turns a PdfDocumentModel into a PDF stream through MigraDoc and PDFsharp. GeneratePdf first sets
 * process-wide settings: EmbeddedFontResolver when no resolver or PdfSharpCore's own resolver is
 * active, and an ImageSharp image source when none is set. It then fills a MigraDoc document with
 * one section per model section. Each section gets the document's page setup, its own running
 * header and footer, an optional title paragraph and its elements, which AddElement dispatches by
 * runtime type to the Add* builders. ApplyTextStyle, ConvertColor and ConvertAlignment translate
 * model styles for every builder, and the rendered PDF comes back in a MemoryStream rewound to its
 * start.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Fonts;
using Brimera.TechnicalServices;
using _Document_ = MigraDocCore.DocumentObjectModel.Document;
using _Image_ = MigraDocCore.DocumentObjectModel.Shapes.Image;
using _Shape_ = MigraDocCore.DocumentObjectModel.Shapes.Shape;
using _Unit_ = MigraDocCore.DocumentObjectModel.Unit;
using _Color_ = MigraDocCore.DocumentObjectModel.Color;

namespace Brimera.Infrastructure.Pdf;

/// <summary>
/// Implémentation de <see cref="IPdfGenerator"/> basée sur MigraDoc + PDFsharp.
/// <para>
/// Transpose un <see cref="PdfDocumentModel"/> vers l'objet modèle de document MigraDoc puis produit
/// un flux PDF via <c>MigraDoc.Rendering.PdfDocumentRenderer</c>. Les polices sont résolues via
/// <see cref="EmbeddedFontResolver"/>, initialisé de manière différée (première génération).
/// </para>
/// </summary>
public class MigraDocPdfGenerator : IPdfGenerator
{
    /// <inheritdoc />
    public Stream GeneratePdf(PdfDocumentModel documentModel)
    {
        // A null model stops here, before any global font or image setting is touched.
        if (documentModel == null)
            throw new ArgumentNullException(nameof(documentModel));

        // Initialisation des polices à l'ouverture du document, pas au démarrage de l'application :
        // seule la génération PDF a besoin du résolveur embarqué.
        // PdfSharpCore starts with its own system-font resolver, which counts as none set.
        if (GlobalFontSettings.FontResolver is null or PdfSharpCore.Utils.FontResolver)
            GlobalFontSettings.FontResolver = new EmbeddedFontResolver();
        // MigraDocCore reads images through this implementation (ImageSharp).
        ImageSource.ImageSourceImpl ??= new PdfSharpCore.Utils.ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>();

        _Document_ document = new();

        // Metadata falls back to "Document" for a null title and to empty strings for author,
        // subject and keywords, so no info field is left null.
        document.Info.Title = documentModel.Title ?? "Document";
        document.Info.Author = documentModel.Author ?? "";
        document.Info.Subject = documentModel.Subject ?? "";
        document.Info.Keywords = documentModel.Keywords ?? "";

        ConfigurePageSettings(document, documentModel.PageSettings);

        // Sections are added in model order, and each gets its own MigraDoc section with the same
        // document-level PageSettings, since page setup is held per section.
        foreach (PdfSection section in documentModel.Sections)
            AddSection(document, section, documentModel.PageSettings);

        // Layout happens here; the builders above only built the object model, so data captured by
        // image delegates is read now, not earlier.
        PdfDocumentRenderer renderer = new() { Document = document };
        renderer.RenderDocument();

        MemoryStream stream = new();
        // The false argument keeps the MemoryStream open after saving, because it is handed to the
        // caller, who then owns its disposal.
        renderer.PdfDocument.Save(stream, false);
        // Rewinding lets the caller read from the first byte; left at the end, a read would return
        // nothing.
        stream.Position = 0;

        return stream;
    }

    private void ConfigurePageSettings(_Document_ document, PdfPageSettings settings)
    {
        // Les paramètres de page s'appliquent par section MigraDoc dans AddSection
    }

    /// <summary>
    /// Copies the document-level page settings into one section; a null settings object leaves the
    /// section with MigraDoc's defaults.
    /// </summary>
    private void ApplyPageSetup(Section section, PdfPageSettings settings)
    {
        if (settings == null)
            return;

        // Any size not listed, A4 included, maps to A4.
        section.PageSetup.PageFormat = settings.PageSize switch
        {
            PdfPageSize.A5 => PageFormat.A5,
            PdfPageSize.Letter => PageFormat.Letter,
            PdfPageSize.Legal => PageFormat.Legal,
            _ => PageFormat.A4
        };

        section.PageSetup.Orientation = settings.Orientation == PdfPageOrientation.Landscape
            ? Orientation.Landscape
            : Orientation.Portrait;

        // A custom size applies only when both width and height are given, and it is written after
        // PageFormat, so 10 x 15 cm replaces the A4 dimensions; one value alone is ignored.
        if (settings.CustomWidthCm.HasValue && settings.CustomHeightCm.HasValue)
        {
            section.PageSetup.PageWidth = _Unit_.FromCentimeter(settings.CustomWidthCm.Value);
            section.PageSetup.PageHeight = _Unit_.FromCentimeter(settings.CustomHeightCm.Value);
        }

        // Margins are in centimetres; without a Margins object all four keep their existing
        // values.
        if (settings.Margins != null)
        {
            section.PageSetup.TopMargin = _Unit_.FromCentimeter(settings.Margins.Top);
            section.PageSetup.BottomMargin = _Unit_.FromCentimeter(settings.Margins.Bottom);
            section.PageSetup.LeftMargin = _Unit_.FromCentimeter(settings.Margins.Left);
            section.PageSetup.RightMargin = _Unit_.FromCentimeter(settings.Margins.Right);
        }
    }

    /// <summary>
    /// Builds one section in a fixed order: page setup, then running header and footer, then an
    /// optional title paragraph, then the body elements.
    /// </summary>
    private void AddSection(_Document_ document, PdfSection sectionModel, PdfPageSettings pagesettings)
    {
        Section section = document.AddSection();

        ApplyPageSetup(section, pagesettings);
        ApplyPageSettings(section, sectionModel.Settings);

        // The section header is an ordinary first body paragraph, not a page header; with no
        // HeaderStyle it is 16-point bold.
        if (!string.IsNullOrEmpty(sectionModel.Header))
        {
            Paragraph headerParagraph = section.AddParagraph(sectionModel.Header);
            ApplyTextStyle(headerParagraph, sectionModel.HeaderStyle ?? new PdfTextStyle { FontSize = 16, Bold = true });
        }

        foreach (IPdfElement element in sectionModel.Elements)
            AddElement(section, element);
    }

    /// <summary>
    /// Fills the section's primary page header and footer; a null settings object, or a null Header
    /// or Footer, adds nothing for that part.
    /// </summary>
    private void ApplyPageSettings(Section section, PdfSectionSettings? settings)
    {
        if (settings?.Header != null)
        {
            Paragraph headerParagraph = section.Headers.Primary.AddParagraph();

            if (!string.IsNullOrEmpty(settings.Header.LeftText))
                headerParagraph.AddText(settings.Header.LeftText);

            // Each non-empty part after the left one is preceded by one tab, so with no left text
            // the centre text still follows a single tab.
            if (!string.IsNullOrEmpty(settings.Header.CenterText))
            {
                headerParagraph.AddTab();
                headerParagraph.AddText(settings.Header.CenterText);
            }

            if (!string.IsNullOrEmpty(settings.Header.RightText))
            {
                headerParagraph.AddTab();
                headerParagraph.AddText(settings.Header.RightText);
            }
        }

        if (settings?.Footer != null)
        {
            Paragraph footerParagraph = section.Footers.Primary.AddParagraph();

            if (!string.IsNullOrEmpty(settings.Footer.LeftText))
                footerParagraph.AddText(settings.Footer.LeftText);

            // The footer reads "Page n / N", e.g. "Page 2 / 5"; both numbers are fields that
            // MigraDoc fills when rendering.
            if (settings.Footer.ShowPageNumber)
            {
                footerParagraph.AddTab();
                footerParagraph.AddText("Page ");
                footerParagraph.AddPageField();
                footerParagraph.AddText(" / ");
                footerParagraph.AddNumPagesField();
            }

            if (!string.IsNullOrEmpty(settings.Footer.RightText))
            {
                footerParagraph.AddTab();
                footerParagraph.AddText(settings.Footer.RightText);
            }
        }
    }

    /// <summary>
    /// Dispatches on the element's runtime type; an element of a type not listed here falls through
    /// the switch and adds nothing.
    /// </summary>
    private void AddElement(Section section, IPdfElement element)
    {
        switch (element)
        {
            case PdfParagraph paragraph:
                AddParagraph(section, paragraph);
                break;
            case PdfTable table:
                AddTable(section, table);
                break;
            case PdfImage image:
                AddImage(section, image);
                break;
            // Each count adds one empty paragraph; a Count of 0 or less adds none.
            case PdfLineBreak lineBreak:
                for (int lineAlias = 0; lineAlias < lineBreak.Count; lineAlias++)
                    section.AddParagraph();
                break;
            case PdfHorizontalLine horizontalLine:
                AddHorizontalLine(section, horizontalLine);
                break;
            case PdfTextBox textBox:
                AddTextBox(section, textBox);
                break;
            case PdfList list:
                AddList(section, list);
                break;
        }
    }

    /// <summary>
    /// Spacing is in centimetres and set only when positive, so 0 keeps the default spacing;
    /// alignment is always written, with Left as the fallback.
    /// </summary>
    private void AddParagraph(Section section, PdfParagraph paragraphModel)
    {
        Paragraph paragraph = section.AddParagraph(paragraphModel.Text);

        ApplyTextStyle(paragraph, paragraphModel.Style);

        paragraph.Format.Alignment = ConvertAlignment(paragraphModel.Alignment);

        if (paragraphModel.SpacingBefore > 0)
            paragraph.Format.SpaceBefore = _Unit_.FromCentimeter(paragraphModel.SpacingBefore);

        if (paragraphModel.SpacingAfter > 0)
            paragraph.Format.SpaceAfter = _Unit_.FromCentimeter(paragraphModel.SpacingAfter);

        paragraph.Format.KeepTogether = paragraphModel.KeepTogether;
    }

    /// <summary>
    /// Builds a table in order: column widths and alignments, then an optional heading row, then
    /// data rows whose cells are clipped to the column count.
    /// </summary>
    private void AddTable(Section section, PdfTable tableModel)
    {
        MigraDocCore.DocumentObjectModel.Tables.Table table = section.AddTable();

        table.Format.Alignment = ParagraphAlignment.Center;

        // Table-wide borders are set only when a Borders style exists; the width is assigned as
        // given, not converted from centimetres.
        if (tableModel.Style?.Borders != null)
        {
            table.Borders.Width = tableModel.Style.Borders.Width;
            table.Borders.Color = ConvertColor(tableModel.Style.Borders.Color);
        }

        foreach (PdfTableColumn column in tableModel.Columns)
        {
            MigraDocCore.DocumentObjectModel.Tables.Column tableColumn = table.AddColumn(_Unit_.FromCentimeter(column.Width));
            tableColumn.Format.Alignment = ConvertAlignment(column.Alignment);
        }

        // A heading row is created only when headers exist; HeadingFormat makes MigraDoc repeat it
        // at the top of each page the table spans.
        if (tableModel.Headers.Count > 0)
        {
            MigraDocCore.DocumentObjectModel.Tables.Row headerRow = table.AddRow();
            headerRow.HeadingFormat = true;

            if (tableModel.Style?.HeaderBackgroundColor != null)
                headerRow.Shading.Color = ConvertColor(tableModel.Style.HeaderBackgroundColor);

            for (int iHeaderIndex = 0; iHeaderIndex < tableModel.Headers.Count; iHeaderIndex++)
            {
                Paragraph cellParagraph = headerRow.Cells[iHeaderIndex].AddParagraph(tableModel.Headers[iHeaderIndex]);
                ApplyTextStyle(cellParagraph, tableModel.Style?.HeaderTextStyle ?? new PdfTextStyle { Bold = true });
            }
        }

        // Shading alternates and begins unshaded: with three data rows and alternate colours on,
        // only the second row takes AlternateRowColor. The flag flips after every row, including
        // rows with their own BackgroundColor, which wins over the alternate colour.
        bool bAlternateRow = false;

        foreach (PdfTableRow rowModel in tableModel.Rows)
        {
            MigraDocCore.DocumentObjectModel.Tables.Row tableRow = table.AddRow();

            if (rowModel.Height > 0)
                tableRow.Height = _Unit_.FromCentimeter(rowModel.Height);

            if (rowModel.BackgroundColor != null)
                tableRow.Shading.Color = ConvertColor(rowModel.BackgroundColor);
            else if (tableModel.Style?.AlternateRowColors == true && bAlternateRow)
                tableRow.Shading.Color = ConvertColor(tableModel.Style.AlternateRowColor);

            // Cells beyond the declared columns are skipped; a row of 5 cells in a 3-column table
            // renders only its first 3.
            for (int iCellIndex = 0; iCellIndex < rowModel.Cells.Count && iCellIndex < tableModel.Columns.Count; iCellIndex++)
            {
                PdfTableCell cellModel = rowModel.Cells[iCellIndex];
                MigraDocCore.DocumentObjectModel.Tables.Cell cell = tableRow.Cells[iCellIndex];

                // Only font names starting with Courier switch to no-break spaces, so the text
                // cannot wrap at its spaces; other monospace names keep ordinary spaces.
                bool isMonospace = cellModel.Style?.FontName?.StartsWith("Courier", StringComparison.OrdinalIgnoreCase) == true;
                string cellContent = cellModel.Content ?? "";
                if (isMonospace)
                    cellContent = cellContent.Replace(' ', '\u00A0');

                Paragraph cellParagraph = cell.AddParagraph(cellContent);
                ApplyTextStyle(cellParagraph, cellModel.Style);

                if (cellModel.Image != null)
                {
                    // The image is appended to the same paragraph, after the cell text;
                    // LockAspectRatio makes its height follow a given width.
                    _Image_ cellImage = cellParagraph.AddImage(ToImageSource(cellModel.Image));
                    if (cellModel.ImageWidth > 0)
                        cellImage.Width = _Unit_.FromCentimeter(cellModel.ImageWidth);
                    cellImage.LockAspectRatio = true;
                }

                // A Left cell writes no alignment and keeps the alignment set on its column; only
                // Center, Right and Justify override it.
                if (cellModel.Alignment != PdfAlignment.Left)
                    cellParagraph.Format.Alignment = ConvertAlignment(cellModel.Alignment);

                if (cellModel.BackgroundColor != null)
                    cell.Shading.Color = ConvertColor(cellModel.BackgroundColor);

                // Spans count the cell itself: ColumnSpan 3 gives MergeRight 2, and RowSpan 2
                // gives MergeDown 1.
                if (cellModel.ColumnSpan > 1)
                    cell.MergeRight = cellModel.ColumnSpan - 1;

                if (cellModel.RowSpan > 1)
                    cell.MergeDown = cellModel.RowSpan - 1;

                // Cell padding is in points, unlike the centimetre spacings elsewhere, and is
                // applied as paragraph spacing inside the cell.
                if (cellModel.PaddingTop.HasValue)
                    cellParagraph.Format.SpaceBefore = _Unit_.FromPoint(cellModel.PaddingTop.Value);
                if (cellModel.PaddingBottom.HasValue)
                    cellParagraph.Format.SpaceAfter = _Unit_.FromPoint(cellModel.PaddingBottom.Value);

                // Cellule sans bordure (largeur 0) : masque la bordure MigraDoc, qui la traite par sa
                // simple présence (ignorant Borders.Visible), sinon des cellules fantômes apparaissent.
                if (cellModel.Borders != null && cellModel.Borders.Width == 0)
                {
                    cell.Borders.Width = _Unit_.FromPoint(0);
                    cell.Borders.Visible = false;
                }
            }

            bAlternateRow = !bAlternateRow;
        }
    }

    /// <summary>
    /// An image needs in-memory bytes or a file path; with neither, no paragraph is added, and when
    /// both are present the bytes take precedence.
    /// </summary>
    private void AddImage(Section section, PdfImage imageModel)
    {
        if (imageModel.ImageData == null && string.IsNullOrEmpty(imageModel.ImagePath))
            return;

        Paragraph paragraph = section.AddParagraph();
        paragraph.Format.Alignment = ConvertAlignment(imageModel.Alignment);

        // ImageData (octets en mémoire) : transmis à MigraDoc comme source binaire.
        // Sinon, ImagePath est lu comme fichier.
        _Image_ image = imageModel.ImageData != null
            ? paragraph.AddImage(ToImageSource(imageModel.ImageData))
            : paragraph.AddImage(ImageSource.FromFile(imageModel.ImagePath!));

        // Each dimension is in centimetres and applied only when positive.
        if (imageModel.Width > 0)
            image.Width = _Unit_.FromCentimeter(imageModel.Width);
        if (imageModel.Height > 0)
            image.Height = _Unit_.FromCentimeter(imageModel.Height);

        image.LockAspectRatio = imageModel.LockAspectRatio;
    }

    /// <summary>
    /// The delegate returns the captured array itself, which is read when the document is rendered,
    /// so its contents at render time are what appears.
    /// </summary>
    private static ImageSource.IImageSource ToImageSource(byte[] imageData)
    {
        // A unique name for each image source.
        return ImageSource.FromBinary(Guid.NewGuid().ToString("N"), () => imageData);
    }

    /// <summary>
    /// Draws the line as the bottom border of an empty paragraph, with optional spacing held by
    /// separate empty paragraphs before and after it.
    /// </summary>
    private void AddHorizontalLine(Section section, PdfHorizontalLine lineModel)
    {
        if (lineModel.SpacingBefore > 0)
            section.AddParagraph().Format.SpaceBefore = _Unit_.FromCentimeter(lineModel.SpacingBefore);

        Paragraph lineParagraph = section.AddParagraph();
        // Thickness is assigned as given, not converted from centimetres like the spacings.
        lineParagraph.Format.Borders.Bottom.Width = lineModel.Thickness;
        lineParagraph.Format.Borders.Bottom.Color = ConvertColor(lineModel.Color);

        if (lineModel.SpacingAfter > 0)
            section.AddParagraph().Format.SpaceAfter = _Unit_.FromCentimeter(lineModel.SpacingAfter);
    }

    /// <summary>
    /// Adds a text frame holding one paragraph; background and border are set only when given, and
    /// the frame's size is left to MigraDoc.
    /// </summary>
    private void AddTextBox(Section section, PdfTextBox textBoxModel)
    {
        TextFrame textFrame = section.AddTextFrame();

        if (textBoxModel.BackgroundColor != null)
            textFrame.FillFormat.Color = ConvertColor(textBoxModel.BackgroundColor);

        if (textBoxModel.Border != null)
        {
            textFrame.LineFormat.Width = textBoxModel.Border.Width;
            textFrame.LineFormat.Color = ConvertColor(textBoxModel.Border.Color);
        }

        Paragraph textParagraph = textFrame.AddParagraph(textBoxModel.Text);
        ApplyTextStyle(textParagraph, textBoxModel.Style);
    }

    private void AddList(Section section, PdfList listModel)
    {
        // These are MigraDoc's list types ("1.", "a)" and bullets); any other style falls back to bullets.
        ListType listType = listModel.ListStyle switch
        {
            PdfListStyle.Number => ListType.NumberList1,
            PdfListStyle.LetterLower => ListType.NumberList3,
            _ => ListType.BulletList1
        };

        // continueList is false only for the first item, so every later item joins the list that
        // item started.
        bool continueList = false;
        foreach (string item in listModel.Items)
        {
            Paragraph paragraph = section.AddParagraph(item);
            paragraph.Format.ListInfo.ListType = listType;
            // The first item starts the list's numbering again; MigraDoc would otherwise go on from the list before.
            paragraph.Format.ListInfo.ContinuePreviousList = continueList;
            continueList = true;
            ApplyTextStyle(paragraph, listModel.TextStyle);

            // Indentation grows by 0.5 cm per level: IndentLevel 3 gives a left indent of 1.5 cm,
            // and level 0 keeps the default indent.
            if (listModel.IndentLevel > 0)
            {
                paragraph.Format.LeftIndent = _Unit_.FromCentimeter(
                    listModel.IndentLevel * 0.5);
            }
        }
    }

    /// <summary>
    /// A null style leaves the inherited formatting untouched; otherwise name, size, bold, italic
    /// and underline are all overwritten, while colour changes only when given.
    /// </summary>
    private void ApplyTextStyle(Paragraph paragraph, PdfTextStyle? style)
    {
        if (style == null)
            return;

        paragraph.Format.Font.Name = style.FontName;
        // FontSize is read in points, so 16 gives a 16-point font.
        paragraph.Format.Font.Size = _Unit_.FromPoint(style.FontSize);
        paragraph.Format.Font.Bold = style.Bold;
        paragraph.Format.Font.Italic = style.Italic;
        paragraph.Format.Font.Underline = style.Underline ? Underline.Single : Underline.None;

        if (style.Color != null)
            paragraph.Format.Font.Color = ConvertColor(style.Color);
    }

    /// <summary>
    /// A null colour maps to black for every caller, including borders, shading and lines.
    /// </summary>
    private MigraDocCore.DocumentObjectModel.Color ConvertColor(PdfColor? color)
    {
        if (color == null)
            return Colors.Black;

        return new _Color_(color.R, color.G, color.B);
    }

    /// <summary>
    /// Left and any value not listed map to Left.
    /// </summary>
    private MigraDocCore.DocumentObjectModel.ParagraphAlignment ConvertAlignment(PdfAlignment alignment)
    {
        return alignment switch
        {
            PdfAlignment.Center => MigraDocCore.DocumentObjectModel.ParagraphAlignment.Center,
            PdfAlignment.Right => MigraDocCore.DocumentObjectModel.ParagraphAlignment.Right,
            PdfAlignment.Justify => MigraDocCore.DocumentObjectModel.ParagraphAlignment.Justify,
            _ => MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left
        };
    }
}
