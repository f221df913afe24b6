/*
 * Turns report line items into printable TextItem rows for a fixed-width character line, which is
 * 32 characters in compact mode and 42 otherwise by default. GetTextItemsFromLineItems walks the
 * items, and GetTextItemsFromLineItem sends each one, by type, to a formatter. The formatters pad,
 * cut or wrap the name, quantity, value and percent fields to fixed column widths, or emit rules,
 * images, cuts and barcodes. The table overloads wrap each column separately and join the pieces
 * side by side into rows. The width fields are mutable state shared by every call on an instance,
 * and Default is one shared instance.
 */
using Brimera.Common;

namespace Brimera.Objects.Services;

public class TextItemsHelper
{
    public const int S_DoubleWidthMaxCharCountPerLine = 21;
    public const int S_NormalMaxCharCountPerLine = 42;
    /// <summary>
    /// Standard-mode line width for header and title font sizes in GetTextItemForNameValue,
    /// narrower than the 42-character normal line.
    /// </summary>
    public const int S_NormalPlusMaxCharCountPerLine = 28;
    public const int S_NormalMinusMaxCharCountPerLine = 52;

    /// <summary>
    /// Line widths in characters. These are public mutable fields, so changing one alters every
    /// later rule, wrap width and name/value layout produced by the same instance.
    /// </summary>
    public int CompactLineCharCount = 32;
    public int StandardLineCharCount = 42;

    /// <summary>
    /// Builds one line of name, a one-character separator and a right-aligned value, whose widths
    /// add up to the line width. Header and title sizes use 28 characters rendered as Header3 in
    /// standard mode, but keep the 32-character Normal line in compact mode. Example in standard
    /// Normal mode: 42 minus 1 leaves 41, the value "12.50" gets 12 columns and the name gets 29,
    /// giving 29 + 1 + 12 = 42.
    /// </summary>
    public TextItem GetTextItemForNameValue(
        string name, string value, string separator, bool compactMode,
        EFontSize fontSize = EFontSize.Normal, EFontWeight fontWeight = EFontWeight.Normal)
    {
        // Width of the separator. A longer separator is cut to its first character, and a null or
        // empty one becomes a single space.
        int totalNbChar = 1;
        int maxCharCountPerLine = compactMode ? CompactLineCharCount : StandardLineCharCount;
        EFontSize fontSizeIn2 = EFontSize.Normal;

        switch (fontSize)
        {
            case EFontSize.Header1:
            case EFontSize.Header2:
            case EFontSize.Header3:
            case EFontSize.Title:
                maxCharCountPerLine = compactMode ? CompactLineCharCount : S_NormalPlusMaxCharCountPerLine;
                fontSizeIn2 = EFontSize.Header3;
                if (compactMode) fontSizeIn2 = EFontSize.Normal;
                break;
        }

        int availableWidth = maxCharCountPerLine - totalNbChar;

        string theValue = value ?? string.Empty;
        int valueLength = theValue.Length;
        // The value column is at least 10 columns in compact mode or 12 in standard, widened to
        // fit the value but capped at the available width. A 50-character value therefore takes
        // all 41 columns, leaves the name zero width and keeps only its own first 41 characters.
        int maxValueWidth = Math.Max(Math.Min(compactMode ? 10 : 12, availableWidth), Math.Min(valueLength, availableWidth));
        int maxNameWidth = availableWidth - maxValueWidth;
        // PadRight followed by Substring forces the name to exactly maxNameWidth: short names are
        // filled with spaces and long ones are truncated.
        string formattedName = (name ?? string.Empty).PadRight(maxNameWidth).Substring(0, maxNameWidth);
        string formattedSeparator = (string.IsNullOrEmpty(separator) ? " " : separator).Substring(0, totalNbChar);
        string formattedValue = theValue.PadLeft(maxValueWidth).Substring(0, maxValueWidth);
        return new TextItem
        {
            TextAlignment = ETextAlignment.Left,
            FontSize = fontSizeIn2,
            FontWeight = fontWeight,
            Text = formattedName + formattedSeparator + formattedValue
        };
    }

