/*
 * Builds one string of ESC/POS printer commands and text. Every method appends to the private
 * StringBuilder, and most return the builder so calls can chain. SetCPL picks the per-line
 * character limits for the paper width. The font methods then switch CharCountPerLine among those
 * limits, so WriteLine, the padding helpers and the ruled lines cut or fill text to the width of
 * the current font. Text goes through ReplaceSpecialChars, which applies String.Format only when
 * arguments are given and folds accented letters when the static IgnoreSpecialChars is set.
 * ReverseAllContent rebuilds the whole buffer as one reversed block, and ToString returns the
 * finished stream.
 */
using System;
using System.Net.Mail;
using System.Text;
using System.Collections.Generic;
using Brimera.Common;
using Brimera.ApplicationObjects;

namespace Brimera.Objects.Services
{
    /// <summary>
    /// Generateur de commande Print en mode ESC/POS (sync compat.)
    /// </summary>
    public class EscPos
    {
        /// <summary>
        /// Raised by one on each CrLf, WriteLine and ruled-line call, and by three in
        /// FeedAndPartialCut. Line feeds embedded inside text passed to Write or WriteRawText are
        /// not counted, and ReverseAllContent does not update it.
        /// </summary>
        public int LineCount { get; private set; }
        /// <summary>
        /// Defaults to the 42-character (80 mm) layout through SetCPL.
        /// </summary>
        public EscPos() : this(S_NormalMaxCharCountPerLine)
        {
        }

        /// <summary>
        /// These two values are always overwritten by SetCPL when the constructor runs, so the
        /// initializers only matter before that call.
        /// </summary>
        string LineSpacingHigh = LINE_SPACING_HIGH_80;
        string LineSpacingDefault = LINE_SPACING_DEFAULT;

        /// <summary>
        /// Static, so it is shared by every builder in the process. When it is non-null, Init
        /// appends it after the reset in place of the CP858 charset selection.
        /// </summary>
        public static string CustomInit = null;

        /// <summary>
        /// Static and shared by all instances. When true, ReplaceSpecialChars folds accented
        /// letters and the euro sign to plain letters, and ToString runs the same folding again
        /// over the whole buffer.
        /// </summary>
        public static bool IgnoreSpecialChars;

        /// <summary>
        /// Holds the whole command stream. ReverseAllContent replaces it with another builder's
        /// buffer.
        /// </summary>
        StringBuilder sb = new StringBuilder();
        /// <summary>
        /// Any width other than 42, 40 or 33 falls back to the 42-character layout.
        /// </summary>
        public EscPos(int normalCharCountPerLine)
        {
            this.SetCPL(normalCharCountPerLine);
        }

        /// <summary>
        /// Sets every width limit and both line spacings together, so font changes made later use
        /// values that match the paper. For example, SetCPL(48) is not recognised and gives the
        /// same result as SetCPL(42). SetCPL also resets CharCountPerLine to the normal width,
        /// which drops any font width selected before the call.
        /// </summary>
        public void SetCPL(int normalCharCountPerLine)
        {
            if (normalCharCountPerLine == S_NormalMaxCharCountPerLine) // 80mm
            {
                // 80 mm layout: normal 42, double width 21, normal-plus 28 and font B 52
                // characters. High spacing uses the 80 variant.
                CharCountPerLine = S_NormalMaxCharCountPerLine;
                NormalMaxCharCountPerLine = S_NormalMaxCharCountPerLine;
                DoubleWidthMaxCharCountPerLine = S_DoubleWidthMaxCharCountPerLine;
                NormalPlusMaxCharCountPerLine = S_NormalPlusMaxCharCountPerLine;
                NormalMinusMaxCharCountPerLine = S_NormalMinusMaxCharCountPerLine;
                LineSpacingDefault = LINE_SPACING_DEFAULT;
                LineSpacingHigh = LINE_SPACING_HIGH_80;
            }
            else if (normalCharCountPerLine == 40) // 57mm mode portrait dans TM-T20III-S
            {
                // The 40 setting still prints 33 normal characters. It differs from the 33 setting
                // only in allowing 20 instead of 19 characters in double width and normal-plus.
                // High spacing is set to the default spacing, so SetHighLineSpacing and the large
                // fonts add no extra gap here.
                CharCountPerLine = 33;
                NormalMaxCharCountPerLine = 33;
                DoubleWidthMaxCharCountPerLine = 20;
                NormalPlusMaxCharCountPerLine = 20;
                NormalMinusMaxCharCountPerLine = 33;
                LineSpacingDefault = LINE_SPACING_DEFAULT;
                LineSpacingHigh = LINE_SPACING_DEFAULT;
            }
            else if (normalCharCountPerLine == 33) // 57mm en mode portrait (par défaut dans TM-T20III-S)
            {
                // Same as the 40 branch, except that double width and normal-plus hold 19
                // characters.
                CharCountPerLine = 33;
                NormalMaxCharCountPerLine = 33;
                DoubleWidthMaxCharCountPerLine = 19;
                NormalPlusMaxCharCountPerLine = 19;
                NormalMinusMaxCharCountPerLine = 33;
                LineSpacingDefault = LINE_SPACING_DEFAULT;
                LineSpacingHigh = LINE_SPACING_DEFAULT;
            }
            else
            {
                // Fallback for any unrecognised width, identical to the 42 branch.
                CharCountPerLine = S_NormalMaxCharCountPerLine;
                NormalMaxCharCountPerLine = S_NormalMaxCharCountPerLine;
                DoubleWidthMaxCharCountPerLine = S_DoubleWidthMaxCharCountPerLine;
                NormalPlusMaxCharCountPerLine = S_NormalPlusMaxCharCountPerLine;
                NormalMinusMaxCharCountPerLine = S_NormalMinusMaxCharCountPerLine;
                LineSpacingDefault = LINE_SPACING_DEFAULT;
                LineSpacingHigh = LINE_SPACING_HIGH_80;
            }
        }

        /// <summary>
        /// The width of the font that is active now. WriteLine truncates to it, and the ruled
        /// lines, WriteLineWithMargin and WriteMultiLine size their output from it. Each font
        /// method resets it, so pick the font before writing sized text.
        /// </summary>
        public int CharCountPerLine { get; set; }
        /// <summary>
        /// Per-font limits filled in by SetCPL. The font methods copy one of them into
        /// CharCountPerLine.
        /// </summary>
        public int DoubleWidthMaxCharCountPerLine { get; set; }
        public int NormalMaxCharCountPerLine { get; set; }
        public int NormalPlusMaxCharCountPerLine { get; set; }
        public int NormalMinusMaxCharCountPerLine { get; set; }

