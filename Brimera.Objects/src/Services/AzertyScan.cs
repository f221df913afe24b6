namespace Brimera.Objects.Services
{
	/// <summary>
	/// Réinterprétation des chaînes saisies sur un clavier AZERTY français.
	/// Les douchettes USB émulent un clavier : elles envoient la touche pressée, pas le caractère attendu.
	/// Sur clavier français, taper des chiffres passe par la rangée des symboles, sans Shift :
	/// un code saisi en chiffres peut donc arriver sous forme de symboles (&, é, ", ', (, -, è, _, ç, à).
	/// Méthodes pures, sans dépendance : utilisables aussi bien côté client que côté serveur.
	/// </summary>
	public static class AzertyScan
	{
		/// <summary>Rangée AZERTY des chiffres, dans l'ordre 1..9 puis 0.</summary>
		private const string DigitRow = "&é\"'(-è_çà";

		/// <summary>Longueur minimale d'un code : en deçà, la substitution n'est pas tentée (évite les faux positifs).</summary>
		public const int MinLength = 4;

		/// <summary>Retourne le chiffre (0..9) représenté par un caractère de la rangée AZERTY, ou -1.</summary>
		public static int DigitOf(char c)
		{
			// The row is ordered 1..9 then 0: index 0 ('&') gives 1, index 9 ('à') gives (9 + 1) %
			// 10 = 0.
			var i = DigitRow.IndexOf(c);
			return i >= 0 ? (i + 1) % 10 : -1;
		}

		/// <summary>
		/// Normalise une saisie venue d'une douchette : convertit les caractères issus de la rangée chiffres
		/// AZERTY en chiffres, et ')' (qui représente '-') en '-'.
		/// Ne convertit que si la saisie fait au moins <see cref="MinLength"/> caractères. Si chaque caractère
		/// est un chiffre AZERTY ou un ')', tout est converti ; si la saisie ne contient que des lettres,
		/// chiffres et ')', seuls les ')' deviennent des tirets. Sinon, retourne l'entrée telle quelle.
		/// Idempotent : une saisie déjà en chiffres est retournée telle quelle.
		/// </summary>
		public static string Normalize(string input)
		{
			// Short inputs are returned unchanged, null included.
			if (input == null || input.Length < MinLength)
				return input;

			// Classe les caractères : chiffres AZERTY, ')', lettres ou chiffres.
			var allDigits = true;   // tous les caractères sont des chiffres (rangée AZERTY ou ')')
			var allCodeChars = true; // tous sont des lettres, des chiffres ou des ')'
			var hasDigit = false;   // au moins un chiffre (rangée AZERTY)
			var hasDash = false;    // au moins un tiret
			var hasOther = false;   // au moins une lettre ou un chiffre
			foreach (var ch in input)
			{
				var isDigit = DigitOf(ch) >= 0;
				var isParen = ch == ')';
				// Accented row characters such as 'é', 'è', 'ç' and 'à' also count as letters, so
				// they set both isDigit and isOther.
				var isOther = char.IsLetterOrDigit(ch);

				allDigits &= isDigit || isParen;
				allCodeChars &= isOther || isParen;
				hasDigit |= isDigit;
				hasDash |= isParen;
				hasOther |= isOther;
			}

			// On normalise si la saisie ressemble clairement à un code transmis par douchette :
			// tous les caractères sont des chiffres AZERTY ou des ')', avec au moins un chiffre.
			if (allDigits && hasDigit)
			{
				// Every character here is either ')' or in the row, so DigitOf never returns -1 in
				// this loop.
				var chars = input.ToCharArray();
				for (var i = 0; i < chars.Length; i++)
					chars[i] = chars[i] == ')' ? '-' : (char)('0' + DigitOf(chars[i]));
				return new string(chars);
			}

			// Sinon, si la saisie ne contient que des lettres, chiffres et ')', avec au moins un ')'
			// et une lettre ou un chiffre : seuls les ')' sont convertis en '-'.
			if (allCodeChars && hasDash && hasOther)
			{
				return input.Replace(')', '-');
			}

			return input;
		}
	}
}