    /// <summary>
    /// Lays out one fixed row: a left-aligned name, a right-aligned quantity, a space and a
    /// right-aligned 9-column value. The widths sum to 25 + 7 + 1 + 9 = 42 in standard mode and 16
    /// + 6 + 1 + 9 = 32 in compact mode. Each field is padded and then cut, so overlong text loses
    /// its trailing characters and null becomes blank.
    /// </summary>
    public List<TextItem> GetTextItemsForNameQtyValue(
        string name, string qty, string totalValue, bool compactMode,
        EFontWeight fontWeight = EFontWeight.Normal)
    {
        var textItems = new List<TextItem>();
        int maxNameWidth = compactMode ? 16 : 25;
        int maxQtyWidth = compactMode ? 6 : 7;
        int maxValueWidth = 9;

        string theName = (name ?? string.Empty).ToString().PadRight(maxNameWidth).Substring(0, maxNameWidth);
        string theQty = (qty ?? string.Empty).PadLeft(maxQtyWidth).Substring(0, maxQtyWidth);
        string theValue = (totalValue ?? string.Empty).PadLeft(maxValueWidth).Substring(0, maxValueWidth);
        var text = $"{theName}{theQty} {theValue}";
        var item = new TextItem
        {
            TextAlignment = ETextAlignment.Left,
            FontSize = EFontSize.Normal,
            FontWeight = fontWeight,
            Text = text
        };
        textItems.Add(item);
        return textItems;
    }

    /// <summary>
    /// Only the name wraps. The first line holds the quantity, a space, the padded name segment and
    /// the value. Later lines hold name segments only, indented by the quantity width plus one so
    /// they sit under the name column. The widths are 7 + 1 + 23 + 11 = 42 in standard mode and 4 +
    /// 1 + 18 + 9 = 32 in compact mode.
    /// </summary>
    public List<TextItem> GetTextItemsForQtyNameValue(
        string qty, string name, string totalValue, bool compactMode,
        EFontWeight fontWeight = EFontWeight.Normal)
    {
        var textItems = new List<TextItem>();
        int maxNameWidth = compactMode ? 18 : 23;
        int maxQtyWidth = compactMode ? 4 : 7;
        int maxValueWidth = compactMode ? 9 : 11;

        // The name is split only when it is longer than the name width. Null, empty or short names
        // stay a single segment, giving a one-line row.
        string[] nameLines = string.IsNullOrEmpty(name) || (name.Length <= maxNameWidth)
            ? new[] { name ?? string.Empty }
            : name!.SplitTextInLines(maxNameWidth);

        // Ensures at least one line, so the quantity and value are still emitted if splitting
        // yields no segments.
        if (nameLines.Length == 0)
            nameLines = new[] { string.Empty };

        for (int l = 0; l < nameLines.Length; l++)
        {
            var nameLine = nameLines[l];

            // Only the first segment is padded and cut to the name width; continuation segments
            // are appended as they come from the split.
            string text = l == 0
                ? $"{(qty ?? string.Empty).PadLeft(maxQtyWidth).Substring(0, maxQtyWidth)} {nameLine.PadRight(maxNameWidth).Substring(0, maxNameWidth)}{(totalValue ?? string.Empty).PadLeft(maxValueWidth).Substring(0, maxValueWidth)}"
                : $"{new string(' ', maxQtyWidth + 1)}{nameLine}";

            textItems.Add(new TextItem
            {
                TextAlignment = ETextAlignment.Left,
                FontSize = EFontSize.Normal,
                FontWeight = fontWeight,
                Text = text
            });
        }

        return textItems;
    }

    /// <summary>
    /// Formats the quantity with up to three decimals and no trailing zeros, so 3 gives "3".
    /// Formats the value with exactly two decimals, so 4 gives "4.00". Both use the current
    /// culture.
    /// </summary>
    public List<TextItem> GetTextItemsForQtyNameValue(double qty, string name, decimal totalValue, bool compactMode)
              => GetTextItemsForQtyNameValue(qty.ToString("0.###"), name, totalValue.ToString("0.00"), compactMode);

    public TextItem GetTextItemForLineWithMinus(bool compactMode, ETextItemSection section = ETextItemSection.Body)
    {
        return new TextItem
        {
            Text = new string('-', compactMode ? this.CompactLineCharCount : this.StandardLineCharCount),
            Section = section,
        };
    }

