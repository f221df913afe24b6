using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects;

namespace Brimera.Objects;

/// <summary>
/// The dashboard's calculations, kept pure: the given balances and
/// operations are analysed at a date, no database involved, so the
/// trend curve, the top debtors, every indicator and the display
/// filters are testable on plain values.
/// </summary>
public static class CustomerAccountBoard
{
	/// <summary>Customers with a balance and no purchase for 6 months count as dormant.</summary>
	public const int NoMovementMonths = 6;

	/// <summary>The customer list reloads by pages of this size.</summary>
	public const int MaxPageSize = 500;

	/// <summary>Number of months on the trend curve.</summary>
	public const int CurveMonths = 12;

	/// <summary>Number of customers in the top debtors list.</summary>
	public const int TopDebtorCount = 10;

	/// <summary>
	/// 12-month curve of debtors and creditors.
	/// Each point is the balance position at the end of the month:
	/// the balances rewound by the [operations] that came after.
	/// Rewinding the operations of the following months gives the
	/// balance back as it was at each month end.
	///
	/// A customer with no operation keeps its current balance in
	/// every month of the curve.
	/// </summary>
	public static CustomerAccountMonth[] MonthBalances(IDictionary<Guid, decimal> balances, IEnumerable<CustomerAccountOperation> operations, DateTime today)
	{
		// ends[0..10] are the last days of the previous eleven months and ends[11] is today, so
		// the last point is the current position.
		DateTime[] ends = MonthEnds(today);
		CustomerAccountMonth[] curve = ends.Select(end => new CustomerAccountMonth() { MonthEnd = end }).ToArray();
		// Operations of customers missing from balances are dropped: with no current balance to
		// rewind from, they have no effect on the curve.
		Dictionary<Guid, List<CustomerAccountOperation>> byCustomer = operations.Where(o => balances.ContainsKey(o.CustomerId)).GroupBy(o => o.CustomerId).ToDictionary(g => g.Key, g => g.ToList());
		// fixedPart[0] sums debit balances as a positive amount and fixedPart[1] sums credit
		// balances. They belong to customers with no operation in the list and are added unchanged
		// to every month.
		decimal[] fixedPart = new decimal[2];
		foreach (KeyValuePair<Guid, decimal> entry in balances)
		{
			if (!byCustomer.TryGetValue(entry.Key, out List<CustomerAccountOperation>? customerOperations))
			{
				// A zero balance falls in the creditor branch but adds nothing.
				if (entry.Value < 0)
					fixedPart[0] -= entry.Value;
				else
					fixedPart[1] += entry.Value;
				continue;
			}
			// Example: a balance of -50 and one operation dated in March with Charged 30 give -20
			// at the end of February and -50 from the end of March on.
			for (int i = 0; i < CurveMonths; i++)
			{
				decimal balance = entry.Value;
				// The last point is today, so no operation is rewound from it.
				if (i < CurveMonths - 1)
				{
					// An operation dated on the month end day itself, at any time of day, stays
					// inside that month.
					DateTime after = ends[i].AddDays(1);
					foreach (CustomerAccountOperation operation in customerOperations)
						if (operation.Date >= after)
							balance += operation.Charged;
				}
				if (balance < 0)
					curve[i].Debtors -= balance;
				else
					curve[i].Creditors += balance;
			}
		}
		foreach (CustomerAccountMonth month in curve)
		{
			month.Debtors += fixedPart[0];
			month.Creditors += fixedPart[1];
		}
		return curve;
	}

	/// <summary>The 12-month window ending at [today].</summary>
	public static DateTime[] MonthEnds(DateTime today)
	{
		// Example: with today at 15 June, ends[0] is 31 July of the previous year, ends[10] is 31
		// May and ends[11] is 15 June.
		DateTime[] ends = new DateTime[CurveMonths];
		for (int i = 0; i < CurveMonths - 1; i++)
		{
			// AddMonths may clamp the day, but only the year and month are kept, and the day is
			// replaced by the month's last day.
			DateTime month = today.AddMonths(i + 1 - CurveMonths);
			ends[i] = new DateTime(month.Year, month.Month, DateTime.DaysInMonth(month.Year, month.Month));
		}
		ends[CurveMonths - 1] = today.Date;
		return ends;
	}

	/// <summary>Date the curve's monthly operations history starts at.</summary>
	public static DateTime CurveStart(DateTime today)
		=> MonthEnds(today)[0].AddDays(1);

	/// <summary>The TopDebtorCount heaviest debit balances, heaviest first.</summary>
	public static CustomerAccountRow[] TopDebtors(IEnumerable<CustomerAccountRow> rows)
		=> rows.Where(r => r.Balance < 0).OrderBy(r => r.Balance).ThenBy(r => r.Login, StringComparer.OrdinalIgnoreCase).Take(TopDebtorCount).ToArray();

	/// <summary>
	/// Does the row belong to the [filter] group.
	/// [ToBill] and [Overdue] count the work awaiting their action:
	/// tickets waiting to be invoiced, invoices past their due date.
	/// </summary>
	public static bool Matches(CustomerAccountRow row, ECustomerAccountFilter filter, DateTime today)
		=> filter switch
		{
			ECustomerAccountFilter.Debtors => row.Balance < 0,
			ECustomerAccountFilter.Creditors => row.Balance > 0,
			ECustomerAccountFilter.ToBill => row.ToBillTicketCount > 0,
			ECustomerAccountFilter.Overdue => row.OverdueAmount > 0,
			ECustomerAccountFilter.NoMovement => row.Balance != 0 && (!row.LastPurchaseDate.HasValue || row.LastPurchaseDate.Value < today.AddMonths(-NoMovementMonths)),
			_ => row.Balance != 0
		};

