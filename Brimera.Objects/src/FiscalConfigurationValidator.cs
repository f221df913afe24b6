/*
 * Checks the establishment settings needed before a fiscal transmission and returns every blocking
 * reason as a French message, with an empty list when nothing blocks. Validate runs each check
 * independently, so all problems are reported together rather than stopping at the first one. The
 * VAT number is checked by AddVatReason against the SIREN that GetSiren takes from the SIRET's
 * digits. Digits and IsEmpty treat null like blank input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
	/// <summary>
	/// Validation des informations nécessaires à la transmission INCasso.
	/// </summary>
	public static class FiscalConfigurationValidator
	{
		// Valeur fonctionnelle de la liste « LST_REGIME_TVA » (aide en ligne du paramétrage TVA).
		public const int FranchiseTaxRegime = 4;

		/// <summary>
		/// Only digits are kept, so "123 456 789 00012" becomes "12345678900012" and yields
		/// "123456789". Any other digit count yields an empty string.
		/// </summary>
		public static string GetSiren(string siret)
		{
			var digits = Digits(siret);
			return digits.Length == 14 ? digits.Substring(0, 9) : string.Empty;
		}

		/// <summary>
		/// Raisons bloquantes provenant du paramétrage Établissement.
		/// Vide si la configuration est exploitable.
		/// </summary>
		public static List<string> Validate(string name,
			string siret,
			string naf,
			string addressLine1,
			string postalCode,
			string city,
			string country,
			string legalForm,
			string rcs,
			string shareCapital,
			string vatNumber,
			int taxRegime)
		{
			var reasons = new List<string>();
			if (IsEmpty(name))
				reasons.Add("Raison sociale manquante.");
			// Separators in the SIRET are ignored and only the digit count matters, so "123 456"
			// is reported as "6 saisis".
			var siretDigits = Digits(siret);
			if (siretDigits.Length == 0)
				reasons.Add("SIRET manquant.");
			else if (siretDigits.Length != 14)
				reasons.Add($"SIRET : 14 chiffres attendus ({siretDigits.Length} saisis).");
			if (IsEmpty(naf))
				reasons.Add("Code NAF manquant.");
			if (IsEmpty(addressLine1))
				reasons.Add("Adresse manquante.");
			if (IsEmpty(postalCode))
				reasons.Add("Code postal manquant.");
			if (IsEmpty(city))
				reasons.Add("Ville manquante.");
			if (IsEmpty(country))
				reasons.Add("Pays manquant.");
			if (IsEmpty(legalForm))
				reasons.Add("Forme juridique manquante.");
			if (IsEmpty(rcs))
				reasons.Add("RCS manquant.");
			if (IsEmpty(shareCapital))
				reasons.Add("Capital manquant.");

			// Regime 4 makes the VAT number optional, but a number that is entered is still
			// checked the same way.
			if (taxRegime != FranchiseTaxRegime)
			{
				if (IsEmpty(vatNumber))
					reasons.Add("N° de TVA manquant (obligatoire sauf en franchise en base).");
				else
					AddVatReason(reasons, vatNumber, GetSiren(siret));
			}
			else if (!IsEmpty(vatNumber))
				AddVatReason(reasons, vatNumber, GetSiren(siret));
			return reasons;
		}

		private static void AddVatReason(List<string> reasons, string vatNumber, string siren)
		{
			// Spaces and dots are dropped and letters are upper-cased, so "fr 12.123456789"
			// becomes "FR12123456789", which is 13 characters.
			var value = new string((vatNumber ?? string.Empty).Where(c => !char.IsWhiteSpace(c) && c != '.').ToArray())
				.ToUpperInvariant();
			// The expected shape is "FR", then two letters or digits, then nine ASCII digits,
			// since Substring(4) of a 13-character value is 9 characters.
			if (value.Length != 13 ||
				!value.StartsWith("FR") ||
				!value.Skip(2).Take(2).All(char.IsLetterOrDigit) ||
				!value.Substring(4).All(c => c is >= '0' and <= '9'))
			{
				reasons.Add("N° de TVA incohérent : un n° français est « FR », 2 caractères de clé puis le SIREN (13 caractères).");
				// Returning here means a malformed number gets a single message, with no SIREN
				// mismatch added on top.
				return;
			}
			// The tail is compared only when GetSiren found a 14-digit SIRET, so an invalid SIRET
			// skips this comparison.
			if (siren.Length == 9 && value.Substring(4) != siren)
				reasons.Add("N° de TVA incohérent : il doit se terminer par le SIREN du SIRET (" + siren + ").");
		}

		private static string Digits(string value)
			=> new string((value ?? string.Empty).Where(c => c is >= '0' and <= '9').ToArray());
		private static bool IsEmpty(string value) => string.IsNullOrWhiteSpace(value);
	}
}
