/*
 * Backs the overlay shown after a clock-in or clock-out. It picks the title and message by
 * direction, shows the worked duration on clock-out, offers a receipt print and closes itself
 * after a countdown. The constructor fills the display properties, then starts a ten-second timer
 * on the app dispatcher that ticks once a second. Close runs from its command or when the
 * countdown reaches zero; it stops the timer and passes true to the callback given at
 * construction. The colour properties derive from the palette and the check-out flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using SelvoLio.Views;
using SelvoLio.Views.PosHost.Theming;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.UIConfig;

namespace SelvoLio.ViewModels;

public partial class UserTaskResumeOverlayViewModel : BasePageViewModel
{
    private readonly ViewModelService _ViewModelService;
    public ViewModelService ViewModelService => _ViewModelService;
    private readonly Action<bool> _Callback;
    /// <summary>
    /// Seconds left before auto-close; only StartAutoClose and its timer change it.
    /// </summary>
    private int _RemainingSeconds;
    /// <summary>
    /// Cleared by Close so the timer stops on its next tick, including when the user closes early.
    /// </summary>
    private bool _IsTimerAlive;

    [ObservableProperty]
    private UserTask userTask;

    [ObservableProperty]
    private string title;

    [ObservableProperty]
    private string message;

    [ObservableProperty]
    private bool isCheckOut;

    [ObservableProperty]
    private string storeName = string.Empty;

    [ObservableProperty]
    private string durationText = string.Empty;

    public ColorPalette ColorPalette { get; }

    /// <summary>
    /// A check-out uses the primary colour for the header, a check-in the success colour.
    /// </summary>
    public string HeaderBackground => IsCheckOut ? ColorPalette.Primary : ColorPalette.Success;

    public string HeaderText => PadStyle.TextOn(HeaderBackground);

    /// <summary>
    /// Primary becomes the accent only if its contrast against the surface colour is at least 3.0;
    /// otherwise the on-surface colour is used.
    /// </summary>
    public string AccentColor => PadStyle.Contrast(ColorPalette.Primary, ColorPalette.Surface) >= 3.0
        ? ColorPalette.Primary
        : ColorPalette.OnSurface;

    public string AccentText => PadStyle.TextOn(AccentColor);

    public DateTime StartTime => UserTask.BeginDate;

    public DateTime? EndTime => UserTask.EndDate;

    public bool HasTaskCode => !string.IsNullOrEmpty(UserTask.TaskCode);

    public bool HasComment => !string.IsNullOrEmpty(UserTask.Comment);

    public UserTaskResumeOverlayViewModel(ViewModelService viewModelService, UserTask userTask, bool isCheckOut, Action<bool> callback, ColorPalette colorPalette = null)
    {
        _ViewModelService = viewModelService;
        _Callback = callback;
        // A null palette falls back to the default palette, so the derived colour properties still
        // have a source.
        ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;
        StoreName = ViewModelService.GetStoreName();
        UserTask = userTask;
        IsCheckOut = isCheckOut;

        if (isCheckOut)
        {
            Title = Views.TimeTracking.TimeTrackingRes.ClockOutTitle;
            Message = Views.TimeTracking.TimeTrackingRes.GoodbyeMessage;
        }
        else
        {
            Title = Views.TimeTracking.TimeTrackingRes.ClockInTitle;
            Message = Views.TimeTracking.TimeTrackingRes.WelcomeMessage;
        }

        // The duration depends on IsCheckOut and UserTask, so it is computed only after both are
        // set.
        UpdateDuration();
        StartAutoClose(10);
    }

    private void UpdateDuration()
    {
        // A clock-in, or a check-out whose task has no end date yet, shows no duration.
        if (IsCheckOut && UserTask.EndDate.HasValue)
        {
            var duration = UserTask.EndDate.Value - UserTask.BeginDate;
            DurationText = FormatDuration(duration);
        }
        else
        {
            DurationText = string.Empty;
        }
    }

    private string FormatDuration(TimeSpan duration)
    {
        // TotalHours is truncated, so hours past one day keep counting: 26 h 5 min 3 s gives "26h
        // 5m 3s" and 45 s gives "45s"; only leading zero units are dropped, so 1 h 0 min 5 s gives
        // "1h 0m 5s".
        var hours = (int)duration.TotalHours;
        var minutes = duration.Minutes;
        var seconds = duration.Seconds;

        if (hours > 0)
        {
            return $"{hours}h {minutes}m {seconds}s";
        }
        else if (minutes > 0)
        {
            return $"{minutes}m {seconds}s";
        }
        else
        {
            return $"{seconds}s";
        }
    }

    [RelayCommand]
    private void Print()
    {
        // Builds full, non-compact text items, turns them into ESC/POS commands, and hands the
        // text to the workflow with the configured receipt printer's settings.
        var texts = BusinessServices.TextItemsHelperForApp.Default.GetTextItemsForTimeTrackerResumeTracking(UserTask, compactMode: false, StoreName, IsCheckOut);
        var printer = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
        var escPos = TextItemsEscPosHelper.GetEscPosCmds(texts);
        var printWorkflow = new PrintEscPosCmdsWorkFlow(
            ViewModelService,
            this,
            printerIp: printer.Ip,
            printerPort: printer.TcpIpPort,
            printerType: printer.PrinterType,
            data: escPos.ToString()!,
            usbPrinterName: printer.USBPrinterName);
        // The result is ignored; the workflow sets its busy state on this view model and handles
        // its own retries and prompts.
        printWorkflow.Run(result => { });
    }

    [ObservableProperty]
    private string countdownText = string.Empty;

    public void StartAutoClose(int seconds)
    {
        _RemainingSeconds = seconds;
        _IsTimerAlive = true;
        CountdownText = FormatCountdown(_RemainingSeconds);

        var app = Microsoft.Maui.Controls.Application.Current;
        // With no running application no timer starts, so the countdown keeps its first value and
        // only the Close command dismisses the overlay.
        if (app == null)
            return;

        app.Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
        {
            if (!_IsTimerAlive)
                return false;

            _RemainingSeconds = _RemainingSeconds - 1;
            CountdownText = FormatCountdown(_RemainingSeconds);
            // Reaching zero closes the overlay and returns false to stop the timer; returning true
            // keeps it ticking.
            if (_RemainingSeconds <= 0)
            {
                Close();
                return false;
            }
            return true;
        });
    }

    private static string FormatCountdown(int seconds)
    {
        // Negative values are clamped to zero; 10 shows "00:10" and 75 shows "01:15".
        var time = TimeSpan.FromSeconds(Math.Max(0, seconds));
        return $"{(int)time.TotalMinutes:00}:{time.Seconds:00}";
    }

    [RelayCommand]
    private void Close()
    {
        _IsTimerAlive = false;
        // The callback receives true whether the overlay was closed by hand or by timeout.
        _Callback(true);
    }
}
