/*
 * Checks French company identifiers by checksum after spaces, dots and dashes are removed: a
 * 9-digit value must pass Luhn, and a 14-digit one must pass Luhn both whole and on its first nine
 * digits.
 */
using System.Linq;

namespace Brimera.Objects
{
	public static class SirenHelper
	{
		public const string InvalidSirenWarning = "SIREN INVALIDE : CE TICKET SERA DÉCLARÉ COMME UNE VENTE À UN PARTICULIER";

		public static bool IsValid(string value)
		{
			var digits = Digits(value);
			if (digits == null)
				return false;
			if (digits.Length == 9)
				return Luhn(digits);
			// Any other digit count is invalid.
			return digits.Length == 14 && Luhn(digits[..9]) && Luhn(digits);
		}

		public static bool IsEnterprise(bool isSociety, string identifier)
		{
			return isSociety && IsValid(identifier);
		}

		public static bool HasInvalidSiren(bool isSociety, string identifier)
		{
			return isSociety && !IsValid(identifier);
		}

		//A SIRET is 14 digits : its first 9 digits are its SIREN.
		public static string GetSiren(string value)
		{
			// Returns the first nine digits once separators are removed, or an empty string when
			// the value is invalid.
			return IsValid(value) ? Digits(value)[..9] : string.Empty;
		}

		private static string Digits(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
				return null;
			var digits = new string(value.Where(c => !char.IsWhiteSpace(c) && c != '.' && c != '-').ToArray());
			// Any character other than ASCII digits, whitespace, dots and dashes makes the value
			// invalid.
			return digits.All(c => c is >= '0' and <= '9') ? digits : null;
		}

		//The Luhn mod 10 algorithm.
		private static bool Luhn(string digits)
		{
			var sum = 0;
			var doubled = false;
			// From the right, every second digit is doubled, less 9 when over 9: "18" sums 8 + 2 =
			// 10 and passes.
			for (var index = digits.Length - 1; index >= 0; index--)
			{
				var value = digits[index] - '0';
				if (doubled)
				{
					value *= 2;
					if (value > 9)
						value -= 9;
				}
				sum += value;
				doubled = !doubled;
			}
			return sum % 10 == 0;
		}
	}
}