        /// <summary>
        /// CRLF holds a single line-feed character, so each call adds one byte and counts one line.
        /// </summary>
        public EscPos CrLf()
        {
            sb.Append(CRLF);

            LineCount += 1;
            return this;
        }
        /// <summary>
        /// Appends a centred QR symbol and then restores left alignment. The method returns void,
        /// so it cannot sit inside a call chain.
        /// </summary>
        public void PrintQRCode(string data)
        {
            string ControlCode = Convert.ToString(CONTROL_ESC);

            string AlignmentCenter = ControlCode + "a" + Convert.ToChar(1);
            string AlignmentLeft = ControlCode + "a" + Convert.ToChar(0);
            string Txt = "";

            // Print the QR code
            Txt += AlignmentCenter;
            // On .NET Core, code page 858 is only available after this provider has been
            // registered. Registering it again on later calls does no harm.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            Encoding europeanEncoding = Encoding.GetEncoding(858);
            // The store command's length field counts the data bytes plus three header bytes,
            // measured in the same single-byte encoding the data will be sent in.
            int len = europeanEncoding.GetByteCount(data) + 3;
            // The length is split into low and high bytes. For example, 297 data bytes give len
            // 300, so pL is 44 and pH is 1. Data over 65532 bytes would overflow pH.
            byte pL = (byte)(len % 256);
            byte pH = (byte)(len / 256);

            // The fixed command bytes go through the same single-byte encoding, so each byte
            // becomes one char of the string.
            Txt += europeanEncoding.GetString(new byte[] { 0x1d, 0x28, 0x6b, 0x04, 0x00, 0x31, 0x41, 0x31, 0x00 });
            Txt += europeanEncoding.GetString(new byte[] { 0x1d, 0x28, 0x6b, 03, 00, 0x31, 0x43, 0x06 });
            // 1D 28 6B 03 00 31 43 n	Set the size of module
            Txt += europeanEncoding.GetString(new byte[] { 0x1d, 0x28, 0x6b, 03, 00, 0x31, 0x45, 0x30 });
            // 1D 28 6B 03 00 31 45 n	Select the error correction level: L
            Txt += europeanEncoding.GetString(new byte[] { 0x1d, 0x28, 0x6b, pL, pH, 0x31, 0x50, 0x30 });
            // The data is appended as text, so characters outside CP858 do not survive the later
            // conversion back to bytes.
            Txt += data;   // Store the data in the symbol storage area
            Txt += europeanEncoding.GetString(new byte[] { 0x1d, 0x28, 0x6b, 03, 00, 0x31, 0x51, 0x30 });
            // 1D 28 6B 03 00 31 51 m	Print the symbol data in the symbol storage area
            Txt += AlignmentLeft;

            // Nothing is written to the buffer until this point. Each call builds the full set of
            // commands again.
            sb.Append(Txt);
        }

        /// <summary>
        /// The data is preceded by its length, written as a single char. This form has no
        /// terminator, so it suits only data under 256 characters.
        /// </summary>
        public EscPos WriteCode93Barcode(string barcode)
        {
            sb.Append(BARCODE_HEIGHT_80).Append(BARCODE_WIDTH_02).Append(PRINT_CODE93_BARCODE)
                .Append((char)barcode.Length)
               .Append(barcode);

            return this;
        }

        /// <summary>
        /// The length char counts two more than the barcode because the two-character "{B" prefix
        /// is sent as part of the data.
        /// </summary>
        public EscPos WriteCode128Barcode(string barcode)
        {
            string tmpBarcode = barcode;

            sb.Append(BARCODE_HEIGHT_80).Append(BARCODE_WIDTH_02).Append(PRINT_CODE128_BARCODE)
            .Append((char)(tmpBarcode.Length + 2))
           .Append("{B")
           .Append(tmpBarcode);


            return this;
        }

        /// <summary>
        /// This form sends no length and ends the data with a NUL.
        /// </summary>
        public EscPos WriteCode39Barcode(string barcode)
        {
            sb.Append(BARCODE_HEIGHT_80).Append(BARCODE_WIDTH_03).Append(PRINT_CODE39_BARCODE)
                .Append(barcode)
                .Append("\0");

            return this;
        }

        /// <summary>
        /// Only the first 12 characters are sent, followed by a NUL. A string shorter than 12
        /// characters makes Substring throw. Height is written before width.
        /// </summary>
        public EscPos WriteEan13Barcode(string barcode, string width, string height)
        {
            sb.Append(height).Append(width).Append(PRINT_EAN13_BARCODE)
                .Append(barcode.Substring(0, 12))
                .Append("\0");

            return this;
        }

        /// <summary>
        /// Default sizes for EAN-13: width 3 and the 80 height constant.
        /// </summary>
        public EscPos WriteEan13Barcode(string barcode)
        {
            this.WriteEan13Barcode(barcode, BARCODE_WIDTH_03, BARCODE_HEIGHT_80);

            return this;
        }

        /// <summary>
        /// Sends the first 7 characters and a NUL. Fewer than 7 characters makes Substring throw.
        /// </summary>
        public EscPos WriteEan8Barcode(string barcode, string width, string height)
        {
            sb.Append(height).Append(width).Append(PRINT_EAN8_BARCODE)
                .Append(barcode.Substring(0, 7))
                .Append("\0");


            return this;
        }

        /// <summary>
        /// EAN-8 defaults to the taller 162 height constant.
        /// </summary>
        public EscPos WriteEan8Barcode(string barcode)
        {
            this.WriteEan8Barcode(barcode, BARCODE_WIDTH_03, BARCODE_HEIGHT_162);

            return this;
        }

        /// <summary>
        /// Print the saved graphic data 'Logo1"
        /// </summary>
        public EscPos NVLogo1()
        {
            // Recalls a logo already stored in the printer. This builder does not upload image
            // data.
            sb.Append(PRINT_LOGO_1_NORMAL);
            return this;
        }

        /// <summary>
        /// Print the saved graphic data 'Logo2"
        /// </summary>
        public EscPos NVLogo2()
        {
            sb.Append(PRINT_LOGO_2_NORMAL);
            return this;
        }

        /// <summary>
        /// print the saved graphic data 'Logo3C3'
        /// </summary>
        public EscPos NVLogo3()
        {
            sb.Append(PRINT_LOGO_3_NORMAL);
            return this;
        }

