/*
 * Lists a year's archived Z reports one month at a time and launches the day, month, date-range,
 * per-machine and archived-ticket views from them. Each load first fetches only the chosen month
 * so the table fills quickly. It then fetches the whole year in the background so the period bar
 * can show counts and month changes need no new request. A generation counter drops any response
 * that belongs to a load that has since been superseded. Before opening a ticket, the year, month,
 * machine filter and report are written to ListState, and OnInitializedAsync reads them back once
 * so that returning lands on the same row.
 */
namespace Brimera.CarreWebComponents.BackOffice.ZReports;

using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

/// <summary>
/// Served at /zreports and only rendered for a user that ASP.NET Core authorization accepts.
/// </summary>
[Authorize]
[Route("/zreports")]
public class ZReportList : ComponentBase
{
    /// <summary>
    /// Its Last tuple is written by OpenReport before navigating away and is read and cleared by
    /// OnInitializedAsync on return.
    /// </summary>
    [Inject] private ZReportListState ListState { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private NavigationOrchestratorService Navigation { get; set; }
    /// <summary>
    /// Both the month request and the background year request go through
    /// GetCashDrawerReportsApiAsync; they differ only in the Month field of the filter.
    /// </summary>
    [Inject] private ZReportApiService ZReportApi { get; set; }
    [Inject] private IStringLocalizer<ZReportsText> L { get; set; }
    /// <summary>
    /// Used only to format SalesAmount in the table's amount column.
    /// </summary>
    [Inject] private EstablishmentCurrency Currency { get; set; }

    /// <summary>
    /// The period starts at today's year and month unless a restored state or a dashboard link
    /// overrides it in OnInitializedAsync.
    /// </summary>
    private int _Year = DateTime.Today.Year;
    private int _Month = DateTime.Today.Month;
    /// <summary>
    /// Set only once the background year request succeeds; while it is null, SelectPeriodAsync
    /// reloads even when the year is unchanged.
    /// </summary>
    private int? _LoadedYear;
    /// <summary>
    /// Holds only the month's reports after LoadAsync and the whole year after LoadYearAsync, so
    /// CountForMonth and Machines change when the year arrives.
    /// </summary>
    private List<CashDrawerReport> _Reports = new();
    /// <summary>
    /// Bumped by each LoadAsync; a response whose captured value no longer matches is ignored, so a
    /// slow answer for an earlier year cannot overwrite a newer one.
    /// </summary>
    private int _Generation;
    /// <summary>
    /// Starts true so the very first render shows the progress bar instead of an empty table.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Compared by reference in Select and in the row class, so it must be one of the objects
    /// currently held in _Reports.
    /// </summary>
    private CashDrawerReport _Selected;
    /// <summary>
    /// Null means every machine; otherwise it is compared with MachineOf, which falls back to the
    /// cash drawer code when the machine name is blank.
    /// </summary>
    private string _Machine;
    /// <summary>
    /// Non-null only after a failed month request; it makes the list area show a warning instead of
    /// the table.
    /// </summary>
    private string _Error;

    /// <summary>
    /// Together with End, handed to StatsLinkPeriod.Of; only the begin year and month of the parsed
    /// period are used.
    /// </summary>
    [SupplyParameterFromQuery(Name = "begin")]
    public DateTime? Begin { get; set; }

    [SupplyParameterFromQuery(Name = "end")]
    public DateTime? End { get; set; }

    // Back target, passed in the query.
    [SupplyParameterFromQuery(Name = "back")]
    public string BackTo { get; set; }

    /// <summary>
    /// Two entry paths: a return from an archived ticket restores the saved state, otherwise a
    /// dashboard link or today picks the period; either path ends in exactly one LoadAsync.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Returning from a Z ticket : the state restores the period, the
        // shown POS and the ticket, and _Reports is re-read.
        if (ListState.Last is { } last)
        {
            // Cleared before loading so the saved state is used once and a later visit to the list
            // starts fresh.
            ListState.Last = null;
            (_, _Month, _Machine, _, _) = last;
            // After this returns, _Selected holds the month's first report; the year load runs on
            // behind it.
            await LoadAsync(last.Item1);
            // The lookup matches both report number and cash drawer code, since numbers can repeat
            // across drawers; when the ticket is not in the month, the first report chosen by
            // LoadAsync stays selected.
            _Selected = _Reports.FirstOrDefault(r => r.ReportNumber == last.Item5 && r.CashDrawerCode == last.Item4)
                        ?? _Selected;
            return;
        }

        // Arriving from the dashboard : the date the link carries, if it parses,
        // wins over the current date.
        if (StatsLinkPeriod.Of(Begin, End) is { } period)
        {
            (_Year, _Month) = (period.Begin.Year, period.Begin.Month);
        }

        // Either today's year or the year from the dashboard link; _Month was set alongside it.
        await LoadAsync(_Year);
    }

