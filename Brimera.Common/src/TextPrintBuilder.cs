/*
 * Builds fixed-width plain text in a buffer for output limited to CharCountPerLine columns (32 by
 * default). Methods return the builder for chaining. Those that end a line append "\n" and
 * increment LineCount, while Write, WritePadLeft, WritePadRight and WriteRawText add to the
 * current line without counting. ReplaceSpecialChars maps a fixed set of accented letters and the
 * euro sign to ASCII before most text is written.
 */
using System;
using System.Text;

namespace Brimera.Common;

public class TextPrintBuilder
{
    private StringBuilder sb = new();

    public TextPrintBuilder()
    {
    }

    public const string CRLF = "\n";

    public int LineCount { get; private set; }

    /// <summary>
    /// Also restores CharCountPerLine to 32, discarding any width set earlier.
    /// </summary>
    public TextPrintBuilder Init()
    {
        sb.Clear();
        LineCount = 0;
        CharCountPerLine = 32;
        return this;
    }

    public TextPrintBuilder CrLf()
    {
        sb.Append(CRLF);
        LineCount++;
        return this;
    }

    public string Cut(int maxLength, string s)
    {
        if (s.Length <= maxLength)
            return s;
        return s[..maxLength];
    }

    public int CharCountPerLine { get; set; } = 32;

    /// <summary>
    /// Arguments are formatted here only. The centering call passes the result on without
    /// arguments, so braces coming from the arguments are not formatted again.
    /// </summary>
    public TextPrintBuilder Center(string stringFormat, params object[] args)
    {
        return WriteCenterMultiLines(string.Format(stringFormat, args));
    }

    /// <summary>
    /// Wraps to the width left after the margins and centers each wrapped piece as one counted
    /// line.
    /// </summary>
    public TextPrintBuilder WriteCenterMultiLines(string text, char paddingChar = ' ', int marginLeft = 0, int marginRight = 0)
    {
        string line = ReplaceSpecialChars(text).Trim()!;
        if (line is not null)
        {
            var subParts = StringServices.SplitTextInLines(line, CharCountPerLine - marginLeft - marginRight);
            var leftSpaces = new string(' ', marginLeft);
            var rightSpaces = new string(' ', marginRight);
            foreach (var subpart in subParts)
            {
                string newLine = leftSpaces + subpart.Trim() + rightSpaces;
                // The smaller half of the free space goes before the text (rightPad feeds PadLeft)
                // and the larger after: "TOTAL" in 32 columns gets 13 fill characters before and
                // 14 after. A line wider than the width gets no padding.
                int charAdded = CharCountPerLine - newLine.Length;
                int rightPad = charAdded / 2;
                int leftPad = charAdded - rightPad;
                if (rightPad > 0)
                    newLine = newLine.PadLeft(newLine.Length + rightPad, paddingChar);
                if (leftPad > 0)
                    newLine = newLine.PadRight(newLine.Length + leftPad, paddingChar);
                sb.Append(newLine).Append(CRLF);
                LineCount++;
            }
        }
        return this;
    }

    /// <summary>
    /// Right-aligns each wrapped line. WritePadRightMultiLines left-aligns instead.
    /// </summary>
    public TextPrintBuilder WritePadLeftMultiLines(string text, char paddingChar = ' ', int marginLeft = 0, int marginRight = 0)
    {
        string line = ReplaceSpecialChars(text).Trim()!;
        if (line is not null)
        {
            var subParts = StringServices.SplitTextInLines(line, CharCountPerLine - marginLeft - marginRight);
            var leftSpaces = new string(' ', marginLeft);
            var rightSpaces = new string(' ', marginRight);
            foreach (var subpart in subParts)
            {
                sb.Append((leftSpaces + subpart.Trim() + rightSpaces).PadLeft(CharCountPerLine, paddingChar)).Append(CRLF);
                LineCount++;
            }
        }
        return this;
    }

    public TextPrintBuilder WritePadRightMultiLines(string text, char paddingChar = ' ', int marginLeft = 0, int marginRight = 0)
    {
        string line = ReplaceSpecialChars(text).Trim()!;
        if (line is not null)
        {
            var subParts = StringServices.SplitTextInLines(line, CharCountPerLine - marginLeft - marginRight);
            var leftSpaces = new string(' ', marginLeft);
            var rightSpaces = new string(' ', marginRight);
            foreach (var subpart in subParts)
            {
                sb.Append((leftSpaces + subpart.Trim() + rightSpaces).PadRight(CharCountPerLine, paddingChar)).Append(CRLF);
                LineCount++;
            }
        }
        return this;
    }

    /// <summary>
    /// Writes exactly totalWidth characters, cut or space-padded, with no line end.
    /// </summary>
    public TextPrintBuilder WritePadRight(int totalWidth, string text)
    {
        sb.Append(Cut(totalWidth, ReplaceSpecialChars(text)).PadRight(totalWidth));
        return this;
    }

    public TextPrintBuilder WritePadLeft(int totalWidth, string stringFormat, params object[] args)
    {
        WritePadLeftCustom(totalWidth, ' ', stringFormat, args);
        return this;
    }

    /// <summary>
    /// Cutting keeps the leftmost characters, and then left padding aligns values on their right
    /// edge.
    /// </summary>
    public TextPrintBuilder WritePadLeftCustom(int totalWidth, char paddingChar, string stringFormat, params object[] args)
    {
        sb.Append(Cut(totalWidth, ReplaceSpecialChars(stringFormat, args)).PadLeft(totalWidth, paddingChar));
        return this;
    }

    public TextPrintBuilder Write(string stringFormat, params object[] args)
    {
        if (!string.IsNullOrEmpty(stringFormat))
            sb.Append(ReplaceSpecialChars(stringFormat, args));
        return this;
    }

