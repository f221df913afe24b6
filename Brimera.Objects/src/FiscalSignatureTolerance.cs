using System;
using System.Globalization;

namespace Brimera.Objects
{
	/// <summary>
	/// Tolérance de signature FCU sur la valeur historique <c>GDH</c>.
	/// <para>
	/// FCU limite la date du controle a la seconde et recalcule la signature avec la seconde precedente.
	/// </para>
	/// </summary>
	public static class FiscalSignatureTolerance
	{
		/// <summary>
		/// Retourne la seconde anterieure au format fiscal, ou null si la date n'est pas exploitable.
		/// </summary>
		public static string OneSecondBefore(string gdh)
		{
			// Only the exact 14-digit fiscal form is accepted; any other form gives null and no
			// retry.
			if (!DateTime.TryParseExact(gdh, "yyyyMMddHHmmss",
				CultureInfo.InvariantCulture, DateTimeStyles.None, out var value))
				return null;
			return FiscalSignedStrings.Gdh(value.AddSeconds(-1));
		}

		/// <summary>
		/// Controle signature(GDH) puis, en cas d'echec, signature(GDH - 1 seconde).
		/// </summary>
		public static FiscalSignatureToleranceResult Verify(string gdh, Func<string, bool> verifyAt)
		{
			// The exact second is always tried first; the previous second is tried only if it
			// fails, so a valid exact match is never reported as a tolerance match.
			if (verifyAt(gdh))
				return FiscalSignatureToleranceResult.Valid;

			var before = OneSecondBefore(gdh);
			return before != null && verifyAt(before)
				? FiscalSignatureToleranceResult.ValidToTheSecond
				: FiscalSignatureToleranceResult.Invalid;
		}
	}
}