    /// <summary>
    /// Half-width rule aligned to the right. The dash run is the width minus its integer half, so
    /// 42 gives 21 spaces then 21 dashes, and an odd width such as 33 would give 16 spaces then 17
    /// dashes.
    /// </summary>
    public TextItem GetTextItemForMiLineWithMinus(bool compactMode, ETextItemSection section = ETextItemSection.Body)
    {
        if (compactMode)
        {
            int minusCharCount = CompactLineCharCount / 2;
            int otherCharCount = CompactLineCharCount - minusCharCount;

            return new TextItem
            {
                Text = new string('-', otherCharCount).PadLeft(this.CompactLineCharCount, ' '),
                Section = section,
            };
        }
        else
        {
            int minusCharCount = StandardLineCharCount / 2;
            int otherCharCount = StandardLineCharCount - minusCharCount;

            return new TextItem
            {
                Text = new string('-', otherCharCount).PadLeft(this.StandardLineCharCount, ' '),
                Section = section,
            };
        }
    }

    /// <summary>
    /// Each of these rules repeats one character across the current line width and sets only Text.
    /// </summary>
    public TextItem GetTextItemForLineWithUnderscore(bool compactMode)
              => new TextItem { Text = new string('_', compactMode ? this.CompactLineCharCount : this.StandardLineCharCount) };

    public TextItem GetTextItemForLineWithEquals(bool compactMode)
              => new TextItem { Text = new string('=', compactMode ? this.CompactLineCharCount : this.StandardLineCharCount) };

    public TextItem GetTextItemForLineWithDots(bool compactMode)
              => new TextItem { Text = new string('.', compactMode ? this.CompactLineCharCount : this.StandardLineCharCount) };

    public TextItem GetTextItemForLineWithStars(bool compactMode)
              => new TextItem { Text = new string('*', compactMode ? this.CompactLineCharCount : this.StandardLineCharCount) };

    /// <summary>
    /// A blank line is a single space, whereas GetTextItemCrLf gives empty text with the CrLf flag
    /// set.
    /// </summary>
    public TextItem GetTextItemEmpty(bool compactMode) => new TextItem { Text = " " };

    public TextItem GetTextItemCrLf(bool compactMode) => new TextItem { Text = string.Empty, CrLf = true };

    public TextItem GetTextItem(
        string text,
        ETextAlignment textAlignment = ETextAlignment.Left,
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal,
        EFontStyle fontStyle = EFontStyle.Normal,
        bool underLine = false,
        bool inverseWhiteBlack = false,
        ETextItemSection section = ETextItemSection.Body)
    {
        return new TextItem
        {
            Text = text,
            FontSize = fontSize,
            FontStyle = fontStyle,
            FontWeight = fontWeight,
            TextAlignment = textAlignment,
            Underline = underLine,
            InverseWhiteBlack = inverseWhiteBlack,
            Section = section,
        };
    }

    /// <summary>
    /// Wraps a TextLineItem's text to the current line width, passing the margins in characters to
    /// SplitTextInLines. It emits one row per wrapped line, carrying the item's alignment, font,
    /// style and underline; inverse video is always off and the section is Body.
    /// </summary>
    public List<TextItem> GetTextItemsForTextLineItem(TextLineItem textLineItem, bool compactMode)
    {
        var textItems = new List<TextItem>();
        int maxCharCountPerLine = compactMode ? this.CompactLineCharCount : this.StandardLineCharCount;

        // Null or empty text still yields one empty row that keeps the item's font size, but uses
        // normal weight and style.
        if (string.IsNullOrEmpty(textLineItem.Text))
        {
            textItems.Add(GetTextItem(string.Empty, ETextAlignment.Left, textLineItem.FontSize, EFontWeight.Normal, EFontStyle.Normal, false, false, ETextItemSection.Body));
            return textItems;
        }

        int marginLeftNbChar = this.MarginLeftToNbChar(textLineItem.MarginLeft);
        int marginRightNbChar = this.MarginRightToNbChar(textLineItem.MarginRight);
        string[] lines = textLineItem.Text.SplitTextInLines(maxCharCountPerLine, marginLeftNbChar, marginRightNbChar);

        foreach (var line in lines)
        {
            // PadLeft to the line's length plus the left margin adds exactly marginLeftNbChar
            // leading spaces, so a margin of 2 turns "abc" into "  abc".
            var f = this.GetTextItem(
                line.PadLeft(line.Length + marginLeftNbChar, ' ').PadRight(line.Length + marginRightNbChar, ' '),
                textLineItem.TextAlignment,
                textLineItem.FontSize,
                textLineItem.FontWeight,
                textLineItem.FontStyle,
                textLineItem.Underline,
                inverseWhiteBlack: false,
                ETextItemSection.Body);
            textItems.Add(f);
        }

        return textItems;
    }

