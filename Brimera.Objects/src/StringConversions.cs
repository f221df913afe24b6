using System;
using System.Globalization;

namespace Brimera.Objects
{
    /// <summary>
    /// Reads the values that configuration lines store as text, and cuts text to a printer's width.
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

        /// <summary>Lines of at most <paramref name="maxLength"/> characters, as StringServices cuts them.</summary>
        public static string[] SplitTextInLines(this string text, int maxLength, int marginLeft = 0, int marginRight = 0)
            => Brimera.Common.StringServices.SplitTextInLines(text, maxLength, marginLeft, marginRight);
    }
}
