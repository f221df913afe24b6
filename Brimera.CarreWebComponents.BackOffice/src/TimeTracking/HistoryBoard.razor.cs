/*
 * Backs a routed Blazor page that fetches one week of user tasks, groups them into summaries, and
 * lets the user filter them, mark them as paid or export them to PDF. Initialization loads the
 * user list first, because every grouping call receives it. After that, each week shift, filter
 * change, dialog close and payment reruns LoadAsync, which replaces _Summaries wholesale. Totals,
 * the paid action and both exports all read _Summaries, so they reflect the last successful load;
 * a failed load keeps the previous summaries and only sets _LoadError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Newtonsoft.Json;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking;

/// <summary>
/// Grouped timetracking history of one week: one row per task code and day.
/// The week can be moved backwards and forwards and filtered by employee and management status.
/// </summary>
[Authorize]
[Route("/timetracking/history")]
public partial class HistoryBoard
{
	[Inject] private ISnackbar Snackbar { get; set; } = default!;
	[Inject] private IDialogService DialogService { get; set; } = default!;
	[Inject] private NavigationOrchestratorService Navigation { get; set; } = default!;
	[Inject] private TimeTrackingPdf Pdf { get; set; } = default!;
	[Inject] private UserApiService UserApiService { get; set; } = default!;
	[Inject] private UserTaskApiService UserTaskApiService { get; set; } = default!;
	[Inject] private IStringLocalizer<TimeTrackingText> L { get; set; } = default!;
	[Inject] private EstablishmentCurrency Currency { get; set; } = default!;

	// Start on the current week.
	private DateTime _WeekStart = WeekStart(DateTime.Today);
	private List<UserTaskSummary> _Summaries = new();
	private List<string> _Names = new();
	private List<User> _Users = new();
	/// <summary>
	/// Starts true because the first load only begins after the user list has been fetched in
	/// OnInitializedAsync.
	/// </summary>
	private bool _Loading = true;

	/// <summary>
	/// Null means no filter: all employees, or all validation statuses, are passed to the API
	/// filter as null.
	/// </summary>
	private string? _Login;
	private EUserTaskValidationStatus? _Validation;
	private string? _LoadError;

	/// <summary>
	/// Aggregate is used for the hours because LINQ Sum has no TimeSpan overload. With no
	/// summaries, the totals are a count of 0, a zero duration and a zero amount.
	/// </summary>
	private IEnumerable<(string Label, string Value)> Totals
	{
		get
		{
			return new[]
			{
	(L["TaskCount"].Value, _Summaries.Count.ToString()),
	(L["TotalHours"].Value, UserTaskSummary.FormatDuration(_Summaries.Aggregate(TimeSpan.Zero,(total, s) => total + s.TotalDuration ))),
	(L["TotalCost"].Value, Currency.Format(_Summaries.Sum(s => s.TotalCurrentAmount)))
		};
		}
	}

	/// <summary>Monday of the week containing the given date.</summary>
	private static DateTime WeekStart(DateTime date) => date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));

	protected override async Task OnInitializedAsync()
	{
		var usersResult = await UserApiService.GetAllUsersAsync();
		// A failed user fetch only warns. _Users stays empty and the week is still loaded and
		// grouped with that empty list.
		if (usersResult.IsSuccess)
			_Users = usersResult.Data ?? new();
		else
			Snackbar.Add($"{L["Error"]} : {usersResult.ErrorMessage}", Severity.Warning);
		await LoadAsync();
	}

	/// <summary>(Re)loads the current week with the active filters.</summary>
	private async Task LoadAsync()
	{
		_Loading = true;
		_LoadError = null;
		// The range covers seven days from the Monday, for example Monday the 3rd up to Monday the
		// 10th; whether the upper bound is inclusive depends on the API. The status enum is sent
		// as its int value.
		var result = await UserTaskApiService.GetUserTasksApiAsync(new UserTaskFilter
		{
			BeginDateMin = _WeekStart,
			BeginDateMax = _WeekStart.AddDays(7),
			AffectedUserLogin = _Login,
			ValidationStatus = _Validation is null ? null : (int)_Validation
		});

		if (result.IsSuccess)
		{
			_Summaries = UserTaskSummary.GroupByTaskCode(result.Data ?? Array.Empty<UserTask>(), _Users);
			// Names are rebuilt only when no employee filter is set, so after picking one employee
			// the choice list still holds every name of the week. Empty names are dropped, and the
			// rest are deduplicated and sorted.
			if (_Login is null)
				_Names = _Summaries.Select(s => s.Name).Where(name => name.Length > 0).Distinct().Order().ToList();
		}
		else
			_LoadError = result.ErrorMessage;

		_Loading = false;
	}

	private async Task ShiftWeekAsync(int weeks)
	{
		// A negative count moves backwards: -1 subtracts 7 days, keeping _WeekStart on a Monday.
		_WeekStart = _WeekStart.AddDays(7 * weeks);
		await LoadAsync();
	}

	private async Task FilterByLoginAsync(string login)
	{
		_Login = login;
		await LoadAsync();
	}

	private async Task FilterByValidationAsync(EUserTaskValidationStatus? status)
	{
		_Validation = status;
		await LoadAsync();
	}

	private async Task OpenSummaryAsync(UserTaskSummary summary)
	{
		// Reloads once the dialog closes, whatever it returned, so the page matches the server
		// again.
		await UserTaskListDialog.OpenAsync(DialogService, summary, _Users);
		await LoadAsync();
	}

	/// <summary>
	/// Moves the chosen unpaid summaries to "paid" by saving each of their entries with the new status.
	/// </summary>
	private async Task MarkAsPaidAsync()
	{
		// Only summaries still NotValidated can be paid.
		var unpaid = _Summaries.Where(s => s.ValidationStatus == EUserTaskValidationStatus.NotValidated).ToList();
		if (unpaid.Count == 0)
		{
			Snackbar.Add(L["NoUnpaid"], Severity.Info);
			return;
		}

		var selected = await SummarySelection.PickConfirmedAsync(
			DialogService,
			unpaid,
			s => $"{s.BeginDate:dd/MM/yyyy} — {UserTaskSummary.FormatDuration(s.TotalDuration, true)} — {Currency.Format(s.TotalCurrentAmount)}",
			L["SelectTasks"],
			L["UnpaidCount", unpaid.Count],
			L["PayConfirmTitle"],
			chosen => L["PayConfirm", chosen.Count, Currency.Format(chosen.Sum(s => s.TotalCurrentAmount))],
			L["Confirm"],
			L["Cancel"]);
		// Null means the user cancelled the selection or the confirmation.
		if (selected is null)
			return;

		foreach (var summary in selected)
		{
			foreach (var task in summary.UserTasks)
			{
				// The status is set on the loaded object before saving. On the first failed save
				// the loop stops, entries saved earlier stay paid, and the reload replaces the
				// local objects.
				task.ValidationStatus = EUserTaskValidationStatus.Paid;
				var result = await UserTaskApiService.SaveUserTaskApiAsync(task);
				if (!result.IsSuccess)
				{
					Snackbar.Add($"{L["Error"]} : {task.AffectedUserLogin} : {result.ErrorMessage}", Severity.Error);
					await LoadAsync();
					return;
				}
			}
			// Reported only after every entry of this summary was saved.
			Snackbar.Add(L["PaidFor", summary.Name], Severity.Success);
		}
		await LoadAsync();
	}

	/// <summary>One PDF row per summary: name, dates, duration and the first non-empty comment.</summary>
	private static (string Name, DateTime Begin, DateTime? End, string Hours, string Comment) HistoryRow(UserTaskSummary s)
		=> (s.Name, s.BeginDate, s.EndDate, UserTaskSummary.FormatDuration(s.TotalDuration), s.UserTasks.Select(t => t.AdditionalInfo).FirstOrDefault(info => !string.IsNullOrEmpty(info)) ?? string.Empty);

	/// <summary>Export one day of the loaded week as a PDF.</summary>
	private async Task ExportDayAsync(DateTime day)
	{
		// Matches on the date part of BeginDate, so day must be a midnight date.
		var rows = _Summaries.Where(s => s.BeginDate.Date == day)
			.OrderBy(s => s.Name)
			.Select(HistoryRow)
			.ToList();
		await ExportAsync($"Pointages_{day:yyyy-MM-dd}.pdf", (pdf, path) => pdf.CreatePdfForUserTaskHistory(rows, day, day, path));
	}

	/// <summary>The whole loaded week per employee and per task.</summary>
	private async Task ExportWeeklyAsync()
	{
		var rows = _Summaries
			.Select(s => (s.Name, s.UserTasks.Count, s.TotalDuration, s.TotalCurrentAmount))
			.ToList();
		// The PDF period ends on Sunday (+6 days), while the query ran up to the following Monday
		// (+7).
		await ExportAsync(
			$"Synthese_employes_{_WeekStart:yyyy-MM-dd}.pdf",
			(pdf, path) => pdf.CreatePdfForEmployeeSummary(rows, _WeekStart, _WeekStart.AddDays(6), path));
	}

	private async Task ExportAsync(string fileName, Action<PdfServiceForTimeTrackingManager, string> write)
	{
		// The check covers the whole loaded week, so a day with no rows still exports when other
		// days have data.
		if (_Summaries.Count == 0)
		{
			Snackbar.Add(L["NoTaskForPeriod"], Severity.Info);
			return;
		}
		// Returns null on success and otherwise an error text that is shown to the user.
		var error = await Pdf.ExportAsync(fileName, write);
		if (error is not null)
			Snackbar.Add($"{L["ExportPdfError"]} : {error}", Severity.Error);
	}
}