        /// <summary>
        /// Strikethrough mode on: no command is sent.
        /// NOT SUPPORTED BY STAR PRINTERS
        /// </summary>
        public EscPos StrikeOn()
        {
            return this;
        }

        /// <summary>
        /// Strikethrough mode off: no command is sent.
        /// NOT SUPPORTED BY STAR PRINTERS
        /// </summary>
        public EscPos StrikeOff()
        {
            return this;
        }

        /// <summary>
        /// Turn white/black reverse print mode on. White/black reverse printing is that which reverses the black and white
        /// areas when printing. White/black reverse printing is enabled or disabled by n's LSB.
        /// </summary>
        public EscPos WhiteBlackReverseOn()
        {
            sb.Append(White_Black_Reverse_On);
            return this;
        }

        /// <summary>
        /// Print Turn white/black reverse print mode off.
        /// </summary>
        public EscPos WhiteBlackReverseOff()
        {
            sb.Append(White_Black_Reverse_Off);
            return this;
        }

        /// <summary>
        /// Set default line spacing
        /// </summary>
        public EscPos SetDefaultLineSpacing()
        {
            // Uses the spacing chosen by SetCPL for the current paper.
            sb.Append(LineSpacingDefault);
            return this;
        }

        /// <summary>
        /// Set high line spacing
        /// </summary>
        public EscPos SetHighLineSpacing()
        {
            // On the 33 and 40 layouts this spacing equals the default, so no extra gap appears.
            sb.Append(LineSpacingHigh);
            return this;
        }

        /// <summary>
        /// Select 1 dot-thick underline mode
        /// </summary>
        public EscPos Underline1()
        {
            sb.Append(UNDERLINE_1);
            return this;
        }

        /// <summary>
        /// Select 2 dot-thick underline mode
        /// </summary>
        public EscPos Underline2()
        {
            sb.Append(UNDERLINE_2);
            return this;
        }

        /// <summary>
        /// Turn off underline mode
        /// </summary>
        public EscPos UnderlineOff()
        {
            sb.Append(UNDERLINE_0);
            return this;
        }

        /// <summary>
        /// Normal text.
        /// </summary>
        public EscPos Normal()
        {
            // Resets the print-mode byte, which clears any double, triple or font B selection, and
            // restores the normal width used for truncation.
            sb.Append(REGULAR + LineSpacingDefault);
            this.CharCountPerLine = this.NormalMaxCharCountPerLine;
            return this;
        }

        /// <summary>
        /// Normal text.
        /// </summary>
        public EscPos Normal(string stringFormat, params object[] args)
        {
            // Same as Normal(), then appends the formatted text without a line feed.
            sb.Append(REGULAR + LineSpacingDefault + ReplaceSpecialChars(stringFormat, args));
            this.CharCountPerLine = this.NormalMaxCharCountPerLine;
            return this;
        }

        /// <summary>
        /// Print Double wide text.
        /// </summary>
        public EscPos DoubleWidth(string stringFormat, params object[] args)
        {
            // Unlike the other font methods, this one appends no line-spacing command. The
            // previous spacing stays in effect.
            sb.Append(DOUBLE_WIDE + ReplaceSpecialChars(stringFormat, args));
            this.CharCountPerLine = DoubleWidthMaxCharCountPerLine;
            return this;
        }

        /// <summary>
        /// Print Double heigth text.
        /// </summary>
        public EscPos DoubleHeigth(string stringFormat, params object[] args)
        {
            // Only the height doubles, so the normal character count still applies.
            sb.Append(DOUBLE_HIGH + this.LineSpacingHigh + ReplaceSpecialChars(stringFormat, args));
            this.CharCountPerLine = NormalMaxCharCountPerLine;

            return this;
        }

        /// <summary>
        /// Print Double wide and high text.
        /// </summary>
        public EscPos DoubleWidthHeigth()
        {
            // Switches to double height and width and halves the usable width. At 42 characters
            // that leaves 21.
            sb.Append(DOUBLE_HIGHANDWIDE + this.LineSpacingHigh);
            this.CharCountPerLine = DoubleWidthMaxCharCountPerLine;
            return this;
        }

        /// <summary>
        /// Print Double wide and high text.
        /// </summary>
        public EscPos DoubleWidthHeigth(string stringFormat, params object[] args)
        {
            string stringText = ReplaceSpecialChars(stringFormat, args);
            // Text longer than the double-width limit is printed with the normal-plus command
            // instead. CharCountPerLine is still set to the double-width limit, so a later
            // WriteLine on this layout truncates to 21.
            if (stringText.Length > DoubleWidthMaxCharCountPerLine)
            {
                sb.Append(REGULARPLUS_HIGHANDWIDE + this.LineSpacingHigh + stringText);
            }
            else
            {
                sb.Append(DOUBLE_HIGHANDWIDE + this.LineSpacingHigh + stringText);
            }
            this.CharCountPerLine = this.DoubleWidthMaxCharCountPerLine;
            return this;
        }


        /// <summary>
        /// Print Triple wide and high text.
        /// </summary>
        public EscPos TripleWidthHeight()
        {
            sb.Append(TRIPLE_HIGHANDWIDE + LINE_SPACING_HIGH_162);
            // Integer division: 42 gives 14 and 33 gives 11. The 162 spacing is used here
            // regardless of the paper layout.
            this.CharCountPerLine = this.NormalMaxCharCountPerLine / 3;
            return this;
        }

        /// <summary>
        /// Print Triple wide and high text.
        /// </summary>
        public EscPos TripleWidthHeight(string stringFormat, params object[] args)
        {
            // The text is appended right after the mode and spacing commands, with no line feed.
            sb.Append(TRIPLE_HIGHANDWIDE + LINE_SPACING_HIGH_162 + ReplaceSpecialChars(stringFormat, args));
            this.CharCountPerLine = this.NormalMaxCharCountPerLine / 3;
            return this;
        }

        /// <summary>
        /// Print Quadruple wide and high text.
        /// </summary>
        public EscPos QuadrupleWidthHeight()
        {
            sb.Append(QUADRUPLE_HIGHANDWIDE + LINE_SPACING_HIGH_162);
            // 42 gives 10 (10.5 rounded down) and 33 gives 8.
            this.CharCountPerLine = this.NormalMaxCharCountPerLine / 4;
            return this;
        }

