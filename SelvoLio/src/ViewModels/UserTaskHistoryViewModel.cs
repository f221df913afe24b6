/*
 * Loads the user tasks for a date range, one Monday-to-Sunday week by default, and builds one
 * UserTaskModel per task code, then groups those models by begin date. It keeps the count, cost
 * and hours totals in step with the loaded list. Changes to DateMin or DateMax, the status filter
 * or the user filter all go through RefreshUserTasks, which rebuilds both collections and then
 * calls UpdateAll. Week navigation sets DateMin with refresh suppressed, so only the later DateMax
 * change reloads. Commands change the validation status of selected models, saving every
 * underlying task, and export the loaded list as PDFs built from plain row tuples.
 */
using SelvoLio.Views.TimeTrackingManager;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using SelvoLio.Views;

namespace SelvoLio.ViewModels
{
    public partial class UserTaskHistoryViewModel : BaseBusinessPageViewModel
    {
        #region propriétés

        /// <summary>
        /// Toggled by ShowOptions and set back to false after a status change and when printing.
        /// </summary>
        [ObservableProperty]
        public bool optionsVisible;

        /// <summary>
        /// Number of loaded models, set by UpdateTotalCheck and passed to the time sheet export.
        /// </summary>
        [ObservableProperty]
        public decimal totalCheck;

        /// <summary>
        /// UpdateTotalHours replaces this with text such as "26h 05m", where whole days are folded
        /// into the hours.
        /// </summary>
        [ObservableProperty]
        private string? totalhours = "00h 00";

        [ObservableProperty]
        public decimal totalCost;

        /// <summary>
        /// Null means no status filter: the API filter then sends null, while the print filter
        /// sends -1.
        /// </summary>
        [ObservableProperty]
        public EUserTaskValidationStatus? validationStatut;

        /// <summary>
        /// Starts at Monday of the current week with the time removed. Every later change goes
        /// through OnDateMinChanged.
        /// </summary>
        [ObservableProperty]
        public DateTime dateMin = GetWeekStart(DateTime.Now);

        /// <summary>
        /// Its change handler copies the value onto every loaded model.
        /// </summary>
        [ObservableProperty]
        public bool isAllSelected;

        /// <summary>
        /// Starts at Sunday 00:00 of the current week. The API filter adds one day so that tasks
        /// beginning during that Sunday still fall inside the range.
        /// </summary>
        [ObservableProperty]
        public DateTime dateMax = GetWeekEnd(DateTime.Now);

        [ObservableProperty]
        public string? value;

        /// <summary>
        /// Sent as AffectedUserLogin when loading. Null loads every user, and the time sheet export
        /// requires a value.
        /// </summary>
        [ObservableProperty]
        public string? nameFilter;

        [ObservableProperty]
        public string? weekLabel = "";

        /// <summary>
        /// Recomputed by UpdateWeekLabel with the same rule NextWeek checks.
        /// </summary>
        [ObservableProperty]
        public bool isNextWeekEnabled;

        /// <summary>
        /// Set only around the DateMin assignment in week navigation. OnDateMinChanged then updates
        /// the label without reloading, and the following DateMax assignment does the single reload
        /// with both bounds already moved.
        /// </summary>
        bool _SuppressRefresh;
        #endregion

        /// <summary>
        /// One model per task code. Cleared and refilled on each successful refresh and used as the
        /// source for totals and exports.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<UserTaskModel>? userTaskModels = new ObservableCollection<UserTaskModel>();

        /// <summary>
        /// Same models as UserTaskModels, bucketed by the date part of BeginDate and sorted by name
        /// within each date.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<UserTaskGroupByDate> userTaskGroupedByDate = new ObservableCollection<UserTaskGroupByDate>();
        private readonly PdfServiceForTimeTrackingManager _PdfService;

        #region Constructor

        public UserTaskHistoryViewModel(SelvoLio.Views.ViewModelService viewModelService, PdfServiceForTimeTrackingManager pdfService) : base(viewModelService)
        {
            _PdfService = pdfService;
            // Field initializers set DateMin and DateMax without running the change handlers, so
            // the label is built here once.
            UpdateWeekLabel();
        }

