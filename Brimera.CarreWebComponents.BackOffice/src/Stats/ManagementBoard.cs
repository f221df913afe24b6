using Brimera.Objects;
using Brimera.Objects.Api.Universal.Payloads;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// The reads of the management board : backoffice stats, each tile cut to the months the manager
/// has typed its amounts for.
/// </summary>
public sealed class ManagementBoard
{
    /// <summary>The sums of one backoffice stat, and what they are worth in margin.</summary>
    private sealed record Amounts(
        WindowSummary Window, int Days, decimal Material, decimal Payroll, decimal Fixed,
        IReadOnlyList<Mode> Modes, decimal Seats, decimal Surface)
    {
        public decimal Ht => Window.Total.Ht;
        public decimal Ttc => Window.Total.Ttc;
        public decimal Commissions => Modes.Sum(mode => mode.Commission);
        public decimal MaterialRate => Ht == 0 ? 0 : Material / Ht;

        /// <summary>HT from a TTC amount, with the window's VAT mix.</summary>
        public decimal HtOf(decimal ttc) => Ttc == 0 ? 0 : ttc * Ht / Ttc;

        /// <summary>What a way of payment brings once material and commission are paid.</summary>
        public decimal Margin(Mode mode) => HtOf(mode.Ttc) * (1 - MaterialRate) - mode.Commission;

        /// <summary>What the ways of payment without a commission bring once material is paid.</summary>
        public decimal Rest => (Ht - Modes.Sum(mode => HtOf(mode.Ttc))) * (1 - MaterialRate);
    }

    /// <summary>One way of payment, its amount and what its commission made of it.</summary>
    private sealed record Mode(string Name, decimal Ttc, decimal Commission);

    private readonly ManagerInputs inputs;
    private readonly StatsPeriod period;

    public ManagementBoard(ManagerInputs inputs, StatsPeriod period)
    {
        this.inputs = inputs;
        this.period = period;
    }

    /// <summary>The period asked for.</summary>
    public StatsPeriod Period => period;

    /// <summary>Whether every amount a tile needs has been typed for some month.</summary>
    public bool Entered(string tile) =>
        tile != "hour-revenue"
        && ManagementTiles.Needs(tile).All(need =>
            inputs.Entries.Any(entry => entry.Value.HasValue
                                         && (need == "*commission" ? ManagerInputKeys.IsCommission(entry.Key) : entry.Key == need)));

    /// <summary>Whether the period asked for is a month or a week.</summary>
    public bool OnMonth => period.Kind is StatsPeriodKind.Month or StatsPeriodKind.Week;
    /// <summary>
    /// The month is the one of the period's last day, so on a week across two months it is the
    /// later one.
    /// </summary>
    private DateTime MonthStart => new DateTime(period.End.Year, period.End.Month, 1);
    private DateTime MonthEnd => MonthStart.AddMonths(1).AddDays(-1);

    /// <summary>The month read, on a month or a week : from the 1st to the day asked for.</summary>
    public (DateTime Begin, DateTime End)? MonthToDate => OnMonth ? (MonthStart, period.End) : null;

    /// <summary>The backoffice stats tiles need to be read for.</summary>
    public IReadOnlyList<(DateTime Begin, DateTime End)> Reads(IEnumerable<string> tiles)
    {
        var reads = new List<(DateTime Begin, DateTime End)>();
        foreach (var tile in tiles)
        {
            var range = tile switch
            {
                "break-even" => BreakEvenRange,
                "target" => MonthToDate,
                "hour-revenue" => null,
                _ => CoveredRange(tile, period.Begin, period.End)
            };
            // The period asked for itself is never added, nor a range twice, so only extra reads
            // are listed.
            if (range is { } wanted && wanted != (period.Begin, period.End) && !reads.Contains(wanted))
                reads.Add(wanted);
        }
        return reads;
    }