        /// <summary>
        /// Print Quadruple wide and high text.
        /// </summary>
        public EscPos QuadrupleWidthHeight(string stringFormat, params object[] args)
        {
            sb.Append(QUADRUPLE_HIGHANDWIDE + LINE_SPACING_HIGH_162 + ReplaceSpecialChars(stringFormat, args));
            this.CharCountPerLine = this.NormalMaxCharCountPerLine / 4;
            return this;
        }

        /// <summary>
        /// Normal font plus heigth and width size
        /// </summary>
        public EscPos NormalPlus()
        {
            // At 80 mm this gives 28 characters; the narrow layouts give 20 or 19 depending on the
            // SetCPL argument.
            sb.Append(REGULARPLUS_HIGHANDWIDE + this.LineSpacingHigh);
            this.CharCountPerLine = this.NormalPlusMaxCharCountPerLine;
            return this;
        }

        /// <summary>
        /// Normal font plus heigth and width size
        /// </summary>
        public EscPos NormalPlus(string stringFormat, params object[] args)
        {
            sb.Append(REGULARPLUS_HIGHANDWIDE + this.LineSpacingHigh + ReplaceSpecialChars(stringFormat, args));
            this.CharCountPerLine = this.NormalPlusMaxCharCountPerLine;
            return this;
        }

        /// <summary>
        /// Normal - Selects the type B character font.
        /// </summary>
        public EscPos NormalMinus()
        {
            // Font B is narrower, so more characters fit: 52 at 80 mm, 33 on the narrow layouts.
            sb.Append(REGULARFONTB + LineSpacingDefault);
            this.CharCountPerLine = this.NormalMinusMaxCharCountPerLine;
            return this;
        }

        /// <summary>
        /// Normal - Selects the type B character font.
        /// </summary>
        public EscPos NormalMinus(string stringFormat, params object[] args)
        {
            sb.Append(REGULARFONTB + LineSpacingDefault + ReplaceSpecialChars(stringFormat, args));
            this.CharCountPerLine = this.NormalMinusMaxCharCountPerLine;
            return this;
        }

        /// <summary>Print Emboldened text.</summary>
        public EscPos BoldOn()
        {
            sb.Append(BOLD_ON);
            return this;
        }

        /// <summary>Cancel Emboldened text.</summary>
        public EscPos BoldOff()
        {
            sb.Append(BOLD_OFF);
            return this;
        }

        /// <summary>
        /// Print text centered horizontally.
        /// </summary>
        public EscPos Center()
        {
            sb.Append(ALIGNMENT_CENTER);
            return this;
        }

        /// <summary>
        /// Print text left horizontally.
        /// </summary>
        public EscPos Left()
        {
            sb.Append(ALIGNMENT_LEFT);
            return this;
        }

        /// <summary>
        /// Print text right horizontally.
        /// </summary>
        public EscPos Right()
        {
            sb.Append(ALIGNMENT_RIGHT);
            return this;
        }

        /// <summary>
        /// Print text centered horizontally.
        /// </summary>
        public EscPos Center(string stringFormat, params object[] args)
        {
            // Neither cuts nor pads the text. Alignment stays centred for everything appended
            // afterwards until Left or Right is called.
            sb.Append(ALIGNMENT_CENTER + ReplaceSpecialChars(stringFormat, args));
            return this;
        }

        /// <summary>
        /// Print text right horizontally.
        /// </summary>
        public EscPos Right(int totalWidth, string stringFormat, params object[] args)
        {
            // PadLeft only pads. Text longer than totalWidth is kept whole, unlike WritePadLeft,
            // which cuts it first.
            sb.Append(ALIGNMENT_RIGHT + ReplaceSpecialChars(stringFormat, args).PadLeft(totalWidth, ' '));

            return this;
        }

        /// <summary>
        /// Print text left horizontally.
        /// </summary>
        public EscPos Left(int totalWidth, string stringFormat, params object[] args)
        {
            // Also pads without cutting, and leaves left alignment active.
            sb.Append(ALIGNMENT_LEFT + ReplaceSpecialChars(stringFormat, args).PadRight(totalWidth, ' '));

            return this;
        }

        /// <summary>
        /// Write to the printer.
        /// </summary>
        public EscPos Write(string stringFormat, params object[] args)
        {
            // Null or empty input appends nothing. The output is the same as
            // WriteWithReplaceSpecialChars, whose helper returns an empty string for such input.
            if (string.IsNullOrEmpty(stringFormat))
            {
                return this;
            }

            sb.Append(ReplaceSpecialChars(stringFormat, args));
            return this;
        }

        /// <summary>
        /// Appends the formatted text with no width handling and no line feed.
        /// </summary>
        public EscPos WriteWithReplaceSpecialChars(string stringFormat, params object[] args)
        {
            sb.Append(ReplaceSpecialChars(stringFormat, args));
            return this;
        }

        /// <summary>
        /// Braces are only treated as placeholders when arguments are passed. For example, ("{0}
        /// x", 3) gives "3 x", while ("{x}") with no arguments comes back unchanged. Malformed
        /// placeholders together with arguments make String.Format throw FormatException.
        /// </summary>
        public static string ReplaceSpecialChars(string stringFormat, params object[] args)
        {
            if (string.IsNullOrEmpty(stringFormat))
            {
                return string.Empty;
            }
            else
            {
                // Each listed accented letter is replaced by its base letter, and the euro sign by
                // "E". Characters not in the list pass through.
                if (IgnoreSpecialChars)
                {
                    if (args == null || args.Length == 0)
                    {
                        return stringFormat.Replace("û", "u").Replace("é", "e").Replace("É", "E").Replace("ù", "u").Replace("ô", "o").Replace("è", "e").Replace("ê", "e").Replace("€", "E").Replace("à", "a").Replace("À", "A").Replace("’", "'").Replace("î", "i");
                    }
                    else
                    {
                        return String.Format(stringFormat, args).Replace("û", "u").Replace("é", "e").Replace("É", "E").Replace("ù", "u").Replace("ô", "o").Replace("è", "e").Replace("ê", "e").Replace("€", "E").Replace("à", "a").Replace("À", "A").Replace("î", "i");
                    }
                }
                else
                {
                    // With folding off, the text is only formatted when arguments are present.
                    if (args == null || args.Length == 0)
                    {
                        return stringFormat;
                    }
                    else
                    {
                        return String.Format(stringFormat, args);
                    }
                }
            }
        }


