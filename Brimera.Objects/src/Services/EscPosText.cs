/*
 * Turns an ESC/POS command string back into a list of TextItem lines. Printable characters collect
 * into the current line, each line feed closes a TextItem, and escape sequences either update the
 * running alignment, size and boldness or are skipped. SkipEsc and SkipGs return the index of the
 * last character a sequence uses, so the loop's own increment lands on the next character.
 * Argument characters are read as bytes through ToByte, which maps non-ASCII characters back
 * through code page 858.
 */
using System.Collections.Generic;
using System.Text;

namespace Brimera.Objects.Services
{
    // Desserialize an escpos byte stream back into text items.
    public static class EscPosText
    {
        private const char Esc = (char)0x1B;
        private const char Gs = (char)0x1D;
        private const char Fs = (char)0x1C;
        private const char LineFeed = '\n';

        public static List<TextItem> ToTextItems(string commands)
        {
            var items = new List<TextItem>();
            var line = new StringBuilder();
            var alignment = ETextAlignment.Left;
            var size = EFontSize.Normal;
            var bold = false;
            TextItem? current = null;

            for (var i = 0; i < commands.Length; i++)
            {
                var c = commands[i];

                if (c == LineFeed)
                {
                    // A line feed with no text still adds an item, so blank lines stay in the
                    // output as items with empty text.
                    items.Add(Close(current, line, alignment, size, bold));
                    current = null;
                    continue;
                }

                if (c == Esc)
                {
                    i = SkipEsc(commands, i, ref alignment, ref size, ref bold);
                    continue;
                }

                if (c == Gs)
                {
                    i = SkipGs(commands, i, ref size);
                    continue;
                }

                if (c == Fs)
                {
                    // FS commands are skipped as the FS and its next three characters: i moves by
                    // 3 here and the loop's increment adds the fourth.
                    i = i + 3;
                    continue;
                }

                // Any other control character below space, such as a carriage return, is dropped.
                if (c < ' ')
                {
                    continue;
                }

                // The item takes its style from the first printable character, so a style change
                // later in the same line does not alter it.
                current ??= new TextItem(string.Empty, alignment, size, bold ? EFontWeight.Bold : EFontWeight.Normal, EFontStyle.Normal);
                line.Append(c);
            }

            // Text after the last line feed is still emitted; an empty tail adds nothing.
            if (line.Length > 0)
            {
                items.Add(Close(current, line, alignment, size, bold));
            }
            return items;
        }

        private static TextItem Close(TextItem? current, StringBuilder line, ETextAlignment alignment, EFontSize size, bool bold)
        {
            current ??= new TextItem(string.Empty, alignment, size, bold ? EFontWeight.Bold : EFontWeight.Normal, EFontStyle.Normal);
            // Trailing spaces, such as those left by padded columns, are trimmed from each line.
            current.Text = line.ToString().TrimEnd();
            line.Clear();
            return current;
        }

        private static int SkipEsc(string s, int i, ref ETextAlignment alignment, ref EFontSize size, ref bool bold)
        {
            var command = Command(s, i + 1);
            var n = At(s, i + 2);

            switch (command)
            {
                case 'a':
                    // Both the raw and the ASCII-digit forms are accepted: 1 or '1' (49) means
                    // centre, 2 or '2' (50) means right, anything else means left.
                    alignment = n == 1 || n == 49 ? ETextAlignment.Center : n == 2 || n == 50 ? ETextAlignment.Right : ETextAlignment.Left;
                    return i + 2;
                case '!':
                    // The double-width and double-height bits (mask 48) are tested first, so 0x31
                    // maps to DoubleWidthHeight; otherwise bit 0 gives NormalMinus.
                    size = (n & 48) != 0 ? EFontSize.DoubleWidthHeight : (n & 1) != 0 ? EFontSize.NormalMinus : EFontSize.Normal;
                    return i + 2;
                case 'E':
                    bold = n == 1;
                    return i + 2;
                case '-':
                case '3':
                case '4':
                case 'd':
                case 't':
                case '{':
                case (char)0xC1:
                    return i + 2;
                case 'c':
                    return i + 3;
                case '(':
                    // ESC ( uses a function byte and then a two-byte length, so the skip ends at
                    // the last data character: a length of 2 returns i + 6.
                    return i + 4 + Length(s, i + 3);
                default:
                    return i + 1;
            }
        }

        private static int SkipGs(string s, int i, ref EFontSize size)
        {
            switch (Command(s, i + 1))
            {
                case '!':
                    // Any non-zero size value for GS ! maps to NormalPlus.
                    size = At(s, i + 2) != 0 ? EFontSize.NormalPlus : EFontSize.Normal;
                    return i + 2;
                case 'B':
                case 'V':
                case 'h':
                case 'w':
                    return i + 2;
                case 'k':
                    // Barcode modes below 65 end their data with a NUL, and the returned index
                    // points at that NUL; a missing NUL skips the rest of the string. Higher modes
                    // carry a length byte: a length of 5 returns i + 8.
                    if (At(s, i + 2) < 65)
                    {
                        var end = s.IndexOf('\0', i + 3);
                        return end < 0 ? s.Length : end;
                    }
                    return i + 3 + At(s, i + 3);
                case '(':
                    return i + 4 + Length(s, i + 3);
                default:
                    return i + 1;
            }
        }

        private static char Command(string s, int index) => index < s.Length ? s[index] : '\0';

        private static int At(string s, int index) => index < s.Length ? ToByte(s[index]) : 0;

        /// <summary>
        /// Two-byte little-endian length: low byte 3 and high byte 1 give 259.
        /// </summary>
        private static int Length(string s, int index) => At(s, index) + At(s, index + 1) * 0x100;

        // Characters above 0x7F are mapped back to their CP858 byte.
        private static int ToByte(char c)
        {
            if (c < 0x80)
            {
                return c;
            }
            // The code-pages provider is registered before code page 858 is requested; a character
            // that does not encode to one byte falls back to its low 8 bits.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var bytes = System.Text.Encoding.GetEncoding(858).GetBytes(new[] { c });
            return bytes.Length == 1 ? bytes[0] : c & 0xFF;
        }
    }
}