    // A click on a month button loads that month's year when it is not loaded yet.
    private async Task SelectPeriodAsync((DateTime Begin, DateTime End) range)
    {
        // Set before any load, because LoadAsync sends _Month in its month request.
        _Month = range.Begin.Month;

        // Also true while the year is still loading (_LoadedYear null), so a click then restarts
        // the load and the pending year answer is dropped by the generation check.
        if (range.Begin.Year != _LoadedYear)
        {
            // A reload already selects the first report of the month; the line below repeats that
            // for the case without a reload.
            await LoadAsync(range.Begin.Year);
        }

        // When the year was already loaded no request is made, and the month filter over _Reports
        // alone supplies the new list.
        _Selected = MonthReports.FirstOrDefault();
    }

    // The selected month's reports, earliest close first.
    private List<CashDrawerReport> MonthReports => _Reports
        .Where(r => ZReportPeriod.IsInMonth(r, _Month)
                    && (_Machine is null || MachineOf(r) == _Machine))
        .OrderBy(ClosedOf)
        .ToList();

    // Loads the selected month's reports, then the whole year behind them.
    private async Task LoadAsync(int year)
    {
        // Captured before the await so the check after it can tell whether another load started
        // while this one waited.
        int generation = ++_Generation;
        // Assigned before the request so the period bar and band title show the new year during
        // loading.
        _Year = year;
        _Loading = true;
        _Error = null;
        // Selection and _LoadedYear are cleared so the action bar and month clicks do not act on
        // the previous year while this one loads.
        _Selected = null;
        _LoadedYear = null;

        // Only the chosen month is requested here; an empty CashDrawerCode is sent in the filter,
        // and machine filtering happens on the client through _Machine.
        ApiResult<List<CashDrawerReport>> result = await ZReportApi.GetCashDrawerReportsApiAsync(new CashDrawerReportFilter
        {
            Year = year,
            Month = _Month,
            CashDrawerCode = string.Empty
        });

        // A newer LoadAsync has started, so this result and its loading flag belong to that newer
        // call and are left alone.
        if (generation != _Generation)
        {
            return;
        }

        _Loading = false;

        // On failure the list is emptied and the year load is never started, so _LoadedYear stays
        // null and the next month click tries again.
        if (!result.IsSuccess)
        {
            _Reports = [];
            _Error = ApiMessages.ForDisplay(result.ErrorMessage);
            return;
        }

        // A null payload counts as no reports; the year filter drops any entry ZReportPeriod
        // places outside the requested year.
        _Reports = (result.Data ?? [])
            .Where(r => ZReportPeriod.IsInYear(r, year))
            .ToList();

        _Selected = MonthReports.FirstOrDefault();
        // Started without awaiting, so the caller's render shows the month while the year request
        // runs; it receives the generation so it can discard itself if another load starts.
        LoadYearAsync(year, generation);
    }

    // The year total for the counts of the period bar, loaded behind the month search.
    private async Task LoadYearAsync(int year, int generation)
    {
        // Same request as the month one except Month is -1; its result replaces the month list and
        // feeds the per-month counts.
        ApiResult<List<CashDrawerReport>> result = await ZReportApi.GetCashDrawerReportsApiAsync(new CashDrawerReportFilter
        {
            Year = year,
            Month = -1,
            CashDrawerCode = string.Empty
        });

        // A failed year request leaves the month list and error state as they are; _LoadedYear
        // stays null, so the next month click reloads.
        if (generation != _Generation || !result.IsSuccess)
        {
            return;
        }

        // Read before _Reports is replaced, because the user may have clicked another row while
        // this request was running.
        var selected = _Selected;
        _Reports = (result.Data ?? [])
            .Where(r => ZReportPeriod.IsInYear(r, year))
            .ToList();

        // The only assignment of a year here, marking that _Reports now covers every month of that
        // year.
        _LoadedYear = year;

        // Keeps the selected report when the year still holds it.
        _Selected = _Reports.FirstOrDefault(r => r.ReportNumber == selected?.ReportNumber && r.CashDrawerCode == selected?.CashDrawerCode)
                    ?? MonthReports.FirstOrDefault();

        // This runs after the event handler that started LoadAsync has finished, so no automatic
        // render follows; InvokeAsync runs StateHasChanged on the renderer's context.
        await InvokeAsync(StateHasChanged);
    }