        /// <summary>
        /// Write a line to the printer.
        /// </summary>
        public EscPos WriteLine(string stringFormat, params object[] args)
        {
            // Null or empty input still writes a bare line feed, because the helper returns an
            // empty string.
            string stringText = ReplaceSpecialChars(stringFormat, args);

            // Longer text is silently cut. For example, a 30-character string after DoubleWidth on
            // 80 mm paper keeps only its first 21 characters.
            if (stringText.Length > CharCountPerLine)
            {
                stringText = stringText.Substring(0, CharCountPerLine);
            }

            sb.Append(stringText).Append(CRLF);
            LineCount += 1;
            return this;
        }

        public EscPos WritePadRight(int totalWidth, string stringFormat, params object[] args)
        {

            // Cut runs before padding, so the output is always exactly totalWidth characters,
            // left-aligned. A negative totalWidth makes Substring or PadRight throw.
            sb.Append(String.Format("{0}", Cut(totalWidth, ReplaceSpecialChars(stringFormat, args)).PadRight(totalWidth, ' ')));

            return this;
        }


        /// <summary>
        /// Numbers (decimal, double, int) are right-aligned in the field and everything else is
        /// left-aligned. Only these three exact types count as numeric.
        /// </summary>
        public EscPos WritePadByDataType(int totalWidth, string valueString, Type type)
        {
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(int))
                WritePadLeft(totalWidth, valueString);
            else
                WritePadRight(totalWidth, valueString);

            return this;
        }

        /// <summary>
        /// Lays a label and a value across totalSize characters, starting from an even split. Both
        /// strings must be non-null because their Length is read. Example with totalSize 42 and
        /// separator ": ": left 19 and right 21 to start. A 25-character value takes 4 columns from
        /// the left, giving 15 + 2 + 25. A 40-character value would leave the left under 4, so the
        /// left gets 4 and the value 36, cut to fit.
        /// </summary>
        public EscPos WriteNameValueIntoSize(string leftString, string rightString, string separator, int totalSize, Type typeOfLeftString, Type typeOfRightString)
        {
            // The separator width is taken out of the left half only.
            int leftPartSize = (totalSize / 2) - (separator ?? string.Empty).Length;
            int rightPartSize = (totalSize / 2);

            // The value is kept whole first, and the label gives up room to it.
            if (rightString.Length > rightPartSize)
            {
                int diffSizeUsed = rightString.Length - rightPartSize;
                int newLeftSize = leftPartSize - diffSizeUsed;

                // A label narrower than 4 columns is not allowed. The value then takes the rest
                // and is truncated by the padding helpers.
                if (newLeftSize < 4)
                {
                    // on utilise 4 caractère la partie de gauche et on coupe la liste.
                    leftPartSize = 4;
                    rightPartSize = totalSize - 4 - (separator ?? string.Empty).Length;
                }
                else
                {
                    // on utilise la taille minimale possible sur la partie de droite
                    leftPartSize = newLeftSize;
                    rightPartSize = rightString.Length;
                }
            }
            else
            {
                // A value that fits lets a long label borrow the unused right-hand columns.
                if (leftString.Length > leftPartSize)
                {
                    int diffSizeUsed = leftString.Length - leftPartSize;
                    int newRightSize = rightPartSize - diffSizeUsed;
                    // Example: label 25 and value 18 with totalSize 42. The label wants 6 columns
                    // but that would leave 15 for the value, less than 18. So the value keeps 18
                    // and the label gets 42 - 18 - 2 = 22, cut to that width.
                    if (newRightSize < rightString.Length)
                    {
                        rightPartSize = rightString.Length;
                        leftPartSize = totalSize - rightString.Length - (separator ?? string.Empty).Length;
                    }
                    else
                    {
                        rightPartSize = newRightSize;
                        leftPartSize = leftString.Length;
                    }
                }
            }


            // Each part goes through WritePadByDataType, so numeric parts line up on the right
            // edge of their column.
            WritePadByDataType(leftPartSize, leftString, typeOfLeftString);
            Write(separator);
            WritePadByDataType(rightPartSize, rightString, typeOfRightString);
            return this;
        }

        /// <summary>
        /// Decides alignment from the runtime type of the boxed value. A null value is
        /// left-aligned.
        /// </summary>
        public EscPos WritePadByValue(int totalWidth, string valueString, object value)
        {
            if (value is decimal || value is double || value is int)
                WritePadLeft(totalWidth, valueString);
            else
                WritePadRight(totalWidth, valueString);

            return this;
        }


        public EscPos WritePadLeft(int totalWidth, string stringFormat, params object[] args)
        {
            WritePadLeftCustom(totalWidth, ' ', stringFormat, args);
            return this;
        }

        /// <summary>
        /// Cuts to totalWidth, then fills on the left with paddingChar. For example, width 6 with
        /// '0' turns "42" into "000042".
        /// </summary>
        public EscPos WritePadLeftCustom(int totalWidth, char paddingChar, string stringFormat, params object[] args)
        {
            sb.Append(String.Format("{0}", Cut(totalWidth, ReplaceSpecialChars(stringFormat, args)).PadLeft(totalWidth, paddingChar)));

            return this;
        }