        #endregion

        #region Override
        public override void Loaded()
        {
            base.Loaded();
            // Reloads every time the page is shown, using the current range and filters.
            RefreshUserTasks();
        }
        #endregion

        #region Method

        [RelayCommand]
        private void RefreshUserTask()
        {
            RefreshUserTasks();
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();

        }
        [RelayCommand]
        private void MarkAsPaid()
        {
            // The workflow receives this view model. The list reloads only when the workflow
            // reports true.
            MarkAsPaidWorkFlow markAsPaidWorkFlow = new MarkAsPaidWorkFlow(ViewModelService, this);
            markAsPaidWorkFlow.Run(result =>
            {
                if (result == true)
                {
                    RefreshUserTasks();
                }
            });
        }

        /// <summary>
        /// Works on the models ticked in the list. The chosen status is written to each selected
        /// model and to every UserTask inside it, and those tasks are saved one at a time.
        /// </summary>
        [RelayCommand]
        public async Task ChangeStatuts()
        {
            // The selection is captured before the dialog opens; the dialog callback uses this
            // list.
            var selectedItems = UserTaskModels.Where(it => it.IsSelected).ToList();
            if (selectedItems.Count > 0)
            {
                var items = GetValidationStatusChoices();
                await ViewModelService.ShowChoiceDialog(ManagerDashboardRes.SelectStatut, "", "", items, 1, new Action<bool?, ChoiceItem?>(async (dialogResult, selectedChoice) =>
                {
                    if (dialogResult == true)
                    {
                        if (selectedChoice?.Value != null)
                        {
                            // Value holds the enum name produced by GetValidationStatusChoices, so
                            // Enum.Parse turns it back into the same member.
                            var selectedStatus = Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
                            foreach (var item in selectedItems)
                            {
                                item.UserTaskValidationStatus = selectedStatus;
                                item.IsSelected = false;

                                if (item != null)
                                {
                                    item.UserTaskValidationStatus = selectedStatus;
                                    foreach (var userTask in item.UserTasks)
                                    {
                                        userTask.ValidationStatus = selectedStatus;
                                        // Each save is awaited before the next starts. Each save
                                        // shows its own popup, or a retry prompt on failure.
                                        await SaveUserTask(userTask);
                                    }
                                }
                            }
                            // Clearing IsAllSelected also runs OnIsAllSelectedChanged, which sets
                            // IsSelected false on every model.
                            IsAllSelected = false;
                            OptionsVisible = false;
                        }
                    }
                }));
            }else
            {
                await ViewModelService.DisplayInformationAsync("Vous devez au moins sélectionner un ou plusieurs utilisateurs");
            }
        }

        [RelayCommand]
        public async Task StatutFilter()
        {
            // The "Aucun" entry carries a null Value, and choosing it clears the status filter.
            List<ChoiceItem> items = new List<ChoiceItem>()
            {
                new ChoiceItem() {Name = "Aucun", Value = null, Tag = null},
            };
            items.AddRange(GetValidationStatusChoices());
            // ToString on a null ValidationStatut gives an empty string, so no status is
            // preselected when the filter is off.
            await ViewModelService.ShowChoiceOverlayAsync(ManagerDashboardRes.SelectStatut, "", ValidationStatut.ToString(), items, 1, new Action<bool?, ChoiceItem?>((dialogResult, selectedChoice) =>
            {
                if (dialogResult == true && selectedChoice != null)
                {
                    ValidationStatut = selectedChoice.Value == null ? null : Enum.Parse<EUserTaskValidationStatus>(selectedChoice.Value);
                    RefreshUserTasks();
                }
            }));
        }

