namespace Brimera.CarreWebComponents.BackOffice.Stats
{
	/// <summary>
	/// The monthly-target numbers for one management-reporting period,
	/// already resolved. A null component means that part is not available.
	/// </summary>
	public sealed record ManagementTarget(
		decimal? Target,
		decimal? Done,
		int DaysLeft,
		bool Complete,
		int Months,
		int MonthsWithTarget)
	{
		/// <summary>The target remaining once the progress is applied; null when either is null.</summary>
		public decimal? Left => Target is { } t && Done is { } d ? t - d : null;
	}
}
