/*
 * Shows, in a dialog, the cash-in sales order lines whose tickets closed within a period, together
 * with their count and total. ShowAsync opens the dialog with a title and the period bounds.
 * OnInitializedAsync posts one filter to the SalesData endpoint and then sets either the sorted
 * line list or an error message before clearing the loading flag. BuildContent reads those three
 * fields to show a progress bar, a warning alert, or the table followed by a total line. From 100
 * lines upward the table gets a pager with 50 rows per page, and the Close button closes the
 * cascaded dialog instance.
 */
using System.Globalization;

using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.Objects;
using Brimera.TechnicalServices;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>Entrées d'espèces de la période, à l'heure de clôture de leur ticket.</summary>
[Authorize]
public class ZCashInLinesDialog : ComponentBase
{
	private const string Style =
		"<style>\r\n" +
		"    .zcl-nowrap { white-space: nowrap; }\r\n" +
		"    .zcl-table .zcl-num { text-align: right; white-space: nowrap; font-variant-numeric: tabular-nums; }\r\n" +
		"    @media (max-width: 599px) { .zcl-wide { display: none; } .zcl-table.mud-table-dense .mud-table-row .mud-table-cell { padding: 4px 6px; } }\r\n" +
		"</style>";

	[CascadingParameter]
	private IMudDialogInstance MudDialog { get; set; } = null!; //NOSONAR

	[Inject]
	private IUniversalApiService UniversalApi { get; set; } = null!; //NOSONAR

	[Inject]
	private IStringLocalizer<ZReportsText> L { get; set; } = default!; //NOSONAR

	[Inject]
	private Brimera.ApplicationObjects.EstablishmentCurrency Currency { get; set; } = default!; //NOSONAR

	[Parameter, EditorRequired]
	public string Title { get; set; } = string.Empty;

	[Parameter]
	public DateTime Begin { get; set; }

	[Parameter]
	public DateTime End { get; set; }

	/// <summary>
	/// The loading flag stays true until the request completes, and a non-null error is checked
	/// before the lines are rendered.
	/// </summary>
	private List<CashInSalesOrderLine> _Lines = [];
	private string? _Error;
	private bool _Loading = true;

	/// <summary>Ordre chronologique (date d'archivage, ticket, moyen de règlement).</summary>
	protected override async Task OnInitializedAsync()
	{
		// The dialog's Begin and End become the closed-date bounds of the filter, and the lines
		// are only returned because the filter explicitly requests them.
		var result = await UniversalApi.ExecutePost<SalesDataResult>("/SalesData/Current", new SalesDataFilter {
			ClosedBeginDate = Begin, ClosedEndDate = End, WithCashInSalesOrderLines = true
		});
		// The request counts as a success only when it reports success and carries data, and a
		// null line list becomes an empty table. Sorting by archive date, then receipt number,
		// then payment type keeps the lines of one ticket together in a fixed order.
		if (result?.IsSuccess == true && result.Data is { } data)
			_Lines = (data.CashInSalesOrderLines ?? [])
				.OrderBy(line => line.ArchivedDate)
				.ThenBy(line => line.ReceiptNumber)
				.ThenBy(line => line.PaymentType)
				.ToList();
		else
			_Error = ApiMessages.ForDisplay(result?.ErrorMessage) ?? string.Empty;
		// Cleared on both branches so the progress bar is replaced by either the alert or the
		// table.
		_Loading = false;
	}

	/// <summary>
	/// The pager is built only as a fragment, and it is passed to the table only when paging is on.
	/// </summary>
	private RenderFragment TablePager
		=> builder => {
			builder.OpenComponent<MudTablePager>(89);
			builder.CloseComponent();
		};

