/*
 * Converts TextItem lists into ESC/POS command streams and gives a characters-per-line width for
 * each font size. GetEscPosCmds initialises one EscPos buffer, passes it through WriteTextItem
 * once per item, then feeds and partially cuts. Size and alignment are set explicitly for every
 * item. Italic, bold, underline, inversion and reverse modes are switched on and back off within
 * the same item.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System.Collections.Generic;

namespace Brimera.Objects.Services
{
    public static class TextItemsEscPosHelper
    {
        /// <summary>
        /// Retourne le nombre maximal de caractères par ligne pour une taille de police donnée.
        /// Basé sur une largeur papier standard de 42 caractères (80mm / TM-T88).
        /// </summary>
        public static int GetMaxCharsPerLine(EFontSize fontSize)
        {
            // Larger print sizes leave fewer columns than the 42-column Normal width. Title gives
            // 21 (half), ExtraLarge 14 (a third) and Huge 10. All three header sizes give 28, and
            // both small sizes give 52.
            switch (fontSize)
            {
                case EFontSize.VerySmall:  return 52;
                case EFontSize.Small:      return 52;
                case EFontSize.Normal:     return 42;
                case EFontSize.Header1:    return 28;
                case EFontSize.Header2:    return 28;
                case EFontSize.Header3:    return 28;
                case EFontSize.Title:      return 21;
                case EFontSize.ExtraLarge: return 14;
                case EFontSize.Huge:       return 10;
                // Any font size not listed above falls back to the Normal width of 42.
                default:                   return 42;
            }
        }

        /// <summary>
        /// Copy all textitems in the list to ESC/POS commands
        /// </summary>
        public static EscPos GetEscPosCmds(List<TextItem> textItems)
        {
            EscPos escPos = new EscPos();
            // Init is written first, so every item's commands follow the initialisation in the
            // buffer.
            escPos.Init();

            // textItems must not be null. An empty list still produces Init followed by the feed
            // and cut.
            foreach (TextItem textItem in textItems)
            {
                WriteTextItem(escPos, textItem);
            }

            // The final feed and partial cut are added once after all items, on top of any
            // per-item PartialCut.
            escPos.FeedAndPartialCut();

            return escPos;
        }

        /// <summary>
        /// Write the given textItem to the EscPos object as commands
        /// </summary>
        public static EscPos WriteTextItem(EscPos escPos, TextItem textItem)
        {
            // Reverse block and white/black inversion are opened before size and style, so they
            // wrap the whole item. They are closed near the end, in reverse order.
            if (textItem.IsReverse)
            {
                escPos.StartReverseBlock();
            }
            if (textItem.InverseWhiteBlack)
            {
                escPos.WhiteBlackReverseOn();
            }

            // Every branch of this chain sets a size, so a previous item's size never carries
            // over. Header1, Header2 and Header3 produce identical NormalPlus output.
            if (textItem.FontSize == EFontSize.Header1
                || textItem.FontSize == EFontSize.Header2
                || textItem.FontSize == EFontSize.Header3
            )
            {
                escPos.NormalPlus();
            }
            else if (textItem.FontSize == EFontSize.Title)
            {
                escPos.DoubleWidthHeigth();
            }
            else if (textItem.FontSize == EFontSize.ExtraLarge)
            {
                escPos.TripleWidthHeight();
            }
            else if (textItem.FontSize == EFontSize.Huge)
            {
                escPos.QuadrupleWidthHeight();
            }
            else if (textItem.FontSize == EFontSize.Small
                || textItem.FontSize == EFontSize.VerySmall
            )
            {
                escPos.NormalMinus();
            }
            else
            {
                escPos.Normal();
            }

            // Italic, bold and underline are turned on only when requested, and are turned off
            // after the content under the same conditions.
            if (textItem.FontStyle == EFontStyle.Italic)
            {
                escPos.ItalicOn();
            }
            if (textItem.FontWeight == EFontWeight.Bold)
            {
                escPos.BoldOn();
            }
            if (textItem.Underline)
            {
                escPos.Underline1();
            }

            // Alignment is always set as well, with Left used for any value other than Center or
            // Right.
            if (textItem.TextAlignment == ETextAlignment.Center)
            {
                escPos.Center();
            }
            else if (textItem.TextAlignment == ETextAlignment.Right)
            {
                escPos.Right();
            }
            else
            {
                escPos.Left();
            }

            // Exactly one content branch runs. Image prints stored logo 1 and ignores Text. The
            // barcode and QR branches pass Text straight to the encoder.
            if (textItem.PrintItemType == EPrintItemType.Image)
            {
                escPos.NVLogo1();
            }
            else if (textItem.PrintItemType == EPrintItemType.BarCode
             || textItem.PrintItemType == EPrintItemType.BarCodeEan13)
            {
                // The generic BarCode type is printed as EAN-13, exactly like BarCodeEan13.
                escPos.WriteEan13Barcode(textItem.Text);
            }
            else if (textItem.PrintItemType == EPrintItemType.BarCode128)
            {
                escPos.WriteCode128Barcode(textItem.Text);
            }
            else if (textItem.PrintItemType == EPrintItemType.BarCode39)
            {
                escPos.WriteCode39Barcode(textItem.Text);
            }
            else if (textItem.PrintItemType == EPrintItemType.BarCode93)
            {
                escPos.WriteCode93Barcode(textItem.Text);
            }
            else if (textItem.PrintItemType == EPrintItemType.BarCodeEan8)
            {
                escPos.WriteEan8Barcode(textItem.Text);
            }
            else if (textItem.PrintItemType == EPrintItemType.QrCode)
            {
                escPos.PrintQRCode(textItem.Text);
                // A line break follows the QR code, so the next content starts on a new line.
                escPos.CrLf();
            }
            else if (textItem.PrintItemType == EPrintItemType.LineWithStars)
            {
                escPos.LineWithStars();
            }
            else if (textItem.PrintItemType == EPrintItemType.LineWithEquals)
            {
                escPos.LineWithEqual();
            }
            else if (textItem.PrintItemType == EPrintItemType.LineWithDots)
            {
                escPos.LineWithDot();
            }
            else if (textItem.PrintItemType == EPrintItemType.LineWithUnderscores)
            {
                escPos.LineWithUnderscore();
            }
            else if (!string.IsNullOrEmpty(textItem.Text))
            {
                escPos.WriteLine(textItem.Text);
            }
            else
            {
                // An item with no special type and null or empty Text still produces a line break,
                // giving a blank line.
                escPos.CrLf();
            }

            // Modes are closed in this order: italic, bold, underline, then inversion and reverse
            // block, the reverse of how the outer modes were opened.
            if (textItem.FontStyle == EFontStyle.Italic)
            {
                escPos.ItalicOff();
            }
            if (textItem.FontWeight == EFontWeight.Bold)
            {
                escPos.BoldOff();
            }
            if (textItem.Underline)
            {
                escPos.UnderlineOff();
            }
            if (textItem.InverseWhiteBlack)
            {
                escPos.WhiteBlackReverseOff();
            }

            if (textItem.IsReverse)
            {
                escPos.StopReverseBlock();
            }

            // The CrLf and PartialCut flags are applied after all modes are closed, whichever
            // content branch ran.
            if (textItem.CrLf)
            {
                escPos.CrLf();
            }
            if (textItem.PartialCut)
            {
                escPos.PartialCut();
            }

            // The same EscPos instance that was passed in is returned, so calls can be chained.
            return escPos;
        }

    }
}
