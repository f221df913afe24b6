namespace Brimera.Objects.Services
{
	/// <summary>
	/// Format d'affichage du numéro de commande client : «9999-AAAA».
	/// Le formatage est pur (aucune dépendance).
	/// </summary>
	public static class CustomerOrderNumber
	{
		/// <summary>Valeur portée par le code-barres : le nom sans le tiret.</summary>
		public static string BarCode(string name)
		{
			return name?.Replace("-", "");
		}

		/// <summary>
		/// Normalise une valeur saisie ou scannée (bruit de douchette AZERTY) ; si elle fait alors
		/// 8 chiffres, insère un «-» après les 4 premiers. Toute autre forme est retournée telle quelle.
		/// </summary>
		public static string FromScan(string scanned)
		{
			// Example: "&é\"'(-è_" normalises to "12345678", which then becomes "1234-5678".
			var s = AzertyScan.Normalize(scanned);
			// Only an 8-digit result gets a dash; anything else, null included, passes through.
			if (s == null || s.Length != 8)
				return s;
			foreach (var c in s)
				if (c < '0' || c > '9')
					return s;
			return s.Insert(4, "-");
		}

		/// <summary>
		/// Compare un nom stocké, insensible à la casse, avec une valeur saisie telle quelle ou
		/// normalisée via <see cref="FromScan"/>.
		/// </summary>
		public static bool Matches(string name, string scanned)
		{
			// The raw value is tried first, so a name already typed with its dash matches without
			// normalising.
			return !string.IsNullOrEmpty(name) && (
				string.Equals(name, scanned, System.StringComparison.OrdinalIgnoreCase) ||
				string.Equals(name, FromScan(scanned), System.StringComparison.OrdinalIgnoreCase));
		}
	}
}
