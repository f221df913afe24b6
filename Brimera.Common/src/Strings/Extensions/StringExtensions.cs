/*
 * Removes accents by decomposing text (FormD), dropping non-spacing marks and recomposing the
 * rest: "Été" becomes "Ete", or "ete" with toLower, which uses the current culture. Null or empty
 * text is returned unchanged.
 */
using System.Globalization;
using System.Text;

namespace Brimera.Common.Strings.Extensions
{
    public static class StringExtensions
    {
        public static string RemoveDiacritics(this string text, bool toLower = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            string normalized = text.Normalize(NormalizationForm.FormD);
            if (toLower)
            {
                normalized = normalized.ToLower();
            }
            StringBuilder stringBuilder = new StringBuilder();
            foreach (char c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }
            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