        /// <summary>
        /// Rebuilds the buffer so the printer can print it as one reversed block. The lines are
        /// emitted last to first, between the start and stop block commands, followed by feeds and
        /// a partial cut.
        /// </summary>
        public EscPos ReverseAllContent()
        {
            // Every INIT sequence is removed, wherever it appears, so the reversed block carries
            // only the one reset that the new builder writes.
            string contentToReverse = sb.ToString();

            //clean init
            contentToReverse = contentToReverse.Replace(INIT, string.Empty);

            //delete last cut
            int lastIndexofPartialCut = contentToReverse.LastIndexOf(PRINT_FF1_PARTIALCUT, StringComparison.Ordinal);
            // Only the last partial cut is dropped, along with anything after it. A cut at index 0
            // is left in place, and earlier cuts stay inside their lines.
            if (lastIndexofPartialCut > 0 && contentToReverse.Length > lastIndexofPartialCut)
            {
                contentToReverse = contentToReverse.Substring(0, lastIndexofPartialCut);
            }

            //split sur CRLF pour analyse du contenu
            string[] lines = contentToReverse.Split(new String[] { CRLF }, StringSplitOptions.None);
            // Splitting "\nA\nB\n" gives "", "A", "B" and "": one blank line at the start and one
            // at the end. The loop below then writes B and then A.
            int nbLines = lines.Length;
            int blankLineCountAtTheBeginning = 0;
            // Counts the leading empty lines. If every line is empty, both counters equal the line
            // count and no content lines are written.
            for (int i = 0; i < nbLines; i++)
            {
                if (string.IsNullOrEmpty(lines[i]))
                {
                    blankLineCountAtTheBeginning++;
                }
                else
                {
                    break;
                }
            }
            int blankLineCountAtTheEnd = 0;
            // Counts the trailing empty lines the same way, from the end.
            for (int i = nbLines - 1; i >= 0; i--)
            {
                if (string.IsNullOrEmpty(lines[i]))
                {
                    blankLineCountAtTheEnd++;
                }
                else
                {
                    break;
                }
            }

            // repositionne le curseur au début, mode inversé
            EscPos newActions = new EscPos();
            // The new builder uses the default 42-character layout. Its Init adds the reset and
            // the charset or CustomInit before the block starts.
            newActions.Init();
            newActions.StartReverseBlock();
            // ajoute le nombre de ligne blanche au début pour ne pas coller
            for (int i = 0; i < blankLineCountAtTheBeginning; i++)
            {
                newActions.CrLf();
            }

            // print en mode revers

            for (int i = nbLines - blankLineCountAtTheEnd; i > blankLineCountAtTheBeginning; i--)
            {
                //-1 car cut en cours
                if (lines[i - 1].Contains(PRINT_FF1_PARTIALCUT))
                {
                    // A line that still contains an earlier cut gets three extra feeds before it
                    // is printed.
                    newActions.CrLf();
                    newActions.CrLf();
                    newActions.CrLf();
                }
                // Lines are copied raw. Their commands and text are not passed through
                // ReplaceSpecialChars again here.
                newActions.WriteRawText(lines[i - 1]).CrLf();
            }

            // repositionne le curseur à la fin,
            for (int i = 1; i < blankLineCountAtTheEnd; i++)
            {
                // Starts at 1, so this writes one feed fewer than the number of trailing blank
                // lines.
                newActions.CrLf();
            }
            newActions.StopReverseBlock();
            newActions.CrLf();
            newActions.CrLf();
            newActions.CrLf(); // pour gagner du temps
            // The new buffer always ends with three feeds and a partial cut.
            newActions.PartialCut();

            // Only the buffer is taken over. This builder's LineCount and width settings stay as
            // they were.
            sb = newActions.sb;

            return this;
        }

        /// <summary>
        /// Start Reverse Block
        /// </summary>
        public EscPos StartReverseBlock()
        {
            // Appends ENABLEINVERSEUPDOWN, which holds the same string as START_REVERSE_BLOCK.
            sb.Append(ENABLEINVERSEUPDOWN);
            return this;
        }

        /// <summary>
        /// Stop Reverse Block
        /// </summary>
        public EscPos StopReverseBlock()
        {
            sb.Append(STOP_REVERSE_BLOCK);
            return this;
        }


        /// <summary>
        /// Feed three lines, then feed one line and partial cut.
        /// </summary>
        public EscPos FeedAndPartialCut()
        {
            // The three feeds count in LineCount. The cut sequence carries its own extra feed.
            CrLf();
            CrLf();
            CrLf();
            sb.Append(PRINT_FF1_PARTIALCUT);
            return this;
        }

        /// <summary>
        /// Feed one line and partial cut.
        /// </summary>
        public EscPos PartialCut()
        {
            sb.Append(PRINT_FF1_PARTIALCUT);
            return this;
        }

        /// <summary>
        /// Feed one line and full cut.
        /// </summary>
        public EscPos FullCut()
        {
            sb.Append(PRINT_FF1_FULLCUT);
            return this;
        }

        /// <summary>
        /// Write a line with dash to the printer.
        /// </summary>
        public EscPos LineWithMinus()
        {
            // The rule is as wide as the current font's CharCountPerLine. For example, after
            // DoubleWidth on 80 mm paper it is 21 dashes.
            sb.Append('-', CharCountPerLine).Append(CRLF);
            LineCount += 1;
            return this;
        }

        /// <summary>
        /// Write a centered half line with dash to the printer.
        /// </summary>
        public EscPos MiLineWithMinus()
        {
            //Normal Char Size
            sb.Append(ALIGNMENT_CENTER + REGULAR + new string('-', S_DoubleWidthMaxCharCountPerLine) + ALIGNMENT_LEFT).Append(CRLF);
            // Always 21 dashes, centred, on every layout, taken from the static double-width
            // constant. It switches the printer to REGULAR but leaves CharCountPerLine unchanged.
            LineCount += 1;
            return this;
        }

        /// <summary>
        /// Write a line with underscore to the printer.
        /// </summary>
        public EscPos LineWithUnderscore()
        {
            sb.Append('_', CharCountPerLine).Append(CRLF);
            LineCount += 1;
            return this;
        }

        /// <summary>
        /// Write a line with underscore to the printer, half the width
        /// </summary>
        public EscPos MiLineWithUnderscore()
        {
            //Normal Char Size
            sb.Append(ALIGNMENT_CENTER + REGULAR + new string('_', S_DoubleWidthMaxCharCountPerLine) + ALIGNMENT_LEFT).Append(CRLF);
            // Same fixed 21-character width and REGULAR switch as MiLineWithMinus, using
            // underscores.
            LineCount += 1;
            return this;
        }

        /// <summary>
        /// Write a line with dots to the printer.
        /// </summary>
        public EscPos LineWithDot()
        {
            // Like the other ruled lines, its width follows the current CharCountPerLine.
            sb.Append('.', CharCountPerLine).Append(CRLF);
            LineCount += 1;
            return this;
        }

        /// <summary>
        /// Write a line with byte 42 star star star star ***...
        /// </summary>
        public EscPos LineWithStars()
        {
            sb.Append('*', CharCountPerLine).Append(CRLF);
            LineCount += 1;
            return this;
        }

        /// <summary>
        /// Write a line with byte 61, '=', === === === 
        /// </summary>
        public EscPos LineWithEqual()
        {
            sb.Append('=', CharCountPerLine).Append(CRLF);
            LineCount += 1;
            return this;
        }

        /// <summary>
        /// Returns the stream as a string. Converting it to bytes in the printer's code page is
        /// left to the code that sends it.
        /// </summary>
        public override string ToString()
        {
            if (!IgnoreSpecialChars)
            {
                return sb.ToString();
            }
            else
            {
                // Folds the whole buffer, commands included. Since no arguments are passed, braces
                // in the content are not treated as format placeholders.
                return ReplaceSpecialChars(sb.ToString());

            }
        }

        #region PUBLIC CONSTANTE AVEC LA VALEUR DES COMMANDES POUR IMPRIMANTE ESC/POS

