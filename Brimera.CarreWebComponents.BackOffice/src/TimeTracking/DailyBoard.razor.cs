/*
 * Shows one day's time-tracking tasks, grouped into summaries, and lets a manager change day, add
 * a task, open a summary, force-close unfinished tasks and export a PDF. OnInitializedAsync loads
 * the user list once, then LoadAsync fetches the day's tasks and rebuilds _Summaries. The totals,
 * the summary table, force close and the export all read that list. LoadAsync runs again after
 * tasks are closed, after the summary dialog closes and after a new task is saved, so the view is
 * rebuilt from the service and not from edited objects. _Loading and _LoadError choose between a
 * progress bar, an error panel and the data. A one-second timer, started after the first load,
 * re-renders the page until DisposeAsync cancels it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using MudBlazor;
using Brimera.CarreWebComponents.Services;
using Brimera.CarreWebComponents.BackOffice.Products.Dialogs;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking
{
    /// <summary>
    /// Manager task dashboard for one day: day navigation, daily totals, summary table,
    /// opening a per-task user list and forced closing of unfinished tasks.
    /// Route: /timetracking/day.
    /// </summary>
    [Authorize]
    [Route("/timetracking/day")]
    public class DailyBoard : ComponentBase, IAsyncDisposable
    {
        [Inject] private ISnackbar Snackbar { get; set; } = null!;
        [Inject] private IDialogService DialogService { get; set; } = null!;
        [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
        [Inject] private TimeTrackingPdf Pdf { get; set; } = null!;
        [Inject] private UserApiService UserApiService { get; set; } = null!;
        [Inject] private UserTaskApiService UserTaskApiService { get; set; } = null!;

        [Inject] private IStringLocalizer<TimeTrackingText> L { get; set; } = null!;
        [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

        /// <summary>
        /// Read from the "date" query string. Only its date part is used, and when it is absent the
        /// page opens on today.
        /// </summary>
        [SupplyParameterFromQuery(Name = "date")]
        public DateTime? Date { get; set; }

        /// <summary>
        /// The day shown, always at midnight. It is set from Date.Date or DateTime.Today and moved
        /// only by whole days, which LoadAsync relies on for its range and its CreateDate
        /// comparison.
        /// </summary>
        private DateTime _Day = DateTime.Today;
        /// <summary>
        /// Replaced as a whole by each successful LoadAsync. A failed load does not clear it.
        /// </summary>
        private List<UserTaskSummary> _Summaries = new();
        /// <summary>
        /// Loaded once at start. It is passed to the grouping and to the task dialogs, and it is
        /// used to find a login's planning. It stays empty if the user request fails.
        /// </summary>
        private List<User> _Users = new();
        /// <summary>
        /// Starts true, so the first render shows the progress bar before OnInitializedAsync
        /// finishes. While it is true, the day arrows and the options menu are disabled.
        /// </summary>
        private bool _Loading = true;
        /// <summary>
        /// Holds the service message when the last load failed and is cleared at the start of every
        /// load. A non-null value selects the error panel.
        /// </summary>
        private string? _LoadError;

        /// <summary>
        /// Text appended, after a timestamp, to the additional info of each task closed by
        /// CloseAsync.
        /// </summary>
        private const string ClosedByAdminNote = "Tâche clôturée par Admin car non terminée.";

        /// <summary>
        /// Shared by TickAsync and DisposeAsync: cancelling it ends the heartbeat loop.
        /// </summary>
        private readonly CancellationTokenSource _Cts = new();
        private PeriodicTimer? _Timer;

        /// <summary>
        /// Computed on every read, so each render, including each timer tick, sums the current
        /// summaries afresh. For example, two summaries of 1 h 30 and 45 min give 2 h 15 before
        /// formatting, and their current amounts are added the same way.
        /// </summary>
        private IEnumerable<(string Label, string Value)> Totals => new[]
        {
            (L["TaskCount"].Value, _Summaries.Count.ToString()),
            (L["TotalHours"].Value, UserTaskSummary.FormatDuration(_Summaries.Aggregate(TimeSpan.Zero, (total, s) => total + s.TotalDuration), withSeconds: true)),
            (L["TotalCost"].Value, Currency.Format(_Summaries.Sum(s => s.TotalCurrentAmount)))
        };

        protected override async Task OnInitializedAsync()
        {
            // Strips any time from the query value, so the day range starts at midnight.
            _Day = Date?.Date ?? DateTime.Today;

            // Users are loaded once: needed to open the task list and to close tasks
            // with the employee planning end date.
            ApiResult<List<User>> users = await UserApiService.GetAllUsersAsync();
            // A failed user load only produces a warning: the day still loads, with an empty user
            // list.
            if (users.IsSuccess)
            {
                _Users = users.Data ?? new List<User>();
            }
            else
            {
                Snackbar.Add($"{L["Error"]} : {users.ErrorMessage}", Severity.Warning);
            }

            // Runs after _Users is set because the grouping receives that list.
            await LoadAsync();

            // One-second heartbeat to refresh the durations of running tasks.
            _Timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
            // Started without awaiting, so initialization completes while the loop keeps running
            // until the token is cancelled.
            _ = TickAsync(_Timer);
        }

        private async Task TickAsync(PeriodicTimer timer)
        {
            try
            {
                // WaitForNextTickAsync throws OperationCanceledException once _Cts is cancelled,
                // which ends the loop through the catch below. A false return, after the timer is
                // disposed, also ends it.
                while (await timer.WaitForNextTickAsync(_Cts.Token))
                {
                    // InvokeAsync runs StateHasChanged through the component's dispatcher, as
                    // needed when the call does not come from a Blazor event handler.
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (OperationCanceledException)
            {
                // Component disposed.
            }
        }

        private async Task LoadAsync()
        {
            // Resetting both flags here hides the error panel and shows the progress bar while the
            // request runs.
            _Loading = true;
            _LoadError = null;
            // Covers begin dates from midnight of _Day to midnight of the next day. For example, a
            // Monday _Day gives Monday 00:00 to Tuesday 00:00.
            UserTaskFilter filter = new() { BeginDateMin = _Day, BeginDateMax = _Day.AddDays(1) };
            ApiResult<UserTask[]> result = await UserTaskApiService.GetUserTasksApiAsync(filter);
            if (result.IsSuccess)
            {
                // The service range is by begin date, but only tasks whose CreateDate falls on
                // _Day are grouped. A null payload counts as no tasks.
                _Summaries = UserTaskSummary.GroupByTaskCode(
                    (result.Data ?? Array.Empty<UserTask>()).Where(task => task.CreateDate.Date == _Day), _Users);
            }
            else
            {
                // The summaries from the previous load are kept, and the error panel hides them
                // until the next successful load.
                _LoadError = result.ErrorMessage;
            }
            // Reached on both outcomes, so the arrows and the menu are enabled again.
            _Loading = false;
        }

        private async Task ShiftDayAsync(int days)
        {
            // Moves by whole days from midnight, so _Day stays at midnight. For example, -1 on a
            // Monday gives the Sunday before.
            _Day = _Day.AddDays(days);
            await LoadAsync();
        }

        /// <summary>
        /// Every status other than Terminated and Closed counts as open, Running included.
        /// </summary>
        private static bool IsOpen(UserTask task) => task.TaskStatus is not EUserTaskStatus.Terminated and not EUserTaskStatus.Closed;

        private async Task ForceCloseAsync()
        {
            // A summary qualifies if at least one of its tasks is open. Its finished tasks are
            // untouched later because CloseAsync filters again with IsOpen.
            List<UserTaskSummary> unfinished = _Summaries.Where(s => s.UserTasks.Any(IsOpen)).ToList();
            if (unfinished.Count == 0)
            {
                Snackbar.Add(L["NoUnfinished"], Severity.Info);
                return;
            }

            // Each choice describes a summary by its count of open tasks and its begin time as
            // HH:mm, and the confirmation text lists the chosen names. A null result means the
            // user cancelled, and nothing is closed.
            List<UserTaskSummary>? selected = await SummarySelection.PickConfirmedAsync(
                DialogService, unfinished,
                s => L["UnfinishedDescription", s.UserTasks.Count(IsOpen), s.BeginDate.ToString("HH:mm")],
                L["SelectTasks"], L["UnfinishedCount", unfinished.Count],
                L["CloseConfirmTitle"], selected => $"{L["CloseConfirm", selected.Count]} {string.Join(", ", selected.Select(s => s.Name))}",
                L["Confirm"], L["Cancel"]);
            if (selected is not null)
            {
                await CloseAsync(selected);
            }
        }

        private async Task CloseAsync(List<UserTaskSummary> selected)
        {
            // Tasks are saved one at a time, in order. A summary's success message appears only
            // after all its open tasks have been saved.
            foreach (UserTaskSummary summary in selected)
            {
                foreach (UserTask task in summary.UserTasks.Where(IsOpen))
                {
                    // The status, end date and note are set on the loaded object before saving. If
                    // the save fails, the reload below replaces these in-memory changes with the
                    // stored state.
                    task.TaskStatus = EUserTaskStatus.Closed;
                    // The task ends on the employee's planning end date for its weekday,
                    // not at the time the administrator closes it (whatever the time).
                    task.EndDate = PlannedEndDate(summary.User, task);
                    // Stamped with the local clock at closing time, as day/month/year with
                    // seconds.
                    string note = $"[{DateTime.Now:dd/MM/yyyy HH:mm:ss}] {ClosedByAdminNote}";
                    // With no previous info, the note stands alone. Otherwise it goes on a new
                    // line after the existing text.
                    task.AdditionalInfo = task.AdditionalInfo is null ? note : $"{task.AdditionalInfo}\n{note}";
                    ApiResult<UserTask> saveResult = await UserTaskApiService.SaveUserTaskApiAsync(task);
                    // The first failed save stops the whole run. Tasks already saved stay closed,
                    // the remaining ones stay open, and the reload shows that state.
                    if (!saveResult.IsSuccess)
                    {
                        Snackbar.Add($"{L["Error"]} : {task.AffectedUserLogin} : {saveResult.ErrorMessage}", Severity.Error);
                        await LoadAsync();
                        return;
                    }
                }

                Snackbar.Add(L["Closed", summary.Name], Severity.Success);
            }

            // Reloads so the closed tasks show their new status and end date.
            await LoadAsync();
        }

        /// <summary>End date of the task = the planning end hour of its weekday.</summary>
        private static DateTime PlannedEndDate(User? user, UserTask task)
        {
            // The begin date alone decides both the weekday and the time slot.
            DateTime begin = task.BeginDate;
            // Keeps the planning entries flagged for the task's weekday: Day1 is Monday through
            // Day6 for Saturday, and the default arm maps Sunday to Day7. A null user, planning or
            // entry list gives null here.
            List<PlanningEntry>? entries = user?.UserPlanning?.PlanningEntries?
                .Where(e => begin.DayOfWeek switch
                {
                    DayOfWeek.Monday => e.Day1,
                    DayOfWeek.Tuesday => e.Day2,
                    DayOfWeek.Wednesday => e.Day3,
                    DayOfWeek.Thursday => e.Day4,
                    DayOfWeek.Friday => e.Day5,
                    DayOfWeek.Saturday => e.Day6,
                    _ => e.Day7,
                })
                .ToList();
            // With no user, no planning or no entry for that weekday, the task ends at the current
            // time.
            if (entries is null || entries.Count <= 0)
            {
                return DateTime.Now;
            }

            // Takes the first entry whose hour range contains the begin time, both bounds
            // included, and otherwise the entry with the latest MaxHour. For example, with Tuesday
            // entries of 08:00–12:00 and 13:00–18:00, a 14:30 begin matches the second entry, and
            // a 12:30 begin matches neither and falls back to 18:00.
            PlanningEntry entry = entries.FirstOrDefault(e => begin.TimeOfDay >= e.MinHour && begin.TimeOfDay <= e.MaxHour)
                                 ?? entries.MaxBy(e => e.MaxHour)!;
            // Adds that MaxHour to the begin day's midnight, for example giving 18:00 on the begin
            // day.
            return begin.Date + entry.MaxHour;
        }

        private async Task OpenSummaryAsync(UserTaskSummary summary)
        {
            // Awaited until the dialog closes, so the reload below sees the changes made in it.
            await UserTaskListDialog.OpenAsync(DialogService, summary, _Users);
            // The dialog allows editing/validating: refresh the day.
            await LoadAsync();
        }

        /// <summary>
        /// Manual start of an unplanned task: asks whether the task belongs to a
        /// salaried employee or an extra, then the employee; the initial hourly rate
        /// comes from the employee planning (first entry), nothing for extras. The
        /// task begins now and ends now and is then opened in the edit dialog.
        /// </summary>
        private async Task AddTaskAsync()
        {
            // ?.Value yields null when the dialog returns no choice, which ends the method without
            // creating anything.
            string? type = (await ChoiceDialog.AskAsync(
                DialogService, L["ChooseEmployeeType"],
                new[]
                {
                    new ChoiceDialog.Choice(L["Salaried"], "employee"),
                    new ChoiceDialog.Choice(L["Extra"], "extra"),
                }))?.Value;
            if (type is null)
            {
                return;
            }

            // One timestamp serves the begin date, the end date and the task code, so all three
            // agree.
            DateTime now = DateTime.Now;
            UserTask task;
            if (type == "extra")
            {
                // Extras are recorded under an anonymous login.
                task = NewTask("ANONYMOUS_", "anonyme", null, now);
            }
            else
            {
                // Only salaried employees are checked for a task already running
                // since the previous day.
                List<User> sorted = _Users.OrderBy(u => u.Login).ToList();
                string? login = (await ChoiceDialog.AskAsync(
                    DialogService, L["SelectEmployee"],
                    sorted.Select(u => new ChoiceDialog.Choice(u.Login, u.Login)).ToList()))?.Value;
                if (login is null)
                {
                    return;
                }

                // Looks for a Running task of that login that began between midnight of the
                // previous day and now. For example, at 09:00 this covers everything since
                // yesterday at 00:00.
                ApiResult<UserTask[]> existing = await UserTaskApiService.GetUserTasksApiAsync(new UserTaskFilter
                {
                    AffectedUserLogin = login,
                    BeginDateMin = now.Date.AddDays(-1),
                    BeginDateMax = now,
                    TaskStatus = (int)EUserTaskStatus.Running,
                });
                // If the check cannot be made, no task is created.
                if (!existing.IsSuccess)
                {
                    Snackbar.Add($"{L["Error"]} : {existing.ErrorMessage}", Severity.Error);
                    return;
                }
                // Matches the login again on the returned data. Null data counts as no running
                // task.
                UserTask? alreadyRunning = (existing.Data ?? Array.Empty<UserTask>()).FirstOrDefault(t => t.AffectedUserLogin == login);
                // A running task blocks the new one, and the message gives that task's begin date
                // and time.
                if (alreadyRunning is not null)
                {
                    await DialogService.ShowMessageBoxAsync(L["AddTask"],
                        L["AlreadyInService", login, alreadyRunning.BeginDate.ToString("dd/MM/yyyy HH:mm")], "OK");
                    return;
                }

                // Takes the HourlyRate of the first planning entry, or null when the user has no
                // planning or no entries. The login was picked from _Users, so the lookup finds
                // it.
                decimal? rate = _Users.First(u => u.Login == login).UserPlanning?.PlanningEntries?
                    .Select(e => (decimal?)e.HourlyRate)
                    .FirstOrDefault();
                task = NewTask(login, login, rate, now);
            }

            // The task is only built here and reaches the service through the edit dialog. A null
            // result means it was not saved, so no reload follows.
            UserTask? saved = await UserTaskEditDialog.OpenAsync(DialogService, L["AddTask"], task, _Users, isAdding: true);
            if (saved is not null)
            {
                await LoadAsync();
            }
        }

        /// <summary>
        /// The code is the prefix, an underscore and the begin time as yyyyMMddHHmmss, so tasks
        /// with the same prefix started in the same second share a code. Begin and end start equal,
        /// and the id is a new Guid.
        /// </summary>
        private static UserTask NewTask(string codePrefix, string login, decimal? hourlyRate, DateTime now) => new()
        {
            AffectedUserLogin = login,
            HourlyRate = hourlyRate,
            BeginDate = now,
            EndDate = now,
            TaskCode = $"{codePrefix}_{now:yyyyMMddHHmmss}",
            TaskStatus = EUserTaskStatus.Running,
            UserTaskId = Guid.NewGuid(),
        };

        /// <summary>
        /// Exports the day's task summaries to PDF: name, begin, end, duration, amount,
        /// finished flag and first additional info, with the task count and total amount.
        /// </summary>
        private async Task ExportPdfAsync()
        {
            // An empty day gives an information message and no file.
            if (_Summaries.Count == 0)
            {
                Snackbar.Add(L["NoTaskForDay"], Severity.Info);
                return;
            }

            // Builds one row per summary. The info column takes the first non-empty AdditionalInfo
            // among the summary's tasks, or an empty string.
            List<(string Name, DateTime Begin, DateTime? End, string Duration, decimal Amount, bool IsFinish, string AdditionalInfo)> rows =
                _Summaries
                    .Select(s => (s.Name, s.BeginDate, s.EndDate,
                        UserTaskSummary.FormatDuration(s.TotalDuration, withSeconds: true),
                        s.TotalCurrentAmount, s.IsFinish,
                        s.UserTasks.Select(t => t.AdditionalInfo).FirstOrDefault(info => !string.IsNullOrEmpty(info)) ?? string.Empty))
                    .ToList();
            // The file name carries the shown day as yyyy-MM-dd. A non-null result from
            // ExportAsync is shown as an error message.
            string? failure = await Pdf.ExportAsync(
                $"Pointages_{_Day:yyyy-MM-dd}.pdf",
                (pdf, path) => pdf.CreatePdfForManagerDashboard(rows, _Day, path, _Summaries.Count, _Summaries.Sum(s => s.TotalCurrentAmount)));
            if (failure is not null)
            {
                Snackbar.Add($"{L["ExportPdfError"]} : {failure}", Severity.Error);
            }
        }

        public async ValueTask DisposeAsync()
        {
            // Cancelling first makes a pending WaitForNextTickAsync throw into TickAsync's catch
            // before the source and the timer are disposed.
            await _Cts.CancelAsync();
            _Cts.Dispose();
            _Timer?.Dispose();
        }

        /// <summary>
        /// Sequence numbers are constants, so the renderer can match frames between renders. Inside
        /// the totals loop, the same numbers repeat for each item.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["DayTitle"].Value)));
            builder.CloseComponent();

            builder.OpenComponent<AppContent>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<PageHeader>(6);
                content.AddComponentParameter(7, "Title", L["DayTitle"].Value);
                content.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
                {
                    left.OpenComponent<HeaderButton>(9);
                    left.AddComponentParameter(10, "Icon", Icons.Material.Filled.ArrowBack);
                    left.AddComponentParameter(11, "Label", L["Back"].Value);
                    // The back button hands the injected Navigation to
                    // BackOfficeNavigation.BackAsync.
                    left.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
                    left.CloseComponent();
                }));
                content.AddAttribute(13, "RightSection", (RenderFragment)(right =>
                {
                    right.OpenComponent<HeaderMenu>(14);
                    right.AddComponentParameter(15, "Label", L["Options"].Value);
                    // While a load runs, the options menu is disabled, so add, export and refresh
                    // cannot start on a half-loaded day.
                    right.AddComponentParameter(16, "Disabled", _Loading);
                    right.AddAttribute(17, "ChildContent", (RenderFragment)(menu =>
                    {
                        menu.OpenComponent<HeaderMenuItem>(18);
                        menu.AddComponentParameter(19, "Icon", Icons.Material.Filled.PersonAdd);
                        menu.AddComponentParameter(20, "Label", L["AddTask"].Value);
                        menu.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create(this, AddTaskAsync));
                        menu.CloseComponent();

                        menu.OpenComponent<HeaderMenuItem>(23);
                        menu.AddComponentParameter(24, "Icon", Icons.Material.Filled.PictureAsPdf);
                        menu.AddComponentParameter(25, "Label", L["ExportPdf"].Value);
                        menu.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create(this, ExportPdfAsync));
                        menu.CloseComponent();

                        menu.OpenComponent<HeaderMenuItem>(28);
                        menu.AddComponentParameter(29, "Icon", Icons.Material.Filled.Refresh);
                        menu.AddComponentParameter(30, "Label", L["Refresh"].Value);
                        // Refresh reloads the same _Day without moving it.
                        menu.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
                        menu.CloseComponent();
                    }));
                    right.CloseComponent();
                }));
                content.CloseComponent();

                content.OpenElement(33, "div");
                // The flex and overflow styles let this area fill the remaining height and scroll
                // on its own.
                content.AddAttribute(34, "style", "flex: 1 1 0; min-height: 0; overflow-y: auto;");
                content.AddAttribute(35, "class", "pa-2");

                content.OpenElement(36, "div");
                content.AddAttribute(37, "class", "d-flex align-center justify-center");
                content.OpenComponent<MudIconButton>(38);
                content.AddComponentParameter(39, "Icon", Icons.Material.Filled.ChevronLeft);
                content.AddComponentParameter(40, "Disabled", _Loading);
                // Disabled during a load, so a click cannot shift _Day while the previous request
                // is still running.
                content.AddComponentParameter(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShiftDayAsync(-1)));
                content.AddComponentParameter(42, "aria-label", L["PreviousDay"]);
                content.CloseComponent();

                content.OpenComponent<MudText>(44);
                content.AddComponentParameter(45, "Typo", Typo.h6);
                content.AddComponentParameter(46, "Class", "mx-4 text-capitalize");
                // Day and month names follow the current culture, and text-capitalize capitalizes
                // them.
                content.AddAttribute(47, "ChildContent", (RenderFragment)(day => day.AddContent(48, _Day.ToString("dddd dd MMMM yyyy"))));
                content.CloseComponent();

                content.OpenComponent<MudIconButton>(50);
                content.AddComponentParameter(51, "Icon", Icons.Material.Filled.ChevronRight);
                content.AddComponentParameter(52, "Disabled", _Loading);
                content.AddComponentParameter(53, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShiftDayAsync(1)));
                content.AddComponentParameter(54, "aria-label", L["NextDay"]);
                content.CloseComponent();
                content.CloseElement();

                // Only one of three states renders: the progress bar while loading, the error
                // panel after a failed load, or else the totals, the force close button and the
                // table.
                if (_Loading)
                {
                    content.OpenComponent<MudProgressLinear>(55);
                    content.AddComponentParameter(56, "Color", Color.Primary);
                    content.AddComponentParameter(57, "Indeterminate", true);
                    content.CloseComponent();
                }
                else if (_LoadError != null)
                {
                    content.OpenComponent<MudStack>(58);
                    content.AddComponentParameter(59, "AlignItems", (AlignItems?)AlignItems.Center);
                    content.AddComponentParameter(60, "Spacing", 4);
                    content.AddComponentParameter(61, "Class", "pa-8");
                    content.AddAttribute(62, "ChildContent", (RenderFragment)(stack =>
                    {
                        stack.OpenComponent<MudText>(63);
                        stack.AddComponentParameter(64, "Typo", Typo.h6);
                        stack.AddComponentParameter(65, "Color", Color.Error);
                        stack.AddAttribute(66, "ChildContent", (RenderFragment)(text => text.AddContent(67, L["PosUnreachable"].Value)));
                        stack.CloseComponent();

                        stack.OpenComponent<MudText>(69);
                        stack.AddComponentParameter(70, "Typo", Typo.body1);
                        stack.AddAttribute(71, "ChildContent", (RenderFragment)(text => text.AddContent(72, _LoadError)));
                        stack.CloseComponent();

                        stack.OpenComponent<MudButton>(74);
                        stack.AddComponentParameter(75, "Variant", Variant.Filled);
                        stack.AddComponentParameter(76, "Color", Color.Primary);
                        stack.AddComponentParameter(77, "StartIcon", Icons.Material.Filled.Refresh);
                        // Retry calls LoadAsync again for the same day.
                        stack.AddComponentParameter(78, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
                        stack.AddAttribute(79, "ChildContent", (RenderFragment)(text => text.AddContent(80, L["Retry"].Value)));
                        stack.CloseComponent();
                    }));
                    content.CloseComponent();
                }
                else
                {
                    content.OpenElement(81, "div");
                    content.AddAttribute(82, "class", "d-flex align-center flex-wrap");
                    // Reading Totals here evaluates it afresh on each render, giving three label
                    // and value blocks.
                    foreach ((string label, string value) in Totals)
                    {
                        content.OpenElement(83, "div");
                        content.AddAttribute(84, "class", "mr-6 my-1");
                        content.OpenComponent<MudText>(85);
                        content.AddComponentParameter(86, "Typo", Typo.caption);
                        content.AddComponentParameter(87, "Color", Color.Secondary);
                        content.AddAttribute(88, "ChildContent", (RenderFragment)(text => text.AddContent(89, label)));
                        content.CloseComponent();

                        content.OpenComponent<MudText>(91);
                        content.AddComponentParameter(92, "Typo", Typo.h6);
                        content.AddComponentParameter(93, "Class", "font-weight-bold");
                        content.AddComponentParameter(94, "Style", "font-variant-numeric: tabular-nums;");
                        content.AddAttribute(95, "ChildContent", (RenderFragment)(text => text.AddContent(96, value)));
                        content.CloseComponent();
                        content.CloseElement();
                    }

                    // The force close button appears only when data has loaded, and ml-auto pushes
                    // it to the right end of the totals row.
                    content.OpenComponent<MudButton>(97);
                    content.AddComponentParameter(98, "Variant", Variant.Outlined);
                    content.AddComponentParameter(99, "Color", Color.Error);
                    content.AddComponentParameter(100, "Class", "ml-auto");
                    content.AddComponentParameter(101, "StartIcon", Icons.Material.Filled.AlarmOff);
                    content.AddComponentParameter(102, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ForceCloseAsync));
                    content.AddAttribute(103, "ChildContent", (RenderFragment)(text => text.AddContent(104, L["ForceClose"].Value)));
                    content.CloseComponent();
                    content.CloseElement();

                    // Opening a row goes to OpenSummaryAsync, which reloads after its dialog
                    // closes. EmptyText is shown when the day has no summaries.
                    content.OpenComponent<SummaryTable>(105);
                    content.AddComponentParameter(106, "Items", _Summaries);
                    content.AddComponentParameter(107, "OnOpen", EventCallback.Factory.Create<UserTaskSummary>(this, OpenSummaryAsync));
                    content.AddComponentParameter(108, "EmptyText", L["NoTaskForDay"].Value);
                    content.AddComponentParameter(109, "Class", "mt-2");
                    content.CloseComponent();
                }

                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
