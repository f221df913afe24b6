using System.Linq;

namespace Brimera.Objects.Accounting
{
    /// <summary>Nettoie un numéro de compte saisi ou réglable.</summary>
    public static class AccountNumber
    {
        /// <summary>
        /// Retire tous les espaces d'un numéro de compte, y compris les espaces insécables (U+00A0).
        /// </summary>
        public static string Clean(string number)
        {
            // Null and empty come back as given; char.IsWhiteSpace also covers tabs and line
            // breaks.
            return string.IsNullOrEmpty(number) ? number : new string(number.Where(c => !char.IsWhiteSpace(c)).ToArray());
        }
    }
}
