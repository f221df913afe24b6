using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brimera.Objects
{
    /// <summary>
    /// Reads the values that configuration lines store as text, and wraps text to a printer's width.
    /// </summary>
    public static class StringConversions
    {
        /// <summary>A value that does not convert gives <paramref name="defaultValue"/>.</summary>
        public static int ToInt(this string value, int defaultValue = 0)
            => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;

        /// <summary>"true"/"false" in any case, or a number (non-zero is true); anything else is false.</summary>
        public static bool ToBool(this string value) => value.ToNullableBool() ?? false;

        public static bool? ToNullableBool(this string value)
        {
            if (bool.TryParse(value, out bool result))
                return result;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
                return number != 0;
            return null;
        }

        /// <summary>A value that does not convert gives 0.</summary>
        public static decimal ToDecimal(this string value, IFormatProvider provider)
            => decimal.TryParse(value, NumberStyles.Number, provider, out decimal result) ? result : 0m;

        /// <summary>
        /// Splits the text into lines of at most <paramref name="width"/> characters, breaking at
        /// spaces where it can and inside a word only when the word is longer than the width.
        /// </summary>
        public static string[] SplitTextInLines(this string text, int width)
        {
            var lines = new List<string>();
            string line = string.Empty;
            foreach (string word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string rest = word;
                if (line.Length > 0 && line.Length + 1 + rest.Length <= width)
                {
                    line += " " + rest;
                    continue;
                }
                if (line.Length > 0)
                {
                    lines.Add(line);
                    line = string.Empty;
                }
                while (rest.Length > width)
                {
                    lines.Add(rest.Substring(0, width));
                    rest = rest.Substring(width);
                }
                line = rest;
            }
            if (line.Length > 0)
                lines.Add(line);
            return lines.ToArray();
        }
    }
}
