/*
 * Runs a manager's live dashboard of employees' time-tracking tasks, with one model per employee
 * built from their tasks. Loaded reads the persisted pause and auto clock-out switches, then
 * starts the auto clock-out pass, a task fetch and a one-second dispatcher timer. The timer
 * refreshes the clock, each model's amount and the grand total, and reruns auto clock-out every 60
 * ticks. Both the fetch and auto clock-out go through UserTaskService, and a successful fetch
 * rebuilds UserTaskModels and the counters. The timer keeps running until StopTimer clears the
 * flag it checks, which GoBackward does before leaving the page.
 */
using System.Collections.ObjectModel;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using Brimera.Objects;
using SelvoLio.Views;
using SelvoLio.Resources.Languages;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Maui.ApplicationModel;
using System.Globalization;

namespace SelvoLio.ViewModels;

public partial class ManagerDashboardViewModel: BaseBusinessPageViewModel
{
    private readonly UserTaskService _UserTaskService;
    private readonly PdfServiceForTimeTrackingManager _PdfService;


    [ObservableProperty]
    private bool optionsVisible;

    [ObservableProperty] private bool isFirstInput =true;
    [ObservableProperty] private string mode = string.Empty;


    public UserTaskService UserTaskService=>_UserTaskService;

    public ObservableCollection<UserTaskModel> UserTaskModels { get; } = new();

    public ObservableCollection<UserTaskModel> FilteredUserTaskModels { get; } = new ();


    /// <summary>
    /// Device local time, refreshed every tick and used for the PDF report. The auto clock-out
    /// logic uses server time instead.
    /// </summary>
    [ObservableProperty] private DateTime currentDateTime=DateTime.Now;
    [ObservableProperty] private string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

    public const int MinTickCount = -180;

    /// <summary>
    /// Starts at MinTickCount and is not reset by StartTimer. It rises by one each second, so it
    /// reaches -120, the first multiple of 60, after 60 ticks, and then 0, 60 and so on.
    /// </summary>
    [ObservableProperty]
    private int _TickCount =-180;

    /// <summary>
    /// Checked and returned by the timer callback, so setting it false ends the timer on its next
    /// tick.
    /// </summary>
    private bool _IsTimerAlive;

    /// <summary>
    /// MinValue means no auto clock-out time has been chosen. The value is kept only in memory, so
    /// a new instance starts without one.
    /// </summary>
    private TimeSpan _AutoClockOutTime = TimeSpan.MinValue;
    
    [ObservableProperty] private decimal totalEmployee;
    [ObservableProperty] private decimal totalAmount;
    [ObservableProperty] private bool hasEmployees;

    [ObservableProperty] private string value;
    
    [ObservableProperty]
    private int numberOfWorkingEmployees;
    [ObservableProperty]
    private int numberOfPointages;
    
    [ObservableProperty]
    private bool isPauseModeEnabled;
    [ObservableProperty]
    private bool isAutoClockOutModeEnabled;

    /// <summary>
    /// Fires only when TotalEmployee really changes, which keeps HasEmployees in step with the
    /// model count.
    /// </summary>
    partial void OnTotalEmployeeChanged(decimal value)
    {
        UpdateHasEmployees();
    }

    partial void OnIsPauseModeEnabledChanged(bool  value)
    {
        // Stored so that GetModesConfiguration restores the switch the next time the page loads.
        Preferences.Set("IsPauseModeEnabled", value);
    }

    partial void OnIsAutoClockOutModeEnabledChanged(bool value)
    {
        Preferences.Set("IsAutoClockOutModeEnabled", value);

        // This also fires on load: restoring a stored true over the default false counts as a
        // change, so the time dialog opens if no time was chosen yet.
        if (value && _AutoClockOutTime == TimeSpan.MinValue)
        {
            SelectTimeAutoClockOut();
        }
    }

