/*
 * Opens a large, full-width dialog for one sales order, titled with the order's receipt display
 * name. It passes the order id and the order's archive year and month into the dialog's
 * parameters.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Modal showing the timeline of a single ticket, live or from an archive period.
/// </summary>
[Authorize]
public partial class TicketTimelineDialog : ComponentBase
{
	[CascadingParameter] MudBlazor.IMudDialogInstance MudDialog { get; set; } = null!;
	[Parameter] public Guid SalesOrderId { get; set; }
	[Parameter] public int? ArchiveYear { get; set; }
	[Parameter] public int? ArchiveMonth { get; set; }

	public static async Task ShowAsync(MudBlazor.IDialogService dialogService, SalesOrder order)
	{
		var parameters = new MudBlazor.DialogParameters<TicketTimelineDialog>
		{
			{ x => x.SalesOrderId, order.SalesOrderId },
			{ x => x.ArchiveYear, order.ArchiveYear },
			{ x => x.ArchiveMonth, order.ArchiveMonth }
		};
		var options = new MudBlazor.DialogOptions { MaxWidth = MudBlazor.MaxWidth.Large, FullWidth = true };
		// The dialog title comes from the order, so callers supply only the dialog service and the
		// order.
		var dialog = await dialogService.ShowAsync<TicketTimelineDialog>(order.DisplayNameReceiptNumber, parameters, options);
		// Awaiting the result keeps the returned task pending until the dialog closes, so callers
		// resume only after that.
		await dialog.Result;
	}
}