        [RelayCommand]
        public async Task UserNameFilter()
        {
            List<ChoiceItem> items = new List<ChoiceItem>()
            {
                new ChoiceItem() {Name = "Aucun", Value = null},
            };
            // Choices come from the models currently loaded, so only names present in the current
            // result are listed. The chosen Name is sent as the login filter.
            items.AddRange(UserTaskModels.DistinctBy(it => it.Name).OrderBy(it => it.Name).Select(it => new ChoiceItem() { Name = it.Name, Value = it.Name, Tag = it }));

            await ViewModelService.ShowChoiceOverlayAsync("Filtrer par utilisateur", "", NameFilter ?? "", items, 1, new Action<bool?, ChoiceItem?>((dialogResult, selectedChoice) =>
            {
                if (dialogResult == true && selectedChoice != null)
                {
                    NameFilter = selectedChoice.Value;
                    RefreshUserTasks();
                }
            }));
        }

        [RelayCommand]
        private async Task ShowUserTaskList(UserTaskModel userTaskModel)
        {
            await ViewModelService.ShowUserTaskListOverlayAsync(userTaskModel, dialogResult =>
            {
                // Runs when the overlay closes, whatever the dialog result, and rereads the model
                // before deciding whether to drop it.
                userTaskModel.Refresh();
                // The model is removed once every one of its tasks is Ended.
                if (!userTaskModel.UserTasks.Any(t => !(t.TaskStatus == Brimera.Objects.EUserTaskStatus.Ended)))
                {
                    // Also reached when UserTasks is empty, since Any on an empty sequence is
                    // false.
                    UserTaskModels.Remove(userTaskModel);

                    // Remove the user task from the group if it exists
                    var groupedTask = UserTaskGroupedByDate.FirstOrDefault(g => g.UserTasks.Contains(userTaskModel));
                    if (groupedTask != null)
                    {
                        groupedTask.UserTasks.Remove(userTaskModel);
                        // A date group left with no models is removed, so no empty date header
                        // remains.
                        if (groupedTask.UserTasks.Count == 0)
                        {
                            UserTaskGroupedByDate.Remove(groupedTask);
                        }
                    }
                }
                // Totals are recomputed whether or not the model was removed.
                UpdateAll();
            });
        }

        /// <summary>
        /// One choice per enum member. Name is the display text, Value is the member name that
        /// callers parse back, and Tag is the member itself.
        /// </summary>
        private IEnumerable<ChoiceItem> GetValidationStatusChoices()
        {
            return Enum.GetValues(typeof(EUserTaskValidationStatus)).Cast<EUserTaskValidationStatus>().Select(e => new ChoiceItem
            {
                Name = e.GetDisplayName(),
                Value = e.ToString(),
                Tag = e,
            });
        }

        /// <summary>
        /// Declared async void, so callers continue at once and the collections change when the
        /// call completes. The filter is rebuilt from the current properties on every call,
        /// including retries.
        /// </summary>
        private async void RefreshUserTasks()
        {
            // BeginDateMax moves the Sunday 00:00 bound to Monday 00:00, so the range reaches to
            // the end of DateMax's day.
            var filter = new UserTaskFilter
            {
                BeginDateMin = DateMin,
                BeginDateMax = DateMax.AddDays(1),
                AffectedUserLogin = NameFilter,

                ValidationStatus = ValidationStatut switch
                {
                    null => null,
                    var status => (int)status.Value
                }
            };

            await CallApiAsync(
                apiCall: async () => await ViewModelService.UserTaskService.GetUserTasksApiAsync(filter),
                callMethodName: nameof(RefreshUserTasks),
                onSuccess: (data) =>
                {
                    // A null result leaves the current lists and totals untouched.
                    if (data is null) return;
                    UserTaskModels.Clear();
                    UserTaskGroupedByDate.Clear();

                    // Each task code becomes one model, ordered by the login of its first task.
                    // The user looked up from GetUsers(true) is null when no login matches.
                    foreach (var userGroup in data.GroupBy(task => task.TaskCode).OrderBy(g => g.First().AffectedUserLogin))
                    {
                        var user = ViewModelService.UserService.GetUsers(true).Where(it => it.Login == userGroup.First().AffectedUserLogin).FirstOrDefault();
                        var model = new UserTaskModel(userGroup, user);
                        UserTaskModels.Add(model);
                    }

                    // Group UserTaskModels by date
                    foreach (var group in UserTaskModels.GroupBy(task => task.BeginDate.Date).OrderBy(group => group.Key).Select(group => new UserTaskGroupByDate(group.Key, group.OrderBy(task => task.Name).ToList())).ToList())
                    {
                        // Dates are added in ascending order, and the models within each date are
                        // ordered by name.
                        UserTaskGroupedByDate.Add(group);
                    }
                    UpdateAll();
                },
                 onFailure: (errorMessage, error) =>
                 {
                     // The retry prompt does not retry on its own. Confirming reruns the whole
                     // refresh.
                     ConfirmRetry(
                     confirmRetryText: SelvoLio.Resources.Languages.AppRes.ConfirmRetry,
                     errorMessage: errorMessage,
                     error: error, autoRetry: false,
                     callback: result =>
                     {
                         if (result == true)
                         {
                             RefreshUserTasks();
                         }
                     });
                 },
                isBusy: true,
                 busyMessage: SelvoLio.Resources.Languages.AppRes.Loading);
        }

