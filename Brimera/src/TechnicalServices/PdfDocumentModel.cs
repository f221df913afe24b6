namespace Brimera.TechnicalServices
{
    /// <summary>
    /// A document for <see cref="IPdfGenerator"/>: metadata, page settings and sections, drawn in order.
    /// </summary>
    public class PdfDocumentModel
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Keywords { get; set; }
        public PdfPageSettings PageSettings { get; set; } = new PdfPageSettings();
        public List<PdfSection> Sections { get; set; } = new List<PdfSection>();
    }

    /// <summary>
    /// Something a section draws: paragraph, table, image, line break, line, text box or list.
    /// </summary>
    public interface IPdfElement
    {
    }

    public class PdfTextStyle
    {
        public string FontName { get; set; } = "Arial";
        public double FontSize { get; set; } = 10;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public PdfColor Color { get; set; }
    }

    /// <summary>
    /// A border; its width is in points.
    /// </summary>
    public class PdfBorder
    {
        public double Width { get; set; }
        public PdfColor Color { get; set; }
        public bool Top { get; set; } = true;
        public bool Bottom { get; set; } = true;
        public bool Left { get; set; } = true;
        public bool Right { get; set; } = true;
    }

    /// <summary>
    /// Page margins, in centimetres.
    /// </summary>
    public class PdfMargins
    {
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
    }

    /// <summary>
    /// A page header or footer: left, center and right texts, and for a footer the page number.
    /// </summary>
    public class PdfHeaderFooter
    {
        public string LeftText { get; set; }
        public string CenterText { get; set; }
        public string RightText { get; set; }
        public bool ShowPageNumber { get; set; }
        public PdfTextStyle Style { get; set; }
    }

    public class PdfList : IPdfElement
    {
        public List<string> Items { get; set; } = new List<string>();
        public PdfListStyle ListStyle { get; set; }
        public PdfTextStyle TextStyle { get; set; }
        public int IndentLevel { get; set; }
    }

    /// <summary>
    /// A generated PDF as the server or <c>TextItemsPdfHelper</c> gives it: ResultCode 0 with the bytes, or an error message.
    /// </summary>
    public class PdfPrintResult
    {
        public byte[] Content { get; set; }
        public string DocumentName { get; set; }
        public int ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}