    /// <summary>The days of the window a tile is covered for, seen a month at a time : the whole of them, from one day to the next, or none.</summary>
    public (DateTime Begin, DateTime End)? CoveredRange(string tile, DateTime begin, DateTime end)
    {
        // Each covered month, clipped to the window, contiguous months merged.
        var runs = new List<(DateTime Begin, DateTime End)>();
        var month = new DateTime(begin.Year, begin.Month, 1);
        for (; month <= end; month = month.AddMonths(1))
        {
            if (!Covered(tile, month))
                continue;
            // The first month is clipped to the window's begin and the last to its end, so a
            // window from the 10th of March to the 5th of May covered in all three months gives
            // one run, 10 March to 5 May.
            var monthBegin = month < begin ? begin : month;
            var monthEnd = month.AddMonths(1).AddDays(-1);
            monthEnd = monthEnd > end ? end : monthEnd;
            // A month joins the previous run only when it starts the day after that run ends;
            // since months are walked in order, this merges neighbours only.
            if (runs.Count > 0 && runs[^1].End.AddDays(1) == monthBegin)
                runs[^1] = (runs[^1].Begin, monthEnd);
            else
                runs.Add((monthBegin, monthEnd));
        }
        // Only one contiguous run gives a range: covered months with a gap between them, or no
        // covered month, give null, so a tile never sums over a hole.
        return runs.Count == 1 ? runs[0] : null;
    }

    /// <summary>Whether a month has every need of the tile entered.</summary>
    private bool Covered(string tile, DateTime day)
    {
        var month = ManagerInputs.MonthOf(day);
        return ManagementTiles.Needs(tile).All(need => need == "*commission"
            ? CommissionTypes.Any(type => Commission(type, month).Rate != null || Commission(type, month).Fixed != null)
            : inputs.ValueFor(need, month) is not null);
    }

    /// <summary>The commission types the manager told, from the entries they live in.</summary>
    private IEnumerable<string> CommissionTypes => inputs.Entries
        .Where(entry => ManagerInputKeys.IsCommission(entry.Key))
        .Select(entry => entry.Key[(entry.Key.IndexOf(':') + 1)..]).Distinct();

    /// <summary>A commission type, both lines, for one month.</summary>
    private (decimal? Rate, decimal? Fixed) Commission(string type, string month) =>
        (inputs.ValueFor(ManagerInputKeys.CommissionRate(type), month),
         inputs.ValueFor(ManagerInputKeys.CommissionFixed(type), month));

    /// <summary>A manager's amount, for a day.</summary>
    private decimal? Value(string key, DateTime day) => inputs.ValueFor(key, ManagerInputs.MonthOf(day));

    /// <summary>The days of a span, in order.</summary>
    private static IEnumerable<DateTime> DaysOf(DateTime begin, DateTime end)
    {
        for (var day = begin.Date; day <= end.Date; day = day.AddDays(1))
            yield return day;
    }

    /// <summary>A monthly amount, prorated over the days of a span by the length of each day's month.</summary>
    private decimal Prorated(string key, DateTime begin, DateTime end) => DaysOf(begin, end)
        .Sum(day => (Value(key, day) ?? 0) / DateTime.DaysInMonth(day.Year, day.Month));

    /// <summary>The mean of an amount the manager enters per month, over the days of a span.</summary>
    private decimal Mean(string key, DateTime begin, DateTime end) => DaysOf(begin, end).Average(day => Value(key, day) ?? 0);

    /// <summary>What a backoffice stat sums to : material at the cost rate, day by day when every day is there, each way's commission, a rate and a fixed part, prorated payroll and fixed costs, the mean seats and surface.</summary>
    private Amounts? Read(WindowSummary? window)
    {
        if (window is null || !StatsBoardWindows.CarriesHt(window))
            return null;
        var begin = window.BeginDate.Date;
        var end = window.EndDate.Date;
        var days = (end - begin).Days + 1;
        // Material is taken day by day at each day's own month rate only when the window carries
        // one entry per day; otherwise the HT total is taken at the mean rate over the days, with
        // a month not entered counting as zero.
        var material = window.Days is { Count: var count } && count == days
            ? window.Days.Sum(day => day.Ht * (Value("material-cost-rate", day.Date) ?? 0) / 100m)
            : window.Total.Ht * Mean("material-cost-rate", begin, end) / 100m;
        var modes = (window.Payments ?? [])
            .Select(payment => (Payment: payment, Types: CommissionTypes
                .Where(type => (PaymentType.GetPaymentTypeLabel(type) ?? type) == payment.Name).ToList()))
            .Where(entry => entry.Types.Count > 0)
            .Select(payment =>
            {
                // Rates and fixed parts of every commission type labelled as this payment are
                // added, each a mean over the window's days, so a month without a value counts as
                // zero in the mean.
                var rate = payment.Types.Sum(type => Mean(ManagerInputKeys.CommissionRate(type), begin, end));
                var fixedPart = payment.Types.Sum(type => Mean(ManagerInputKeys.CommissionFixed(type), begin, end));
                // A payment whose types add to no rate and no fixed part is dropped, so its TTC
                // falls into the rest without a commission.
                return rate == 0 && fixedPart == 0
                    ? null
                    : new Mode(payment.Payment.Name, payment.Payment.Ttc, payment.Payment.Ttc * rate / 100m + payment.Payment.Count * fixedPart);
            })
            .Where(mode => mode is not null).Select(mode => mode!)
            .ToList();
        return new Amounts(window, days, material, Prorated("payroll", begin, end),
            Prorated("fixed-costs", begin, end), modes,
            Mean("seats", begin, end), Mean("surface", begin, end));
    }