    /// <summary>
    /// Right alignment pads on the left and Left pads on the right. Any other alignment alternates
    /// sides, starting at the front, so "ab" padded to 5 with '-' becomes "--ab-". Text already at
    /// or over totalWidth is returned unchanged and never truncated.
    /// </summary>
    public string Pad(string text, int totalWidth, char paddindChar, ETextAlignment textAlignment)
    {
        if (string.IsNullOrEmpty(text))
            return new string(paddindChar, totalWidth);

        if (textAlignment == ETextAlignment.Right) return text.PadLeft(totalWidth, paddindChar);
        if (textAlignment == ETextAlignment.Left) return text.PadRight(totalWidth, paddindChar);

        bool paddStart = true;

        while (text.Length < totalWidth)
        {
            if (paddStart) text = paddindChar + text;
            else text = text + paddindChar;
            paddStart = !paddStart;
        }

        return text;
    }

    /// <summary>
    /// Ten margin units make one character. Integer division drops the remainder, so 25 gives 2 and
    /// 9 gives 0.
    /// </summary>
    public int MarginLeftToNbChar(int marginLeft) => marginLeft / 10;
    public int MarginRightToNbChar(int marginRight) => marginRight / 10;

    /// <summary>
    /// Left-margin spaces go before the name and right-margin spaces after the value. Because the
    /// value is right-aligned, those trailing spaces hold it off the line end: "9.99" with a right
    /// margin of 20 becomes "9.99  " and ends two columns early.
    /// </summary>
    public List<TextItem> GetTextItemsForNameValueTextLineItem(NameValueTextLineItem nameValueTextItem, bool compactMode)
    {
        int marginLeftNbChar = this.MarginLeftToNbChar(nameValueTextItem.MarginLeft);
        int marginRightNbChar = this.MarginRightToNbChar(nameValueTextItem.MarginRight);
        return new List<TextItem>
        {
            this.GetTextItemForNameValue(
                nameValueTextItem.Name.PadLeft(nameValueTextItem.Name.Length + marginLeftNbChar, ' '),
                nameValueTextItem.Value.PadRight(nameValueTextItem.Value.Length + marginRightNbChar, ' '),
                nameValueTextItem.Separator,
                compactMode,
                nameValueTextItem.FontSize,
                nameValueTextItem.FontWeight)
        };
    }

    public List<TextItem> GetTextItemsForQtyNameValueTextLineItem(QtyNameValueTextLineItem qtyNameValueTextItem, bool compactMode)
              => this.GetTextItemsForQtyNameValue(qtyNameValueTextItem.Qty, qtyNameValueTextItem.Name, qtyNameValueTextItem.Value, compactMode, qtyNameValueTextItem.FontWeight);

    /// <summary>
    /// One fixed row of quantity, space, name, value, space and percent, with every field
    /// right-aligned except the name. The widths are 6 + 1 + 16 + 9 + 1 + 9 = 42 in standard mode
    /// and 5 + 1 + 10 + 9 + 1 + 6 = 32 in compact mode. Overlong fields keep their leading
    /// characters.
    /// </summary>
    public List<TextItem> GetTextItemsForQtyNameValuePercentTextLineItem(QtyNameValuePercentTextLineItem qtyNameValuePercentTextItem, bool compactMode)
    {
        var textItems = new List<TextItem>();
        int maxQtyWidth = compactMode ? 5 : 6;
        int maxNameWidth = compactMode ? 10 : 16;
        int maxValueWidth = compactMode ? 9 : 9;
        int maxPercentWidth = compactMode ? 6 : 9;
        string theQty = (qtyNameValuePercentTextItem.Qty).PadLeft(maxQtyWidth).Substring(0, maxQtyWidth);
        string theName = (qtyNameValuePercentTextItem.Name).PadRight(maxNameWidth).Substring(0, maxNameWidth);
        string theValue = (qtyNameValuePercentTextItem.Value).PadLeft(maxValueWidth).Substring(0, maxValueWidth);
        string thePercent = (qtyNameValuePercentTextItem.Percent).PadLeft(maxPercentWidth).Substring(0, maxPercentWidth);
        var text = $"{theQty} {theName}{theValue} {thePercent}";
        var item = new TextItem
        {
            TextAlignment = qtyNameValuePercentTextItem.TextAlignment,
            FontSize = qtyNameValuePercentTextItem.FontSize,
            FontWeight = qtyNameValuePercentTextItem.FontWeight,
            Text = text
        };
        textItems.Add(item);
        return textItems;
    }

