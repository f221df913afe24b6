/*
 * Backs a time-sheet page that loads user tasks for a date range and an optional user, groups them
 * into one row per task code, and shows the row count, the cost total and the hour total. On load,
 * a workflow picks the initial user and dates, and a reload follows; if it fails or picks no user,
 * the page navigates back. Changes to DateMin or DateMax, picking a user, and confirming the task
 * overlay all call RefreshUserTasks. Those reloads can overlap, and the shared _refreshVersion
 * counter lets only the newest one repopulate UserTaskModels and the totals.
 */
using SelvoLio.Views.TimeTrackingManager;
using Brimera.Common;
using Brimera.Objects;
using Brimera.Objects.UIConfig;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using System.IO;

namespace SelvoLio.ViewModels
{
    public partial class UserTaskTimeSheetViewModel : BaseBusinessPageViewModel
    {
        public UserTaskTimeSheetViewModel(ViewModelService viewModelService) : base(viewModelService)
        {

        }

        [ObservableProperty]
        private bool _optionsVisible = false;

        [ObservableProperty]
        private decimal _totalCheck = 0;

        [ObservableProperty]
        private string _totalhours = "00h00";

        [ObservableProperty]
        private decimal _totalCost = 0;

        [ObservableProperty]
        private EUserTaskValidationStatus? _validationStatut;

        /// <summary>
        /// Setting DateMin or DateMax to a different value runs the matching On...Changed hook,
        /// which starts a reload.
        /// </summary>
        [ObservableProperty]
        private DateTime _dateMin = DateTime.Now;

        [ObservableProperty]
        private DateTime _dateMax = DateTime.Now;

        [ObservableProperty]
        private string _value;

        [ObservableProperty]
        private string _nameFilter;

        [ObservableProperty]
        private ObservableCollection<UserTaskModel> _userTaskModels = new ObservableCollection<UserTaskModel>();

        partial void OnDateMinChanged(DateTime oldValue, DateTime newValue)
        {
            RefreshUserTasks();
        }

        partial void OnDateMaxChanged(DateTime oldValue, DateTime newValue)
        {
            RefreshUserTasks();
        }

        public override void Loaded()
        {
            base.Loaded();
            InitTimeSheet();
        }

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
        public async Task UserNameFilter()
        {
            // The callback reloads even when the dialog is cancelled. In that case it uses the
            // unchanged NameFilter.
            await ViewModelService.ShowUserSelectDialog("Choisir un utilisateur", string.Empty, isMultiSelection: false, showAllSimulationOption: true, excludeCurrentUser: false, callback: (dialogResult, user) =>
            {
                if (dialogResult == true && user != null)
                {
                    NameFilter = user.Login;
                }
                RefreshUserTasks();
            });
        }

        /// <summary>
        /// Rises by one at every reload start. Each reload keeps the number it got and compares it
        /// on completion, so older responses are dropped.
        /// </summary>
        private int _refreshVersion;

        /// <summary>
        /// async void: the reload is fire-and-forget, so callers cannot await it and overlapping
        /// reloads may finish in any order; only the latest one refills UserTaskModels.
        /// </summary>
        private async void RefreshUserTasks()
        {
            // The version is taken before the await, so it identifies this particular call.
            int version = ++_refreshVersion;
            var filter = new UserTaskFilter()
            {
                BeginDateMin = DateMin,
                BeginDateMax = DateMax.AddDays(1),
                AffectedUserLogin = NameFilter,
                ValidationStatus = ValidationStatut == null ? null : (int)ValidationStatut
            };

            await CallApiAsync(() => ViewModelService.UserTaskService.GetUserTasksApiAsync(filter),
                "RefreshUserTasks",
                (data =>
                {
                    // A null payload or a response from a superseded reload leaves the current
                    // rows and totals untouched.
                    if (data == null || version != _refreshVersion)
                        return;

                    UserTaskModels.Clear();
                    // Tasks are grouped by TaskCode, giving one UserTaskModel per code. The
                    // group's user comes from the AffectedUserLogin of its first task and is null
                    // if no user matches.
                    foreach (var userGroup in data.GroupBy(task => task.TaskCode))
                    {
                        User user = ViewModelService.UserService.GetUsers(true).Where(it => it.Login == userGroup.First().AffectedUserLogin).FirstOrDefault();
                        UserTaskModel UserTaskModel = new(userGroup, user);
                        UserTaskModels.Add(UserTaskModel);
                    }
                    // The totals are recomputed only after every group has been added, so they
                    // reflect the full new list.
                    UpdateAll();
                }),
                (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, callback: result =>
                {
                    if (result == true)
                    {
                        // Retrying starts a new reload with a new version, so it supersedes any
                        // reload still pending.
                        RefreshUserTasks();
                    }
                }),
                isBusy: true, AppRes.Loading);
        }

        private void UpdateAll()
        {
            UpdateTotalCheck();
            UpdateTotalCost();
            UpdateTotalHours();
        }

        private void UpdateTotalCheck()
        {
            // This counts grouped rows (task codes), not individual tasks.
            TotalCheck = UserTaskModels.Count;

        }
        private void UpdateTotalCost()
        {
            TotalCost = UserTaskModels.Sum(item => item.TotalCurrentAmount);
        }

