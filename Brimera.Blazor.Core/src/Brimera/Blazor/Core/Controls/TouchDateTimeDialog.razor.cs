using Microsoft.AspNetCore.Components;

namespace Brimera.Blazor.Core.Controls;

public partial class TouchDateTimeDialog
{
    /// <summary>Visibility at the previous parameter pass, to detect each opening.</summary>
    private bool _WasVisible;


    /// <summary>Keeps the time panel displayed after a date selection.</summary>
    private bool _OnTimeStep;

    /// <summary>Value being edited.</summary>
    private DateTime _Selected = DateTime.Now;

    /// <summary>First day of the displayed month.</summary>
    private DateTime _ViewMonth = DateTime.Today;

    /// <summary>Gets or sets the dialog visibility.</summary>
    [Parameter]
    public bool Visible { get; set; }

    /// <summary>Gets or sets the dialog title.</summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>Initial value.</summary>
    [Parameter]
    public DateTime Value { get; set; } = DateTime.Now;

    /// <summary>Gets or sets the selection mode.</summary>
    [Parameter]
    public EDateTimeDialogMode Mode { get; set; }

    /// <summary>Gets or sets the accent color, as a CSS value.</summary>
    [Parameter]
    public string? AccentColor { get; set; }

    /// <summary>Step, in minutes, between two proposed minutes.</summary>
    [Parameter]
    public int MinuteStep { get; set; } = 1;

    /// <summary>Earliest selectable value.</summary>
    [Parameter]
    public DateTime? Min { get; set; }

    /// <summary>Latest selectable value.</summary>
    [Parameter]
    public DateTime? Max { get; set; }

    /// <summary>Centers the dialog rather than anchoring it to the bottom of the screen.</summary>
    [Parameter]
    public bool Centered { get; set; }

    /// <summary>Gets or sets the message passed to the dialog.</summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>Label above the hour row.</summary>
    [Parameter]
    public string HourLabel { get; set; } = "Heures";

    /// <summary>Label above the minute row.</summary>
    [Parameter]
    public string MinuteLabel { get; set; } = "Minutes";

    /// <summary>Gets or sets the confirm button text.</summary>
    [Parameter]
    public string ConfirmText { get; set; } = "Valider";

    /// <summary>Gets or sets the cancel button text.</summary>
    [Parameter]
    public string CancelText { get; set; } = "Annuler";

    /// <summary>Fires with the selected value when confirmed.</summary>
    [Parameter]
    public EventCallback<DateTime> OnSubmit { get; set; }

    /// <summary>Called when the dialog closes, whatever the gesture.</summary>
    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>Gets a value indicating whether a date is chosen.</summary>
    private bool ShowDatePanel => Mode == EDateTimeDialogMode.Date
                               || (Mode == EDateTimeDialogMode.DateAndTime && !_OnTimeStep);

    /// <summary>Gets a value indicating whether a time is chosen.</summary>
    private bool ShowTimePanel => Mode == EDateTimeDialogMode.Time
                               || (Mode == EDateTimeDialogMode.DateAndTime && _OnTimeStep);

    /// <summary>Gets the current culture.</summary>
    private static System.Globalization.CultureInfo Culture => System.Globalization.CultureInfo.CurrentCulture;

    /// <summary>Gets the month title.</summary>
    private string MonthLabel => _ViewMonth.ToString("MMMM yyyy", Culture);

    /// <summary>Gets the current selection, displayed above the pickers.</summary>
    private string Summary => Mode switch
    {
        EDateTimeDialogMode.Date => _Selected.ToString("D", Culture),
        EDateTimeDialogMode.Time => _Selected.ToString("HH:mm", Culture),
        _ => _Selected.ToString("D", Culture) + " · " + _Selected.ToString("HH:mm", Culture)
    };

