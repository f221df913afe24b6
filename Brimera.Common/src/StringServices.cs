/*
 * String helpers for fixed-width layout, trimming and checks, plus Base64 encoding with optional
 * gzip of the UTF-8 bytes. SplitTextInLines is the word-wrapper used to fit text into a column
 * width. ToBase64String and FromBase64String must be given matching compression flags to
 * round-trip.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;

namespace Brimera.Common;

public static class StringServices
{
    /// <summary>
    /// Scinde un texte trop long en plusieurs lignes en tenant compte des margin.
    /// </summary>
    public static string[] SplitTextInLines(string? text, int maxLength, int marginLeft = 0, int marginRight = 0)
    {
        List<string> lines = new();
        if (!string.IsNullOrWhiteSpace(text))
        {
            // Each '\n' segment is wrapped on its own. Empty segments produce no line, so blank
            // lines vanish, and a '\r' stays attached to the last word.
            foreach (string subline in text.Split('\n'))
            {
                if (subline.Length > 0)
                {
                    string[] splittedString = subline.Split(' ');
                    string line = string.Empty;
                    // Empty tokens from repeated spaces are skipped, so runs of spaces collapse.
                    foreach (string longline in splittedString)
                        if (longline.Length > 0)
                        {
                            // An overlong word flushes the pending line and is emitted in
                            // maxLength chunks. The remainder starts the next line: with maxLength
                            // 4, "abcdefghij" gives "abcd" and "efgh", and leaves "ij" pending.
                            if (longline.Length > maxLength)
                            {
                                if (line.Length > 0)
                                {
                                    lines.Add(line.Trim());
                                    line = string.Empty;
                                }
                                string line2 = longline;
                                do
                                {
                                    lines.Add(line2.Substring(0, maxLength));
                                    line2 = line2.Substring(maxLength);
                                }
                                while (line2.Length > maxLength);
                                if (line2.Length > 0)
                                    line += line2;
                            }
                            else
                            {
                                // dd is the pending length once the word is added, and reaching
                                // maxLength flushes it. With maxLength 10, "hello you" (9) stays
                                // together, but adding "ok" (12) moves "ok" to a new line.
                                int dd = line.Length == 0 ? longline.Length : line.Length + 1 + longline.Length;
                                int d = maxLength;
                                if (dd >= d)
                                {
                                    lines.Add(line.Trim());
                                    line = string.Empty;
                                    line = longline;
                                }
                                else if (line.Length == 0)
                                    line = longline;
                                else
                                    line += " " + longline;
                            }
                        }
                    if (line.Length > 0)
                        lines.Add(line.Trim());
                }
            }
        }
        // Margins are added after wrapping, so lines can reach maxLength plus both margins.
        if (marginLeft > 0 || marginRight > 0)
        {
            string ml = new string(' ', marginLeft);
            string mr = new string(' ', marginRight);
            for (int i = 0; i < lines.Count; i++)
            {
                lines[i] = ml + lines[i] + mr;
            }
        }
        return lines.ToArray();
    }

    /// <summary>
    /// Pads in place and returns the same array.
    /// </summary>
    public static string[] PadLeft(int totalWidth, string[] lines, char paddingChar = ' ')
    {
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = lines[i].PadLeft(totalWidth, paddingChar);
        }
        return lines;
    }

    public static string[] PadRight(int totalWidth, string[] lines, char paddingChar = ' ')
    {
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = lines[i].PadRight(totalWidth, paddingChar);
        }
        return lines;
    }

    public static string[] SplitAndTrim(char separator, string line)
    {
        return line.Split(separator).Select(p => p.Trim()).ToArray();
    }

    public static string Trim(string? text)
    {
        try
        {
            // Trims only spaces and '\n', so tabs and '\r' remain.
            return string.IsNullOrEmpty(text) ? text! : text.Trim(new[] { ' ', '\n' });
        }
        catch
        {
            return text!;
        }
    }

    public static bool IsNumeric(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;
        // char.IsDigit accepts any Unicode decimal digit. "-1" and "1.5" are not numeric.
        return text.All(char.IsDigit);
    }

    public static string CapitalizeFirstLetter(string str)
    {
        if (string.IsNullOrEmpty(str))
            return str;
        // "hELLO wORLD" becomes "Hello world", using current-culture casing.
        return char.ToUpper(str[0]) + str.Substring(1).ToLower();
    }

    public static string ToBase64String(string text, bool compress = false)
    {
        byte[] array = System.Text.Encoding.UTF8.GetBytes(text);
        if (compress)
            array = Compress(array);
        return Convert.ToBase64String(array);
    }

    public static string FromBase64String(string text, bool isCompressed = false)
    {
        byte[] array = Convert.FromBase64String(text);
        if (isCompressed)
            array = Decompress(array);
        return System.Text.Encoding.UTF8.GetString(array);
    }

    public static byte[] Compress(byte[] bytes)
    {
        using var memoryStream = new MemoryStream();
        // The gzip stream is disposed before ToArray so its final block and trailer are written
        // into memoryStream.
        using (var gzipStream = new GZipStream(memoryStream, CompressionMode.Compress))
        {
            gzipStream.Write(bytes, 0, bytes.Length);
        }
        return memoryStream.ToArray();
    }

    public static byte[] Decompress(byte[] compressedData)
    {
        using var input = new MemoryStream(compressedData);
        using var gzipStream = new GZipStream(input, CompressionMode.Decompress);
        using var output = new MemoryStream();
        gzipStream.CopyTo(output);
        return output.ToArray();
    }
}
