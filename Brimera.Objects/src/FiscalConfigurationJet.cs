using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brimera.Objects
{
	/// <summary>
	/// Réglages du fichier CONFIG restitué par JET.
	/// </summary>
	public static class FiscalConfigurationJet
	{
		public const string Version = "CONFIG v1";

		/// <summary>
		/// Dictionnaire FCU tolère uniquement les caractères "A"-"Z" et "a"-"z" dans xCountryCode.
		/// </summary>
		private static bool IsAsciiLetter(char c) => c is >= 'A' and <= 'Z' or >= 'a' and <= 'z';
		/// <summary>
		/// Code attendu par le dictionnaire fiscal pour les types de places.
		/// Les autres caractères sont exclus de la valeur signée, puis du fichier.
		/// </summary>
		private static bool IsAsciiLetterOrDigit(char c)
			=> IsAsciiLetter(c) || c is >= '0' and <= '9';

		/// <summary>
		/// A null value is treated as empty and gives an empty string.
		/// </summary>
		private static string Clean(string value, Func<char, bool> keep)
			=> new string((value ?? string.Empty).Where(keep).ToArray());

		/// <summary>
		/// Forme normalisée attendue par JET :
		/// CONFIG v1 SIRET 0 TVA 1 DEBITS 0 DEVISE EUR CATEGORIE 0 SURPLACE SurPlace_1 EmporterSurPlace_1 PARRAINAGE_1 Livraison_0
		/// </summary>
		public static string Format(string siret,
			int taxRegime,
			bool vatOnDebits,
			string currencyCode,
			int transactionCategory,
			IEnumerable<KeyValuePair<string, bool>> onSiteSalesTypes)
		{
			// The builder starts with the version marker, so Parse must find it split across the
			// first two tokens.
			var builder = new StringBuilder(Version);
			var digits = Clean(siret, c => c >= '0' && c <= '9');
			// An empty or digitless SIRET is written as "0"; Parse turns "0" back into an empty
			// string.
			builder.Append(" SIRET ").Append(digits.Length > 0 ? digits : "0");
			builder.Append(" TVA ").Append(taxRegime);
			builder.Append(" DEBITS ").Append(vatOnDebits ? 1 : 0);
			// Only ASCII letters are kept, then upper-cased, so " eur1" becomes "EUR". A code
			// without letters is written as "0"; Parse turns "0" back into an empty string.
			var currency = Clean(currencyCode, IsAsciiLetter).ToUpperInvariant();
			builder.Append(" DEVISE ").Append(currency.Length > 0 ? currency : "0");
			builder.Append(" CATEGORIE ").Append(transactionCategory);
			builder.Append(" SURPLACE");
			// Ordinal key order makes the output independent of the input order and of the
			// culture, so the same settings always give the same string.
			foreach (var salesType in (onSiteSalesTypes ?? Enumerable.Empty<KeyValuePair<string, bool>>()).OrderBy(it => it.Key, StringComparer.Ordinal))
				builder.Append(' ').Append(CleanSalesTypeCode(salesType.Key)).Append('_').Append(salesType.Value ? 1 : 0);
			return builder.ToString();
		}

		/// <summary>
		/// The signed value and the file both go through this filter; Parse does not apply it, so
		/// codes read back are compared as written.
		/// </summary>
		public static string CleanSalesTypeCode(string code) => Clean(code, IsAsciiLetterOrDigit);

		public sealed class Fields
		{
			public string Siret;
			public int TaxRegime;
			public bool VatOnDebits;
			public string CurrencyCode;
			public int DefaultOperationCategory;
			/// <summary>
			/// Code JO_CODE → vente sur place.
			/// </summary>
			public Dictionary<string, bool> OnSiteSalesTypes = new Dictionary<string, bool>();
		}

		/// <summary>
		/// Null si le fichier est absent ou corrompu.
		/// </summary>
		public static Fields Parse(string context)
		{
			var tokens = (context ?? string.Empty)
				.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// The fixed header has 13 tokens at even/odd positions: label then value; anything
			// shorter or with a label out of place is rejected.
			if (tokens.Length < 13 ||
				$"{tokens[0]} {tokens[1]}" != Version ||
				tokens[2] != "SIRET" ||
				tokens[4] != "TVA" ||
				tokens[6] != "DEBITS" ||
				tokens[8] != "DEVISE" ||
				tokens[10] != "CATEGORIE" ||
				tokens[12] != "SURPLACE")
				return null;

			var fields = new Fields
			{
				Siret = tokens[3] == "0" ? string.Empty : tokens[3],
				CurrencyCode = tokens[9] == "0" ? string.Empty : tokens[9]
			};
			// Both integers must parse, and DEBITS must be exactly "0" or "1"; any other value
			// makes the whole file unusable.
			if (!int.TryParse(tokens[5], out fields.TaxRegime) ||
				!int.TryParse(tokens[11], out fields.DefaultOperationCategory) ||
				(tokens[7] != "0" && tokens[7] != "1"))
				return null;
			fields.VatOnDebits = tokens[7] == "1";

			foreach (var token in tokens.Skip(13))
			{
				// The last underscore is used, so a code may itself contain underscores; the
				// suffix must be exactly one "0" or "1" and the code must not be empty.
				var cut = token.LastIndexOf('_');
				if (cut <= 0 || cut != token.Length - 2 || (token[cut + 1] != '0' && token[cut + 1] != '1'))
					return null;
				// A repeated code keeps its last value instead of failing.
				fields.OnSiteSalesTypes[token.Substring(0, cut)] = token[cut + 1] == '1';
			}
			return fields;
		}
	}
}