        /// <summary>
        /// Recomputes all three totals from UserTaskModels. It runs after a refresh and after the
        /// task list overlay closes.
        /// </summary>
        private void UpdateAll()
        {
            UpdateTotalCheck();
            UpdateTotalCost();
            UpdateTotalHours();
        }

        void UpdateTotalCheck()
        {
            TotalCheck = UserTaskModels.Count;
        }

        void UpdateTotalCost()
        {
            TotalCost = UserTaskModels.Sum(item => item.TotalCurrentAmount);
        }

        void UpdateTotalHours()
        {
            TimeSpan totalDuration = TimeSpan.Zero;
            foreach (var userTaskModel in UserTaskModels)
            {
                totalDuration += userTaskModel.TotalDuration;
            }
            // TimeSpan.Hours only runs from 0 to 23, so days are added back as 24 hours each. For
            // example, 1 day 2 h 5 min gives "26h 05m". Seconds are dropped.
            Totalhours = $"{totalDuration.Days * 24 + totalDuration.Hours:D2}h {totalDuration.Minutes:D2}m";
        }

        /// <summary>
        /// On success a popup shows for 2000 ms. On failure, confirming the retry prompt calls this
        /// method again with the same task.
        /// </summary>
        private async Task SaveUserTask(UserTask userTask)
        {
            await CallApiAsync(
           apiCall: async () => await ViewModelService.UserTaskService.SaveUserTaskApiAsync(userTask),
           callMethodName: nameof(SaveUserTask),
           onSuccess: async (data) =>
           {

               ViewModelService.ShowPopupAsync("Modification enregistrée", 2000, "#323232", "White");
           },
            onFailure: (errorMessage, error) =>
            {
                ConfirmRetry(
                confirmRetryText: SelvoLio.Resources.Languages.AppRes.ConfirmRetry,
                errorMessage: errorMessage,
                error: error, autoRetry: false,
                callback: async result =>
                {
                    if (result == true)
                    {
                        await SaveUserTask(userTask);
                    }
                });
            },
            isBusy: true,
            busyMessage: SelvoLio.Resources.Languages.AppRes.Loading);
        }
        static DateTime GetWeekStart(DateTime date)
        {
            // Maps each day to its distance from Monday. Sunday (0) gives (0 - 1 + 7) % 7 = 6, so
            // it goes back to the Monday before; Wednesday (3) gives 2.
            int offset = ((int)date.DayOfWeek - (int)DayOfWeek.Monday + 7) % 7;
            return date.AddDays(-offset).Date;
        }

        static DateTime GetWeekEnd(DateTime date)
        {
            // The Sunday of the same Monday-based week, at 00:00.
            return GetWeekStart(date).AddDays(6);
        }