        /// <summary>
        /// Same value as ENABLEINVERSEUPDOWN, which is the constant StartReverseBlock appends.
        /// </summary>
        public const string START_REVERSE_BLOCK = "\x1b" + "{" + "\x01";

        public const string STOP_REVERSE_BLOCK = "\x1b" + "{" + "\x00";

        /// <summary>
        /// ESC c 4 0, 
        /// ESC c 1 1<newline>ESC c 0
        /// </summary>
        public const string SWITCH_TO_SLIP_MODE = "\x1b" + "@" + "\x1b" + "c" + "40" + "\x1b" + "c" + "1" + "\x04" + "\x1b" + "c" + "0" + "\x04";

        public const string EJECT_AND_SWITCH_TO_RECEIPT_MODE = "\x0C";

        /// <summary>
        /// ReverseAllContent strips every occurrence of this sequence before reordering the lines.
        /// </summary>
        public const string INIT = "\x1b" + "@";

        public const string CHARSET_CP858 = "\x1b" + "t" + "\x13";

        public const string ENABLEINVERSEUPDOWN = "\x1b" + "{" + "\x01";

        private const string PRINT_FF1_FULLCUT = "" + "\x1B" + "d" + "\x01" + "\x1D" + "V" + "\0";
        /// <summary>
        /// Public because ReverseAllContent searches for it by value. FeedAndPartialCut and
        /// PartialCut append it.
        /// </summary>
        public const string PRINT_FF1_PARTIALCUT = "" + "\x1B" + "d" + "\x01" + "\x1D" + "V" + "\x01";

        /// <summary>
        /// Despite its name, this holds a single line-feed character. ReverseAllContent also splits
        /// on it.
        /// </summary>
        public const string CRLF = "\x0a";

        private const string PRINT_LOGO_1_NORMAL = "\x1C" + "p" + "\x01" + "\x00";

        private const string PRINT_LOGO_2_NORMAL = "\x1C" + "p" + "\x02" + "\x00";

        private const string PRINT_LOGO_3_NORMAL = "\x1C" + "p" + "\x03" + "\x00";

        private const string ALIGNMENT_CENTER = "\x1b" + "a" + "\x01";

        private const string ALIGNMENT_RIGHT = "\x1b" + "a" + "\x02";

        private const string ALIGNMENT_LEFT = "\x1b" + "a" + "\x00";

        private const string White_Black_Reverse_On = "\x1d" + "B" + "\x01";

        private const string White_Black_Reverse_Off = "\x1d" + "B" + "\x00";

        // line spacing
        public const string LINE_SPACING_MINI = "\x1b" + "0";
        /// <summary>
        /// SetCPL chooses between these for the paper. The 162 variant is only used by the triple
        /// and quadruple fonts.
        /// </summary>
        public const string LINE_SPACING_DEFAULT = "\x1b" + "2";
        public const string LINE_SPACING_HIGH_80 = "\x1b" + "3" + "P";
        public const string LINE_SPACING_HIGH_162 = "\x1b" + "3" + "¢";

        /// <summary>
        /// ESC-n Turn Underline mode on/off
        /// </summary>
        private const string UNDERLINE_0 = "\x1b" + "-" + "\x00";

        private const string UNDERLINE_1 = "\x1b" + "-" + "1";

        private const string UNDERLINE_2 = "\x1b" + "-" + "2";

        /// <summary>
        /// ESC ! Em Set character font and make a combination of selection print modes and ESC -, ESC E, GS I and GS !
        /// </summary>
        public const string REGULAR = "\x1b" + "!" + "\x00";

        public const string REGULARFONTB = "\x1b" + "!" + "\x01";

        public const string DOUBLE_HIGH = "\x1b" + "!" + "\x10";

        public const string DOUBLE_WIDE = "\x1b" + "!" + " ";

        public const string REGULARPLUS_HIGHANDWIDE = "\x1b" + "!" + "1";

        public const string DOUBLE_HIGHANDWIDE = "\x1b" + "!" + "0";

        public const string TRIPLE_HIGHANDWIDE = "\x1d" + "!" + "\x22";

        public const string QUADRUPLE_HIGHANDWIDE = "\x1d" + "!" + "\x33";

        public const string DOUBLE_WIDE_QUADRUPLE_HIGH = "\x1d" + "!" + "\x31";

        private const string ITALIC_ON = "\x1B" + "4" + "\x01";

        private const string ITALIC_OFF = "\x1B" + "4" + "\x00";

        private const string BOLD_ON = "\x1B" + "E" + "\x01";

        private const string BOLD_OFF = "\x1B" + "E" + "\x00";

        private const string STRIKE_ON = "\x1B" + "(" + "-" + "\x03" + "\x00" + "\x01" + "2" + "1";

        private const string STRIKE_OFF = "\x1B" + "(" + "-" + "\x03" + "\x00" + "\x01" + "2" + "0";


        //Global barcode commands
        public const string BARCODE_HEIGHT_200 = "" + "\x1D" + "h" + "È";

        public const string BARCODE_HEIGHT_162 = "" + "\x1D" + "h" + "¢";

        public const string BARCODE_HEIGHT_80 = "" + "\x1D" + "h" + "P";

        public const string BARCODE_HEIGHT_50 = "" + "\x1D" + "h" + "2";

        public const string BARCODE_HEIGHT_32 = "" + "\x1D" + "h" + " ";

        public const string BARCODE_HEIGHT_16 = "" + "\x1D" + "h" + "\x10";

        public const string BARCODE_WIDTH_05 = "" + "\x1D" + "w" + "\x05";

        public const string BARCODE_WIDTH_03 = "" + "\x1D" + "w" + "\x03";

        public const string BARCODE_WIDTH_01 = "" + "\x1D" + "w" + "\x01";

        public const string BARCODE_WIDTH_02 = "" + "\x1D" + "w" + "\x02";

        public const string BARCODE_WIDTH_04 = "" + "\x1D" + "w" + "\x04";

        public const string PRINT_CODECODABAR2_BARCODE = "" + "\x1D" + "k" + "G";

        public const string PRINT_CODE128_BARCODE = "" + "\x1D" + "k" + "I";

        public const string PRINT_CODE93_BARCODE = "" + "\x1D" + "k" + "H";

        public const string PRINT_CODE39_BARCODE = "" + "\x1D" + "k" + "\x04";

        public const string PRINT_EAN13_BARCODE = "" + "\x1D" + "k" + "\x02";

        public const string PRINT_EAN8_BARCODE = "" + "\x1D" + "k" + "\x03";