    public List<TextItem> GetTextItemsForNameQtyValueTextLineItem(NameQtyValueTextLineItem nameQtyValueTextItem, bool compactMode)
              => this.GetTextItemsForNameQtyValue(nameQtyValueTextItem.Name, nameQtyValueTextItem.Qty, nameQtyValueTextItem.Value, compactMode, nameQtyValueTextItem.FontWeight);

    /// <summary>
    /// Sizes above 300 give a full-width rule; 300 or less give the right-aligned half-width rule.
    /// </summary>
    public TextItem GetTextItemForLineItem(LineWithMinusLineItem lineItem, bool compactMode)
    {
        if (lineItem.Size > 300)
            return GetTextItemForLineWithMinus(compactMode);
        else
            return GetTextItemForMiLineWithMinus(compactMode);
    }

    public TextItem GetTextItemForLineWithStarsItem(LineWithStarsLineItem lineItem, bool compactMode)
              => this.GetTextItemForLineWithStars(compactMode);

    /// <summary>
    /// Each wrapped line becomes an item built by the TextItem(TextItem) constructor from the
    /// source item, then given its own line of text.
    /// </summary>
    public List<TextItem> GetTextItemsForTextItem(TextItem textItem, int lineWidth)
    {
        var result = new List<TextItem>();
        foreach (string text in textItem.Text.SplitTextInLines(lineWidth))
        {
            var ti = new TextItem(textItem);
            ti.Text = text;
            result.Add(ti);
        }

        return result;
    }

    /// <summary>
    /// Each column is wrapped to its own width, and the row count is the largest line count among
    /// the columns; columns that run short are filled with spaces. Columns that wrap to 2, 1 and 3
    /// lines therefore give 3 rows, each width1 + width2 + width3 plus two separators long.
    /// </summary>
    public List<TextItem> GetTextItemsForTable(
        TextItem textItem1, int width1,
        TextItem textItem2, int width2,
        TextItem textItem3, int width3, string separator = " ")
    {
        string getText(List<TextItem> textItems, int index, int width, char paddingChar)
        {
            if (textItems != null && index < textItems.Count && index >= 0)
                return textItems[index].Pad(width, paddingChar);

            return new string(paddingChar, width);
        }

        TextItem getFirstExistingTextItem(List<TextItem> textItems, int index)
        {
            if (textItems != null && index < textItems.Count && index >= 0)
                return textItems[index];

            return null;
        }

        var result = new List<TextItem>();
        var textItems1 = this.GetTextItemsForTextItem(textItem1, width1);
        var textItems2 = this.GetTextItemsForTextItem(textItem2, width2);
        var textItems3 = this.GetTextItemsForTextItem(textItem3, width3);

        int maxCount = (new[] { textItems1.Count, textItems2.Count, textItems3.Count }).Max();

        char spaceChar = ' ';

        for (int i = 0; i < maxCount; i++)
        {
            string text1 = getText(textItems1, i, width1, spaceChar);
            string text2 = getText(textItems2, i, width2, spaceChar);
            string text3 = getText(textItems3, i, width3, spaceChar);

            string theText = text1 + separator + text2 + separator + text3;

            // The row's style comes from the first column that still has a line at this row. One
            // always exists because maxCount is the largest count. Alignment is forced to Left
            // because padding has already placed the text.
            var firstTextItem = getFirstExistingTextItem(textItems1, i) ?? getFirstExistingTextItem(textItems2, i) ?? getFirstExistingTextItem(textItems3, i);

            var theTextItem = new TextItem(firstTextItem);
            theTextItem.Text = theText;
            theTextItem.TextAlignment = ETextAlignment.Left;

            result.Add(theTextItem);
        }

        return result;
    }

    /// <summary>
    /// Gives the padded cell, or a run of padding characters once that column has no more lines.
    /// </summary>
    private string GetText(string[] textes, int index, int width, char paddingChar, ETextAlignment textAlignment)
    {
        if (textes != null && index < textes.Length && index >= 0)
            return this.Pad(textes[index], width, paddingChar, textAlignment);

        return new string(paddingChar, width);
    }

