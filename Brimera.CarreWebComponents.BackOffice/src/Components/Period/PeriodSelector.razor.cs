using Microsoft.AspNetCore.Components;

namespace Brimera.Blazor.Core.Period;

public partial class PeriodSelector
{
    /// <summary>Les façons de choisir une période.</summary>
    public enum PeriodMode
    {
        Month,
        Year,
        /// <summary>Des dates choisies.</summary>
        Custom,
        /// <summary>Même mode que <see cref="Custom"/>, sous le nom que d'autres pages lui donnent.</summary>
        CustomRange = Custom,
        /// <summary>Des dates venues d'ailleurs (un lien), ni un mois ni une année entière.</summary>
        Free,
    }

    private PeriodMode _Mode = PeriodMode.Month;
    private int _Year = DateTime.Today.Year;
    private int _Month = DateTime.Today.Month;
    private DateTime? _Start;
    private DateTime? _End;
    private (int Year, int Month, DateTime? Start, DateTime? End) _Given;

    [Parameter] public int Year { get; set; }
    [Parameter] public int Month { get; set; }
    [Parameter] public bool ShowValues { get; set; } = true;
    /// <summary>La valeur montrée sous chaque mois de la barre (zéro sans elle).</summary>
    [Parameter] public Func<int, int> GetValueForMonth { get; set; }
    /// <summary>Montre le choix du mode ; sans effet quand la page impose <see cref="CurrentMode"/>.</summary>
    [Parameter] public bool ShowModeToggle { get; set; }
    [Parameter] public bool AllowYear { get; set; }
    /// <summary>Mode imposé par la page (choisi ailleurs, par exemple par <see cref="PeriodModeMenuItems"/>).</summary>
    [Parameter] public PeriodMode? CurrentMode { get; set; }
    [Parameter] public EventCallback<PeriodMode> CurrentModeChanged { get; set; }
    [Parameter] public DateTime? CustomStart { get; set; }
    [Parameter] public DateTime? CustomEnd { get; set; }
    [Parameter] public DateTime? MaxDate { get; set; }
    [Parameter] public bool BorderBottom { get; set; } = true;
    /// <summary>La période choisie : premier et dernier jour, compris.</summary>
    [Parameter] public EventCallback<(DateTime, DateTime)> OnPeriodChanged { get; set; }

    private PeriodMode Mode => CurrentMode ?? _Mode;

    private bool IsCustom => Mode is PeriodMode.Custom or PeriodMode.Free;

    protected override void OnParametersSet()
    {
        // Les valeurs de la page ne remplacent le choix en cours que lorsqu'elles changent.
        var given = (Year, Month, CustomStart, CustomEnd);
        if (given == _Given)
            return;
        _Given = given;
        if (Year > 0)
            _Year = Year;
        if (Month is >= 1 and <= 12)
            _Month = Month;
        _Start = CustomStart;
        _End = CustomEnd;
    }

    /// <summary>Premier et dernier jour d'un mois.</summary>
    public static (DateTime, DateTime) MonthRange(int year, int month)
    {
        var first = new DateTime(year, month, 1);
        return (first, first.AddMonths(1).AddDays(-1));
    }

    /// <summary>Premier et dernier jour d'une année.</summary>
    public static (DateTime, DateTime) YearRange(int year) => (new DateTime(year, 1, 1), new DateTime(year, 12, 31));

    private async Task SelectModeAsync(PeriodMode mode)
    {
        if (mode == _Mode)
            return;
        _Mode = mode;
        await CurrentModeChanged.InvokeAsync(mode);
        if (mode == PeriodMode.Month)
            await OnPeriodChanged.InvokeAsync(MonthRange(_Year, _Month));
        else if (mode == PeriodMode.Year)
            await OnPeriodChanged.InvokeAsync(YearRange(_Year));
        else if (_Start is { } start && _End is { } end)
            await OnPeriodChanged.InvokeAsync((start, end));
    }

    private Task SelectMonthAsync(int month)
    {
        _Month = month;
        return OnPeriodChanged.InvokeAsync(MonthRange(_Year, month));
    }

    private Task SelectYearAsync(int year)
    {
        _Year = year;
        return OnPeriodChanged.InvokeAsync(YearRange(year));
    }

    private Task SelectStartAsync(DateTime? start)
    {
        _Start = start?.Date;
        return RangeChangedAsync();
    }

    private Task SelectEndAsync(DateTime? end)
    {
        _End = end?.Date;
        return RangeChangedAsync();
    }

    private Task RangeChangedAsync() =>
        _Start is { } start && _End is { } end && start <= end
            ? OnPeriodChanged.InvokeAsync((start, end))
            : Task.CompletedTask;
}