    /// <summary>Short day names, from the week's first day.</summary>
    private IEnumerable<string> WeekDayNames
    {
        get
        {
            // DayOfWeek numbers Sunday as 0; rotating by the culture's first day puts, for
            // example, Monday first where FirstDayOfWeek is 1, matching LeadingBlanks.
            int first = (int)Culture.DateTimeFormat.FirstDayOfWeek;
            for (int Offset = 0; Offset < 7; Offset++)
                yield return Culture.DateTimeFormat.AbbreviatedDayNames[(first + Offset) % 7];
        }
    }

    /// <summary>Cells left blank before the first day of the displayed month.</summary>
    private int LeadingBlanks => ((int)_ViewMonth.DayOfWeek - (int)Culture.DateTimeFormat.FirstDayOfWeek + 7) % 7;

    /// <summary>Day count of the displayed month.</summary>
    private int DaysInMonth => DateTime.DaysInMonth(_ViewMonth.Year, _ViewMonth.Month);

    /// <summary>Gets a value indicating whether the day lies outside its allowed range.</summary>
    private bool IsOutOfRange(DateTime Date) => (Min.HasValue && Date.Date < Min.Value.Date)
                                             || (Max.HasValue && Date.Date > Max.Value.Date);

    /// <summary>Gets the CSS class for a day cell.</summary>
    private string DayClass(DateTime Date)
    {
        // The selected-day check comes before today, so a selected today shows as selected; the
        // stylesheet uses the fill for selection and the border for today.
        if (Date.Date == _Selected.Date) return "tdt-day tdt-day-on";
        if (Date.Date == DateTime.Today) return "tdt-day tdt-day-today";
        return "tdt-day";
    }

    /// <summary>Starts from the given value on each opening.</summary>
    protected override void OnParametersSet()
    {
        // Resets only on the hidden-to-visible transition, so re-renders while open keep the
        // user's in-progress edits instead of snapping back to Value.
        if (Visible && !_WasVisible)
        {
            // A zero or negative step would divide by zero or loop forever in the minute grid, so
            // it is clamped to at least 1, the same way the markup clamps it.
            int Step = Math.Max(1, MinuteStep);

            // Rounds down to the nearest multiple of the step so the initial minute matches a
            // button in the minute grid; e.g. 14:37 with a step of 15 gives 14:30. Seconds and
            // milliseconds are dropped as well.
            int Minute = Value.Minute / Step * Step;
            _Selected = Value.Date.AddHours(Value.Hour).AddMinutes(Minute);
            // The calendar opens on the month of Value, not the current month.
            _ViewMonth = new DateTime(Value.Year, Value.Month, 1);
            // In combined mode, each opening starts on the date step.
            _OnTimeStep = false;
        }

        // Must run on every pass, not just on opening, or a close followed by a reopen would not
        // be detected.
        _WasVisible = Visible;
    }

    /// <summary>Shows another month.</summary>
    private void ShiftMonth(int Months) => _ViewMonth = _ViewMonth.AddMonths(Months);

    /// <summary>Selects a day and, in combined mode, continues to the time.</summary>
    private void SelectDay(DateTime Date)
    {
        // Keeps the chosen time of day when the day changes; the day buttons pass midnight dates,
        // so adding TimeOfDay restores the hour and minute.
        _Selected = Date + _Selected.TimeOfDay;

        if (Mode == EDateTimeDialogMode.DateAndTime) _OnTimeStep = true;
    }

    /// <summary>Sets the selected time, keeping the selected day.</summary>
    private void SetTime(int Hour, int Minute) => _Selected = _Selected.Date.AddHours(Hour).AddMinutes(Minute);

    /// <summary>Submits the selection and closes the dialog.</summary>
    private async Task ConfirmAsync()
    {
        // OnSubmit is awaited before OnClose, so the caller receives the value before the dialog
        // is told to close.
        await OnSubmit.InvokeAsync(_Selected);

        await OnClose.InvokeAsync();
    }
}