    /// <summary>
    /// Each column is padded with its own alignment, and every row gets the same font size, weight
    /// and inverse setting.
    /// </summary>
    public List<TextItem> GetTextItemsForTable(
        string text1, int width1, ETextAlignment textAlignment1,
        string text2, int width2, ETextAlignment textAlignment2,
        string separator = " ",
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal,
        bool inverseWhiteBlack = false)
    {
        var result = new List<TextItem>();

        var texts1 = text1.SplitTextInLines(width1);
        var texts2 = text2.SplitTextInLines(width2);

        int maxCount = (new[] { texts1.Length, texts2.Length }).Max();

        char spaceChar = ' ';

        for (int i = 0; i < maxCount; i++)
        {
            string theText1 = GetText(texts1, i, width1, spaceChar, textAlignment1);
            string theText2 = GetText(texts2, i, width2, spaceChar, textAlignment2);

            string theText = theText1 + separator + theText2;

            var theTextItem = new TextItem();
            theTextItem.Text = theText;
            theTextItem.TextAlignment = ETextAlignment.Left;
            theTextItem.FontSize = fontSize;
            theTextItem.FontWeight = fontWeight;
            theTextItem.InverseWhiteBlack = inverseWhiteBlack;

            result.Add(theTextItem);
        }

        return result;
    }

    public List<TextItem> GetTextItemsForTable(
        string text1, int width1, ETextAlignment textAlignment1,
        string text2, int width2, ETextAlignment textAlignment2,
        string text3, int width3, ETextAlignment textAlignment3,
        string separator = " ",
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal)
    {
        var result = new List<TextItem>();

        var texts1 = text1.SplitTextInLines(width1);
        var texts2 = text2.SplitTextInLines(width2);
        var texts3 = text3.SplitTextInLines(width3);

        int maxCount = (new[] { texts1.Length, texts2.Length, texts3.Length }).Max();

        char spaceChar = ' ';

        for (int i = 0; i < maxCount; i++)
        {
            string theText1 = GetText(texts1, i, width1, spaceChar, textAlignment1);
            string theText2 = GetText(texts2, i, width2, spaceChar, textAlignment2);
            string theText3 = GetText(texts3, i, width3, spaceChar, textAlignment3);

            string theText = theText1 + separator + theText2 + separator + theText3;

            var theTextItem = new TextItem();
            theTextItem.Text = theText;
            theTextItem.TextAlignment = ETextAlignment.Left;
            theTextItem.FontSize = fontSize;
            theTextItem.FontWeight = fontWeight;

            result.Add(theTextItem);
        }

        return result;
    }

    /// <summary>
    /// With widths 5, 20, 8 and 6 and the default one-space separator, a row is 5 + 1 + 20 + 1 + 8
    /// + 1 + 6 = 42 characters.
    /// </summary>
    public List<TextItem> GetTextItemsForTable(
        string text1, int width1, ETextAlignment textAlignment1,
        string text2, int width2, ETextAlignment textAlignment2,
        string text3, int width3, ETextAlignment textAlignment3,
        string text4, int width4, ETextAlignment textAlignment4,
        string separator = " ",
        EFontSize fontSize = EFontSize.Normal,
        EFontWeight fontWeight = EFontWeight.Normal)
    {
        var result = new List<TextItem>();

        var texts1 = text1.SplitTextInLines(width1);
        var texts2 = text2.SplitTextInLines(width2);
        var texts3 = text3.SplitTextInLines(width3);
        var texts4 = text4.SplitTextInLines(width4);

        int maxCount = (new[] { texts1.Length, texts2.Length, texts3.Length, texts4.Length }).Max();

        char spaceChar = ' ';

        for (int i = 0; i < maxCount; i++)
        {
            string theText1 = GetText(texts1, i, width1, spaceChar, textAlignment1);
            string theText2 = GetText(texts2, i, width2, spaceChar, textAlignment2);
            string theText3 = GetText(texts3, i, width3, spaceChar, textAlignment3);
            string theText4 = GetText(texts4, i, width4, spaceChar, textAlignment4);

            string theText = theText1 + separator + theText2 + separator + theText3 + separator + theText4;

            var theTextItem = new TextItem();
            theTextItem.Text = theText;
            theTextItem.TextAlignment = ETextAlignment.Left;
            theTextItem.FontSize = fontSize;
            theTextItem.FontWeight = fontWeight;

            result.Add(theTextItem);
        }

        return result;
    }

