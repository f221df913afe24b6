using System;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats
{
	/// <summary>
	/// The reader for a (from, to) window summary, together with the previous
	/// and last-year (from, to) windows the management-target block needs.
	/// </summary>
	public sealed record ManagementWindows(
		Func<DateTime, DateTime, WindowSummary> Read,
		(DateTime From, DateTime To) Previous,
		(DateTime From, DateTime To) LastYear);
}
