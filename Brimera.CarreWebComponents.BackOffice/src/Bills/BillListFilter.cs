using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.CarreWebComponents.BackOffice.Bills;

/// <summary>
/// Pure filter/sort helpers of the bill list, kept apart from the page.
/// </summary>
public static class BillListFilter {

	/// <summary>
	/// The lower bound that includes all open bills.
	/// </summary>
	public static readonly DateTime OpenBegin = new(2000, 1, 1);

	/// <summary>
	/// The filter of one month, from its first day.
	/// </summary>
	public static BillDocumentFilter MonthFilter(DateTime month) {
		// Any day of the month gives the same filter: 17 March gives 1 March to 1 April, with End
		// being the first day of the next month.
		DateTime begin = new(month.Year, month.Month, 1);
		return new BillDocumentFilter { Begin = begin, End = begin.AddMonths(1) };
	}

	/// <summary>
	/// The overdue filter of the overdue tab, for all customers or one customer.
	/// </summary>
	public static BillDocumentFilter OverdueFilter(Guid? customerId = null) => new() {
		Begin = OpenBegin,
		End = DateTime.Today.AddDays(1),
		CustomerId = customerId,
		States = [EBillDocumentState.Overdue],
		OpenOnly = true
	};

	/// <summary>
	/// Whether a tab decides on a document's date, so the search range must cover the whole
	/// period.
	/// </summary>
	public static bool NeedsWholePeriod(BillStateTab tab) => tab == BillStateTab.Overdue || tab == BillStateTab.ToRemind;

	/// <summary>
	/// Whether a document falls into one kind of piece, All being every document.
	/// </summary>
	public static bool MatchesPiece(BillDocument document, BillPieceFilter piece) => piece switch {
		BillPieceFilter.Invoices => document.Kind == EBillDocumentKind.Bill,
		BillPieceFilter.Monthly => document.Kind == EBillDocumentKind.Monthly,
		BillPieceFilter.Deposits => document.Kind == EBillDocumentKind.Deposit,
		BillPieceFilter.CreditNotes => document.Kind is EBillDocumentKind.CreditNote or EBillDocumentKind.CommercialCreditNote,
		_ => true
	};

	/// <summary>
	/// Whether a document falls into one state tab.
	/// </summary>
	public static bool MatchesTab(BillDocument document, BillStateTab tab) => tab switch {
		BillStateTab.Unpaid => document.State is EBillDocumentState.ToCash or EBillDocumentState.Overdue,
		BillStateTab.Overdue => document.State == EBillDocumentState.Overdue,
		BillStateTab.ToRemind => document.ReminderDue,
		BillStateTab.Paid => document.State == EBillDocumentState.Paid,
		BillStateTab.Refunded => document.State == EBillDocumentState.Refunded,
		_ => true
	};

	/// <summary>
	/// Narrows a listing by the search: an exact number is checked before a partial one.
	/// Empty input leaves the listing untouched.
	/// </summary>
	public static IEnumerable<BillDocument> Search(IEnumerable<BillDocument> documents, string? text) {
		// Whitespace-only search counts as empty and returns the input as it was, without
		// enumerating it.
		string term = text?.Trim() ?? string.Empty;
		if (term.Length == 0) {
			return documents;
		}
		// The listing is enumerated twice (exact pass, then partial pass), so a one-shot sequence
		// is buffered first.
		IReadOnlyCollection<BillDocument> materialized = documents as IReadOnlyCollection<BillDocument> ?? [.. documents];
		// If any bill or receipt number equals the term, case-insensitively, only those rows are
		// returned. Searching "12" then hides "120" when "12" exists.
		List<BillDocument> exact = [.. materialized.Where(d => Same(d.BillNumber, term) || Same(d.ReceiptNumber, term))];
		return exact.Count > 0
			? exact
			: materialized.Where(d => Contains(d.BillNumber, term) || Contains(d.ReceiptNumber, term));
	}

	/// <summary>
	/// The document rows of one piece and one tab, oldest due date first inside a tab whose
	/// date is the criterion.
	/// </summary>
	public static IReadOnlyList<BillDocument> Apply(IEnumerable<BillDocument> documents, BillPieceFilter piece, BillStateTab tab, string? search) {
		// The search runs before the piece and tab filters, so an exact match outside the current
		// tab still suppresses partial matches inside it.
		IEnumerable<BillDocument> filtered = Search(documents, search).Where(d => MatchesPiece(d, piece) && MatchesTab(d, tab));
		return NeedsWholePeriod(tab)
			? [.. filtered.OrderBy(d => d.DueDate ?? DateTime.MaxValue).ThenBy(d => d.BillDate)]
			: [.. filtered];
	}

	/// <summary>
	/// Whether the overdue reminder applies to a document.
	/// </summary>
	public static bool CanRemind(BillDocument document) =>
		document.CustomerId is not null && document.State == EBillDocumentState.Overdue;

	/// <summary>
	/// Whether a document can take part in a cash-in with others. Needs a customer, an amount
	/// left to pay and an open state.
	/// </summary>
	public static bool CanCashIn(BillDocument document) =>
		!document.IsArchived && !document.IsInMonthlyInvoice && document.CustomerId is not null && document.Remaining > 0
		&& document.State is EBillDocumentState.ToCash or EBillDocumentState.Overdue;

	private static bool Same(string? value, string term) => string.Equals(value, term, StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// A null number never matches.
	/// </summary>
	private static bool Contains(string? value, string term) => value?.Contains(term, StringComparison.OrdinalIgnoreCase) is true;
}