    /// <summary>
    /// The quantity column takes the larger of minQtyWidth and the padded quantity's length, and
    /// the name gets what remains after the separator. For example, "12" with padLeftValue 2 gives
    /// width 4, leaving 28 - 4 - 1 = 23 for the name. The unpadded qtyText is right-aligned in that
    /// column, so padLeftValue widens the column rather than adding a prefix.
    /// </summary>
    public List<TextItem> GetTextItemsForTableQtyName(
        string qtyText, string nameText,
        int maxCharPerLine = 28, int minQtyWidth = 3, int padLeftValue = 0,
        string separator = " ",
        EFontSize fontSize = EFontSize.Header3,
        EFontWeight fontWeight = EFontWeight.Normal,
        bool inverseWhiteBlack = false)
    {
        var qtyFullText = new string(' ', padLeftValue) + qtyText;
        int qtyWidth = qtyFullText.Length < minQtyWidth ? minQtyWidth : qtyFullText.Length;
        int nameWidth = maxCharPerLine - qtyWidth - separator.Length;

        var textItems = this.GetTextItemsForTable(
           qtyText, qtyWidth, ETextAlignment.Right,
           nameText, nameWidth, ETextAlignment.Left,
           separator,
           fontSize, fontWeight,
           inverseWhiteBlack
           );

        return textItems;
    }

    public List<TextItem> GetTextItemsForText(string text,
                                            int lineWidth = 28,
                                            ETextAlignment textAlignment = ETextAlignment.Left,
                                            EFontSize fontSize = EFontSize.Normal,
                                            EFontWeight fontWeight = EFontWeight.Normal,
                                            EFontStyle fontStyle = EFontStyle.Normal)
    {
        var result = new List<TextItem>();

        foreach (string textLine in text.SplitTextInLines(lineWidth))
        {
            var textItem = new TextItem(textLine, textAlignment, fontSize, fontWeight, fontStyle);
            result.Add(textItem);
        }

        return result;
    }

    /// <summary>
    /// Concatenates the rows in input order; one line item may contribute zero, one or several
    /// rows.
    /// </summary>
    public List<TextItem> GetTextItemsFromLineItems(IEnumerable<BaseLineItem> baseLineItems, bool compactMode)
    {
        var textItems = new List<TextItem>();

        foreach (var baseLineItem in baseLineItems)
            textItems.AddRange(this.GetTextItemsFromLineItem(baseLineItem, compactMode));

        return textItems;
    }