    /// <summary>
    /// Only a confirmed dialog with a value stores the time. A cancel leaves MinValue, so
    /// yesterday's leftover tasks then close at 23:59.
    /// </summary>
    private void SelectTimeAutoClockOut()
    {
        ViewModelService.ShowTimeInputDialog("Sélectionner l'heure pour l'auto-dépointage", "", new TimeSpan(), 1,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    _AutoClockOutTime = value.Value;
                }
            });
    }

    /// <summary>
    /// Must run before AutoClockOutTasksAsync, which returns at once while
    /// IsAutoClockOutModeEnabled is false.
    /// </summary>
    private void GetModesConfiguration()
    {
        IsAutoClockOutModeEnabled = Preferences.Get("IsAutoClockOutModeEnabled", false);
        IsPauseModeEnabled = Preferences.Get("IsPauseModeEnabled", false);
    }

    public ManagerDashboardViewModel(ViewModelService viewModelService, UserTaskService userTaskService, PdfServiceForTimeTrackingManager pdfService) :
        base(viewModelService)
    {
        _UserTaskService = userTaskService;
        _PdfService = pdfService;
    }

    #region Gestion automatique du dépointage

    /// <summary>
    /// Marks the server date of the last same-day pass, so tasks are closed only once per day per
    /// instance.
    /// </summary>
    private DateTime? _LastAutoClockOutDate;
    private static readonly TimeSpan S_EndOfDayTime = new TimeSpan(23, 59, 0);


    public override void Loaded()
    {
        base.Loaded();
        GetModesConfiguration();
        // Not awaited, so the auto clock-out pass runs alongside the fetch started on the next
        // line.
        AutoClockOutTasksAsync();
        RefreshUserTasks();
        StartTimer();
    }

    /// <summary>
    /// Closes every open or pending task of the loaded models once server time reaches 23:59,
    /// stamping each with the current server time.
    /// </summary>
    private async Task AutoClockOutTodayTasksAsync()
    {
        var now = BusinessContext.Current.ServerDateTimeNow;
        var today = now.Date;

        // Éviter de traiter plusieurs fois par jour
        if (_LastAutoClockOutDate?.Date == today)
            return;

        // Déclenchement à partir de 23:59
        if(now.TimeOfDay < S_EndOfDayTime) return;

        // Works only from the tasks already loaded into UserTaskModels, not from a fresh fetch.
        var activeTasks = UserTaskModels
            .SelectMany(utm => utm.UserTasks)
            .Where(ut => ut.TaskStatus != EUserTaskStatus.Closed && ut.TaskStatus != EUserTaskStatus.Canceled).ToList();


        if (!activeTasks.Any()) return;

        foreach (var task in activeTasks)
        {
            task.TaskStatus = EUserTaskStatus.Closed;
            task.EndDate = now;
            await UserTaskService.SaveUserTaskApiAsync(task);
        }

        // Set only when at least one task was closed. With no open tasks, the check runs again on
        // every later minute.
        _LastAutoClockOutDate = now.Date;
        await ViewModelService.ShowToastAsync($"Dépointage auto : {activeTasks.Count} tâche(s)");
        RefreshUserTasks();
    }
    /// <summary>
    /// Fetches tasks begun between yesterday's and today's server midnight and closes those still
    /// open on the day they began.
    /// </summary>
    private async Task AutoClockOutYesterdayTasksAsync()
    {
        var result = await UserTaskService.GetUserTasksApiAsync(new UserTaskFilter
        {
            BeginDateMin = BusinessContext.Current.ServerDateTimeNow.Date.AddDays(-1),
            BeginDateMax= BusinessContext.Current.ServerDateTimeNow.Date
        });
        
        // A null result ends the pass, and no tasks are closed.
        if(result is null ) return;

        var activeTasks = result.Data
            .Where(t => t.TaskStatus != EUserTaskStatus.Closed && t.TaskStatus != EUserTaskStatus.Canceled)
            .ToList();

        if (!activeTasks.Any()) return;

        foreach (var task in activeTasks)
        {
            task.TaskStatus = EUserTaskStatus.Closed;
            // Each leftover task is closed on the day it began, at the chosen auto clock-out
            // time, or at 23:59 when no time is chosen or the task began after that time.
            var endTime = _AutoClockOutTime == TimeSpan.MinValue ? S_EndOfDayTime : _AutoClockOutTime;
            var endDate = task.BeginDate.Date.Add(endTime);
            // With 18:00 chosen, a task begun yesterday at 09:30 ends at 18:00. One begun at 19:00
            // would get 18:00, which is before its start, so it ends at 23:59 instead.
            if (endDate < task.BeginDate) endDate = task.BeginDate.Date.Add(S_EndOfDayTime);
            task.EndDate = endDate;
            await UserTaskService.SaveUserTaskApiAsync(task);
        }

        await ViewModelService.ShowToastAsync($"Dépointage auto (hier) : {activeTasks.Count} tâche(s)");
        RefreshUserTasks();
    }

    #endregion
    /// <summary>
    /// Handles yesterday first, so leftovers are closed before the end-of-day check on today's
    /// tasks.
    /// </summary>
    private async Task AutoClockOutTasksAsync()
    {
        if (!IsAutoClockOutModeEnabled) return;
        await AutoClockOutYesterdayTasksAsync();
        await AutoClockOutTodayTasksAsync();
    }

    public void StartTimer()
    {
        _IsTimerAlive = true;
        
        // The callback runs on the UI dispatcher, so the observable properties and collections can
        // be updated directly.
        Application.Current?.Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
        {
            if (_IsTimerAlive)
            {
                try
                {
                    CurrentDateTime = DateTime.Now;
            
                    TickCount++;

                    // Each model re-raises its amount change, so durations and amounts shown on
                    // screen grow every second.
                    foreach (var task in UserTaskModels)
                    {
                        task.NotifyAmountChanged();
                    }
                    
                    UpdateTotalAmount();
                    
                   
                    // Dépointage automatique toutes les minutes
                    if (TickCount % 60 == 0)
                    {
                        // Not awaited. Once TickCount reaches -120 and then every 60 ticks, this
                        // retries the same-day pass, whose 23:59 and once-per-day checks decide
                        // whether anything is closed.
                        AutoClockOutTasksAsync();
                    }
                }
                catch
                {
                    // ignored
                }
            }

            // Any exception is swallowed above, so a failing tick does not stop the timer.
            // Returning false ends it.
            return _IsTimerAlive;
        });
    }

    public void StopTimer()=>_IsTimerAlive = false;
    
    [RelayCommand]
    private async Task ShowUserTaskList(UserTaskModel UserTaskModel)
    {
        await ViewModelService.ShowUserTaskListOverlayAsync(UserTaskModel,
            dialogResult =>
            {
                if (dialogResult == true)
                {
                    RefreshUserTasks();
                }
            }, null);
    }

    private void UpdateNumberOfWorkingEmployees()
    {
        // Compter les UserTasks dont l'UserTaskStatus est en attente ou en cours
        var workingTasks = UserTaskModels
            .Where(it => it.UserTaskStatus != EUserTaskStatus.Closed && it.UserTaskStatus != EUserTaskStatus.Canceled);

        // Counts employee models whose overall status is neither Closed nor Canceled, not
        // individual tasks.
        NumberOfWorkingEmployees = workingTasks.Count();
    }



    [RelayCommand]
    private void AddUser()
    {
        // The workflow gets this view model, and the list is refetched only when it reports true.
        var workflow = new AddUserTimeTrackingManagerWorkFlow(ViewModelService, this);
        workflow.Run(result =>
        {
            if (result == true)
            {
                RefreshUserTasks();
            }
        });
    }
    
    [RelayCommand]
    private async Task GoToClosedPage()
    {
        await ViewModelService.GotoAsync("UserTaskHistoryView");
    }


    
    [RelayCommand]
    private async Task GoToTimeSheetPage()
    {
        await ViewModelService.GotoAsync("UserTaskTimeSheetView");
    }

    [RelayCommand]
    private async Task GoToDailyBoardPage()
    {
        await ViewModelService.GotoAsync("UserTaskDailyBoardView");
    }

    // The PDF service takes plain rows: the first non-empty additional info of a model's tasks
    // stands for the model, as in the back office's daily board export.
    private static List<(string Name, DateTime BeginDate, DateTime? EndDate, string DurationString, decimal CurrentAmount, bool IsFinish, string AdditionalInfo)> DashboardRows(IEnumerable<UserTaskModel> models)
        => models.Select(m => (m.Name ?? string.Empty, m.BeginDate, m.EndDate, m.TotalDurationString, m.TotalCurrentAmount, m.IsFinish, m.UserTasks.Select(t => t.AdditionalInfo).FirstOrDefault(i => !string.IsNullOrEmpty(i)) ?? string.Empty)).ToList();

    /// <summary>
    /// Writes the PDF into the app data directory, naming it after the dashboard date and the
    /// current time of day, then opens it. The callback gets false only if building the file
    /// throws.
    /// </summary>
    [RelayCommand]
    private async Task ExportPDF(Action<bool?>? callback)
    {
        try
        {
            var fileName = $"CarreTAB_TimeTrackingManager_{CurrentDateTime:ddddMMMMyyyy}_{DateTime.Now:hhmmss}.pdf";
            var directoryPath = FileSystem.Current.AppDataDirectory;
            var filePath = Path.Combine(directoryPath, fileName);
            
            _PdfService.CreatePdfForManagerDashboard(DashboardRows(UserTaskModels), CurrentDateTime, filePath, TotalEmployee, TotalAmount);
            
            await OpenPdfAsync(filePath);
            
            // OpenPdfAsync swallows its own errors, so true is reported even when the file could
            // not be opened.
            callback?.Invoke(true);
        }
        catch (Exception)
        {
            callback?.Invoke(false);
        }
    }

    public async Task OpenPdfAsync(string filePath)
    {
        try
        {
            await Launcher.OpenAsync(new OpenFileRequest()
            {
                File = new ReadOnlyFile(filePath)
            });
        }
        catch (Exception)
        {
        }
    }

    
    [RelayCommand]
    private void ShowOptions() => OptionsVisible = !OptionsVisible;

    #region Méthodes Api

    /// <summary>
    /// Fetches tasks begun before tomorrow's server midnight and rebuilds the dashboard from them.
    /// </summary>
    private async void RefreshUserTasks()
    {
        // No lower bound, so tasks begun on earlier days and still open are fetched too.
        var filter = new Brimera.Objects.UserTaskFilter
        {
            BeginDateMax = BusinessContext.Current.ServerDateTimeNow.Date.AddDays(1)
        };
        
        await CallApiAsync(
            apiCall: () => UserTaskService.GetUserTasksApiAsync(filter),
            callMethodName: "RefreshUserTasks",
            onSuccess: (data) =>
            {
                if ((data == null)) return;
                // The list is cleared only after a successful, non-null response, so a failed call
                // leaves the previous rows on screen.
                UserTaskModels.Clear();

                // Keeps tasks created today, whatever their status, plus older tasks still open.
                // For example, a task from two days ago that is Closed is dropped, while one still
                // in progress stays.
                var tasks = data
                    .Where(it => it.CreateDate.Date == BusinessContext.Current.ServerDateTimeNow.Date 
                    || (it.TaskStatus !=EUserTaskStatus.Closed && it.TaskStatus != EUserTaskStatus.Canceled));

                //tasks non terminé de la veille et créé aujourd'hui egalement
                
                // Group by user
                var tasksGroupedByUser = tasks.GroupBy(task => task.AffectedUserLogin).ToArray();
                // Used only for its total count of pointages.
                var tasksGroupedByPointages =tasks.GroupBy( task => task.TaskCode).ToArray();

                foreach (var userGroup in tasksGroupedByUser)
                {
                    if (userGroup == null) continue;
                    // The user can be null when no user returned by GetUsers(true) matches the
                    // login. The model is still built and added.
                    var user = ViewModelService.UserService.GetUsers(true).Where(it => it.Login == userGroup.First().AffectedUserLogin).FirstOrDefault();

                    var userTaskModel = new UserTaskModel(userGroup, user);
                    UserTaskModels.Add(userTaskModel);
                }

                // Updating TotalEmployee first also refreshes HasEmployees through its change
                // hook.
                UpdateTotalEmployees();       
                UpdateNumberPointages(tasksGroupedByPointages);
                UpdateNumberOfWorkingEmployees();
            }, onFailure: (errorMessage, error) =>
            {
                // On failure the user is asked to retry, and accepting starts the whole fetch
                // again.
                ConfirmRetry(
                    AppRes.ConfirmRetry,
                    errorMessage,
                    error, false,
                   (result) =>
                    {
                        // Relancer l'opération si l'utilisateur clique sur "Oui"
                        if (result == true)
                        {
                            RefreshUserTasks();
                        }
                    });
            }, isBusy: true, busyMessage: AppRes.Loading);
    }

    #endregion
    
    [RelayCommand]
    private void RefreshUserTask()
    {
        RefreshUserTasks();
    }
    

    [RelayCommand]
    private async Task GoBackward()
    {
        // Stops the timer first, so it no longer ticks after the page is left.
        StopTimer();
        await ViewModelService.GoBackwardAsync();
    }
    
    private void UpdateHasEmployees()
    {
        HasEmployees = TotalEmployee >= 1;
    }

    private void UpdateTotalEmployees()
    {
        // Counts employee models, so one employee with several tasks counts once.
        TotalEmployee = TotalEmployee = UserTaskModels?.Count ?? 0;
    }
    
    private void UpdateTotalAmount()
    {
        // Recomputed every tick from each model's current amount, so the total grows while tasks
        // run.
        TotalAmount = UserTaskModels.Sum(it => it.TotalCurrentAmount);
    }

    private void UpdateNumberPointages(IGrouping<string, UserTask>[] tasksGroupedByPointages)
    {
       // Adds up every group's size. For example, code groups of 3, 1 and 2 tasks give 6
       // pointages, the number of tasks after filtering.
       NumberOfPointages= tasksGroupedByPointages.Sum(g => g.Count());
    }
}
