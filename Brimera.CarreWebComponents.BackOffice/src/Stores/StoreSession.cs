using System.Collections.Concurrent;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Stores
{
	/// <summary>
	/// What the store pages share for the authenticated session.
	/// </summary>
	public sealed class StoreSession
	{
		/// <summary>The authorised stores.</summary>
		public IReadOnlyList<UserStore>? Stores { get; set; }

		/// <summary>
		/// Per-store live reads, keyed by PosId.
		/// </summary>
		public ConcurrentDictionary<string, LiveSnapshot> Live { get; } = new(StringComparer.Ordinal);

		/// <summary>
		/// The currency of each store, keyed by PosId.
		/// </summary>
		public ConcurrentDictionary<string, string> Currencies { get; } = new(StringComparer.Ordinal);

		/// <summary>
		/// Whether the entry has already been played for this session.
		/// </summary>
		public bool EntryPlayed { get; set; }

		/// <summary>
		/// Whether the store was opened from the pilot.
		/// </summary>
		public bool OpenedFromPilot { get; set; }
	}
}
