/*
 * Edits one UserTask in an overlay dialog. Each editor command opens an input overlay through
 * ViewModelService; a confirmed value is written to UserTask, or to ArrivalTime or DepartureTime,
 * and a timestamped line is added to a change log seeded from the task's AdditionalInfo. Valid
 * merges the two times with BeginDate's date, checks their order, marks the task Validated, copies
 * the log into AdditionalInfo and saves through the API. Callback reports the outcome: true with
 * the task after a successful save, or false with null after a confirmed cancel, which first
 * restores a snapshot taken at construction. The duration and cost texts are re-announced whenever
 * the times or the hourly rate change.
 */
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class UserTaskEditOverlayViewModel : BaseBusinessDialogViewModel
{
    /// <summary>
    /// Starts with the task's existing AdditionalInfo so new entries follow it. Only Valid copies
    /// it back into UserTask.
    /// </summary>
    private System.Text.StringBuilder _ModifiedInfoBuilder;

    [ObservableProperty]
    public partial LayoutOptions VerticalOptions { get; set; }
    [ObservableProperty]
    public partial bool OptionsVisible { get; set; }
    [ObservableProperty]
    public partial bool IsAddingMode { get; set; }
    [ObservableProperty]
    public partial string? Title { get; set; }
    [ObservableProperty]
    public partial UserTask UserTask { get; set; }
    /// <summary>
    /// Time of day only. Valid takes the date from UserTask.BeginDate.
    /// </summary>
    [ObservableProperty]
    public partial TimeSpan ArrivalTime { get; set; }
    /// <summary>
    /// Null means no end time has been entered yet, and Valid refuses to save in that state.
    /// </summary>
    [ObservableProperty]
    public partial TimeSpan? DepartureTime { get; set; }
    public Action<bool?, UserTask>? Callback { get; set; }
    public ColorPalette ColorPalette { get; }
    /// <summary>
    /// Puts back the six fields captured in the constructor. AdditionalInfo is not among them.
    /// </summary>
    private readonly Action _RestoreUserTask;
    /// <summary>
    /// Whole hours plus the leftover minutes. For example, 09:30 to 17:05 is 7.58 hours, which
    /// shows as "7h 35m". A missing or earlier end time shows a dash.
    /// </summary>
    public string? EstimatedDurationText
    {
        get
        {
            if(DepartureTime.HasValue == false)return "—";
            var diff = DepartureTime.Value - ArrivalTime;
            if (diff < TimeSpan.Zero) return "—";
            var hours = (int)diff.TotalHours;
            var minutes = diff.Minutes;
            return $"{hours}h {minutes:D2}m";
        }
    }

    /// <summary>
    /// Fractional hours times HourlyRate, formatted as currency in the current culture. For
    /// example, 2h30 at a rate of 20 costs 50. A dash is shown when there is no end time, the rate
    /// is null or zero, or the span is negative.
    /// </summary>
    public string? EstimatedCostText
    {
        get
        {
            if (DepartureTime.HasValue == false || UserTask?.HourlyRate is null or 0) return "—";
            var diff = DepartureTime.Value - ArrivalTime;
            if (diff < TimeSpan.Zero) return "—";
            var totalHours = (decimal)diff.TotalHours;
            var cost = totalHours * UserTask.HourlyRate.Value;
            return cost.ToString("C");
        }
    }

    public UserTaskEditOverlayViewModel(ViewModelService viewModelService, string title, bool isAddingMode, UserTask userTask,
        Action<bool?, UserTask> callback, ColorPalette? colorPalette = null) : base(viewModelService)
    {
        VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        this.UserTask = userTask;
        this._ModifiedInfoBuilder = new System.Text.StringBuilder(userTask.AdditionalInfo);
        // A value tuple holds copies of the six field values, and the lambda assigns them back
        // through tuple deconstruction.
        var original = (userTask.Comment, userTask.AffectedUserLogin, userTask.HourlyRate, userTask.BeginDate, userTask.EndDate, userTask.TaskStatus);
        _RestoreUserTask = () => (userTask.Comment, userTask.AffectedUserLogin, userTask.HourlyRate, userTask.BeginDate, userTask.EndDate, userTask.TaskStatus) = original;
        ArrivalTime = userTask.BeginDate.TimeOfDay;
        DepartureTime = userTask.EndDate?.TimeOfDay;
        IsAddingMode = isAddingMode;
        Title = title;
        Callback = callback;
        ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;
        // Rate changes are made on UserTask, not on this view model. This handler relays them so
        // that the cost text refreshes.
        UserTask.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(UserTask.HourlyRate))
            {
                OnPropertyChanged(nameof(EstimatedCostText));
            }
        };
    }
    /// <summary>
    /// Equal values add nothing. Each entry is one line of the form "[day/month/year time] label:
    /// old → new".
    /// </summary>
    void LogChange(string label, string oldValue, string newValue)
    {
        if (oldValue == newValue) return;
        _ModifiedInfoBuilder.AppendLine($"[{DateTime.Now:dd/MM/yyyy HH:mm:ss}] {label}: {oldValue} → {newValue}");
    }
    public override void Loaded()
    {
        base.Loaded();
    }

    [RelayCommand]
    private async Task Cancel()
    {
        await ViewModelService.ShowConfirmDialog("Confirmation",
            "Voulez-vous vraiment annuler les modifications en cours ?", "", "Non", "Oui",
            async (dialogResult) =>
            {
                if (dialogResult == true)
                {
                    // Returning a null task with false tells the caller nothing was saved. Edits
                    // already made on UserTask through the editors are rolled back first.
                    _RestoreUserTask();
                    Callback?.Invoke(false, null);
                }
            });
    }
    [RelayCommand]
    private async Task ShowProofDialog()
    {
        // Both categories are synced before the proof dialog opens. The dialog's result is
        // ignored.
        await ViewModelService.BlobDataService.SyncCategory("CheckOut");
        await ViewModelService.BlobDataService.SyncCategory("CheckIn");
        await ViewModelService.ShowUserTaskProofDialog(UserTask, (value) => { });
    }
    [RelayCommand]
    private async Task Valid()
    {
        if (DepartureTime is null)
        {
            await ViewModelService.ShowToastAsync("L'heure de fin est obligatoire", 2000);
            return;
        }
        // Both dates come from BeginDate's date. Any end date picked in
        // SelectDepartureDateKeyboard is therefore replaced here, and the time part of the picked
        // begin date gives way to ArrivalTime. For example, ArrivalTime 09:30 and DepartureTime
        // 17:00 give a begin of 09:30 and an end of 17:00 on that same day.
        var datePart = UserTask.BeginDate.Date; // On conserve la date d'origine
        UserTask.BeginDate = datePart + ArrivalTime; // ArrivalTime est un TimeSpan (ex: 09:30)
        UserTask.EndDate = datePart + DepartureTime.Value;
        // Validation métier : La fin doit être après le début
        if (UserTask.EndDate < UserTask.BeginDate)
        {
            await ViewModelService.ShowToastAsync("L'heure de fin doit être après l'heure de début", 2000);
            return;
        }
        // A task that never got a rate is saved with 0 rather than null.
        if (UserTask.HourlyRate is null)
        {
            UserTask.HourlyRate = 0;
        }
        UserTask.TaskStatus = EUserTaskStatus.Validated;
        UserTask.AdditionalInfo = _ModifiedInfoBuilder.ToString();
        await SaveUserTask();
    }
    /// <summary>
    /// CallApiAsync shows the loading text during the call. On success Callback gets true and the
    /// task. On failure a retry prompt calls this method again if accepted. If declined, the
    /// overlay stays open and no callback fires.
    /// </summary>
    private async Task SaveUserTask()
    {
        await CallApiAsync(() => ViewModelService.UserTaskService.SaveUserTaskApiAsync(UserTask), nameof(SaveUserTask),
            async (data) => { Callback?.Invoke(true, UserTask); },
            (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                {
                    if (result == true)
                    {
                        await SaveUserTask();
                    }
                });
            }, true, AppRes.Loading);
    }

    [RelayCommand]
    private void ShowOptions()
    {
        // Shows or hides the options area on each call.
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private async Task DeleteUserTask()
    {
        await ViewModelService.ShowConfirmDialog("Attention", "Confirmer la suppression ?", "", "Annuler", "Valider",
            async (dialogResult) =>
            {
                if (dialogResult == true)
                {
                    // Deletion goes through the same save path, so a successful save calls
                    // Callback with true and the task now marked Deleted.
                    UserTask.TaskStatus = EUserTaskStatus.Deleted;
                    LogChange("Statut", UserTask.TaskStatus.ToString(), EUserTaskStatus.Deleted.ToString());
                    await SaveUserTask();
                }
            });
    }

    [RelayCommand]
    private void SelectHourlyRateKeyboard()
    {
        // Captured before the overlay opens, so the log compares the confirmed value against the
        // rate at opening time.
        var oldValue = UserTask.HourlyRate?.ToString("C") ?? "0";
        ViewModelService.ShowCalculatorOverlayAsync(IsAddingMode ? "Modifier le taux horaire" : "Entrer le taux horaire",
            "", UserTask.HourlyRate.ToString() ?? "0",
            (dialogResult, value) =>
            {
                if (dialogResult == true && value.HasValue)
                {
                    LogChange("Taux horaire", oldValue, ((decimal)value).ToString("C"));
                    UserTask.HourlyRate = (decimal)value;
                }
            });
    }

    [RelayCommand]
    private void SelectArrivalDateKeyboard()
    {
        var oldValue = UserTask.BeginDate.ToString("dd/MM/yyyy");
        ViewModelService.ShowDateInputOverlayAsync("Entrez la date de début", "", UserTask.BeginDate,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value.HasValue)
                {
                    LogChange( "Date de début", oldValue, value.Value.ToString("dd/MM/yyyy"));
                    // Valid keeps only this value's date and applies ArrivalTime as the time.
                    UserTask.BeginDate = value ?? DateTime.Now;
                }
            });
    }

    [RelayCommand]
    private void SelectArrivalTime()
    {
        // The hh\hmm format gives text such as "09h30".
        var oldValue = ArrivalTime.ToString(@"hh\hmm");
        ViewModelService.ShowTimeInputOverlayAsync("Entrez l'heure de début", "", ArrivalTime,
            1, (dialogResult, value) =>
            {
                if (dialogResult == true && value.HasValue)
                {
                    LogChange( "Heure de début", oldValue, value.Value.ToString(@"hh\hmm"));
                    // The generated setter calls OnArrivalTimeChanged, which refreshes both
                    // estimate texts.
                    ArrivalTime = value.Value;
                }
            });
    }

    [RelayCommand]
    private void SelectDepartureTime()
    {
        // "--" stands for no end time, so the first entry logs something like "-- → 17h00".
        var oldValue = DepartureTime?.ToString(@"hh\hmm") ?? "--";
        ViewModelService.ShowTimeInputOverlayAsync("Entrez l'heure de fin", "",
            DepartureTime ?? TimeSpan.Zero, 1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value.HasValue)
                {
                    LogChange( "Heure de fin", oldValue, value.Value.ToString(@"hh\hmm"));
                    DepartureTime = value.Value;
                }
            });
    }

    [RelayCommand]
    private void SelectNameKeyboard()
    {
        // A null login is shown and logged as an empty string.
        var oldValue = UserTask.AffectedUserLogin ?? "";
        ViewModelService.ShowKeyboardOverlayAsync("Modifier le nom", "", oldValue, false, (dialogResult, v) =>
        {
            if (dialogResult == true && v != null)
            {
                LogChange("Employé", oldValue, v);
                UserTask.AffectedUserLogin = v;
            }
        }, ColorPalette.DefaultPalette);
    }

    [RelayCommand]
    private void SelectCommentKeyboard()
    {
        var oldValue = UserTask.Comment ?? "";
        ViewModelService.ShowKeyboard("Ajouter un commentaire ", "", oldValue,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    LogChange("Commentaire", oldValue, value);
                    UserTask.Comment = value;
                }
            });
    }

    [RelayCommand]
    private void SelectDepartureDateKeyboard()
    {
        var oldValue = UserTask.EndDate?.ToString("dd/MM/yyyy") ?? "--";
        ViewModelService.ShowDateInputOverlayAsync("Entrez la date de fin", "",
            UserTask.EndDate ?? DateTime.Now, (dialogResult, value) =>
            {
                if (dialogResult == true && value.HasValue)
                {
                    LogChange( "Date de fin", oldValue, value.Value.ToString("dd/MM/yyyy"));
                    // This value is later replaced by Valid, which rebuilds EndDate from
                    // BeginDate's date plus DepartureTime.
                    UserTask.EndDate = value ?? DateTime.Now;
                }
            });
    }

    /// <summary>
    /// The ObservableProperty setter calls this after the value changes. Both derived texts depend
    /// on the times, so both are announced.
    /// </summary>
    partial void OnArrivalTimeChanged(TimeSpan value)
    {
        OnPropertyChanged(nameof(EstimatedDurationText));
        OnPropertyChanged(nameof(EstimatedCostText));
    }

    /// <summary>
    /// Same as for ArrivalTime: a new or cleared end time changes both the duration text and the
    /// cost text.
    /// </summary>
    partial void OnDepartureTimeChanged(TimeSpan? value)
    {
        OnPropertyChanged(nameof(EstimatedDurationText));
        OnPropertyChanged(nameof(EstimatedCostText));
    }
}
