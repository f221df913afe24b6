/*
 * Derives the dates the Z-reports tab works with from a cash drawer report's nullable timestamps,
 * each read through a fallback chain; every range it returns ends at the start of the day or month
 * after the last one included.
 */
namespace Brimera.CarreWebComponents.BackOffice.ZReports
{
	/// <summary>Period helpers of the Z-reports tab.</summary>
	public static class ZReportPeriod
	{
		/// <summary>
		/// Falls back from the archive date to the close date, then to the last modification date,
		/// so a report that was never archived or closed still gets a year and month.
		/// </summary>
		public static DateTime ArchivedOf(CashDrawerReport report) => report.ArchivedDate ?? report.ClosedDate ?? report.xModifiedDate;

		public static bool IsInYear(CashDrawerReport report, int year) => ArchivedOf(report).Year == year;

		public static bool IsInMonth(CashDrawerReport report, int month) => ArchivedOf(report).Month == month;

		public static int CountForMonth(IEnumerable<CashDrawerReport> reports, int month) => reports.Count(report => IsInMonth(report, month));

		public static ZReportRequest MachineReport(CashDrawerReport? selected, string? chosenMachine, int year, int month)
		{
			// A chosen machine wins; otherwise the selected report's machine is used, and a blank
			// name becomes null.
			var posMachineName = string.IsNullOrWhiteSpace(chosenMachine) ? (string.IsNullOrWhiteSpace(selected?.PosMachineName) ? null : selected.PosMachineName) : chosenMachine;
			if (selected?.ArchivedDate is DateTime archivedDate)
			{
				return new ZReportRequest { ZReportType = EZReportType.ZRepeatEndDateZReport, BeginDate = archivedDate.Date, EndDate = archivedDate.Date.AddDays(1), CashDrawerPosMachineName = posMachineName };
			}
			// Without an archive date the request covers the whole month, e.g. month 2 runs from
			// the 1st of February to the 1st of March; an out-of-range month makes the DateTime
			// constructor throw.
			var start = new DateTime(year, month, 1);
			return new ZReportRequest { ZReportType = EZReportType.MonthlyZReport, BeginDate = start, EndDate = start.AddMonths(1), CashDrawerPosMachineName = posMachineName };
		}

		public static (DateTime From, DateTime To) TicketDays(CashDrawerReport report)
		{
			var first = report.FirstClosedDateTime ?? report.ServiceStartDateTime ?? report.ClosedDate ?? DateTime.Today;
			var from = first.Date;
			// Example: a first close on the 3rd at 14:00 and a last close on the 4th at 09:00 give
			// the 3rd to the 5th, with the end excluded.
			var last = report.LastClosedDateTime ?? report.ClosedDate ?? report.ServiceEndDateTime ?? first;
			var to = last.Date;
			return (from, to.AddDays(1));
		}

		public static SalesOrderFilter TicketFilter(CashDrawerReport report)
		{
			var (from, to) = TicketDays(report);
			return new SalesOrderFilter { BeginDate = from, EndDate = to, ReportNumber = report.ReportNumber, CashDrawerCode = report.CashDrawerCode };
		}

		public static (DateTime From, DateTime To) SalesWindow(CashDrawerReport? report, bool archived, DateTime now)
		{
			var from = report?.ServiceStartDateTime ?? now.Date;
			var to = archived ? (report?.ServiceEndDateTime ?? report?.ClosedDate ?? now) : now.AddDays(1);
			// Caps the window at 30 days and keeps its end from falling before its start: a start
			// on the 1st of a 31-day month with an end on the 20th of the next month gives the 1st
			// to the 31st.
			var min = new[] { from.AddDays(30), to }.Min();
			return (from, min < from ? from : min);
		}
	}
}
