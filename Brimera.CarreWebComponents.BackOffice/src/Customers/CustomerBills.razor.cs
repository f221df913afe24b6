/*
 * Loads a customer's bill documents for a selected month and lets the user download or mail each
 * bill's PDF. Initialization and month selection both go through ReadMonthAsync, which resets the
 * view state, queries the account API for the month's bounds and keeps the answer only if no newer
 * read has started since. Download and send fetch the same PDF using the document's sales order id
 * and archive year and month, plus the current user login and machine name. Download hands the
 * bytes to the file delivery service, while send passes a fetch delegate to a mail attachment
 * dialog.
 */
using System;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

/// <summary>
/// Customer bills of one month (bills and bill reminders). Each bill's PDF can be downloaded or
/// sent by mail. A bill included in a monthly invoice refers to that invoice instead of showing
/// its own outstanding balance.
/// </summary>
[Authorize]
public partial class CustomerBills : ComponentBase
{
	private BillDocument[]? _Documents;
	private string? _Error;
	private string? _ActionError;
	private bool _Busy;
	/// <summary>
	/// Incremented by every read, so a response can tell whether a later read has since replaced
	/// it.
	/// </summary>
	private int _Version;
	/// <summary>
	/// Always the first day of a month; the query bounds are derived from it.
	/// </summary>
	private DateTime _Month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

	[Parameter][EditorRequired] public Guid CustomerId { get; set; }
	[Parameter] public string? Email { get; set; }

	protected override Task OnInitializedAsync() => ReadMonthAsync();

	private async Task ReadMonthAsync()
	{
		// Clearing the old rows and errors first means a failed or pending read never shows the
		// previous month's data.
		int version = ++_Version;
		_Documents = null;
		_Error = null;
		_ActionError = null;
		CustomerSaleRules.MonthBounds(_Month, out DateTime begin, out DateTime end);
		ApiResult<BillDocument[]> result = await CustomerAccountApi.GetBillDocumentsApiAsync(
			new BillDocumentFilter { Begin = begin, End = end, CustomerId = CustomerId });
		// A slower earlier request finishing after a newer month was chosen would otherwise
		// overwrite the newer rows.
		if (version != _Version)
		{
			return;
		}
		if (result is not null && result.IsSuccess && result.Data is not null)
		{
			_Documents = result.Data;
		}
		else
		{
			// An empty string still marks the failure, because a null result yields no message.
			_Error = result?.ErrorMessage.ForDisplay() ?? string.Empty;
		}
	}

	private Task SelectMonthAsync((DateTime Begin, DateTime End) range)
	{
		// Only the month of the range start is kept: a range starting on the 15th becomes the 1st
		// of that month.
		_Month = new DateTime(range.Begin.Year, range.Begin.Month, 1);
		return ReadMonthAsync();
	}
	/// <summary>Secondary line of a row: the monthly invoice holding the bill, or the remaining amount and due date; none when nothing remains.</summary>
	private string? Detail(BillDocument document) => document.IsInMonthlyInvoice
		? L["BillInMonthly", document.MonthlyInvoiceNumber ?? document.MonthlyInvoiceGroup ?? string.Empty]
		: document.Remaining <= 0m
			? null
			: L["BillRemaining", Currency.Format(document.Remaining), document.DueDate?.ToString("dd/MM/yyyy") ?? "-"];

	/// <summary>
	/// Bill states other than partial and overdue get no extra class.
	/// </summary>
	private static string StateClass(EBillDocumentState state) => state switch
	{
		EBillDocumentState.Partial => "mud-warning-text",
		EBillDocumentState.Overdue => "mud-error-text",
		_ => "",
	};

	/// <summary>
	/// Spaces become underscores, so a bill number "A 12" gives "A_12.pdf".
	/// </summary>
	private static string FileName(BillDocument document) => $"{document.BillNumber.Replace(' ', '_')}.pdf";

	private async Task DownloadAsync(BillDocument document)
	{
		_Busy = true;
		_ActionError = null;
		ApiResult<byte[]> result = await CustomerAccountApi.GetBillPdfApiAsync(document.SalesOrderId,
			await Role.GetUserLoginAsync(), PosContext.MachineName, document.ArchiveYear, document.ArchiveMonth);
		// The busy flag is cleared once the API answers, before the file is delivered.
		_Busy = false;
		// A successful call with an empty byte array is treated as an error, like a failed call.
		if (result is not null && result.IsSuccess && result.Data is { Length: > 0 } content)
		{
			await FileDelivery.DeliverAsync(FileName(document), content, "application/pdf");
		}
		else
		{
			_ActionError = L["Error", result.ErrorMessage.ForDisplay() ?? string.Empty];
		}
	}

	/// <summary>
	/// The dialog receives a delegate rather than the PDF bytes, so the fetch runs inside the
	/// dialog.
	/// </summary>
	private Task SendAsync(BillDocument document) => MailAttachmentDialog.ShowAsync(DialogService,
		async () => await CustomerAccountApi.GetBillPdfApiAsync(document.SalesOrderId,
			await Role.GetUserLoginAsync(), PosContext.MachineName, document.ArchiveYear, document.ArchiveMonth),
		L["BillSendTitle", document.BillNumber],
		L["BillMailSubject", document.BillNumber], L["BillMailBody", document.BillNumber],
		FileName(document), 524288, Email);

	[Inject] private IDialogService DialogService { get; set; } = null!;
	[Inject] private IPosContext PosContext { get; set; } = null!;
	[Inject] private IBackOfficeRole Role { get; set; } = null!;
	[Inject] private IFileDelivery FileDelivery { get; set; } = null!;
	[Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;
	[Inject] private IStringLocalizer<CustomersText> L { get; set; } = null!;
	[Inject] private EstablishmentCurrency Currency { get; set; } = null!;
}