    /// <summary>The days a tile is computed over : the break-even counts to the day asked for on a month grid, a week grid included ; everything else is covered a month at a time.</summary>
    public (DateTime Begin, DateTime End)? Range(string tile) => tile == "break-even"
        ? BreakEvenRange
        : CoveredRange(tile, period.Begin, period.End);

    /// <summary>Whether the computation stops short of the period asked for, so its range is named.</summary>
    public bool Partial(string tile) => tile != "target"
                                        && (!OnMonth || tile != "break-even")
                                        && (Range(tile) is { } range && range != (period.Begin, period.End));

    /// <summary>The amounts of the wanted window, the previous and the last year on the vs-reference's own range.</summary>
    private (Amounts? Current, Amounts? Previous, Amounts? LastYear) Triple(string tile, ManagementWindows windows)
    {
        var range = CoveredRange(tile, period.Begin, period.End);
        // Only a range covering the whole period asked for counts as whole; the previous and
        // last-year references are read only then, so the three figures always span comparable
        // days.
        var whole = range.HasValue && (!range.HasValue || range.GetValueOrDefault() == (period.Begin, period.End));
        return (range is { } wanted ? Read(windows.Read(wanted.Begin, wanted.End)) : null,
                Reference(windows.Previous), Reference(windows.LastYear));

        // A reference period is read only when it is covered whole on its own bounds; a partly
        // covered reference gives null rather than a figure on fewer days.
        Amounts? Reference((DateTime Begin, DateTime End) bounds) => whole
                                                                     && CoveredRange(tile, bounds.Begin, bounds.End) is { } reference
                                                                     && reference == bounds
            ? Read(windows.Read(bounds.Begin, bounds.End))
            : null;
    }

    private static ManagementLine Line(
        (Amounts? Current, Amounts? Previous, Amounts? LastYear) triple, Func<Amounts, decimal?> read) => new(
        triple.Current is { } current ? read(current) : null,
        triple.Previous is { } previous ? read(previous) : null,
        triple.LastYear is { } lastYear ? read(lastYear) : null);

    /// <summary>
    /// Ratios are in percent, and null when the whole is zero.
    /// </summary>
    private static decimal? Ratio(decimal part, decimal whole) => whole == 0 ? null : part / whole * 100;

    /// <summary>The payroll ratio : the prorated payroll over the earn HT.</summary>
    public (ManagementLine Now, decimal? Ht) PayrollRatio(ManagementWindows windows)
    {
        var triple = Triple("payroll-ratio", windows);
        return (Line(triple, amounts => Ratio(amounts.Payroll, amounts.Ht)), triple.Current?.Payroll);
    }

    /// <summary>The prime cost : material and payroll over the earn, with its materials ratio and its payroll ratio.</summary>
    public (ManagementLine Now, decimal? MaterialRate, ManagementLine PayrollNow) PrimeCost(ManagementWindows windows)
    {
        var triple = Triple("prime-cost", windows);
        // The material rate is given only when the current HT is not zero, so no division by zero
        // is shown as a rate.
        return (Line(triple, amounts => Ratio(amounts.Material + amounts.Payroll, amounts.Ht)),
            triple.Current is { Ht: not 0 } s ? s.MaterialRate * 100 : null,
            Line(triple, amounts => Ratio(amounts.Payroll, amounts.Ht)));
    }

    /// <summary>The prime cost's verdict, the management convention : from sixty to sixty-five.</summary>
    public static ManagementLevel PrimeCostLevel(decimal percent) => percent switch
    {
        < 60 => ManagementLevel.Good,
        <= 65 => ManagementLevel.Warning,
        _ => ManagementLevel.Bad
    };