    /// <summary>
    /// The first matching type test wins, so a type that matches several branches is rendered by
    /// the earlier one, and reordering the branches can change the output. Unrecognised types and
    /// null yield an empty list.
    /// </summary>
    public List<TextItem> GetTextItemsFromLineItem(BaseLineItem baseLineItem, bool compactMode)
    {
        var textItems = new List<TextItem>();

        if (baseLineItem is LineWithMinusLineItem textLineWithMinusItem)
        {
            textItems.Add(this.GetTextItemForLineItem(textLineWithMinusItem, compactMode));
        }
        else if (baseLineItem is LineWithStarsLineItem textLineWithStarsItem)
        {
            textItems.Add(this.GetTextItemForLineWithStarsItem(textLineWithStarsItem, compactMode));
        }
        else if (baseLineItem is LineWithEqualsLineItem textLineWithEqualsItem)
        {
            textItems.Add(this.GetTextItemForLineWithEquals(compactMode));
        }
        else if (baseLineItem is LineWithDotsLineItem textLineWithDotsItem)
        {
            textItems.Add(this.GetTextItemForLineWithDots(compactMode));
        }
        else if (baseLineItem is LineWithUnderscoresLineItem textLineWithUnderscoresItem)
        {
            textItems.Add(this.GetTextItemForLineWithUnderscore(compactMode));
        }
        else if (baseLineItem is NameQtyValueTextLineItem nameQtyValueTextItem)
        {
            textItems.AddRange(this.GetTextItemsForNameQtyValueTextLineItem(nameQtyValueTextItem, compactMode));
        }
        else if (baseLineItem is QtyNameValueTextLineItem qtyNameValueTextItem)
        {
            textItems.AddRange(this.GetTextItemsForQtyNameValueTextLineItem(qtyNameValueTextItem, compactMode));
        }
        else if (baseLineItem is ColumnsTextLineItem columnsTextItem)
        {
            // A columns item becomes a single row from ToPlainText, with no wrapping or width
            // check here.
            textItems.Add(new TextItem
            {
                TextAlignment = ETextAlignment.Left,
                FontSize = columnsTextItem.FontSize,
                FontWeight = columnsTextItem.FontWeight,
                Text = columnsTextItem.ToPlainText()
            });
        }
        else if (baseLineItem is NameValueTextLineItem nameValueTextItem)
        {
            textItems.AddRange(this.GetTextItemsForNameValueTextLineItem(nameValueTextItem, compactMode));
        }
        else if (baseLineItem is TextLineItem textItem)
        {
            textItems.AddRange(this.GetTextItemsForTextLineItem(textItem, compactMode));
        }
        else if (baseLineItem is QtyNameValuePercentTextLineItem qtyNameValuePercentTextItem)
        {
            textItems.AddRange(this.GetTextItemsForQtyNameValuePercentTextLineItem(qtyNameValuePercentTextItem, compactMode));
        }
        else if (baseLineItem is LogoLineItem logoItem)
        {
            // Logo and cut rows carry no text; PrintItemType Image and the PartialCut flag mark
            // them.
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.Image });
        }
        else if (baseLineItem is PartialCutLineItem partialCutLineItem)
        {
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.Text, PartialCut = true });
        }
        else if (baseLineItem is BarCode128LineItem barCode128Item)
        {
            // Barcode and QR rows pass on the code text and the line item's alignment with no
            // width fitting.
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.BarCode128, Text = barCode128Item.BarCode, TextAlignment = barCode128Item.TextAlignment });
        }
        else if (baseLineItem is BarCode39LineItem barCode39Item)
        {
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.BarCode39, Text = barCode39Item.BarCode, TextAlignment = barCode39Item.TextAlignment });
        }
        else if (baseLineItem is BarCode93LineItem barCode93Item)
        {
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.BarCode93, Text = barCode93Item.BarCode, TextAlignment = barCode93Item.TextAlignment });
        }
        else if (baseLineItem is BarCodeEan13LineItem barCodeEan13Item)
        {
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.BarCodeEan13, Text = barCodeEan13Item.BarCode, TextAlignment = barCodeEan13Item.TextAlignment });
        }
        else if (baseLineItem is BarCodeEan8LineItem barCodeEan8Item)
        {
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.BarCodeEan8, Text = barCodeEan8Item.BarCode, TextAlignment = barCodeEan8Item.TextAlignment });
        }
        else if (baseLineItem is QrCodeLineItem qrCodeItem)
        {
            textItems.Add(new TextItem { PrintItemType = EPrintItemType.QrCode, Text = qrCodeItem.Text, TextAlignment = qrCodeItem.TextAlignment });
        }

        return textItems;
    }

    /// <summary>
    /// Centred logo row, unlike the dispatcher's logo row, which leaves alignment unset.
    /// </summary>
    public TextItem GetTextItem_ForLogo() => new TextItem
    {
        TextAlignment = ETextAlignment.Center,
        FontSize = EFontSize.Normal,
        PrintItemType = EPrintItemType.Image
    };

    public TextItem GetTextItem_ForPartialCut() => new TextItem
    {
        TextAlignment = ETextAlignment.Center,
        FontSize = EFontSize.Normal,
        PrintItemType = EPrintItemType.Text,
        PartialCut = true
    };

    /// <summary>
    /// Each barcode helper returns two rows, the barcode and then the same string as plain text,
    /// both using the alignment passed as center.
    /// </summary>
    public List<TextItem> GetTextItems_BarCode93(string name, ETextAlignment center) => new List<TextItem>
    {
        new TextItem { TextAlignment = center, FontSize = EFontSize.Normal, PrintItemType = EPrintItemType.BarCode93, Text = name },
        new TextItem { TextAlignment = center, FontSize = EFontSize.Normal, PrintItemType = EPrintItemType.Text, Text = name },
    };

    public List<TextItem> GetTextItems_BarCode128(string name, ETextAlignment center) => new List<TextItem>
    {
        new TextItem { TextAlignment = center, FontSize = EFontSize.Normal, PrintItemType = EPrintItemType.BarCode128, Text = name },
        new TextItem { TextAlignment = center, FontSize = EFontSize.Normal, PrintItemType = EPrintItemType.Text, Text = name },
    };

    public List<TextItem> GetTextItems_BarCode39(string name, ETextAlignment center) => new List<TextItem>
    {
        new TextItem { TextAlignment = center, FontSize = EFontSize.Normal, PrintItemType = EPrintItemType.BarCode39, Text = name },
        new TextItem { TextAlignment = center, FontSize = EFontSize.Normal, PrintItemType = EPrintItemType.Text, Text = name },
    };

    /// <summary>
    /// Shared instance. Its width fields are public and mutable, so changing them changes the
    /// output for every caller of Default, including ClaimDocumentModel.
    /// </summary>
    public static TextItemsHelper Default = new TextItemsHelper();
}
