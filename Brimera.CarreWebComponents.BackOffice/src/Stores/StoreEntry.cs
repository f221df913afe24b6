using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Stores
{
	/// <summary>
	/// Picks the landing page of this module's entry : a single authorised store opens
	/// straight on its pilot page, several open the store list. Kept apart from the page
	/// so the choice can be exercised without a router.
	/// </summary>
	public static class StoreEntry
	{
		/// <summary>The route of the entry page.</summary>
		public const string Route = "/stores?entry=1";

		/// <summary>
		/// The pilot page to send a login to, or null when it should see the store list. Null
		/// also covers "the set is not in yet".
		/// </summary>
		public static string? PilotOf(IReadOnlyList<UserStore>? stores)
		{
			// Zero stores, several stores and a null set all give the store list.
			if (stores is not { Count: 1 } single)
			{
				return null;
			}

			return StorePilotPage.UriOf(single[0].PosId);
		}
	}
}