        private void UpdateTotalHours()
        {
            // The hour total adds up the TotalDuration of every row before formatting.
            TimeSpan totalDuration = TimeSpan.Zero;

            foreach (UserTaskModel item in UserTaskModels)
            {
                totalDuration += item.TotalDuration;
            }

            // Whole days are folded into hours, and seconds are dropped. For 1 day 3 h 5 min 40 s,
            // totalHours is 27 and the text is "27h05". D2 pads to at least two digits, so 105
            // hours prints as "105h…".
            int totalHours = totalDuration.Days * 24 + totalDuration.Hours;
            int totalMinutes = totalDuration.Minutes;

            Totalhours = $"{totalHours:D2}h{totalMinutes:D2}";
        }

        private async Task SaveUserTask(UserTask userTask)
        {
            // On success, a two-second popup is shown without being awaited. On failure, the user
            // can retry, which calls this method again with the same task.
            await CallApiAsync(() => ViewModelService.UserTaskService.SaveUserTaskApiAsync(userTask),
               "SaveUserTask",
               (data => { ViewModelService.ShowPopupAsync("Modification enregistrée", 2000, "#323232", "White"); }),
               (errorMessage, error) => ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, callback: async result =>
               {
                   if (result == true)
                   {
                       await SaveUserTask(userTask);
                   }
               }),
               isBusy: true, AppRes.Loading);
        }

        #region Date In/Out Picker

        [RelayCommand]
        private void SelectDateMin()
        {
            ViewModelService.ShowDateDialog(ManagerDashboardRes.MinDate, "", DateMin, async (dialogResult, value) =>
            {
                if (dialogResult == true && value.HasValue)
                {
                    // The check compares against the current time, including the time of day. A
                    // rejected pick shows a message and then reopens the same dialog.
                    if (value > DateTime.Now)
                    {
                        await ViewModelService.DisplayInformationAsync("Impossible d'afficher l'historique pour des dates ultérieures à aujourd'hui.");
                        SelectDateMin();
                    }
                    else
                    {
                        DateMin = value ?? DateTime.Now;
                    }
                }
            });
        }

        [RelayCommand]
        private void SelectDateMax()
        {
            ViewModelService.ShowDateDialog(ManagerDashboardRes.MaxDate, "", DateMax, async (dialogResult, value) =>
            {
                if (dialogResult == true && value.HasValue)
                {
                    // Same rule as SelectDateMin: a future date is refused and the dialog reopens
                    // until the user picks a valid date or cancels.
                    if (value > DateTime.Now)
                    {
                        await ViewModelService.DisplayInformationAsync("Impossible d'afficher l'historique pour des dates ultérieures à aujourd'hui.");
                        SelectDateMax();
                    }
                    else
                    {
                        DateMax = value ?? DateTime.Now;
                    }
                }
            });
        }

        #endregion

        #region Init

        private void InitTimeSheet()
        {
            // The workflow receives this view model, and its Run callback reports whether a user
            // and a date range were chosen.
            UserTaskTimeSheetWorkFlow vm = new UserTaskTimeSheetWorkFlow(ViewModelService, this);
            vm.Run(((success) =>
            {
                if (success == true && vm.SelectedUser != null)
                {
                    // Each of these assignments can start its own reload when the date actually
                    // changes. The explicit refresh after them gets the highest version, so its
                    // result is the one applied.
                    NameFilter = vm.SelectedUser;
                    DateMin = vm.SelectedDateMin;
                    DateMax = vm.SelectedDateMax;
                    RefreshUserTasks();
                }
                else
                {
                    // The navigation task is discarded on purpose, because the callback is
                    // synchronous.
                    _ = ViewModelService.GoBackwardAsync();
                }
            }));
        }

        #endregion

        #region TaskDetails

        [RelayCommand]
        private async Task ShowUserTaskList(UserTaskModel UserTaskModel)
        {
            await ViewModelService.ShowUserTaskListOverlayAsync(UserTaskModel, callback: (dialogResult) =>
            {
                // Rows are reloaded only when the overlay reports true.
                if (dialogResult == true)
                {
                    RefreshUserTasks();
                }
            });
        }

        #endregion
        #region Export

        [RelayCommand]
        private async Task ExportPDF(Action<bool?>? callback)
        {
            try
            {
                // The name holds the day name, month name and year in the current culture,
                // followed by the time, for example …_143005.pdf. The path points into the app
                // data directory.
                string fileName = $"CarreTAB_FeuilleDeTemps_{DateTime.Now:ddddMMMMyyyy}_{DateTime.Now:HHmmss}.pdf";
                string filePath = Path.Combine(FileSystem.Current.AppDataDirectory, fileName);
                await OpenPdfAsync(filePath);
                // The callback receives false only when an exception escapes to this method.
                // Launcher failures are already caught inside OpenPdfAsync.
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
                // The file is handed to the platform launcher, which opens it in the default app.
                // Any exception is silently ignored.
                await Launcher.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(filePath)
                });
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Options

        [RelayCommand]
        private void ShowOptions()
        {
            // The same command both shows and hides the options panel.
            OptionsVisible = !OptionsVisible;
        }

        #endregion
    }
}