        private void UpdateWeekLabel()
        {
            // ISO weeks also start on Monday, so the number matches the week GetWeekStart picks.
            int week = ISOWeek.GetWeekOfYear(DateMin);
            WeekLabel = $"Sem. {week}  ·  {DateMin:dd/MM} – {DateMax:dd/MM}";
            // Next week is allowed only while its Monday is not after today.
            IsNextWeekEnabled = DateMin.AddDays(7) <= DateTime.Now.Date;
        }
        [RelayCommand]
        void PreviousWeek()
        {
            // Both bounds move back 7 days. Only the DateMax assignment, made after the flag is
            // cleared, triggers the reload.
            _SuppressRefresh = true;
            DateMin = DateMin.AddDays(-7);
            _SuppressRefresh = false;
            DateMax = DateMax.AddDays(-7);
        }

        [RelayCommand]
        void NextWeek()
        {
            var nextMin = DateMin.AddDays(7);
            // Does nothing when the next Monday is after today, which matches IsNextWeekEnabled.
            if (nextMin > DateTime.Now.Date) return;
            _SuppressRefresh = true;
            DateMin = nextMin;
            _SuppressRefresh = false;
            // DateMax is reset to the Sunday of the new week rather than shifted.
            DateMax = GetWeekEnd(nextMin);
        }

        [RelayCommand]
        private void Print()
        {
            OptionsVisible = false;
            var filter = new LocalUserTaskFilter
            {
                BeginDateMin = DateMin,
                BeginDateMax = DateMax,
                AffectedUserLogin = NameFilter ?? "",
                ValidationStatus = ValidationStatut switch
                {
                    null => -1,
                    var status => (int)status.Value
                }
            };
        }

        /// <summary>
        /// The file name carries the current date and time to the second and is written to the app
        /// data directory. The callback gets true once the PDF is created and the open is
        /// attempted, and false if anything throws before that.
        /// </summary>
        [RelayCommand]
        private async Task ExportPDF(Action<bool?> callback)
        {
            try
            {
                string fileName = $"CarreTAB_HistoriquePointage_{DateTime.Now:ddddMMMMyyyy}_{DateTime.Now:HHmmss}.pdf";
                string filePath = Path.Combine(FileSystem.Current.AppDataDirectory, fileName);

                // Rows come from every loaded model, in list order.
                _PdfService.CreatePdfForUserTaskHistory(HistoryRows(UserTaskModels), DateMin, DateMax, filePath);
                await OpenPdfAsync(filePath);
                callback?.Invoke(true);

            }
            catch (Exception ex)
            {
                callback?.Invoke(false);
            }
        }
        [RelayCommand]
        private async Task ExportPDFOfDate(DateTime date)
        {
            try
            {
                string fileName = $"CarreTAB_HistoriquePointage_{date:ddddMMMMyyyy}_{date:HHmmss}.pdf";
                string filePath = Path.Combine(FileSystem.Current.AppDataDirectory, fileName);
                // Keeps the models that begin on the given day. That day is also passed as both
                // bounds of the report.
                var filteredByDate = UserTaskModels.Where(it => it.BeginDate.Date == date.Date).ToList();

                _PdfService.CreatePdfForUserTaskHistory(HistoryRows(filteredByDate), date, date, filePath);
                await OpenPdfAsync(filePath);
            }
            catch (Exception ex)
            {

            }
        }
        [RelayCommand]
        private async Task ExportTimeSheetPDF(Action<bool?> callback)
        {
            try
            {
                // A time sheet covers a single user, so a user filter must be chosen first.
                if (NameFilter is null)
                {
                    await ViewModelService.DisplayInformationAsync("Veuillez sélectionner un utilisateur pour exporter sa feuille de temps.");
                    return;
                }
                string fileName = $"CarreTAB_FeuilleDeTemps_{DateTime.Now:ddddMMMMyyyy}_{DateTime.Now:HHmmss}.pdf";
                string filePath = Path.Combine(FileSystem.Current.AppDataDirectory, fileName);
                // The totals passed here are those shown on screen, computed by the last
                // UpdateAll.
                _PdfService.CreatePdfForUserTaskTimeSheet(TimeSheetRows(UserTaskModels), NameFilter ?? string.Empty, DateMin, DateMax, filePath, TotalCheck, Totalhours);

                await OpenPdfAsync(filePath);
                callback?.Invoke(true);

            }
            catch (Exception ex)
            {
                callback?.Invoke(false);
            }
        }

