/*
 * Shows a customer's tickets for one chosen month in a table, with each ticket's bill documents as
 * clickable chips. Parameter changes and period picks both go through LoadAsync, which fetches the
 * month's tickets and then its bill documents, matches documents to tickets into _BillsByTicket,
 * and leaves the results in fields that the render tree reads. A load requested while another is
 * running only sets a flag, so the running loop starts over with current values. Row and chip
 * clicks open dialogs only when nothing is loading or already open.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Bills;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources;
using Brimera.CarreWebComponents.BackOffice.ZReports;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.MonthlyBills;

/// <summary>Closed tickets of a customer for one month, with their linked bill documents.</summary>
[Authorize]
public class CustomerTicketHistory : ComponentBase
{
	[Parameter]
	public string CustomerLogin { get; set; } = string.Empty;

	[Parameter]
	[EditorRequired]
	public Guid CustomerId { get; set; }

	[Inject]
	private IStringLocalizer<MonthlyBillsText> L { get; set; } = null!;

	[Inject]
	private IStringLocalizer<BillsText> BillsL { get; set; } = null!;

	[Inject]
	private IDialogService DialogService { get; set; } = null!;

	[Inject]
	private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;

	[Inject]
	private SalesOrderApiService SalesOrderApi { get; set; } = null!;

	[Inject]
	private EstablishmentCurrency Currency { get; set; } = null!;

	/// <summary>
	/// Customer id and login pair last loaded for. It is null before the first load, so the first
	/// OnParametersSetAsync always loads, and re-renders with an unchanged pair skip the fetch.
	/// </summary>
	private (Guid CustomerId, string Login)? _CustomerKey;
	private SalesOrder[] _Orders = [];
	/// <summary>
	/// Keyed by SalesOrderId and rebuilt on every load pass. It stays empty when the bill fetch
	/// fails, which is how BuildBillCell tells a failed fetch from a ticket with no bills.
	/// </summary>
	private Dictionary<Guid, BillDocument[]> _BillsByTicket = new();
	/// <summary>
	/// Always the first day of a month, starting with the current one. Only the year and month of a
	/// picked range are kept.
	/// </summary>
	private DateTime _Month = new(DateTime.Today.Year, DateTime.Today.Month, 1);
	private bool _Loading;
	/// <summary>
	/// Set when LoadAsync is called during a load. The running pass checks it after each await,
	/// drops its now stale results and repeats with the current parameters and _Month.
	/// </summary>
	private bool _ReloadPending;
	private bool _Opening;
	private string? _Error;
	private string? _BillError;

	/// <summary>
	/// Gates both dialogs, so a click during a load or while a dialog is open does nothing.
	/// </summary>
	private bool Busy => _Loading || _Opening;

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenComponent<PeriodSelector>(0);
		__builder.AddComponentParameter(1, "Year", _Month.Year);
		__builder.AddComponentParameter(2, "Month", _Month.Month);
		__builder.AddComponentParameter(3, "ShowValues", false);
		__builder.AddComponentParameter(4, "MaxDate", (DateTime?)DateTime.Today);
		__builder.AddComponentParameter(5, "BorderBottom", false);
		__builder.AddComponentParameter(6, "OnPeriodChanged", EventCallback.Factory.Create<(DateTime, DateTime)>(this, SelectPeriodAsync));
		__builder.CloseComponent();

		if (_Loading)
		{
			__builder.OpenComponent<MudProgressLinear>(7);
			__builder.AddComponentParameter(8, "Color", Color.Primary);
			__builder.AddComponentParameter(9, "Indeterminate", true);
			__builder.CloseComponent();
		}

		if (_Error != null)
		{
			__builder.OpenComponent<MudAlert>(10);
			__builder.AddComponentParameter(11, "Severity", Severity.Warning);
			__builder.AddComponentParameter(12, "Dense", true);
			__builder.AddAttribute(13, "ChildContent", (RenderFragment)(alert => alert.AddContent(14, _Error)));
			__builder.CloseComponent();
		}

		if (_BillError != null)
		{
			__builder.OpenComponent<MudAlert>(15);
			__builder.AddComponentParameter(16, "Severity", Severity.Warning);
			__builder.AddComponentParameter(17, "Dense", true);
			__builder.AddComponentParameter(18, "Class", "mb-2");
			__builder.AddAttribute(19, "ChildContent", (RenderFragment)(alert => alert.AddContent(20, _BillError)));
			__builder.CloseComponent();
		}

		// The table is hidden while loading or when the ticket fetch failed. A bill fetch error
		// alone still shows the table, with "Unavailable" in the bill column.
		if (_Loading || _Error != null)
			return;

		// With 100 tickets, 50 rows per page and a pager are passed; with 99, RowsPerPage is 0 and
		// no pager is passed.
		var paged = _Orders.Length >= 100;
		__builder.OpenComponent<MudTable<SalesOrder>>(21);
		__builder.AddComponentParameter(22, "Items", _Orders);
		__builder.AddComponentParameter(23, "Dense", true);
		__builder.AddComponentParameter(24, "Hover", true);
		__builder.AddComponentParameter(25, "Elevation", 0);
		__builder.AddComponentParameter(26, "Breakpoint", Breakpoint.None);
		__builder.AddComponentParameter(27, "RowsPerPage", paged ? 50 : 0);
		__builder.AddComponentParameter(28, "PagerContent", paged ? TablePager : null);
		__builder.AddComponentParameter(29, "RowClass", "cursor-pointer");
		__builder.AddComponentParameter(30, "OnRowClick", EventCallback.Factory.Create<TableRowClickEventArgs<SalesOrder>>(this, OpenTicketAsync));
		__builder.AddAttribute(31, "HeaderContent", (RenderFragment)(header =>
		{
			header.OpenComponent<MudTh>(32);
			header.AddAttribute(33, "ChildContent", (RenderFragment)(cell => cell.AddContent(34, L["Number"].Value)));
			header.CloseComponent();
			header.OpenComponent<MudTh>(36);
			header.AddAttribute(37, "ChildContent", (RenderFragment)(cell => cell.AddContent(38, L["Date"].Value)));
			header.CloseComponent();
			header.OpenComponent<MudTh>(40);
			header.AddAttribute(41, "ChildContent", (RenderFragment)(cell => cell.AddContent(42, L["User"].Value)));
			header.CloseComponent();
			header.OpenComponent<MudTh>(44);
			header.AddComponentParameter(45, "Class", "text-right");
			header.AddAttribute(46, "ChildContent", (RenderFragment)(cell => cell.AddContent(47, L["TotalIncludingTax"].Value)));
			header.CloseComponent();
			header.OpenComponent<MudTh>(49);
			header.AddAttribute(50, "ChildContent", (RenderFragment)(cell => cell.AddContent(51, L["Bill"].Value)));
			header.CloseComponent();
		}));
		__builder.AddAttribute(52, "RowTemplate", (RenderFragment<SalesOrder>)(order => row =>
		{
			row.OpenComponent<MudTd>(53);
			row.AddAttribute(54, "ChildContent", (RenderFragment)(cell => cell.AddContent(55, order.ReceiptNumber)));
			row.CloseComponent();
			row.OpenComponent<MudTd>(57);
			row.AddAttribute(58, "ChildContent", (RenderFragment)(cell => cell.AddContent(59, order.ClosedDate?.ToString("g"))));
			row.CloseComponent();
			row.OpenComponent<MudTd>(61);
			row.AddAttribute(62, "ChildContent", (RenderFragment)(cell => cell.AddContent(63, order.CreateUserLogin)));
			row.CloseComponent();
			row.OpenComponent<MudTd>(65);
			row.AddComponentParameter(66, "Class", "text-right");
			row.AddAttribute(67, "ChildContent", (RenderFragment)(cell => cell.AddContent(68, Currency.Format(order.TotalDueWithTax))));
			row.CloseComponent();
			row.OpenComponent<MudTd>(70);
			row.AddAttribute(71, "ChildContent", (RenderFragment)(cell => BuildBillCell(cell, order)));
			row.CloseComponent();
		}));
		__builder.AddAttribute(92, "NoRecordsContent", (RenderFragment)(empty =>
		{
			empty.OpenComponent<MudText>(93);
			empty.AddComponentParameter(94, "Typo", Typo.caption);
			empty.AddComponentParameter(95, "Class", "mud-text-disabled");
			empty.AddAttribute(96, "ChildContent", (RenderFragment)(text => text.AddContent(97, L["NoTickets"].Value)));
			empty.CloseComponent();
		}));
		__builder.CloseComponent();
	}

	private void BuildBillCell(RenderTreeBuilder cell, SalesOrder order)
	{
		// Three outcomes: tickets with matched documents get one chip each. A failed bill fetch
		// leaves no entries, so every cell shows "Unavailable". A ticket whose entry is an empty
		// array shows "NotApplicable".
		if (_BillsByTicket.TryGetValue(order.SalesOrderId, out var documents) && documents.Length > 0)
		{
			foreach (var document in documents)
			{
				cell.OpenComponent<MudChip<string>>(72);
				cell.AddComponentParameter(73, "Size", (Size?)Size.Small);
				cell.AddComponentParameter(74, "Variant", (Variant?)Variant.Outlined);
				cell.AddComponentParameter(75, "Color", (Color?)BillDocumentDialog.StateColor(document.State));
				cell.AddComponentParameter(76, "Class", "ma-0 mr-1");
				// The foreach variable is fresh on each iteration, so each chip's lambda opens its
				// own document.
				cell.AddComponentParameter(77, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenBillAsync(document)));
				cell.AddAttribute(78, "ChildContent", (RenderFragment)(chip =>
				{
					chip.AddContent(79, document.BillNumber);
					chip.AddContent(80, " ");
					chip.AddContent(81, BillDocumentDialog.StateLabel(BillsL, document));
				}));
				cell.CloseComponent();
			}

			return;
		}

		if (_BillError != null)
		{
			cell.OpenComponent<MudText>(82);
			cell.AddComponentParameter(83, "Typo", Typo.caption);
			cell.AddComponentParameter(84, "Color", Color.Warning);
			cell.AddAttribute(85, "ChildContent", (RenderFragment)(text => text.AddContent(86, L["Unavailable"].Value)));
			cell.CloseComponent();
			return;
		}

		cell.OpenComponent<MudText>(87);
		cell.AddComponentParameter(88, "Typo", Typo.caption);
		cell.AddComponentParameter(89, "Class", "mud-text-disabled");
		cell.AddAttribute(90, "ChildContent", (RenderFragment)(text => text.AddContent(91, L["NotApplicable"].Value)));
		cell.CloseComponent();
	}

	protected override async Task OnParametersSetAsync()
	{
		var key = (CustomerId, CustomerLogin);
		// Lifted tuple equality: a null key never equals the current pair, and an unchanged pair
		// returns without reloading.
		if (_CustomerKey == key)
			return;

		_CustomerKey = key;
		await LoadAsync();
	}

	private async Task SelectPeriodAsync((DateTime Begin, DateTime End) range)
	{
		// The End of the range is ignored. A range beginning mid-month still loads from the first
		// of that month.
		_Month = new DateTime(range.Begin.Year, range.Begin.Month, 1);
		await LoadAsync();
	}

	private async Task LoadAsync()
	{
		// Reentrant calls, from a period change or new parameters during an await, only queue a
		// rerun instead of starting a parallel fetch.
		if (_Loading)
		{
			_ReloadPending = true;
			return;
		}

		_Loading = true;

		try
		{
			do
			{
				_ReloadPending = false;
				_Orders = [];
				_BillsByTicket = new();
				_Error = null;
				_BillError = null;

				// The parameters are read once per pass, so both requests use the same customer
				// even if the parameters change mid-pass.
				var customerId = CustomerId;
				var login = CustomerLogin;
				if (customerId == Guid.Empty || string.IsNullOrWhiteSpace(login))
				{
					_Error = L["MissingCustomer"];
					// In a do-while, continue jumps to the condition. With no pending reload, the
					// loop ends and leaves _Error shown.
					continue;
				}

				var begin = _Month;
				// The end is the first of the next month. For March, begin is March 1 and end is
				// April 1, and the same window goes to both APIs.
				var end = _Month.AddMonths(1);
				var ordersResult = await SalesOrderApi.GetSalesOrdersApiAsync(new SalesOrderFilter
				{
					CustomerLogin = login,
					BeginDate = begin,
					EndDate = end,
					DocumentType = "Ticket"
				});
				// A reload was requested while awaiting. Continuing reaches the condition, which
				// is now true, so this pass's results are discarded.
				if (_ReloadPending)
					continue;

				// Binds tickets only when the call succeeded and returned non-null Data. Otherwise
				// the error text is derived from the result's message.
				if (ordersResult is not { IsSuccess: true, Data: { } tickets })
				{
					_Error = BackOfficeLocalizerExtensions.ApiErrorText(L, ordersResult.ErrorMessage);

					continue;
				}

				var documentsResult = await CustomerAccountApi.GetBillDocumentsApiAsync(new BillDocumentFilter
				{
					Begin = begin,
					End = end,
					CustomerId = customerId
				});
				if (_ReloadPending)
					continue;

				// Orders are assigned before the bill result is checked, so tickets still show
				// when only the bill fetch fails. Descending order puts tickets with a null
				// ClosedDate last.
				_Orders = tickets.OrderByDescending((SalesOrder order) => order.ClosedDate).ToArray();
				if (documentsResult is not { IsSuccess: true, Data: { } documents })
				{
					_BillError = BackOfficeLocalizerExtensions.ApiErrorText(L, documentsResult.ErrorMessage);
					continue;
				}

				var linksByOrder = documents.ToLookup((BillDocument document) => document.SalesOrderId);
				// Documents with a blank receipt number are left out of this lookup. Receipt
				// numbers match case-insensitively.
				var linksByTicket = documents.Where((BillDocument document) => !string.IsNullOrWhiteSpace(document.ReceiptNumber))
					.ToLookup((BillDocument document) => document.ReceiptNumber, StringComparer.OrdinalIgnoreCase);
				foreach (var order in _Orders)
				{
					// Documents are linked by the ticket's id, otherwise by its receipt number.
					var links = linksByOrder[order.SalesOrderId].ToArray();
					// Example: a ticket whose id matches two documents gets those two. A ticket
					// with no id match but receipt "A12" gets the documents with receipt "a12". A
					// ticket with no id match and a blank receipt gets an empty array.
					_BillsByTicket[order.SalesOrderId] = links.Length > 0
						? links
						: string.IsNullOrWhiteSpace(order.ReceiptNumber) ? [] : linksByTicket[order.ReceiptNumber].ToArray();
				}
			}
			while (_ReloadPending);
		}
		finally
		{
			// Runs even if an API call throws, so _Loading never stays true and turns every later
			// load into a pending flag that nothing consumes.
			_Loading = false;
		}
	}

	private async Task OpenBillAsync(BillDocument document)
	{
		// The flag is set before awaiting the dialog, so repeated chip clicks open only one dialog
		// at a time.
		if (Busy)
			return;

		_Opening = true;

		try
		{
			await BillDocumentDialog.ShowAsync(DialogService, document, false);
		}
		finally
		{
			_Opening = false;
		}
	}

	private async Task OpenTicketAsync(TableRowClickEventArgs<SalesOrder> args)
	{
		// Clicks that carry no item are ignored along with clicks made while busy.
		if (Busy || args.Item is not { } order)
			return;

		_Opening = true;

		try
		{
			await ZTicketDialog.ShowAsync(DialogService, order);
		}
		finally
		{
			_Opening = false;
		}
	}

	/// <summary>
	/// Passed as PagerContent only when the table is paged.
	/// </summary>
	private RenderFragment TablePager => __builder =>
	{
		__builder.OpenComponent<MudTablePager>(98);
		__builder.CloseComponent();
	};
}
