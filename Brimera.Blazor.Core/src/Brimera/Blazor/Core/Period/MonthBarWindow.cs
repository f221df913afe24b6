namespace Brimera.Blazor.Core.Period;

/// <summary>Pure-math helpers for the 12-month scrolling window with arrow navigation.</summary>
public static class MonthBarWindow
{
    /// <summary>
    /// Pixel sizes that FitCount relies on; they must match the rendered month cells and arrow
    /// buttons, or the window will overflow or leave a gap.
    /// </summary>
    public const double MonthWidth = 88;
    public const double Gap = 4;
    public const double ArrowsWidth = 96;

    /// <summary>How many months fit in a container of this width (at least 1).</summary>
    public static int FitCount(double containerWidth)
    {
        // A width of zero or less, for example before the container has been measured, shows all
        // 12 months.
        if (containerWidth <= 0) return 12;
        // n months take n*88 + (n-1)*4 pixels, so adding one Gap back undoes the missing trailing
        // gap. Example: width 500 gives (500-96+4)/92 = 4.43, so 4 months.
        return Math.Clamp((int)Math.Floor((containerWidth - ArrowsWidth + Gap) / (MonthWidth + Gap)), 1, 12);
    }

    /// <summary>Window start (month number) keeping the selected month visible, centered when possible.</summary>
    public static int StartFor(int selectedMonth, int fit)
    {
        // Arguments out of range are clamped instead of rejected.
        fit = Math.Clamp(fit, 1, 12);
        selectedMonth = Math.Clamp(selectedMonth, 1, 12);
        // For an even fit the selected month sits just left of centre. The upper bound 13-fit
        // keeps the window inside month 12: selected 7 with fit 4 gives start 6 (months 6-9), and
        // selected 12 with fit 4 gives start 9.
        return Math.Clamp(selectedMonth - (fit - 1) / 2, 1, 13 - fit);
    }

    /// <summary>
    /// The window is half-open, covering months start to start+fit-1.
    /// </summary>
    public static bool Contains(int start, int fit, int month) => month >= start && month < start + fit;
    /// <summary>
    /// Returns 0 when the window already starts at month 1, meaning there is no previous page.
    /// Otherwise it moves back one full window, clamped at 1: start 9 with fit 4 gives 5, and start
    /// 3 with fit 4 gives 1.
    /// </summary>
    public static int PreviousStart(int start, int fit) => start > 1 ? Math.Max(1, start - fit) : 0;
    /// <summary>
    /// Returns 0 when the window already ends at month 12. The clamp to 13-fit can leave the new
    /// window overlapping the old one: start 6 with fit 5 gives 8, not 11.
    /// </summary>
    public static int NextStart(int start, int fit) => start + fit <= 12 ? Math.Min(13 - fit, start + fit) : 0;
}