	/// <summary>
	/// The indicator panel computed at [today] from the rows.
	/// The overdue invoice count and amount come from [overdue]
	/// when it is given.
	/// </summary>
	public static CustomerAccountDashboard Dashboard(IEnumerable<CustomerAccountRow> rows, BillDashboard? overdue, DateTime today)
	{
		CustomerAccountDashboard board = new CustomerAccountDashboard();
		// Negative balances are added to DebtorAmount as positive amounts. NoMovementAmount keeps
		// the signed sum, so debtors and creditors can cancel out in it.
		foreach (CustomerAccountRow row in rows)
		{
			if (row.Balance < 0)
			{
				board.DebtorCount++;
				board.DebtorAmount -= row.Balance;
			}
			else if (row.Balance > 0)
			{
				board.CreditorCount++;
				board.CreditorAmount += row.Balance;
			}
			if (row.Balance != 0)
				board.NonZeroCount++;
			board.NetBalance += row.Balance;
			if (Matches(row, ECustomerAccountFilter.ToBill, today))
			{
				board.ToBillCustomerCount++;
				board.ToBillTicketCount += row.ToBillTicketCount;
				board.ToBillAmount += row.ToBill;
			}
			if (Matches(row, ECustomerAccountFilter.Overdue, today))
				board.OverdueCustomerCount++;
			if (Matches(row, ECustomerAccountFilter.NoMovement, today))
			{
				board.NoMovementCount++;
				board.NoMovementAmount += row.Balance;
			}
		}
		// With no overdue data, OverdueBillCount and OverdueAmount keep their default values.
		// OverdueCustomerCount is still counted from the rows.
		if (overdue != null)
		{
			board.OverdueBillCount = overdue.OverdueCount;
			board.OverdueAmount = overdue.OverdueAmount;
		}
		// rows is enumerated a second time here.
		board.TopDebtors = TopDebtors(rows);
		return board;
	}


	private static bool Contains(string? text, string part)
		=> text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

	/// <summary>
	/// Filters, searches by identity and sorts the computed rows,
	/// one page of them.
	/// </summary>
	public static CustomerAccountRowsResult Page(IEnumerable<CustomerAccountRow> rows, CustomerAccountRowsRequest request, DateTime today)
	{
		// Filter None keeps only the rows with a non-zero balance.
		IEnumerable<CustomerAccountRow> filtered = rows.Where(row => Matches(row, request.Filter, today));
		// A null or blank search keeps every filtered row.
		string search = (request.Search ?? string.Empty).Trim();
		if (search.Length > 0)
			filtered = filtered.Where(row => Contains(row.Login, search) || Contains(row.LastName, search) || Contains(row.FirstName, search) || Contains(row.Email, search) || Contains((row.LastName + " " + row.FirstName).Trim(), search));
		List<CustomerAccountRow> found = filtered.ToList();
		// Total counts every match before paging, so the caller can compute the page count.
		int total = found.Count;
		IOrderedEnumerable<CustomerAccountRow> sorted;
		switch (request.SortBy)
		{
			case ECustomerAccountSort.Customer:
				sorted = request.SortDescending ? found.OrderByDescending(r => r.LastName, StringComparer.OrdinalIgnoreCase) : found.OrderBy(r => r.LastName, StringComparer.OrdinalIgnoreCase);
				break;
			case ECustomerAccountSort.ToBill:
				sorted = request.SortDescending ? found.OrderByDescending(r => r.ToBill) : found.OrderBy(r => r.ToBill);
				break;
			case ECustomerAccountSort.Overdue:
				sorted = request.SortDescending ? found.OrderByDescending(r => r.OverdueAmount) : found.OrderBy(r => r.OverdueAmount);
				break;
			case ECustomerAccountSort.LastPurchase:
				// On an ascending sort, rows with no last purchase come first.
				sorted = request.SortDescending ? found.OrderByDescending(r => r.LastPurchaseDate) : found.OrderBy(r => r.LastPurchaseDate);
				break;
			default:
				sorted = request.SortDescending ? found.OrderByDescending(r => r.Balance) : found.OrderBy(r => r.Balance);
				break;
		}
		// Login breaks ties, so equal keys keep the same order from page to page and no row is
		// skipped or repeated between pages.
		IEnumerable<CustomerAccountRow> page = sorted.ThenBy(r => r.Login, StringComparer.OrdinalIgnoreCase);
		// A page size of zero or less returns every match in one page.
		if (request.PageSize > 0)
		{
			int size = Math.Min(request.PageSize, MaxPageSize);
			// A negative page number reads as the first page. Example: Page 2 with PageSize 800 is
			// capped to 500 and skips 1000 rows.
			page = page.Skip(Math.Max(0, request.Page) * size).Take(size);
		}
		return new CustomerAccountRowsResult() { Rows = page.ToArray(), Total = total };
	}
}