	/// <summary>
	/// The dialog title is left empty because the component renders its own title content, and
	/// Escape closes the dialog.
	/// </summary>
	public static Task ShowAsync(IDialogService dialogService, string title, DateTime begin, DateTime end)
	{
		var parameters = new DialogParameters<ZCashInLinesDialog> {
			{ x => x.Title, title },
			{ x => x.Begin, begin },
			{ x => x.End, end }
		};
		return dialogService.ShowAsync<ZCashInLinesDialog>(string.Empty, parameters, new DialogOptions {
			MaxWidth = MaxWidth.ExtraLarge, FullWidth = true, CloseOnEscapeKey = true
		});
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudBlazor.MudDialog>(0);
		builder.AddComponentParameter(1, "ContentClass", "pa-2");
		builder.AddAttribute(2, "TitleContent", (RenderFragment)(title => {
			title.OpenComponent<MudText>(3);
			title.AddComponentParameter(4, "Typo", Typo.h6);
			// The localized heading receives the caller's Title as a format argument.
			title.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, L["CashInLinesTitle", Title].Value)));
			title.CloseComponent();
		}));
		builder.AddAttribute(7, "DialogContent", (RenderFragment)BuildContent);
		builder.AddAttribute(81, "DialogActions", (RenderFragment)(actions => {
			actions.OpenComponent<MudButton>(82);
			actions.AddComponentParameter(83, "Color", Color.Primary);
			// The dialog closes without returning a result.
			actions.AddComponentParameter(84, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close()));
			actions.AddAttribute(85, "ChildContent", (RenderFragment)(text => text.AddContent(86, L["Close"].Value)));
			actions.CloseComponent();
		}));
		builder.CloseComponent();
		builder.AddMarkupContent(88, Style);
	}

	private void BuildContent(RenderTreeBuilder builder)
	{
		if (_Loading)
		{
			builder.OpenComponent<MudProgressLinear>(8);
			builder.AddComponentParameter(9, "Color", Color.Primary);
			builder.AddComponentParameter(10, "Indeterminate", true);
			builder.CloseComponent();
			return;
		}
		if (_Error != null)
		{
			builder.OpenComponent<MudAlert>(11);
			builder.AddComponentParameter(12, "Severity", Severity.Warning);
			builder.AddComponentParameter(13, "Dense", true);
			builder.AddAttribute(14, "ChildContent", (RenderFragment)(alert => alert.AddContent(15, L["Error", _Error].Value)));
			builder.CloseComponent();
			return;
		}

		// For example, 120 lines give three pages of 50, while 99 lines are shown without a pager.
		var paged = _Lines.Count >= 100;
		builder.OpenComponent<MudTable<CashInSalesOrderLine>>(16);
		builder.AddComponentParameter(17, "Items", _Lines);
		builder.AddComponentParameter(18, "Dense", true);
		builder.AddComponentParameter(19, "Elevation", 0);
		// No breakpoint keeps the rows laid out as a table at every width, and the narrow-screen
		// adjustments come from the style block instead.
		builder.AddComponentParameter(20, "Breakpoint", Breakpoint.None);
		builder.AddComponentParameter(21, "Class", "zcl-table");
		builder.AddComponentParameter(22, "RowsPerPage", paged ? 50 : 0);
		builder.AddComponentParameter(23, "PagerContent", paged ? TablePager : null);
		builder.AddAttribute(24, "HeaderContent", (RenderFragment)(header => {
			AddTableCell<MudTh>(header, 25, null, L["CashInHour"].Value);
			AddTableCell<MudTh>(header, 29, null, L["CashInTicket"].Value);
			AddTableCell<MudTh>(header, 33, null, L["PaymentCriterion"].Value);
			AddTableCell<MudTh>(header, 37, "zcl-wide", L["ColSeller"].Value);
			AddTableCell<MudTh>(header, 42, "zcl-num", L["Total"].Value);
		}));
		builder.AddAttribute(46, "RowTemplate", (RenderFragment<CashInSalesOrderLine>)(line => row => {
			// Only the hour and minute of the ticket's closing time are shown, such as "14:05".
			// Ordering still follows the archive date set at load.
			AddTableCell<MudTd>(row, 47, null, line.ClosedDate.ToString("HH:mm", CultureInfo.CurrentCulture));
			AddTableCell<MudTd>(row, 51, "zcl-nowrap", line.ReceiptNumber);
			AddTableCell<MudTd>(row, 56, null, line.PaymentType);
			AddTableCell<MudTd>(row, 60, "zcl-wide", line.CreateUserLogin);
			AddTableCell<MudTd>(row, 65, "zcl-num", Currency.Format(line.Value));
		}));
		builder.AddAttribute(69, "NoRecordsContent", (RenderFragment)(empty => {
			empty.OpenComponent<MudText>(70);
			empty.AddComponentParameter(71, "Typo", Typo.caption);
			empty.AddComponentParameter(72, "Class", "mud-text-disabled");
			empty.AddAttribute(73, "ChildContent", (RenderFragment)(text => text.AddContent(74, L["NoCashInLine"].Value)));
			empty.CloseComponent();
		}));
		builder.CloseComponent();

		builder.OpenComponent<MudText>(76);
		builder.AddComponentParameter(77, "Typo", Typo.body2);
		builder.AddComponentParameter(78, "Class", "font-weight-bold mt-2");
		// The count and the total cover every loaded line, not just the visible page.
		builder.AddAttribute(79, "ChildContent", (RenderFragment)(text => text.AddContent(80,
			L["CashInLinesTotal", _Lines.Count, Currency.Format(_Lines.Sum(line => line.Value))].Value)));
		builder.CloseComponent();
	}

	/// <summary>
	/// The cell uses sequence through sequence+3, so callers space their starting numbers at least
	/// four apart (25, 29, 33, 37, 42). When cssClass is null the Class parameter is not set at
	/// all.
	/// </summary>
	private static void AddTableCell<TCell>(RenderTreeBuilder builder, int sequence, string? cssClass, string? content)
		where TCell : IComponent
	{
		builder.OpenComponent<TCell>(sequence);
		if (cssClass != null)
			builder.AddComponentParameter(sequence + 1, "Class", cssClass);
		builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 3, content)));
		builder.CloseComponent();
	}
}
