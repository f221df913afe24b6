/*
 * Loads the current session's dashboard once during initialization and turns it into display
 * state: hour-sorted chart points plus summed sales and payment totals. ShowAsync opens the
 * component as a medium, full-width dialog and waits for it to close. Before calling the API,
 * initialization stamps the request with a fixed login and the server machine name. A failed call
 * sets an error text instead, and the loading flag is cleared either way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Dashboard of the user's current session: closed tickets, service total, guest count,
/// average ticket (overall and per guest), revenue by hour and splits by sales type and payment type.
/// </summary>
[Authorize]
public partial class UserDashboardDialog : ComponentBase
{
	private SalesDashBoardReportItem? _Dashboard;
	/// <summary>
	/// Starts empty so the page renders no hourly points before loading or after a failure.
	/// </summary>
	private IReadOnlyList<StatPoint> _ByHour = [];
	private decimal _SalesTotal;
	private decimal _PaymentsTotal;
	/// <summary>
	/// Stays true until OnInitializedAsync finishes, whether or not the call succeeded.
	/// </summary>
	private bool _Loading = true;
	private string? _Error;

	[CascadingParameter] MudBlazor.IMudDialogInstance MudDialog { get; set; } = null!;
	[Parameter][EditorRequired] public ZReportRequest Request { get; set; } = null!;

	[Inject] IPosContext PosContext { get; set; } = null!;
	[Inject] ZReportApiService ZReportApi { get; set; } = null!;

	public static async Task ShowAsync(MudBlazor.IDialogService dialogService, ZReportRequest request, string title)
	{
		var parameters = new MudBlazor.DialogParameters<UserDashboardDialog> { { x => x.Request, request } };
		var options = new MudBlazor.DialogOptions { MaxWidth = MudBlazor.MaxWidth.Medium, FullWidth = true };
		var dialog = await dialogService.ShowAsync<UserDashboardDialog>(title, parameters, options);
		await dialog.Result;
	}

	protected override async Task OnInitializedAsync()
	{
		Request.RequestUserLogin = "WebUser";
		Request.RequestPosMachineName = PosContext.ServerMachineName;
		ApiResult<SalesDashBoardReportItem> result = await ZReportApi.GetUserDashboardAsync(Request);
		if(result is not null && result.IsSuccess && result.Data is { } data)
		{
			_Dashboard = data;
			// Example: lines for hours 14 and 9 become points "09:00" then "14:00"; a null list
			// yields no points.
			_ByHour =
			[
				.. (data.SessionSalesOrdersPerHour ?? [])
					.OrderBy(line => line.Hour)
					.Select(line => new StatPoint($"{line.Hour:00}:00", line.Value1))
			];
			// A null list totals 0, and a line whose TotalDue is null counts as zero.
			_SalesTotal = (data.SessionSalesBySalesType ?? [])
				.Sum(line => line.TotalDue.GetValueOrDefault());
			// A null payment list totals 0.
			_PaymentsTotal = (data.SessionPaymentsByPaymentType ?? [])
				.Sum(line => line.PaymentValue);
		}
		else
		{
			// Falls back to the "DashUnreachable" entry when GetReason returns null.
			_Error = ApiResponseStatusCodes.GetReason(result.ErrorMessage, "409")
				?? L["DashUnreachable"].Value;
		}
		_Loading = false;
	}
}
