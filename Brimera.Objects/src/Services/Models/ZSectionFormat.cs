using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.Common;
using Brimera.Objects.Models;

namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// Fixed-width rendering shared by every Z section, so the widths agree from one report to
    /// the next across the whole Z report.
    /// </summary>
    internal static class ZSectionFormat
    {
        /// <summary>
        /// The reports shared across sections assume these widths; changing one changes every Z
        /// section's layout.
        /// </summary>
        internal const Int32 StandardWidth = 42;
        internal const Int32 CompactWidth = 32;
        internal const Int32 ExampleWidth = 48;

        internal static Int32 WidthOf(bool compactMode)
        {
            return compactMode ? CompactWidth : StandardWidth;
        }

        /// <summary>
        /// Comma decimal separator, no currency symbol.
        /// </summary>
        internal static String Money(decimal value)
        {
            // The invariant culture fixes "." before it is replaced, so the output is the same on
            // any machine culture: 1234.5 gives "1234,50", with no thousands separator.
            return value.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", ",");
        }

        internal static String Line(Int32 width)
        {
            return new String('-', width);
        }

        /// <summary>
        /// Label left, value right with at least one space before it; a label longer than its
        /// column wraps onto indented continuation lines.
        /// </summary>
        internal static List<String> Row(String label, String value, Int32 width)
        {
            label = label ?? String.Empty;
            value = value ?? String.Empty;

            // The label column keeps at least 8 characters even when the value nearly fills the
            // width, so a very long value can push the line past the width.
            var valueColumn = Math.Max(8, width - value.Length - 1);
            var labelLines = Wrap(label, valueColumn);

            var lines = new List<String>();
            // The padding keeps at least one space between label and value: width 42 and value
            // "12,50" pad the label to 37.
            lines.Add(labelLines[0].PadRight(Math.Max(labelLines[0].Length + 1, width - value.Length)) + value);

            if (labelLines.Count > 1)
            {
                // Continuation lines are rewrapped as a whole, two characters narrower to fit the
                // indent.
                foreach (var line in Wrap(String.Join(" ", labelLines.Skip(1)), width - 2))
                    lines.Add("  " + line);
            }

            return lines;
        }

        internal static List<String> Wrap(String text, Int32 width)
        {
            var lines = new List<String>();
            var current = String.Empty;

            foreach (var word in (text ?? String.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var remaining = word;
                // A word longer than the width is cut into width-sized chunks, flushing any words
                // gathered before it first.
                while (remaining.Length > width)
                {
                    if (current.Length > 0)
                    {
                        lines.Add(current);
                        current = String.Empty;
                    }
                    lines.Add(remaining.Substring(0, width));
                    remaining = remaining.Substring(width);
                }

                if (current.Length == 0)
                    current = remaining;
                else if (current.Length + 1 + remaining.Length <= width)
                    current = current + " " + remaining;
                else
                {
                    lines.Add(current);
                    current = remaining;
                }
            }

            // Empty or blank text still yields one empty line, so callers can always read the
            // first element.
            if (current.Length > 0 || lines.Count == 0)
                lines.Add(current);

            return lines;
        }

        /// <summary>
        /// A heading wrapped to the width with a ruled separator beneath.
        /// </summary>
        internal static List<String> Header(String title, Int32 width)
        {
            var lines = Wrap(title, width);
            lines.Add(Line(width));
            return lines;
        }

        /// <summary>
        /// An explanatory note, wrapped two characters short of the width and indented.
        /// </summary>
        internal static IEnumerable<String> Note(String text, Int32 width)
        {
            // Width is reduced by 2 so the two-space indent keeps each line within the width.
            return Wrap(text, width - 2).Select(chunk => "  " + chunk);
        }

        /// <summary>
        /// Hands character-aligned lines over as left-aligned printed text items.
        /// </summary>
        internal static List<TextItem> ToTextItems(IEnumerable<String> lines)
        {
            return lines.Select(line => new TextItem(line, ETextAlignment.Left, EFontSize.Normal,
                EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false)).ToList();
        }

        /// <summary>
        /// The same conversion for a model that already owns its BaseLineItem list.
        /// </summary>
        internal static void FillLineItems(List<BaseLineItem> lineItems, IEnumerable<String> lines)
        {
            lineItems.Clear();
            foreach (var line in lines)
                lineItems.Add(new TextLineItem(line, ETextAlignment.Left, EFontSize.Normal,
                    EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));
        }
    }
}