        [RelayCommand]
        private async Task ExportEmployeeSummaryPDF(Action<bool?> callback)
        {
            try
            {
                string fileName = $"CarreTAB_SyntheseEmployes_{DateTime.Now:ddddMMMMyyyy}_{DateTime.Now:HHmmss}.pdf";
                string filePath = Path.Combine(FileSystem.Current.AppDataDirectory, fileName);
                // One summary row per loaded model.
                _PdfService.CreatePdfForEmployeeSummary(EmployeeSummaryRows(UserTaskModels), DateMin, DateMax, filePath);

                await OpenPdfAsync(filePath);
                callback?.Invoke(true);

            }
            catch (Exception ex)
            {
                callback?.Invoke(false);
            }
        }

        public async Task OpenPdfAsync(string filePath)
        {
            try
            {
                var file = new ReadOnlyFile(filePath);
                // Hands the file to the platform launcher so an installed viewer opens it. Errors
                // from the launcher are caught here, so export callers still report success.
                await Launcher.OpenAsync(new OpenFileRequest
                {
                    File = file
                });
            }
            catch (Exception ex)
            {

            }
        }

        [RelayCommand]
        private void ShowOptions()
        {
            OptionsVisible = !OptionsVisible;
        }

        /// <summary>
        /// The label always updates. The reload is skipped while week navigation has
        /// _SuppressRefresh set.
        /// </summary>
        partial void OnDateMinChanged(DateTime oldValue, DateTime newValue)
        {
            UpdateWeekLabel();
            if (!_SuppressRefresh)
                RefreshUserTasks();
        }

        partial void OnIsAllSelectedChanged(bool value)
        {
            foreach (var userTaskModel in UserTaskModels)
            {
                userTaskModel.IsSelected = value;
            }
        }

        partial void OnDateMaxChanged(DateTime oldValue, DateTime newValue)
        {
            UpdateWeekLabel();
            if (!_SuppressRefresh)
                RefreshUserTasks();
        }

        #endregion

        // The PDF service takes plain rows: the first non-empty additional info of a model's
        // tasks stands for the model, as in the back office's exports.
        private static string FirstAdditionalInfo(UserTaskModel m) => m.UserTasks.Select(t => t.AdditionalInfo).FirstOrDefault(i => !string.IsNullOrEmpty(i)) ?? string.Empty;

        /// <summary>
        /// One row per model. A null Name becomes an empty string, and the additional info is the
        /// first non-empty one among its tasks.
        /// </summary>
        private static List<(string Name, DateTime BeginDate, DateTime? EndDate, string DurationString, string AdditionalInfo)> HistoryRows(IEnumerable<UserTaskModel> models)
            => models.Select(m => (m.Name ?? string.Empty, m.BeginDate, m.EndDate, m.TotalDurationString, FirstAdditionalInfo(m))).ToList();

        /// <summary>
        /// Non-empty task comments are joined with " | ". For example, comments "a", "" and "b"
        /// give "a | b".
        /// </summary>
        private static List<(DateTime BeginDate, DateTime? EndDate, string DurationString, string AdditionalInfo, string Comment)> TimeSheetRows(IEnumerable<UserTaskModel> models)
            => models.Select(m => (m.BeginDate, m.EndDate, m.TotalDurationString, FirstAdditionalInfo(m),
                string.Join(" | ", m.UserTasks.Where(t => !string.IsNullOrEmpty(t.Comment)).Select(t => t.Comment)))).ToList();

        /// <summary>
        /// Count is the number of underlying tasks in the model, not the number of models.
        /// </summary>
        private static List<(string Name, int Count, TimeSpan Duration, decimal Amount)> EmployeeSummaryRows(IEnumerable<UserTaskModel> models)
            => models.Select(m => (m.Name ?? string.Empty, m.UserTasks.Count, m.TotalDuration, m.TotalCurrentAmount)).ToList();
    }
}