    /// <summary>The result : what is left once material, payroll, fixed costs and commissions are paid, the fixed costs prorated.</summary>
    public (ManagementLine Now, decimal? Percent) Result(ManagementWindows windows)
    {
        var triple = Triple("result", windows);
        return (Line(triple, amounts => Result(amounts)),
            triple.Current is { } current ? Ratio(Result(current), current.Ht) : null);
    }

    private static decimal Result(Amounts a) => a.Ht - a.Material - a.Payroll - a.Fixed - a.Commissions;

    /// <summary>The commissions : their sum and its ratio to the TTC, then one line per way of payment, the biggest commission first.</summary>
    public (ManagementLine Now, decimal? Percent, IReadOnlyList<ManagementMode> Modes) PaymentCosts(
        ManagementWindows windows)
    {
        var triple = Triple("payment-costs", windows);
        var modes = (triple.Current?.Modes ?? []).OrderByDescending(mode => mode.Commission)
            .Select(mode => new ManagementMode(mode.Name,
                Line(triple, amounts => amounts.Modes.FirstOrDefault(m => m.Name == mode.Name)?.Commission ?? 0), null)).ToList();
        return (Line(triple, amounts => amounts.Commissions),
            triple.Current is { } current ? Ratio(current.Commissions, current.Ttc) : null,
            modes);
    }

    /// <summary>The channels : each way of payment's margin and its rate, and what the ways without a commission bring, in order of rate.</summary>
    public IReadOnlyList<ManagementMode> Channels(ManagementWindows windows)
    {
        var triple = Triple("channels", windows);
        if (triple.Current is not { } current || current.Ht == 0)
            return [];
        var modes = new List<ManagementMode>();
        modes.AddRange(current.Modes.Select(mode => new ManagementMode(mode.Name,
            Line(triple, amounts => amounts.Modes.FirstOrDefault(m => m.Name == mode.Name) is { } found
                ? amounts.Margin(found) : null),
            Ratio(current.Margin(mode), current.HtOf(mode.Ttc)))));
        modes.Add(new ManagementMode(null,
            Line(triple, amounts => amounts.Rest), (1 - current.MaterialRate) * 100));
        // The ways are listed by their margin rate, lowest first, the rest included.
        return modes.OrderBy(mode => mode.Rate).ToList();
    }

    /// <summary>The fill : the lunch covers and the evening covers over the seats of the open days.</summary>
    public (ManagementLine Lunch, ManagementLine Evening, decimal? Seats) Fill(ManagementWindows windows)
    {
        var triple = Triple("fill", windows);
        return (Line(triple, amounts => FillRate(amounts, false)),
            Line(triple, amounts => FillRate(amounts, true)), triple.Current?.Seats);
    }

    /// <summary>The surface : HT by square metre, and by square metre and year.</summary>
    public (ManagementLine Day, ManagementLine Year, decimal? Surface) SquareMeter(ManagementWindows windows)
    {
        var triple = Triple("square-meter", windows);
        return (
            Line(triple, a => a.Surface > 0 ? a.Ht / a.Surface : null),
            Line(triple, a => a.Surface > 0 ? a.Ht / a.Days * 365 / a.Surface : null),
            triple.Current?.Surface);
    }

    /// <summary>The break-even's days : on a month or a week, the month to the day asked for when that month is covered ; otherwise the covered range.</summary>
    private (DateTime Begin, DateTime End)? BreakEvenRange
    {
        get
        {
            if (!OnMonth)
                return CoveredRange("break-even", period.Begin, period.End);
            // On a month or a week the break-even counts from the 1st only when the month of the
            // day asked for is covered, and is null otherwise.
            return Covered("break-even", period.End) ? (MonthStart, period.End) : null;
        }
    }

