/*
 * Converts bytes to and from unpadded Base64 URL text.
 */
using System;
using System.Security.Cryptography;

namespace Brimera.Fiscal
{
    public static class Base64Url
    {
        public static string Encode(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));
            // Cuts the padding and maps '+' and '/' to '-' and '_'. For example, 64 bytes give 88
            // characters, or 86 without the '=='.
            return Convert.ToBase64String(bytes).Split(new[] { '=' })[0].Replace('+', '-').Replace('/', '_');
        }

        public static byte[] Decode(string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            var value = text.Replace('-', '+').Replace('_', '/');
            // Restores the padding from the length: 86 % 4 = 2 adds '=='. A remainder of 1 is
            // refused.
            switch (value.Length % 4)
            {
                case 2: value += "=="; goto case 0;
                case 3: value += "="; goto case 0;
                case 0: return Convert.FromBase64String(value);
                default: throw new FormatException("Base64 pour URL invalide.");
            }
        }
    }
}