    /// <summary>
    /// Only the listed characters are mapped, so "ç" or "È" pass through. Without args
    /// string.Format is skipped and literal braces stay as they are; with args an invalid format
    /// throws.
    /// </summary>
    public static string ReplaceSpecialChars(string stringFormat, params object[] args)
    {
        if (string.IsNullOrEmpty(stringFormat))
            return string.Empty;
        return args is null || args.Length == 0
            ? stringFormat
                .Replace("û", "u")
                .Replace("é", "e")
                .Replace("É", "E")
                .Replace("ù", "u")
                .Replace("ô", "o")
                .Replace("è", "e")
                .Replace("ê", "e")
                .Replace("€", "E")
                .Replace("à", "a")
            : string.Format(stringFormat, args)
                .Replace("û", "u")
                .Replace("é", "e")
                .Replace("É", "E")
                .Replace("ù", "u")
                .Replace("ô", "o")
                .Replace("è", "e")
                .Replace("ê", "e")
                .Replace("€", "E")
                .Replace("à", "a");
    }

    /// <summary>
    /// Overlong lines are truncated, not wrapped.
    /// </summary>
    public TextPrintBuilder WriteLine(string stringFormat, params object[] args)
    {
        string line = ReplaceSpecialChars(stringFormat, args);
        if (line.Length > CharCountPerLine)
            line = line[..CharCountPerLine];
        sb.Append(line).Append(CRLF);
        LineCount++;
        return this;
    }

    public TextPrintBuilder WritePadByDataType(int totalWidth, string valueString, Type type)
    {
        // Only decimal, double and int are right-aligned. Other types, such as long, are
        // left-aligned.
        if (type == typeof(decimal) || type == typeof(double) || type == typeof(int))
            WritePadLeft(totalWidth, valueString);
        else
            WritePadRight(totalWidth, valueString);
        return this;
    }

    /// <summary>
    /// Shares totalSize between the left value, separator and right value on one line without
    /// ending it. By default the left gets half minus the separator length and the right gets half:
    /// with 32 and ":" that is 15 and 16.
    /// </summary>
    public TextPrintBuilder WriteNameValueIntoSize(string leftString, string rightString, string? separator, int totalSize, Type typeOfLeftString, Type typeOfRightString)
    {
        int leftStringWidth = totalSize / 2 - (separator ?? string.Empty).Length;
        int rightStringWidth = totalSize / 2;
        // A 20-wide right value takes from the left, which gives 11+1+20. If the left would drop
        // below 4, it stays at 4 and the right gets the rest, where it is cut.
        if (rightString.Length > rightStringWidth)
        {
            int deltaRight = rightString.Length - rightStringWidth;
            int deltaLeft = leftStringWidth - deltaRight;
            if (deltaLeft < 4)
            {
                leftStringWidth = 4;
                rightStringWidth = totalSize - 4 - (separator ?? string.Empty).Length;
            }
            else
            {
                leftStringWidth = deltaLeft;
                rightStringWidth = rightString.Length;
            }
        }
        else if (leftString.Length > leftStringWidth)
        {
            // With a 20-wide left, an 8-wide right gets 11 columns. A 13-wide right keeps 13 and
            // cuts the left to 18.
            int deltaLeft = leftString.Length - leftStringWidth;
            int deltaRight = rightStringWidth - deltaLeft;
            if (deltaRight < rightString.Length)
            {
                rightStringWidth = rightString.Length;
                leftStringWidth = totalSize - rightString.Length - (separator ?? string.Empty).Length;
            }
            else
            {
                rightStringWidth = deltaRight;
                leftStringWidth = leftString.Length;
            }
        }
        WritePadByDataType(leftStringWidth, leftString, typeOfLeftString);
        // A null or empty separator writes nothing.
        Write(separator!);
        WritePadByDataType(rightStringWidth, rightString, typeOfRightString);
        return this;
    }

    public TextPrintBuilder WritePadByValue(int totalWidth, string valueString, Object value)
    {
        // Alignment follows the boxed runtime type, and a null value is left-aligned.
        if (value is decimal || value is double || value is int)
            WritePadLeft(totalWidth, valueString);
        else
            WritePadRight(totalWidth, valueString);
        return this;
    }

    /// <summary>
    /// Writes a full-width rule followed by a counted line end. The other LineWith methods differ
    /// only in the character they use.
    /// </summary>
    public TextPrintBuilder LineWithMinus()
    {
        sb.Append('-', CharCountPerLine).Append(CRLF);
        LineCount++;
        return this;
    }

    public TextPrintBuilder LineWithUnderscore()
    {
        sb.Append('_', CharCountPerLine).Append(CRLF);
        LineCount++;
        return this;
    }

    public TextPrintBuilder LineWithDot()
    {
        sb.Append('.', CharCountPerLine).Append(CRLF);
        LineCount++;
        return this;
    }

    public TextPrintBuilder LineWithStars()
    {
        sb.Append('*', CharCountPerLine).Append(CRLF);
        LineCount++;
        return this;
    }

    public TextPrintBuilder LineWithEqual()
    {
        sb.Append('=', CharCountPerLine).Append(CRLF);
        LineCount++;
        return this;
    }

    /// <summary>
    /// Replaces the euro sign in the buffer itself, so the change persists, including for text
    /// added through WriteRawText.
    /// </summary>
    public override string ToString()
    {
        return sb.Replace("€", "E").ToString();
    }

    /// <summary>
    /// Appends text with no mapping, truncation or line counting.
    /// </summary>
    public TextPrintBuilder WriteRawText(string rawText)
    {
        sb.Append(rawText);
        return this;
    }

    public int Length => sb.Length;
}