    /// <summary>The break-even : the earn the margin must reach to pay payroll and fixed costs to the end of the period, and the day the earn reached it.</summary>
    public ManagementBreakEven? BreakEven(ManagementWindows windows)
    {
        var range = BreakEvenRange;
        if (range is not { } bounds || Read(windows.Read(bounds.Begin, bounds.End)) is not { } amounts)
            return null;
        var end = OnMonth ? MonthEnd : period.FullEnd;
        // Payroll and fixed costs are prorated from the range's begin to the end of the month, or
        // of the full period, not just to the day asked for, so the amount needed covers the whole
        // month.
        var payroll = Prorated("payroll", bounds.Begin, end) + Prorated("fixed-costs", bounds.Begin, end);
        // The margin rate counts commissions as well as material; with no HT yet it falls back to
        // the mean material rate alone, with no commission.
        var marginRate = 1 - (amounts.Ht > 0
            ? (amounts.Material + amounts.Commissions) / amounts.Ht
            : Mean("material-cost-rate", bounds.Begin, bounds.End) / 100);
        // With a margin rate of zero or below no amount can pay the costs, so the break-even
        // amount and its day stay null.
        var amount = marginRate > 0 ? payroll / marginRate : (decimal?)null;
        DateTime? date = null;
        if (amount is { } needed)
        {
            // The day is found on the window's own days, else on the days of the whole period cut
            // to the range, else on the range's last day with its total, so a date is still given
            // without daily detail.
            var days = amounts.Window.Days is { Count: > 0 } dine
                ? dine.Select(day => (day.Date.Date, day.Ht))
                : windows.Read(period.Begin, period.End)?.Days is { Count: > 0 } whole
                    ? whole.Where(day => day.Date.Date >= bounds.Begin && day.Date.Date <= bounds.End)
                        .Select(day => (day.Date.Date, day.Ht))
                    : [(bounds.End, amounts.Ht)];
            decimal earned = 0;
            foreach (var (day, ht) in days)
            {
                earned += ht;
                // The date is the first day on which the running HT reaches the amount needed; if
                // it never does, the date stays null.
                if (earned < needed)
                    continue;
                date = day;
                break;
            }
        }
        return new ManagementBreakEven(amount, amounts.Ht, date, bounds.End);
    }

    /// <summary>The target : its amount and what it has reached to the day the period asked for ran to.</summary>
    public ManagementTarget Target(ManagementWindows windows)
    {
        if (OnMonth || period.Kind == StatsPeriodKind.Month)
        {
            var amount = inputs.ValueFor("revenue-target", ManagerInputs.MonthOf(period.End));
            var reached = (OnMonth ? windows.Read(MonthStart, period.End) : windows.Read(period.Begin, period.End))
                is { } window && StatsBoardWindows.CarriesHt(window)
                    ? (decimal?)window.Total.Ht
                    : null;
            // Zero days left means the day asked for is the last of its month, which marks the
            // target as at the end.
            var daysLeft = DateTime.DaysInMonth(period.End.Year, period.End.Month) - period.End.Day;
            return new ManagementTarget(amount, reached, daysLeft, daysLeft == 0, 1, amount.HasValue ? 1 : 0);
        }
        // A range asked for : the targets of the months it cuts, prorated over the days it covers of
        // each one on a range ; what is reached is summed over the months that have a target.
        var whole = windows.Read(period.Begin, period.End);
        decimal? amounts = null;
        decimal? reachedHt = whole is not null && StatsBoardWindows.CarriesHt(whole) ? 0 : null;
        var months = 0;
        var targeted = 0;
        for (var month = new DateTime(period.Begin.Year, period.Begin.Month, 1);
             month <= period.FullEnd;
             month = month.AddMonths(1))
        {
            months++;
            if (inputs.ValueFor("revenue-target", ManagerInputs.MonthOf(month)) is not { } target)
                continue;
            targeted++;
            var ends = month.AddMonths(1).AddDays(-1);
            // On a range a month's target is prorated by the days the range covers of it: a 3,100
            // target for a 31-day month covered for 10 days adds 1,000.
            amounts = (amounts ?? 0) + target * (period.Kind == StatsPeriodKind.Range
                ? (((ends < period.End ? ends : period.End) - (month < period.Begin ? period.Begin : month)).Days + 1)
                    / (decimal)DateTime.DaysInMonth(month.Year, month.Month)
                : 1);
            // Reached HT is added only for months with a target, and stays null when the period's
            // window does not carry HT.
            if (reachedHt is null || whole is null)
                continue;
            reachedHt += whole.Days.Where(d => d.Date.Year == month.Year && d.Date.Month == month.Month)
                .Sum(d => d.Ht);
        }
        // Reached HT is given only when some month has a target.
        return new ManagementTarget(amounts, amounts is null ? null : reachedHt, 0, period.End == period.FullEnd,
            months, targeted);
    }

    private static decimal? FillRate(Amounts a, bool evening) =>
        a.Window.Total is { EveningGuests: { } evenings, OpenDays: > 0 and int days } && a.Seats > 0
            ? (evening ? evenings : a.Window.Total.Guests - evenings) / (a.Seats * days) * 100
            : null;
}
