namespace Brimera.Objects.Services
{
	/// <summary>
	/// Règle commune de recherche des commandes client (POS local et web), pour que la liste filtrée soit
	/// identique quel que soit le lieu de la recherche. Les deux UI conservent le chargement paginé propre à
	/// chaque plateforme : ici seul le prédicat de correspondance est factorisé, comme le fait
	/// <see cref="CustomerOrderNumber"/>.
	/// </summary>
	public static class CustomerOrderSearch
	{
		/// <summary>Mention «N°, CLIENT OU COMMENTAIRE», affichée dans le champ tant que rien n'est saisi.</summary>
		public const string Watermark = "N°, CLIENT OU COMMENTAIRE";

		/// <summary>
		/// Une commande correspond si son numéro (tel que scanné ou plus permissif, casse et tiret ignorés,
		/// via <see cref="CustomerOrderNumber.Matches"/>) ou, tout champ confondu, une sous-chaîne insensible
		/// à la casse : numéro affiché, nom du client, login du client, commentaire.
		/// </summary>
		public static bool Matches(string text, string orderName, string customerName, string customerLogin,
			string comment)
		{
			// Blank or null text matches every order, so an empty search field shows the whole
			// list.
			text = (text ?? string.Empty).Trim();
			return text.Length == 0 ||
				CustomerOrderNumber.Matches(orderName, text) ||
				Contains(orderName, text) ||
				Contains(customerName, text) ||
				Contains(customerLogin, text) ||
				Contains(comment, text);
		}

		private static bool Contains(string value, string text)
		{
			// A null field never matches.
			return value != null && value.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