    // A single click selects ; a click on the selected line opens its archived Z.
    private void Select(CashDrawerReport report)
    {
        // Reference equality with the current selection, so a second click on the highlighted row
        // opens it, while a click on any other row only moves the highlight.
        if (report == _Selected)
        {
            OpenReport(report);
            return;
        }

        _Selected = report;
    }

    // The cash register image of an action bar button.
    private static string CaisseImage(string name) =>
        $"_content/Brimera.CarreWebComponents.BackOffice/images/caisse/{name}.png";

    /// <summary>
    /// Saves the list position and leaves for the archived ticket page; callers must pass a
    /// non-null report, since its code and number are read.
    /// </summary>
    private void OpenReport(CashDrawerReport report)
    {
        // ListState.Back returns here, on the same month, machine filter and report.
        ListState.Last = (_Year, _Month, _Machine, report.CashDrawerCode, report.ReportNumber);
        // Both segments are escaped so a code or number containing a slash or space stays a single
        // path segment; the relative path is resolved against the app's base URI.
        NavigationManager.NavigateTo(
            $"zreports/archived/{Uri.EscapeDataString(report.CashDrawerCode)}/{Uri.EscapeDataString(report.ReportNumber)}");
    }

    // The selected report's day, or today when none is selected.
    private Task OpenDayReportAsync()
    {
        // DayOf prefers the archived date and falls back to the close date; with no selection the
        // report covers today.
        DateTime day = _Selected is null ? DateTime.Today : DayOf(_Selected);

        // The range is half-open: a day D is sent as BeginDate D and EndDate D plus one day.
        return ZReportDialog.ShowAsync(
            DialogService,
            new ZReportRequest
            {
                ZReportType = EZReportType.Day,
                BeginDate = day,
                EndDate = day.AddDays(1),
                CashDrawerPosMachineName = PosMachineFilter
            },
            L["DayReportOf", day.ToString("d")]);
    }

    // The selected machine feeds the day and month reports, dropped when no report carries it.
    private string PosMachineFilter => _Machine is not null && _Reports.Any(r => r.PosMachineName == _Machine) ? _Machine : null;

    // Searches a ticket in the selected period.
    private Task SearchTicketAsync() => ZTicketSearchDialog.ShowAsync(DialogService, _Year, _Month);

    // The Z per machine around the selected report.
    private Task OpenMachineReportAsync()
    {
        // ZReportPeriod.MachineReport builds the request from the selection, the usable machine
        // filter and the current period; the title below adapts to the type it returns.
        ZReportRequest request = ZReportPeriod.MachineReport(_Selected, PosMachineFilter, _Year, _Month);
        // A request without a machine name is labelled with the localized all-machines text.
        string machine = request.CashDrawerPosMachineName ?? L["AllMachines"].Value;
        // EndDate is exclusive, so the last day shown in the title is one day before it; the
        // request is expected to carry both dates.
        DateTime lastDay = request.EndDate.Value.AddDays(-1);

        // A day request gets a single-date title, and any other type a begin-to-last-day range.
        LocalizedString title = request.ZReportType == EZReportType.Day
            ? L["ZPerMachineDayOf", machine, request.BeginDate.Value.ToString("d")]
            : L["ZPerMachineOf", machine, request.BeginDate.Value.ToString("d"), lastDay.ToString("d")];

        return ZReportDialog.ShowAsync(DialogService, request, title);
    }

