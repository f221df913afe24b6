using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Brimera.Objects.Services.Models;

// Shared layout helpers of the report paper prints.
public static class ZEReportingFormat
{
    public const string CollectedHeader = "ENCAISSÉ";
    /// <summary>
    /// Uses the current culture, so the decimal separator follows the machine settings.
    /// </summary>
    public static string Money(decimal value) => value.ToString("0.00");
    /// <summary>
    /// The rate is a fraction: 0.055 prints "5.5 %", 0.2 prints "20 %".
    /// </summary>
    public static string Rate(double rate) => (rate * 100).ToString("0.###") + " %";

    // Net part of a gross amount at an effective rate.
    public static decimal Net(decimal ttc, double rate)
        => Math.Round(ttc / (1m + (decimal)rate), 2, MidpointRounding.AwayFromZero);

    // Left label padded to a right-aligned value; a label too wide is truncated.
    public static string Pad(string left, string right, int width)
    {
        left ??= string.Empty;
        right ??= string.Empty;
        // Keeps one space between label and value. Example: Pad("Total", "12.00", 12) gives free 6
        // and "Total  12.00".
        int free = width - right.Length - 1;
        // When the value alone fills the width, label and value are joined and cut at the width,
        // so the value loses its right alignment.
        if (free < 1)
            return (left + " " + right).Substring(0, Math.Min(width, left.Length + 1 + right.Length));
        if (left.Length > free)
            left = left.Substring(0, free);
        return left.PadRight(width - right.Length) + right;
    }

    // Description then right-aligned value; long descriptions wrap, the value on the last line.
    public static IEnumerable<string> LabelValue(string label, string value, int width)
    {
        label ??= string.Empty;
        // Fits on one line only with at least one space between label and value.
        if (label.Length + 1 + value.Length <= width)
        {
            yield return Pad(label, value, width);
            yield break;
        }
        foreach (var line in Wrap(label, width))
            yield return line;
        // The value goes alone on its own line, right-aligned, below the wrapped label.
        yield return Pad(string.Empty, value, width);
    }

    // Word-wraps a text to the paper width; continuation lines are indented, overlong words cut.
    public static IEnumerable<string> Wrap(string text, int width, int indent = 2)
    {
        // Null or empty text still yields one blank line so callers keep a line in place.
        if (string.IsNullOrEmpty(text)) { yield return string.Empty; yield break; }
        var line = new StringBuilder();
        bool first = true;
        // Splitting on single spaces makes runs of spaces into empty words, which keep their extra
        // spaces in the output.
        foreach (var word in text.Split(' '))
        {
            // Only the first line starts without the indent.
            var lead = first ? string.Empty : new string(' ', indent);
            var candidate = line.Length == 0 ? lead + word : line + " " + word;
            // A word is moved to a new line only when the current line is not empty; a first word
            // that is too long is cut below instead.
            if (candidate.Length > width && line.Length > 0)
            {
                yield return line.ToString();
                first = false;
                line.Clear();
                candidate = new string(' ', indent) + word;
            }
            line.Clear();
            // A word longer than the width is cut, and the rest of it is lost.
            line.Append(candidate.Length > width ? candidate.Substring(0, width) : candidate);
        }
        if (line.Length > 0) yield return line.ToString();
    }

    // Net/VAT/TTC line of a gross amount at a rate, split on two lines when it overflows.
    public static IEnumerable<string> Amounts(decimal ttc, double rate, int width, string indent = "  ")
    {
        var net = Net(ttc, rate);
        // VAT is the difference, so net + VAT equals the gross exactly after rounding.
        return AmountsOf(net, ttc - net, ttc, width, indent);
    }

    // Net/VAT/TTC line from a known net/VAT split.
    public static IEnumerable<string> AmountsOf(decimal net, decimal vat, decimal gross, int width, string indent = "  ")
    {
        var one = indent + "HT " + Money(net) + " TVA " + Money(vat) + " TTC " + Money(gross);
        if (one.Length <= width) { yield return one; yield break; }
        // The fallback lines are not measured again and may still exceed the width.
        yield return indent + "HT " + Money(net) + " TVA " + Money(vat);
        yield return indent + "TTC " + Money(gross);
    }

    // Rate sub-line (indent of 4), tightened then wrapped when the line overflows the paper width.
    public static IEnumerable<string> RateLine(double rate, decimal net, decimal vat, int width)
    {
        // Tries two-space separators first, then single spaces, then two lines; the last form may
        // still overflow with very large amounts.
        var one = "    " + Rate(rate) + "  HT " + Money(net) + "  TVA " + Money(vat);
        if (one.Length <= width) { yield return one; yield break; }
        var swap = "    " + Rate(rate) + " HT " + Money(net) + " TVA " + Money(vat);
        if (swap.Length <= width) { yield return swap; yield break; }
        yield return "    " + Rate(rate) + " HT " + Money(net);
        yield return "    TVA " + Money(vat);
    }

    // Column headers of the day/rate tables.
    public static string[] DayHeader(bool withDay = true)
        => new[] { withDay ? "JOUR / TAUX" : "TAUX", "HT", "TVA", "TTC" };

    // Keeps the label and either the TTC cell (payments) or the HT/TVA cells.
    public static string[] PaFields(string[] cells, bool payments)
        => payments ? new[] { cells[0], string.Empty, string.Empty, cells[3] }
                    : new[] { cells[0], cells[1], cells[2], string.Empty };

    public static string[] DateLine(string label) => new[] { label, string.Empty, string.Empty, string.Empty };

    // Rate row cells, optionally indented.
    public static string[] RateColumns(double rate, decimal net, decimal vat, decimal ttc, bool indent = false)
        => new[] { (indent ? " " : string.Empty) + Rate(rate), Money(net), Money(vat), Money(ttc) };

    public static string[] TotalColumns(string label, decimal net, decimal vat, decimal ttc)
        => new[] { label, Money(net), Money(vat), Money(ttc) };

    // Day heading ("dddd dd/MM/yyyy"), capitalised.
    public static string DayTitle(DateTime day)
    {
        // Day name and date follow the current culture; only the first character is upper-cased.
        var day_title = day.ToString("dddd dd/MM/yyyy", CultureInfo.CurrentCulture);
        return day_title.Length == 0 ? day_title : char.ToUpper(day_title[0], CultureInfo.CurrentCulture) + day_title.Substring(1);
    }

    // Net/VAT pair, wrapped per level when the full line overflows.
    public static IEnumerable<string> NetAndVat(decimal net, decimal vat, int width, string indent = "  ")
    {
        // Same fallback as AmountsOf without the TTC part; split lines are not measured again.
        var one = indent + "HT " + Money(net) + " TVA " + Money(vat);
        if (one.Length <= width) { yield return one; yield break; }
        yield return indent + "HT " + Money(net);
        yield return indent + "TVA " + Money(vat);
    }
}