        private const string CPIMode0 = "\x1B" + "\xC1" + "\x00";

        private const string CPIMode1 = "\x1B" + "\xC1" + "\x01";

        private const string CPIMode2 = "\x1B" + "\xC1" + "\x02";

        private const char CONTROL_ESC = '\x1B';
        #endregion

        #region Declaration des longeur de caractere pour differentes hauteur de papier

        /// <summary>
        /// TripleWidthHeight and QuadrupleWidthHeight compute their widths from
        /// NormalMaxCharCountPerLine. On the 42 layout the results are 14 and 10, matching these
        /// two values.
        /// </summary>
        public const Int32 S_QuadrupleWidthMaxCharCountPerLine = 10;

        public const Int32 S_TripleWidthMaxCharCountPerLine = 14;

        public const Int32 S_DoubleWidthMaxCharCountPerLine = 21;

        /// <summary>
        /// The 80 mm limits that SetCPL copies into the instance properties for widths 42 and
        /// unrecognised values.
        /// </summary>
        public const Int32 S_NormalMaxCharCountPerLine = 42;

        public const Int32 S_NormalPlusMaxCharCountPerLine = 28;

        public const Int32 S_NormalMinusMaxCharCountPerLine = 52;
        #endregion

        /// <summary>
        /// Appends the reset, then either CustomInit or the CP858 charset selection, never both.
        /// </summary>
        public EscPos Init()
        {
            sb.Append(EscPos.INIT);
            if (CustomInit != null)
            {
                sb.Append(EscPos.CustomInit);
            }
            else
            {
                sb.Append(EscPos.CHARSET_CP858);
            }
            return this;
        }

        /// <summary>
        /// A null string throws. A negative maxLength with a non-empty string makes Substring
        /// throw.
        /// </summary>
        public string Cut(int maxLength, string s)
        {
            if (s.Length <= maxLength)
                return s;
            else
                return s.Substring(0, maxLength);
        }

        public EscPos ItalicOn()
        {
            sb.Append(ITALIC_ON);
            return this;
        }

        public EscPos ItalicOff()
        {
            sb.Append(ITALIC_OFF);
            return this;
        }

        /// <summary>
        /// No formatting or folding happens here, although ToString still folds the text when
        /// IgnoreSpecialChars is set.
        /// </summary>
        public EscPos WriteRawText(string rawText)
        {
            sb.Append(rawText);
            return this;
        }

        /// <summary>
        /// Counts characters in the buffer, not bytes sent to the printer.
        /// </summary>
        public int Length
        {
            get
            {
                return sb.Length;
            }
        }

        /// <summary>
        /// Appends the slip-mode sequence as raw text, bypassing formatting.
        /// </summary>
        public EscPos SwitchToSlipPrinter()
        {
            return this.WriteRawText(SWITCH_TO_SLIP_MODE);
        }

        public EscPos EjectAndSwitchToReceiptPrinter()
        {
            return this.WriteRawText(EJECT_AND_SWITCH_TO_RECEIPT_MODE);
        }
        /// <summary>
        /// Splits the text into chunks sized for the space between the margins, then pads each
        /// chunk to the full line. No line feed is appended after each row.
        /// </summary>
        public EscPos WriteLineWithMargin(string text, int marginLeft, int marginRight = 0, ETextAlignment textAlignment = ETextAlignment.Left)
        {
            // Example: width 42 with margins 2 and 3 leaves 37 columns for text. Each row is then
            // 2 spaces, 37 columns of text and 3 spaces, exactly 42 characters.
            int splitLength = CharCountPerLine - marginLeft - marginRight;
            string[] lines = StringServices.SplitTextInLines(text, splitLength, 0, 0);

            foreach (string line in lines)
            {
                // WritePadRight cuts each chunk to splitLength again, so a chunk that is too long
                // cannot widen the row.
                WritePadRight(marginLeft, string.Empty).WritePadRight(splitLength, line).WritePadLeft(marginRight, string.Empty);
            }
            return this;
        }
        /// <summary>
        /// Sends the printer alignment command first. The text is then padded by a separate builder
        /// that uses this builder's current width.
        /// </summary>
        public EscPos WriteMultiLine(string text, ETextAlignment textAlignment = ETextAlignment.Left, int marginLeft = 0, int marginRight = 0)
        {
            SetTextAlignment(textAlignment);
            TextPrintBuilder b = new TextPrintBuilder();
            b.Init();
            // Copied after Init so the other builder lays out text at the width of the current
            // font.
            b.CharCountPerLine = CharCountPerLine;

            if (textAlignment == ETextAlignment.Left)
            {
                b.WritePadRightMultiLines(text, ' ', marginLeft, marginRight);
            }
            else if (textAlignment == ETextAlignment.Right)
            {
                b.WritePadLeftMultiLines(text, ' ', marginLeft, marginRight);
            }
            else if (textAlignment == ETextAlignment.Center)
            {
                b.WriteCenterMultiLines(text, ' ', marginLeft, marginRight);
            }
            // Goes through Write, so braces in the laid-out text are not formatted. The text is
            // folded when IgnoreSpecialChars is set.
            Write(b.ToString());
            return this;

        }

        /// <summary>
        /// Maps each size to one font method, which also updates CharCountPerLine. Any value
        /// outside these six branches appends nothing and leaves the width unchanged.
        /// </summary>
        public EscPos SetFontSize(EFontSize fontSize)
        {
            if (fontSize == EFontSize.Title)
            {
                DoubleWidthHeigth();
            }
            else if (fontSize == EFontSize.Header1)
            {
                // Passing an empty string appends only the mode and spacing commands, with no
                // text.
                DoubleHeigth(string.Empty);
            }
            else if (fontSize == EFontSize.Header2)
            {
                NormalPlus();
            }
            else if (fontSize == EFontSize.Header3)
            {
                DoubleWidth(string.Empty);
            }
            else if (fontSize == EFontSize.ExtraLarge)
            {
                TripleWidthHeight();
            }
            else if (fontSize == EFontSize.Huge)
            {
                QuadrupleWidthHeight();
            }
            return this;
        }

        /// <summary>
        /// Any value other than Center or Right falls back to left alignment.
        /// </summary>
        public EscPos SetTextAlignment(ETextAlignment textAlignment)
        {
            if (textAlignment == ETextAlignment.Center)
            {
                Center();
            }
            else if (textAlignment == ETextAlignment.Right)
            {
                Right();
            }
            else
            {
                Left();

            }
            return this;
        }
    }
}