    /// <summary>
    /// The whole selected month, sent with the machine filter only when some loaded report has that
    /// machine.
    /// </summary>
    private Task OpenMonthReportAsync()
    {
        DateTime begin = new(_Year, _Month, 1);
        // AddMonths rolls the year over, so December gives January 1 of the next year as the
        // exclusive end, and the title shows end minus one day, the month's last day.
        DateTime end = begin.AddMonths(1);

        return ZReportDialog.ShowAsync(
            DialogService,
            new ZReportRequest
            {
                ZReportType = EZReportType.Month,
                BeginDate = begin,
                EndDate = end,
                CashDrawerPosMachineName = PosMachineFilter
            },
            L["PeriodicReport", begin.ToString("d"), end.AddDays(-1).ToString("d")]);
    }

    /// <summary>
    /// Asks for a range first, then opens the date report for it.
    /// </summary>
    private async Task OpenDateReportAsync()
    {
        (DateTime begin, DateTime end)? range = await DateRangeDialog.AskAsync(DialogService, L["DateReport"]);

        // The pattern matches only a returned range; a null result from the dialog leaves without
        // opening a report.
        if (range is (var rangeBegin, var rangeEnd))
        {
            // rangeEnd is the last day of the selection ; the request end is exclusive.
            await ZReportDialog.ShowAsync(
                DialogService,
                new ZReportRequest
                {
                    ZReportType = EZReportType.Date,
                    BeginDate = rangeBegin,
                    EndDate = rangeEnd.AddDays(1),
                    CashDrawerPosMachineName = PosMachineFilter
                },
                L["PeriodicReport", rangeBegin.ToString("d"), rangeEnd.ToString("d")]);
        }
    }

    // The machines of the year, sorted, for the machine selector.
    private List<string> Machines => _Reports
        .Select(MachineOf)
        .Distinct()
        .Order()
        .ToList();

    // The close date when the server gave one, else its last modification date.
    private static DateTime ClosedOf(CashDrawerReport report) => report.ClosedDate ?? report.xModifiedDate;

    // The report's business day : its archived date, else its close day.
    private static DateTime DayOf(CashDrawerReport report) => report.ArchivedDate?.Date ?? ClosedOf(report).Date;

    // The POS machine name ; the cash drawer code when absent.
    private static string MachineOf(CashDrawerReport report) => !string.IsNullOrWhiteSpace(report.PosMachineName)
        ? report.PosMachineName
        : report.CashDrawerCode;

    // The number of reports in the given month, shown against it in the month bar.
    private int CountForMonth(int month) => ZReportPeriod.CountForMonth(_Reports, month);

    /// <summary>
    /// The render tree is built by hand; every sequence number is a fixed constant per source
    /// position, which Blazor's diffing relies on, so items rendered in a loop reuse the same
    /// numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        // Sets the browser tab title through PageTitle to the localized page title.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["Title"].Value)));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");

