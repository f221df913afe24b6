using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Le nom d'affichage d'un établissement, commun à toutes les plateformes et à leur liste déroulante.
/// </summary>
public static class StoreNames
{
	/// <summary>Le séparateur appliqué entre le nom et sa distinction.</summary>
	private const string Separator = " · ";

	/// <summary>
	/// Le nom à montrer du compte ouvert : son libellé, à défaut le nom
	/// et, en dernier recours, l'identifiant du point de vente.
	/// </summary>
	public static string Of(UserStore store)
		=> store.Info?.DisplayName is { Length: > 0 } displayName ? displayName.Trim()
		: store.Info?.Name is { Length: > 0 } name ? name.Trim()
		: store.PosId;

	/// <summary>
	/// Les noms figurant dans une liste déroulante — distinctifs : quand le nom d'un compte n'est
	/// pas unique dans la liste, sa ville s'accole après le séparateur commun, ou son adresse
	/// quand la ville manque ou ne suffit pas à le départager. Un nom unique reste intact.
	/// </summary>
	/// <param name="stores">Les comptes à présenter.</param>
	/// <param name="nameOf">Le nom du compte ; <see cref="Of"/> par défaut.</param>
	/// <returns>Le nom affiché par identifiant de point de vente.</returns>
	public static IReadOnlyDictionary<string, string> Distinctive(IEnumerable<UserStore> stores,
		Func<UserStore, string> nameOf = null)
	{
		// Each name is grouped and resolved with the same function, so a custom nameOf also
		// decides which stores count as homonyms.
		nameOf ??= Of;
		var names = new Dictionary<string, string>(StringComparer.Ordinal);

		// The grouping ignores case under the current culture, so names that differ only in case
		// count as the same name and get a distinction.
		foreach (var group in stores.GroupBy(nameOf, StringComparer.CurrentCultureIgnoreCase))
		{
			var cohort = group.ToList();

			foreach (var store in cohort)
			{
				var city = Clean(store.Info?.City);

				// An empty city, or a city shared with another store in the group, cannot tell the
				// stores apart, so the address is used instead.
				var homonym = city.Length == 0
					|| cohort.Count(other => string.Equals(
						Clean(other.Info?.City), city, StringComparison.CurrentCultureIgnoreCase)) > 1;

				// Example: two stores named "Café", one in Lyon and one in Nice, become "Café ·
				// Lyon" and "Café · Nice". A lone name gets nothing added.
				var distinction = cohort.Count == 1 ? string.Empty
					: homonym ? Clean(store.Info?.AddressLine1)
					: city;

				// Keys are compared ordinally, so a PosId that appears twice keeps only the name
				// of the last store written.
				names[store.PosId] = distinction.Length == 0
					? nameOf(store)
					: nameOf(store) + Separator + distinction;
			}
		}

		return names;
	}

	/// <summary>Le texte nettoyé des blancs en tête et de queue, quelle que soit la valeur.</summary>
	private static string Clean(string text) => (text ?? string.Empty).Trim();
}
