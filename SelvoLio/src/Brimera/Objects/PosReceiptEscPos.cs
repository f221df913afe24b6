/*
 * Builds the ESC/POS command string for a receipt. When the destination is not a pad, the whole
 * list is delegated to TextItemsEscPosHelper. Otherwise each item is written into one EscPos
 * buffer: non-empty text items in a large font take a double-height path, and all others go
 * through the shared helper. The buffer then gets three blank lines and ends with a feed and
 * partial cut.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.Services;

namespace Brimera.Objects;

public static class PosReceiptEscPos
{
    private const int ExtraFeedLineCount = 3;

    public static string GetEscPosCmds(List<TextItem> textItems)
    {
        if (!PosReceiptDestination.IsPad)
        {
            return TextItemsEscPosHelper.GetEscPosCmds(textItems).ToString();
        }

        var escPos = new EscPos();
        escPos.Init();

        foreach (var textItem in textItems)
        {
            if (IsLargeText(textItem))
            {
                WriteLargeText(escPos, textItem);
                continue;
            }

            TextItemsEscPosHelper.WriteTextItem(escPos, textItem);
        }

        for (int index = 0; index < ExtraFeedLineCount; index++)
        {
            escPos.CrLf();
        }

        return escPos.FeedAndPartialCut().ToString();
    }

    private static bool IsLargeText(TextItem textItem)
    {
        return textItem.PrintItemType == EPrintItemType.Text &&
            !string.IsNullOrEmpty(textItem.Text) &&
            textItem.FontSize is EFontSize.Big or EFontSize.Big2X or EFontSize.Big3X1Y or EFontSize.Big2X1Y or EFontSize.Big3X2Y or EFontSize.Big3X3Y;
    }

    private static void WriteLargeText(EscPos escPos, TextItem textItem)
    {
        if (textItem.FontWeight == EFontWeight.Bold)
        {
            escPos.BoldOn();
        }

        // A left-aligned text that starts with a space is printed right-aligned with its leading
        // spaces trimmed; for example, " 12,50" prints "12,50" at the right margin.
        bool isBackOfficeRightAlignment = textItem.TextAlignment == ETextAlignment.Left && textItem.Text.StartsWith(' ');
        if (textItem.TextAlignment == ETextAlignment.Center)
        {
            escPos.Center();
        }
        else if (textItem.TextAlignment == ETextAlignment.Right || isBackOfficeRightAlignment)
        {
            escPos.Right();
        }
        else
        {
            escPos.Left();
        }

        // Every large size variant is printed here as plain double height.
        escPos.DoubleHeigth(isBackOfficeRightAlignment ? textItem.Text.TrimStart() : textItem.Text).CrLf();

        if (textItem.FontWeight == EFontWeight.Bold)
        {
            escPos.BoldOff();
        }

        if (textItem.CrLf)
        {
            escPos.CrLf();
        }
    }
}
