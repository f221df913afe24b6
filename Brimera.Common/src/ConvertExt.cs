/*
 * Converts between CLR values and the text forms used elsewhere: numbers, booleans written as O/N
 * or yes/no variants, and dates in fixed patterns. Most parsers take an optional default, returned
 * for missing or unparsable input, and throw InvalidCastException when none was given. The
 * rounding helpers scale by a power of ten, apply ceiling or floor, and scale back. Culture
 * handling differs by method (invariant, current or caller-supplied), so the same text can parse
 * differently depending on the method chosen.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;


namespace Brimera.Common
{
    public static class ConvertExt
    {
        //Troncature d'un Timestamp a une precision donnee (TimeSpan.Second, TimeSpan.Minute, ...).
        public static DateTime Truncate(this DateTime dateTime, TimeSpan timeSpan)
        {
            // A zero span would divide by zero in the modulo below, so the value is returned
            // unchanged.
            if (timeSpan == TimeSpan.Zero) return dateTime;
            // Drops the remainder of Ticks, e.g. 10:15:42.5 truncated to one minute becomes
            // 10:15:00; Kind is kept.
            return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
        }

        //Savoir le type d'une valeur a convertir.
        public static string ConvertAsString(object value)
        {
            // Only there to satisfy the out argument; it is always overwritten.
            ETypes type = ETypes.String;
            return ConvertAsString(value, out type);
        }

        public static string ConvertAsString(object value, out ETypes type)
        {
            // Only bool, DateTime, double, int and string are accepted; null, decimal, long and
            // any other type reach the NotSupportedException, and non-strings are formatted with
            // the invariant culture.
            if (value is Boolean) { type = ETypes.Boolean; return System.Convert.ToString(value, DateTimeFormatInfo.InvariantInfo); }
            else if (value is DateTime) { type = ETypes.DateTime; return System.Convert.ToString(value, DateTimeFormatInfo.InvariantInfo); }
            else if (value is Double) { type = ETypes.Double; return System.Convert.ToString(value, DateTimeFormatInfo.InvariantInfo); }
            else if (value is int) { type = ETypes.Int; return System.Convert.ToString(value, DateTimeFormatInfo.InvariantInfo); }
            else if (value is string) { type = ETypes.String; return (string)value; }
            throw new NotSupportedException();
        }

        public static int ToInt(object obj, int? defaultValue)
        {
            // Without a default, null input throws instead of returning 0.
            if (obj == null) { if (defaultValue.HasValue) return defaultValue.Value; else throw new InvalidCastException(); }
            int value;
            if (defaultValue.HasValue) value = defaultValue.Value;
            // Parses the object's ToString text with the current culture; e.g. a boxed 3.5 gives
            // "3.5", fails and falls back to the default. TryParse sets value to 0 on failure,
            // which is why the default is assigned again inside the branch.
            if (!int.TryParse(obj.ToString(), out value))
            {
                if (defaultValue.HasValue) value = defaultValue.Value;
                else throw new InvalidCastException();
            }
            return value;
        }

        public static int? ToNullableInt(string s, System.Globalization.CultureInfo cultureInfo, int? defaultValue)
        {
            if (s == null) return defaultValue;
            int value;
            if (defaultValue.HasValue) value = defaultValue.Value;
            // NumberStyles.Number accepts sign, group separators and a decimal point of the given
            // culture; with invariant culture "1,000" gives 1000. Failure returns the default and
            // never throws.
            if (!int.TryParse(s, System.Globalization.NumberStyles.Number, cultureInfo, out value))
            {
                return defaultValue;
            }
            return value;
        }

        public static decimal ToDecimal(string s, System.Globalization.CultureInfo cultureInfo, decimal? defaultValue)
        {
            if (s == null)
            {
                // Null with a default yields that default; with none it throws.
                if (defaultValue.HasValue) return (decimal)defaultValue;
                else throw new InvalidCastException();
            }
            decimal value;
            if (defaultValue.HasValue) value = defaultValue.Value;
            // Same styles as ToNullableInt with the caller's culture; unparsable text throws only
            // when no default was given.
            if (!decimal.TryParse(s, System.Globalization.NumberStyles.Number, cultureInfo, out value))
            {
                if (defaultValue.HasValue) value = defaultValue.Value;
                else throw new InvalidCastException();
            }
            return value;
        }

        public static double? ToNullableDouble(string s, System.Globalization.CultureInfo cultureInfo, double? defaultValue)
        {
            // Only null short-circuits; an empty string reaches TryParse, fails, and also yields
            // the default.
            if (s == null) return defaultValue;
            double value;
            if (defaultValue.HasValue) value = defaultValue.Value;
            if (!double.TryParse(s, System.Globalization.NumberStyles.Number, cultureInfo, out value))
            { return defaultValue; }
            return value;
        }

        public static decimal? ToNullableDecimal(string s, System.Globalization.CultureInfo cultureInfo, decimal? defaultValue)
        {
            // Unlike the double variant, empty text returns the default before parsing.
            if (string.IsNullOrEmpty(s)) return defaultValue;
            decimal value;
            if (defaultValue.HasValue) value = defaultValue.Value;
            if (!decimal.TryParse(s, System.Globalization.NumberStyles.Number, cultureInfo, out value))
            { return defaultValue; }
            return value;
        }

        public static double ToDouble(object obj, double? defaultValue)
        {
            if (obj == null) { if (defaultValue.HasValue) return defaultValue.Value; else throw new InvalidCastException(); }
            double value;
            if (defaultValue.HasValue) value = defaultValue.Value;
            // Uses the current culture and default double styles on the object's ToString text.
            if (!double.TryParse(obj.ToString(), out value))
            {
                if (defaultValue.HasValue) value = defaultValue.Value;
                else throw new InvalidCastException();
            }
            return value;
        }

        public static bool IsEven(int number)
        {
            // Tests the low bit, which also holds for negatives in two's complement: -3 & 1 is 1,
            // so -3 is odd.
            if ((number & 1) == 1) return false;
            else return true;
        }

        //Increment / decremente un nombre passe en string.
        public static string Increment(string numberAsString)
        {
            // Null or empty counts as "0", so Increment gives "1" and Decrement gives "-1".
            string intString = string.IsNullOrEmpty(numberAsString) ? "0" : numberAsString;
            int i;
            // Text that is not an integer, e.g. "A12", is returned unchanged.
            if (int.TryParse(intString, out i)) return System.Convert.ToString(i + 1);
            return intString;
        }

        public static string Decrement(string numberAsString)
        {
            string intString = string.IsNullOrEmpty(numberAsString) ? "0" : numberAsString;
            int i;
            if (int.TryParse(intString, out i)) return System.Convert.ToString(i - 1);
            return intString;
        }

        public static bool ToBool(string value)
        {
            // N / NON / 0 / FALSE / NO et O / OUI / 1 / TRUE / Y / YES
            if (string.IsNullOrWhiteSpace(value)) return false;
            // Matching ignores case but not surrounding characters: " oui" or "\"OUI\"" fits
            // neither list and ends as false.
            if (value.Equals("N", StringComparison.CurrentCultureIgnoreCase) || value.Equals("NON", StringComparison.CurrentCultureIgnoreCase) || value.Equals("0", StringComparison.CurrentCultureIgnoreCase) || value.Equals("FALSE", StringComparison.CurrentCultureIgnoreCase) || value.Equals("NO", StringComparison.CurrentCultureIgnoreCase)) return false;
            if (value.Equals("O", StringComparison.CurrentCultureIgnoreCase) || value.Equals("OUI", StringComparison.CurrentCultureIgnoreCase) || value.Equals("1", StringComparison.CurrentCultureIgnoreCase) || value.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase) || value.Equals("Y", StringComparison.CurrentCultureIgnoreCase) || value.Equals("YES", StringComparison.CurrentCultureIgnoreCase)) return true;
            // Anything unrecognised counts as false, so "NON" and garbage give the same result;
            // ToNullableBool tells them apart.
            return false;
        }

        public static bool? ToNullableBool(string value)
        {
            // - absent/vide/null -> null ; N / NON / 0 / FALSE / NO -> false
            // - O / OUI / 1 / TRUE / Y / YES -> true ; autre -> null
            if (string.IsNullOrWhiteSpace(value)) return null;
            // Strips surrounding double quotes and spaces first, so "\"Oui\"" reads as true here
            // while ToBool returns false.
            string v = value.Trim(new char[] { '"', ' ' });
            if (v.Equals("N", StringComparison.CurrentCultureIgnoreCase) || v.Equals("NON", StringComparison.CurrentCultureIgnoreCase) || v.Equals("0", StringComparison.CurrentCultureIgnoreCase) || v.Equals("FALSE", StringComparison.CurrentCultureIgnoreCase) || v.Equals("NO", StringComparison.CurrentCultureIgnoreCase)) return false;
            if (v.Equals("O", StringComparison.CurrentCultureIgnoreCase) || v.Equals("OUI", StringComparison.CurrentCultureIgnoreCase) || v.Equals("1", StringComparison.CurrentCultureIgnoreCase) || v.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase) || v.Equals("Y", StringComparison.CurrentCultureIgnoreCase) || v.Equals("YES", StringComparison.CurrentCultureIgnoreCase)) return true;
            return null;
        }

        public static DateTime ParseExactDateString(string value, string format, DateTime defaultValue)
        {
            if (string.IsNullOrEmpty(value)) return defaultValue;
            DateTime result;
            // Parses with the current culture; null, empty or non-matching text gives the default.
            if (DateTime.TryParseExact(value, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out result)) return result;
            return defaultValue;
        }

        public static DateTime? FromBrimeraDateString(string value, DateTime? defaultValue = null)
        {
            DateTime result;
            // Parsing uses the current culture, so the '/' and ':' in the pattern follow that
            // culture's separators and must match what ToBrimeraDateString wrote.
            if (DateTime.TryParseExact(value, "yyyy/MM/dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result)) return result;
            else return defaultValue;
        }

        public static string ToBrimeraDateString(DateTime dateTime)
        {
            // No provider is passed, so this is the current-culture counterpart of
            // FromBrimeraDateString; the fixed-width fields make such strings sort in time order.
            return dateTime.ToString("yyyy/MM/dd HH:mm:ss");
        }

        public static DateTime ToDateTime(string value)
        {
            // Invariant culture; unreadable text throws FormatException instead of returning a
            // default.
            return System.Convert.ToDateTime(value, DateTimeFormatInfo.InvariantInfo);
        }

        public static DateTime ToDateTime(string value, IFormatProvider formatProvider, DateTime defaultValue)
        {
            DateTime temp = defaultValue;
            // TryParse sets temp to DateTime.MinValue on failure, so the default is returned
            // explicitly.
            if (DateTime.TryParse(value, formatProvider, DateTimeStyles.None, out temp)) return temp;
            else return defaultValue;
        }

        //Conversion en string (valeur null -> string.Empty).
        public static string ToString(object value, int? stringSize = null)
        {
            if (value != null)
            {
                if (value is bool)
                {
                    // Booleans become "O"/"N", which ToBool and ToNullableBool read back as
                    // true/false.
                    if ((bool)value == true) return "O";
                    else return "N";
                }
                else if (value is DateTime)
                {
                    // A size of 19 or more, the length of "dd-MM-yyyy HH:mm:ss", keeps the time; a
                    // null size compares as false and gives the date only.
                    if (stringSize >= 19) return ((DateTime)value).ToString("dd-MM-yyyy HH:mm:ss");
                    else return ((DateTime)value).ToString("dd-MM-yyyy");
                }
                else if (value is decimal)
                {
                    // Always two decimals with the current culture's separator: 2.5m gives "2.50".
                    return ((decimal)value).ToString("0.00");
                }
                else if (value is double)
                {
                    // Up to three decimals without trailing zeros: 1.23456 gives "1.235" and 2.0
                    // gives "2".
                    return ((double)value).ToString("0.###");
                }
                else if (value is int)
                {
                    return System.Convert.ToString(value, DateTimeFormatInfo.InvariantInfo);
                }
                else if (value is string)
                {
                    return (string)value;
                }
                else
                {
                    // Other types use the invariant culture, unlike decimal and double above.
                    return System.Convert.ToString(value, DateTimeFormatInfo.InvariantInfo);
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public static int ToInt(string value)
        {
            // Throws on non-numeric text, unlike the ToInt overload that takes a default.
            return System.Convert.ToInt32(value);
        }

        public static DateTime ToBrimeraDateTime(string value)
        {
            return System.Convert.ToDateTime(value, DateTimeFormatInfo.InvariantInfo);
        }

        public static decimal RoundUp(decimal input, int places)
        {
            // Works in decimal, so exact decimal values keep their precision before the ceiling
            // is taken.
            decimal multiplier = (decimal)Math.Pow(10, System.Convert.ToDouble(places));
            // Rounds toward positive infinity: with places 2, 1.231 gives 124/100 = 1.24 and
            // -1.239 gives -123/100 = -1.23.
            return Math.Ceiling(input * multiplier) / multiplier;
        }

        public static double RoundUp(double input, int places)
        {
            double multiplier = Math.Pow(10, System.Convert.ToDouble(places));
            return Math.Ceiling(input * multiplier) / multiplier;
        }

        public static double RoundDown(double input, int places)
        {
            double multiplier = Math.Pow(10, System.Convert.ToDouble(places));
            // Floor rounds toward negative infinity: with places 2, 1.239 gives 1.23 and -1.231
            // gives -1.24.
            return Math.Floor(input * multiplier) / multiplier;
        }

        public static decimal RoundDown(decimal input, int places)
        {
            decimal multiplier = (decimal)Math.Pow(10, System.Convert.ToDouble(places));
            return Math.Floor(input * multiplier) / multiplier;
        }

        public static string RemoveDiacritics(string text)
        {
            // FormD splits an accented letter into its base letter plus combining marks, e.g. "é"
            // into "e" and U+0301.
            var tmp = text.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder();

            foreach (var c in tmp)
            {
                // Dropping the non-spacing marks leaves the base letters: "Élève" becomes "Eleve".
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            // Recomposes what remains so characters that lost no marks return to their usual
            // composed form.
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