        builder.OpenComponent<AppContent>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<PageHeader>(6);
            content.AddComponentParameter(7, "Title", L["Title"].Value);
            content.AddAttribute(8, "LeftSection", (RenderFragment)(left =>
            {
                left.OpenComponent<HeaderButton>(9);
                left.AddComponentParameter(10, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>");
                left.AddComponentParameter(11, "Label", L["Back"].Value);
                // Leaves through BackOfficeNavigation.BackAsync with the back target taken from
                // the query string.
                left.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation, BackTo)));
                left.CloseComponent();
            }));
            content.AddAttribute(13, "RightSection", (RenderFragment)(right =>
            {
                right.OpenComponent<HeaderButton>(14);
                right.AddComponentParameter(15, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.69-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>");
                right.AddComponentParameter(16, "Label", L["Refresh"].Value);
                // Refresh reloads the current year from the month request onward, which also
                // resets the selection to the month's first report.
                right.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, () => LoadAsync(_Year)));
                right.CloseComponent();
                right.AddMarkupContent(18, "\r\n            ");

                right.OpenComponent<OptionsPanel>(19);
                right.AddComponentParameter(20, "Label", L["Options"].Value);
                right.AddComponentParameter(21, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>");
                right.AddAttribute(22, "ChildContent", (RenderFragment)(options =>
                {
                    options.OpenComponent<OptionsPanelItem>(23);
                    options.AddComponentParameter(24, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>");
                    options.AddComponentParameter(25, "Label", L["SearchTicket"].Value);
                    options.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create(this, SearchTicketAsync));
                    options.CloseComponent();
                    options.AddMarkupContent(27, "\r\n                ");

                    options.OpenComponent<OptionsPanelItem>(28);
                    options.AddComponentParameter(29, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 18c1.1 0 1.99-.9 1.99-2L22 6c0-1.1-.9-2-2-2H4c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2H0v2h24v-2h-4zM4 6h16v10H4V6z\"/>");
                    options.AddComponentParameter(30, "Label", L["ZPerMachine"].Value);
                    // Reads _Selected, which may be null, and PosMachineFilter when clicked.
                    options.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create(this, OpenMachineReportAsync));
                    options.CloseComponent();
                }));
                right.CloseComponent();
            }));
            content.CloseComponent();
            content.AddMarkupContent(32, "\r\n\r\n    ");

            // The bar receives a per-month count through CountForMonth; until the year load
            // completes, only the loaded month has a non-zero count.
            content.OpenComponent<PeriodSelector>(33);
            content.AddComponentParameter(34, "Year", _Year);
            content.AddComponentParameter(35, "Month", _Month);
            content.AddComponentParameter(36, "GetValueForMonth", new Func<int, int>(CountForMonth));
            // Month changes go through SelectPeriodAsync, which reloads only when the year differs
            // or has not finished loading.
            content.AddComponentParameter(37, "OnPeriodChanged", EventCallback.Factory.Create<(DateTime, DateTime)>(this, SelectPeriodAsync));
            content.CloseComponent();
            content.AddMarkupContent(38, "\r\n\r\n    ");

            content.OpenElement(39, "div");
            content.AddAttribute(40, "class", "zl-band");
            content.OpenElement(41, "span");
            content.AddAttribute(42, "class", "zl-band-title");
            // The month name follows the current culture, then is uppercased with invariant rules.
            content.AddContent(43, L["AllReports", new DateTime(_Year, _Month, 1).ToString("MMMM yyyy").ToUpperInvariant()].Value);
            content.CloseElement();
            content.AddMarkupContent(44, "\r\n        ");

            // Clearable lets the user reset the value to null, which shows all machines again.
            content.OpenComponent<MudSelect<string>>(45);
            content.AddComponentParameter(46, "Placeholder", L["Machine"].Value);
            content.AddComponentParameter(47, "Clearable", true);
            content.AddComponentParameter(48, "Variant", Variant.Outlined);
            content.AddComponentParameter(49, "Margin", Margin.Dense);
            content.AddComponentParameter(50, "Class", "zl-machine");
            content.AddComponentParameter(51, "Value", _Machine);
            // Keeps the highlighted report if it survives the new machine filter, otherwise moves
            // to the first report shown, or null when none remain.
            content.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                _Machine = value;
                List<CashDrawerReport> shown = MonthReports;
                _Selected = shown.Contains(_Selected) ? _Selected : shown.FirstOrDefault();
            }));
            content.AddAttribute(53, "ChildContent", (RenderFragment)(items =>
            {
                // Built from _Reports, so during the month-only phase the list holds just that
                // month's machines.
                foreach (string machine in Machines)
                {
                    items.OpenComponent<MudSelectItem<string>>(54);
                    items.AddComponentParameter(55, "Value", machine);
                    items.AddAttribute(56, "ChildContent", (RenderFragment)(item => item.AddContent(57, machine)));
                    items.CloseComponent();
                }
            }));
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(58, "\r\n\r\n    ");

            content.OpenElement(59, "div");
            content.AddAttribute(60, "class", "zl-body");
            content.OpenElement(61, "div");
            content.AddAttribute(62, "class", "zl-list");

            // Exactly one of the progress bar, the warning or the table is shown, in that order of
            // priority.
            if (_Loading)
            {
                content.OpenComponent<MudProgressLinear>(63);
                content.AddComponentParameter(64, "Color", Color.Primary);
                content.AddComponentParameter(65, "Indeterminate", true);
                content.CloseComponent();
            }
            else if (_Error is not null)
            {
                content.OpenComponent<MudAlert>(66);
                content.AddComponentParameter(67, "Severity", Severity.Warning);
                content.AddComponentParameter(68, "Dense", true);
                content.AddComponentParameter(69, "Class", "ma-2");
                content.AddAttribute(70, "ChildContent", (RenderFragment)(alert => alert.AddContent(71, L["Error", _Error].Value)));
                content.CloseComponent();
            }
            else
            {
                // Computed once so the table rows and the empty-list message below use the same
                // list.
                List<CashDrawerReport> reports = MonthReports;

                content.OpenComponent<MudSimpleTable>(72);
                content.AddComponentParameter(73, "Dense", true);
                content.AddComponentParameter(74, "Elevation", 0);
                content.AddComponentParameter(75, "FixedHeader", true);
                content.AddComponentParameter(76, "Class", "zl-table");
                content.AddAttribute(77, "ChildContent", (RenderFragment)(table =>
                {
                    table.OpenElement(78, "thead");
                    table.OpenElement(79, "tr");
                    table.OpenElement(80, "th");
                    table.AddContent(81, L["ArchivedDate"].Value);
                    table.CloseElement();
                    table.AddMarkupContent(82, "\r\n                            ");
                    table.OpenElement(83, "th");
                    table.AddContent(84, L["ClosedDate"].Value);
                    table.CloseElement();
                    table.AddMarkupContent(85, "\r\n                            ");
                    table.OpenElement(86, "th");
                    table.AddContent(87, L["Number"].Value);
                    table.CloseElement();
                    table.AddMarkupContent(88, "\r\n                            ");
                    table.OpenElement(89, "th");
                    table.AddContent(90, L["Machine"].Value);
                    table.CloseElement();
                    table.AddMarkupContent(91, "\r\n                            ");
                    table.OpenElement(92, "th");
                    table.AddAttribute(93, "class", "zl-amount");
                    table.AddContent(94, L["SalesAmount"].Value);
                    table.CloseElement();
                    table.AddMarkupContent(95, "\r\n                            ");
                    table.OpenElement(96, "th");
                    table.AddContent(97, L["Status"].Value);
                    table.CloseElement();
                    table.AddMarkupContent(98, "\r\n                            ");
                    table.OpenElement(99, "th");
                    table.AddContent(100, L["Comment"].Value);
                    table.CloseElement();
                    table.CloseElement();
                    table.CloseElement();
                    table.AddMarkupContent(101, "\r\n                    ");

                    table.OpenElement(102, "tbody");
                    foreach (CashDrawerReport report in reports)
                    {
                        table.OpenElement(103, "tr");
                        // The highlight depends on reference equality with _Selected.
                        table.AddAttribute(104, "class", report == _Selected ? "zl-row zl-selected" : "zl-row");
                        // Each row passes its own report to Select, so a first click highlights it
                        // and a second click opens it.
                        table.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(report)));

                        table.OpenElement(106, "td");
                        // The archived date, or the close date when no archived date exists, shown
                        // with the short weekday name.
                        table.AddContent(107, DayOf(report).ToString("yyyy/MM/dd (ddd)"));
                        table.CloseElement();
                        table.AddMarkupContent(108, "\r\n                                ");

                        table.OpenElement(109, "td");
                        // ClosedOf falls back to the last modification date when the report has no
                        // close date.
                        table.AddContent(110, ClosedOf(report).ToString("yyyy/MM/dd HH:mm:ss"));
                        table.CloseElement();
                        table.AddMarkupContent(111, "\r\n                                ");

                        table.OpenElement(112, "td");
                        table.AddContent(113, report.ReportNumber);
                        table.CloseElement();
                        table.AddMarkupContent(114, "\r\n                                ");

                        table.OpenElement(115, "td");
                        table.AddContent(116, MachineOf(report));
                        table.CloseElement();
                        table.AddMarkupContent(117, "\r\n                                ");

                        table.OpenElement(118, "td");
                        // A missing amount is shown as "N/A" in the disabled text colour; a
                        // present amount is formatted by the establishment currency.
                        table.AddAttribute(119, "class", report.SalesAmount.HasValue ? "zl-amount" : "zl-amount mud-text-disabled");
                        table.AddContent(120, report.SalesAmount is decimal amount ? Currency.Format(amount) : "N/A");
                        table.CloseElement();
                        table.AddMarkupContent(121, "\r\n                                ");

                        table.OpenElement(122, "td");
                        // A null status leaves the cell empty, which the narrow-screen styles then
                        // hide.
                        table.AddContent(123, report.ClosedStatus?.Name);
                        table.CloseElement();
                        table.AddMarkupContent(124, "\r\n                                ");

                        table.OpenElement(125, "td");
                        // The PMS label is prepended to the comment when IsPmsOK is true; Trim
                        // drops the trailing space when the comment is empty or null.
                        table.AddContent(126, report.IsPmsOK ? $"{L["PmsOk"]} {report.Comment}".Trim() : report.Comment);
                        table.CloseElement();
                        table.CloseElement();
                    }
                    table.CloseElement();
                }));
                content.CloseComponent();

                // The table header still renders above this message when the month has no reports.
                if (reports.Count == 0)
                {
                    content.OpenComponent<MudText>(127);
                    content.AddComponentParameter(128, "Typo", Typo.body2);
                    content.AddComponentParameter(129, "Class", "pa-2");
                    content.AddAttribute(130, "ChildContent", (RenderFragment)(text => text.AddContent(131, L["NoReport"].Value)));
                    content.CloseComponent();
                }
            }

            content.CloseElement();
            content.AddMarkupContent(132, "\r\n\r\n        ");

            content.OpenElement(133, "div");
            content.AddAttribute(134, "class", "zl-bar");

            content.OpenElement(135, "button");
            content.AddAttribute(136, "type", "button");
            content.AddAttribute(137, "class", "zl-bar-btn");
            // Disabled while nothing is selected, so the click handler below does not hand
            // OpenReport a null report.
            content.AddAttribute(138, "disabled", _Selected is null);
            content.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenReport(_Selected)));
            content.OpenComponent<MudIcon>(140);
            content.AddComponentParameter(141, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>");
            content.AddComponentParameter(142, "Class", "zl-open");
            content.CloseComponent();
            content.OpenElement(143, "span");
            content.AddContent(144, L["OpenZ"].Value);
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(145, "\r\n            ");

            content.OpenElement(146, "button");
            content.AddAttribute(147, "type", "button");
            content.AddAttribute(148, "class", "zl-bar-btn");
            // Works with or without a selection, using today when none exists.
            content.AddAttribute(149, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDayReportAsync));
            content.OpenElement(150, "img");
            content.AddAttribute(151, "src", CaisseImage("RapportJour"));
            content.AddAttribute(152, "alt");
            content.CloseElement();
            content.OpenElement(153, "span");
            content.AddContent(154, L["DayReport"].Value);
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(155, "\r\n            ");

            content.OpenElement(156, "button");
            content.AddAttribute(157, "type", "button");
            content.AddAttribute(158, "class", "zl-bar-btn");
            // Always covers the full month shown by the band title, whichever report is selected.
            content.AddAttribute(159, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenMonthReportAsync));
            content.OpenElement(160, "img");
            content.AddAttribute(161, "src", CaisseImage("RapportMois"));
            content.AddAttribute(162, "alt");
            content.CloseElement();
            content.OpenElement(163, "span");
            content.AddContent(164, L["MonthReport"].Value);
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(165, "\r\n            ");

            content.OpenElement(166, "button");
            content.AddAttribute(167, "type", "button");
            content.AddAttribute(168, "class", "zl-bar-btn");
            // Opens the range dialog, which may be cancelled without any report being shown.
            content.AddAttribute(169, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDateReportAsync));
            content.OpenElement(170, "img");
            content.AddAttribute(171, "src", CaisseImage("RapportDate"));
            content.AddAttribute(172, "alt");
            content.CloseElement();
            content.OpenElement(173, "span");
            content.AddContent(174, L["DateReport"].Value);
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(175, "\r\n            ");

            content.OpenElement(176, "button");
            content.AddAttribute(177, "type", "button");
            content.AddAttribute(178, "class", "zl-bar-btn");
            // Leaves the list for the accounting export page without saving any list state, so
            // returning starts from the default period.
            content.AddAttribute(179, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("accounting-export")));
            content.OpenElement(180, "img");
            content.AddAttribute(181, "src", CaisseImage("Comptable64"));
            content.AddAttribute(182, "alt");
            content.CloseElement();
            content.OpenElement(183, "span");
            content.AddContent(184, L["AccountingExportButton"].Value);
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(185, "\r\n\r\n");

        // Styles are emitted inline with the component; below 600 pixels the action bar moves
        // above the list and each table row becomes a card: day and number on the first line,
        // close time across the second, machine, status and amount on the third, comment on the
        // fourth.
        builder.AddMarkupContent(186,
            "<style>\r\n" +
            "    .zl-band { display: flex; align-items: center; flex: none; min-height: 50px; padding: 0 8px; border-bottom: 1px solid var(--mud-palette-lines-default); background: var(--mud-palette-background-gray); }\r\n" +
            "    .zl-band-title { flex: 1 1 auto; font-size: 20px; font-weight: 700; text-align: center; }\r\n" +
            "    .zl-machine { flex: none; width: 180px; margin: 0; }\r\n" +
            "    .zl-body { display: grid; grid-template-columns: minmax(0, 1fr) 108px; flex: 1 1 0; min-height: 0; }\r\n" +
            "    .zl-list { min-height: 0; overflow-y: auto; background: var(--mud-palette-surface); }\r\n" +
            "    .zl-table.mud-simple-table table thead th { font-weight: 700; text-transform: uppercase !important; white-space: nowrap; }\r\n" +
            "    .zl-table td { font-size: 13px; }\r\n" +
            "    .zl-row { cursor: pointer; }\r\n" +
            "    .zl-table .zl-amount { text-align: right; white-space: nowrap; }\r\n" +
            "    .zl-table .zl-selected, .zl-table .zl-selected td { background: #0078D4; color: #FFFFFF; }\r\n" +
            "    .zl-bar { display: grid; grid-auto-rows: minmax(64px, 80px); align-content: start; padding: 4px 0; overflow-y: auto; background: var(--mud-palette-background-gray); }\r\n" +
            "    .zl-bar-btn { display: flex; flex-direction: column; align-items: center; justify-content: center; min-width: 0; margin: 4px; padding: 2px; border: 1px solid var(--mud-palette-lines-default); border-radius: 4px;\r\n" +
            "                  background: var(--mud-palette-surface); color: var(--mud-palette-text-primary); font: inherit; font-size: 12px; font-weight: 700; line-height: 1.15; text-align: center; text-transform: uppercase; cursor: pointer; }\r\n" +
            "    .zl-bar-btn img, .zl-bar-btn .zl-open { width: 24px; height: 24px; margin-bottom: 2px; }\r\n" +
            "    .zl-bar-btn:disabled { opacity: .4; cursor: default; }\r\n" +
            "    .ph-bar .hb-label { font-size: 12px !important; text-transform: uppercase; }\r\n" +
            "    .ph-bar .mud-icon-root { font-size: 40px !important; }\r\n" +
            "\r\n" +
            "    @media (max-width: 599px) {\r\n" +
            "        .zl-band-title { font-size: 15px; }\r\n" +
            "        .zl-machine { width: 130px; }\r\n" +
            "        .zl-body { display: flex; flex-direction: column; overflow-y: auto; }\r\n" +
            "        .zl-bar { order: -1; display: flex; flex-wrap: wrap; flex: none; padding: 0; }\r\n" +
            "        .zl-bar-btn { flex: 1 1 0; min-width: 72px; min-height: 56px; font-size: 10px; }\r\n" +
            "        .zl-list { overflow: visible; }\r\n" +
            "        .zl-table.mud-simple-table table, .zl-table.mud-simple-table table tbody { display: block; width: 100%; }\r\n" +
            "        .zl-table.mud-simple-table table thead { display: none; }\r\n" +
            "        .zl-table.mud-simple-table table tbody tr { display: grid; grid-template-columns: auto minmax(0, 1fr) auto; padding: 4px 8px; border-bottom: 1px solid var(--mud-palette-lines-default); }\r\n" +
            "        .zl-table.mud-simple-table table tbody td { display: block; height: auto; padding: 0 8px 0 0; border: 0; min-width: 0; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:empty { display: none; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:nth-child(1) { grid-column: 1; grid-row: 1; font-weight: 700; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:nth-child(3) { grid-column: 3; grid-row: 1; font-weight: 700; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:nth-child(2) { grid-column: 1 / -1; grid-row: 2; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:nth-child(4) { grid-column: 1; grid-row: 3; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:nth-child(5) { grid-column: 3; grid-row: 3; font-weight: 700; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:nth-child(6) { grid-column: 2; grid-row: 3; }\r\n" +
            "        .zl-table.mud-simple-table table tbody td:nth-child(7) { grid-column: 1 / -1; grid-row: 4; }\r\n" +
            "    }\r\n" +
            "</style>");
    }
}
