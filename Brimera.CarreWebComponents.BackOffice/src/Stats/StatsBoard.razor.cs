using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Period;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Api.Universal.Payloads;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>The stats board: revenue by day and month, hours, sales types,
/// categories and users, for a month, a year or a chosen range, optionally compared
/// against the previous period or, for a chosen range, against last year.</summary>
[Authorize]
[Route("/stats")]
public partial class StatsBoard : ComponentBase, IDisposable
{
    [Inject] private BackOfficeFeatures Features { get; set; } = null!;
    [Inject] private StatsSource Source { get; set; } = null!;
    [Inject] private GuestCountVisibility GuestVisibility { get; set; } = null!;
    [Inject] private IServiceProvider Services { get; set; } = null!;
    [Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;
    [Inject] private IStringLocalizer<StatsText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>The start of the period a statistics link opens the board on.</summary>
    [SupplyParameterFromQuery(Name = "begin")]
    public DateTime? Begin { get; set; }

    /// <summary>The end of that period.</summary>
    [SupplyParameterFromQuery(Name = "end")]
    public DateTime? End { get; set; }

    /// <summary>Where this board was opened from, for the back button.</summary>
    [SupplyParameterFromQuery(Name = "back")]
    public string? BackTo { get; set; }

    /// <summary>The current period choice.</summary>
    private PeriodSelector.PeriodMode _Mode = PeriodSelector.PeriodMode.Month;
    /// <summary>
    /// Year and month start on the current UTC date; with no statistics link, initialisation may
    /// move them to the month of the latest closed day.
    /// </summary>
    private int _Year = DateTime.UtcNow.Year;
    private int _Month = DateTime.UtcNow.Month;
    /// <summary>
    /// Only read in the Custom mode, and only when both dates are set; otherwise the range falls
    /// back to the month or the year.
    /// </summary>
    private DateRange? _Dates;

    /// <summary>Whether the period is broken down by month rather than by day, for
    /// the charts and the table alike.</summary>
    private bool Monthly => StatsMath.UsesMonths(_Mode == PeriodSelector.PeriodMode.Year,
        Range.Start, Range.End);

    /// <summary>What a chosen range is compared against: nothing, the previous
    /// period or last year.</summary>
    private StatsComparison _CompareChoice;

    /// <summary>Whether a month or a year is compared against its previous period.</summary>
    private bool _ComparisonOn = true;

    /// <summary>Whether this holder may see sales by user; hidden until the role
    /// check has confirmed it.</summary>
    private bool _CanSeeUsers;

    /// <summary>Whether guest counts are shown.</summary>
    private bool _ShowGuests = true;

    /// <summary>The last read of the period; null while loading.</summary>
    private StatsView? _View;

    /// <summary>
    /// Starts true so the first render shows the progress bar before the first read has finished.
    /// </summary>
    private bool _Loading = true;
    /// <summary>
    /// Belongs to the latest read only; LoadAsync and Dispose cancel and dispose it before dropping
    /// it.
    /// </summary>
    private CancellationTokenSource? _ReadCancellation;

    /// <summary>The current period's first and last day: a chosen range as it is,
    /// otherwise the month or the year, ending at the last closed day when that
    /// falls inside it.</summary>
    private (DateTime Start, DateTime End) Range
    {
        get
        {
            // A range with a missing date is treated as no range, so the period falls back to the
            // month or the year held in _Year and _Month.
            if (_Mode == PeriodSelector.PeriodMode.Custom && _Dates is { Start: { } start, End: { } end })
                return (start.Date, end.Date);
            DateTime begin = _Mode == PeriodSelector.PeriodMode.Year
                ? new DateTime(_Year, 1, 1) : new DateTime(_Year, _Month, 1);
            // The last day of a month is the first of the next month less one day, so 1 February
            // 2024 gives 29 February 2024.
            DateTime full = _Mode == PeriodSelector.PeriodMode.Year
                ? new DateTime(_Year, 12, 31) : begin.AddMonths(1).AddDays(-1);
            // Through the most recent closed day, so a period still open is read
            // only up to there.
            DateTime last = Source.LastClosedDay is { } latest && latest >= begin && latest < full
                ? latest : full;
            // For example, month mode on March with 10 March as the last closed day gives 1 to 10
            // March, and a closed day after 31 March gives the whole month.
            return (begin, last);
        }
    }

    /// <summary>The current period on its own - a month by name, the year, or the two
    /// dates of a range.</summary>
    private string PeriodLabel
    {
        get
        {
            var (begin, end) = Range;
            return _Mode switch
            {
                PeriodSelector.PeriodMode.Custom => L["PeriodRange", begin.ToString("dd/MM/yyyy"), end.ToString("dd/MM/yyyy")],
                PeriodSelector.PeriodMode.Year => begin.ToString("yyyy"),
                _ => begin.ToString("MMMM yyyy"),
            };
        }
    }

    /// <summary>What the period is compared against, labelled the same way as the
    /// period itself, or null when there is no previous period.</summary>
    private string? PreviousLabel
    {
        get
        {
            WindowSummary? previous = _View?.Previous;
            if (previous is null) return null;
            return _Mode switch
            {
                PeriodSelector.PeriodMode.Custom => L["PeriodRange", previous.BeginDate.ToString("dd/MM/yyyy"), previous.EndDate.ToString("dd/MM/yyyy")],
                PeriodSelector.PeriodMode.Year => previous.BeginDate.ToString("yyyy"),
                _ => previous.BeginDate.ToString("MMMM yyyy"),
            };
        }
    }

    /// <summary>Why there is nothing to compare against, when the period was read
    /// but the read of its comparison did not succeed; null otherwise.</summary>
    private string? ComparisonProblem
    {
        get
        {
            // A problem is reported only when the period itself read Ready, no previous window
            // came back and the comparison read has a status other than Ready.
            if (_View is not { Status: StatsReadStatus.Ready, Previous: null } view
                || view.PreviousStatus is not { } status
                || status == StatsReadStatus.Ready)
                return null;
            // The localisation key is built from the status name, so each StatsReadStatus value
            // needs a matching "Comparison" resource entry.
            return L["Comparison" + status];
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // Followed from a statistics link: open on the period it covers.
        StatsLinkPeriod? link = StatsLinkPeriod.Of(Begin, End);
        if (link is not null)
        {
            // The link decides the mode, and its begin date sets the year, the month and the start
            // of the range together, so a switch of mode later keeps the same period.
            _Mode = link.Mode;
            (_Year, _Month, _Dates) = (link.Begin.Year, link.Begin.Month, new DateRange(link.Begin, link.End));
        }

        // Guest visibility and the role check run before the first read, because the read options
        // and the charts depend on them.
        _ShowGuests = await GuestVisibility.IsVisibleAsync();

        // Sales by user are shown from the manager role up.
        _CanSeeUsers = Services.GetService(typeof(IBackOfficeRole)) is IBackOfficeRole role
            && await role.ReachesAsync("Manager");

        // The first read uses the period from the link or the current UTC month; it may be
        // replaced just below.
        await LoadAsync();

        // With no link, open on the month of the latest closed day when that is
        // not the month shown.
        if (link is null && Source.LastClosedDay is { } day
            && (day.Year != _Year || day.Month != _Month))
        {
            _Year = day.Year;
            _Month = day.Month;
            await LoadAsync();
        }
    }

    /// <summary>Another period mode - month, year, or a chosen range.</summary>
    private void SelectMode(PeriodSelector.PeriodMode mode) => _Mode = mode;

    /// <summary>
    /// In Custom mode the two dates are kept as they are; otherwise only the year and the month of
    /// the start are used.
    /// </summary>
    private async Task SelectPeriodAsync((DateTime Start, DateTime End) range)
    {
        if (_Mode == PeriodSelector.PeriodMode.Custom)
            _Dates = new DateRange(range.Start, range.End);
        else
        {
            _Year = range.Start.Year; _Month = range.Start.Month;
            // A month after the last closed day opens on that day's month instead.
            if (_Mode == PeriodSelector.PeriodMode.Month && Source.LastClosedDay is { } latest
                && new DateTime(_Year, _Month, 1) > latest)
            {
                _Year = latest.Year;
                _Month = latest.Month;
            }
        }
        await LoadAsync();
    }

    /// <summary>What a chosen range is compared against; a new choice reloads.</summary>
    private Task SelectCompareAsync(StatsComparison choice)
    {
        _CompareChoice = choice;
        return LoadAsync();
    }

    /// <summary>Turns the comparison of a month or a year on or off, and reloads.</summary>
    private Task SelectComparisonOnAsync(bool on)
    {
        _ComparisonOn = on;
        return LoadAsync();
    }

    /// <summary>Reads the chosen period and, when a comparison is on, what it is
    /// compared against; a newer read cancels an older one.</summary>
    private async Task LoadAsync()
    {
        // Cancelling the previous read before starting a new one keeps a slow, older result from
        // overwriting a newer period.
        _ReadCancellation?.Cancel();
        _ReadCancellation?.Dispose();
        var cancellation = new CancellationTokenSource();
        _ReadCancellation = cancellation;
        _Loading = true;
        // The view is cleared so that the labels and figures of the previous period are not shown
        // during the read.
        _View = null;
        // Range already ends at the last closed day; the end date passed to Source below is the
        // full month or year instead.
        var (begin, end) = Range;
        // The unit the period is read in.
        StatsPeriodUnit unit = _Mode switch
        {
            PeriodSelector.PeriodMode.Month => StatsPeriodUnit.Month,
            PeriodSelector.PeriodMode.Year => StatsPeriodUnit.Year,
            _ => StatsPeriodUnit.Range,
        };
        // A chosen range is compared as chosen; a month or a year against its
        // previous period when the switch is on.
        StatsPeriodUnit? comparison = _Mode switch
            {
                PeriodSelector.PeriodMode.Custom => _CompareChoice is StatsComparison.None ? null : unit,
                _ => _ComparisonOn ? unit : null,
            };
        // User figures are requested only when the role check allowed them.
        var options = new StatsLoadOptions(Users: _CanSeeUsers, Hours: true,
            ComparisonUnit: comparison, ComparisonChoice: _CompareChoice, Categories: Features.CategoryChart);
        try
        {
            // Month and year are read to their last calendar day, not to the last closed day, and
            // the last argument is true for those two modes only.
            var view = await Source.LoadAsync(begin,
                _Mode == PeriodSelector.PeriodMode.Month ? new DateTime(_Year, _Month, 1).AddMonths(1).AddDays(-1)
                : _Mode == PeriodSelector.PeriodMode.Year ? new DateTime(_Year, 12, 31)
                : end, options, cancellation.Token, _Mode != PeriodSelector.PeriodMode.Custom);
            // A read that finished after being superseded leaves its result unused.
            if (!cancellation.IsCancellationRequested)
                _View = view;
        }
        catch (OperationCanceledException) when (cancellation.IsCancellationRequested) { }
        finally
        {
            // Only the latest read clears the loading flag, so an older read that ends late cannot
            // hide the progress bar of a newer one.
            if (ReferenceEquals(_ReadCancellation, cancellation))
                _Loading = false;
        }
    }
}
