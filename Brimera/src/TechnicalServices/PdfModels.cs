/*
 * Plain data classes that describe a PDF document to be built. Sections carry a header, its style,
 * settings and an ordered list of elements. Paragraphs, tables, images, line breaks, horizontal
 * lines and text boxes all implement IPdfElement, so one list can mix them. Tables are built from
 * columns, header strings and rows of cells, with one shared table style. The classes hold no
 * behaviour beyond default values set in property initializers.
 */
using Brimera.Common;

namespace Brimera.TechnicalServices
{
    public class PdfPageSettings
    {
        public PdfPageSize PageSize { get; set; }
        /// <summary>
        /// Nullable, so an unset custom size stays distinct from a size of zero.
        /// </summary>
        public double? CustomWidthCm { get; set; }
        public double? CustomHeightCm { get; set; }
        /// <summary>
        /// Each settings instance gets its own margins object, 2.5 on every side, so editing one
        /// page's margins leaves other instances untouched.
        /// </summary>
        public PdfMargins Margins { get; set; } = new PdfMargins { Top = 2.5, Bottom = 2.5, Left = 2.5, Right = 2.5 };
        public PdfPageOrientation Orientation { get; set; }
    }

    public class PdfSection
    {
        public string Header { get; set; }
        public PdfTextStyle HeaderStyle { get; set; }
        /// <summary>
        /// Starts as an empty list per section, so callers can add elements without a null check.
        /// </summary>
        public List<IPdfElement> Elements { get; set; } = new List<IPdfElement>();
        public PdfSectionSettings Settings { get; set; } = new PdfSectionSettings();
    }

    public class PdfSectionSettings
    {
        public bool PageBreakBefore { get; set; }
        /// <summary>
        /// Header and footer have no initializer and stay null unless assigned.
        /// </summary>
        public PdfHeaderFooter Header { get; set; }
        public PdfHeaderFooter Footer { get; set; }
    }

    public class PdfParagraph : IPdfElement
    {
        public string Text { get; set; }
        public PdfTextStyle Style { get; set; }
        public PdfAlignment Alignment { get; set; }
        public double SpacingBefore { get; set; }
        public double SpacingAfter { get; set; }
        public bool KeepTogether { get; set; }
    }

    public class PdfTable : IPdfElement
    {
        public List<PdfTableColumn> Columns { get; set; } = new List<PdfTableColumn>();
        public List<string> Headers { get; set; } = new List<string>();
        public List<PdfTableRow> Rows { get; set; } = new List<PdfTableRow>();
        public PdfTableStyle Style { get; set; } = new PdfTableStyle();
        /// <summary>
        /// Defaults to true, unlike an uninitialized bool.
        /// </summary>
        public bool RepeatHeaderOnEveryPage { get; set; } = true;
    }

    public class PdfTableColumn
    {
        public double Width { get; set; }
        public PdfAlignment Alignment { get; set; }
        public string Name { get; set; }
    }

    public class PdfTableRow
    {
        public List<PdfTableCell> Cells { get; set; } = new List<PdfTableCell>();
        public PdfColor BackgroundColor { get; set; }
        public double Height { get; set; }
    }

    public class PdfTableCell
    {
        public string Content { get; set; }
        public byte[] Image { get; set; }
        public double ImageWidth { get; set; }
        public PdfTextStyle Style { get; set; }
        public PdfAlignment Alignment { get; set; }
        public PdfColor BackgroundColor { get; set; }
        public PdfBorder Borders { get; set; }
        /// <summary>
        /// Null paddings mean no value was given, as opposed to an explicit zero.
        /// </summary>
        public double? PaddingTop { get; set; }
        public double? PaddingBottom { get; set; }
        /// <summary>
        /// Both spans default to 1, so a cell covers a single column and row unless widened.
        /// </summary>
        public int ColumnSpan { get; set; } = 1;
        public int RowSpan { get; set; } = 1;
    }

    public class PdfTableStyle
    {
        /// <summary>
        /// Header cells default to gray 200,200,200. AlternateRowColors starts false while
        /// AlternateRowColor already holds 245,245,245, so enabling the flag needs no extra colour.
        /// </summary>
        public PdfColor HeaderBackgroundColor { get; set; } = new PdfColor { R = 200, G = 200, B = 200 };
        public PdfTextStyle HeaderTextStyle { get; set; } = new PdfTextStyle();
        public bool AlternateRowColors { get; set; }
        public PdfColor AlternateRowColor { get; set; } = new PdfColor { R = 245, G = 245, B = 245 };
        /// <summary>
        /// Each table style starts with its own border object of width 0.5.
        /// </summary>
        public PdfBorder Borders { get; set; } = new PdfBorder { Width = 0.5 };
    }

    public class PdfImage : IPdfElement
    {
        public byte[] ImageData { get; set; }
        public string ImagePath { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// Defaults to true, unlike an uninitialized bool.
        /// </summary>
        public bool LockAspectRatio { get; set; } = true;
        public PdfAlignment Alignment { get; set; }
    }

    public class PdfLineBreak : IPdfElement
    {
        /// <summary>
        /// Defaults to a single break rather than zero.
        /// </summary>
        public int Count { get; set; } = 1;
    }

    public class PdfHorizontalLine : IPdfElement
    {
        public double Thickness { get; set; } = 1.0;
        /// <summary>
        /// Defaults to a black line, thickness 1.0, with 5.0 spacing before and after.
        /// </summary>
        public PdfColor Color { get; set; } = new PdfColor { R = 0, G = 0, B = 0 };
        public double SpacingBefore { get; set; } = 5.0;
        public double SpacingAfter { get; set; } = 5.0;
    }

    public class PdfTextBox : IPdfElement
    {
        public string Text { get; set; }
        public PdfTextStyle Style { get; set; }
        public PdfColor BackgroundColor { get; set; }
        public PdfBorder Border { get; set; }
        public double Padding { get; set; } = 5.0;
    }

    public class PdfColor
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        /// <summary>
        /// Alpha defaults to 255 for every instance, including the presets below, which set only R,
        /// G and B.
        /// </summary>
        public byte A { get; set; } = 255;

        /// <summary>
        /// Each preset is an expression-bodied property, so every access builds a new object and
        /// changing one result never alters the preset.
        /// </summary>
        public static PdfColor Black => new PdfColor { R = 0, G = 0, B = 0 };
        public static PdfColor White => new PdfColor { R = 255, G = 255, B = 255 };
        public static PdfColor Red => new PdfColor { R = 255, G = 0, B = 0 };
        public static PdfColor Green => new PdfColor { R = 0, G = 255, B = 0 };
        public static PdfColor Blue => new PdfColor { R = 0, G = 0, B = 255 };
        public static PdfColor Gray => new PdfColor { R = 128, G = 128, B = 128 };
        public static PdfColor LightGray => new PdfColor { R = 211, G = 211, B = 211 };
    }
}
