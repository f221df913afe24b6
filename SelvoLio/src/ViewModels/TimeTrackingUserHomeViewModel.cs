/*
 * Runs the home page of one time-tracking user. On load it reads the store and POS names and a
 * pause-mode preference, then starts a one-second dispatcher timer that refreshes the clock,
 * stopwatch, break length, battery and Wi-Fi. It then fetches today's tasks for SelectedUser.
 * UpdateState is the one place that turns the current task's status into button flags and the
 * stopwatch origin. Start, end and pause commands open dialogs, stop inactivity tracking while
 * these are open, and after success reload the state and disconnect. Disconnect stops the
 * inactivity service and the timer before leaving, and history export lets the user pick a recent
 * day to render as a PDF.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.BusinessServices;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.TimeTracking;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    [QueryProperty("SelectedUser", "SelectedUser")]
    public partial class TimeTrackingUserHomeViewModel : BaseBusinessPageViewModel
    {

        #region Fields

        /// <summary>
        /// Used only by ExportPDF to write the day's tasks to a file.
        /// </summary>
        private readonly PdfServiceForTimeTrackingManager _PdfService;
        /// <summary>
        /// Cleared by StopTimer. Each tick checks it and returns false to end the dispatcher timer,
        /// and LoadedAsync reads it to tell whether Disconnect ran during the first refresh.
        /// </summary>
        private bool _IsTimerAlive;
        /// <summary>
        /// Bumped by each StartTimer call, and every timer callback keeps the value it started
        /// with. For example, a second StartTimer call raises it from 1 to 2, so the first timer
        /// sees 1 != 2 on its next tick and stops, leaving one running timer.
        /// </summary>
        private int _TimerGeneration;
        /// <summary>
        /// Origin of the stopwatch. It is set from the BeginDate of a Started task in UpdateState,
        /// or from the new task after a break ends, and is null outside a shift.
        /// </summary>
        private DateTime? _ServiceStartTime;

        /// <summary>
        /// Starting value of TickCount, which rises by one each tick, so it reaches zero after 180
        /// ticks, about three minutes at the one-second interval.
        /// </summary>
        public const int MinTickCount = -180;

        #endregion

        public TimeTrackingUserHomeViewModel(ViewModelService viewModelService, PdfServiceForTimeTrackingManager pdfService) 
            : base(viewModelService)
        {
            _PdfService = pdfService;
            // Placeholder values give the bindings something to show before Loaded runs and the
            // first timer tick.
            CurrentDateTime = DateTime.Now;
            CurrentTime = DateTime.Now.TimeOfDay;
            StoreName = string.Empty;
            PosMachineName = string.Empty;
            // Read once here, so a later change to the system setting is not picked up by this
            // instance.
            IsCarreTimeTracking = SystemConfig.IsCarreTimeTracking;
            // Same pattern the timer writes during a break, so the text keeps its width when a
            // break starts.
            CurrentPauseDurationString = "00h00m00s";
            TickCount = MinTickCount;
            IsPortrait = true;
            StopwatchDisplay = "00:00:00";
            AppVersion = Microsoft.Maui.ApplicationModel.AppInfo.Current.Version.ToString();
        }

        #region Properties

        /// <summary>
        /// Each [ObservableProperty] field gets a generated public property that raises change
        /// notification, and the bindings and this class go through that property.
        /// </summary>
        [ObservableProperty]
        private DateTime currentDateTime;

        [ObservableProperty]
        private TimeSpan currentTime;

        [ObservableProperty]
        private DateTime? startWorkingTime;

        [ObservableProperty]
        private string storeName;

        [ObservableProperty]
        private string posMachineName;

        [ObservableProperty]
        private bool isCarreTimeTracking;

        /// <summary>
        /// Today's tasks wrapped with the user. It is null when the last refresh found none.
        /// </summary>
        [ObservableProperty]
        private UserTaskModel? userTaskModel;

        [ObservableProperty]
        private string currentPauseDurationString;

        [ObservableProperty]
        private bool isStartService;

        [ObservableProperty]
        private bool isTogglePause;

        /// <summary>
        /// Holds a task only while it is Started or Paused, because UpdateState clears anything
        /// else. The commands treat null as "no shift in progress".
        /// </summary>
        [ObservableProperty]
        private UserTask? userTask;

        /// <summary>
        /// Filled from the "SelectedUser" navigation query parameter via the QueryProperty
        /// attribute.
        /// </summary>
        [ObservableProperty]
        private User? selectedUser;

        [ObservableProperty]
        private int tickCount;

        [ObservableProperty]
        private bool isLandscape;

        [ObservableProperty]
        private bool isPortrait;

        [ObservableProperty]
        private bool isPauseModeEnabled;

        [ObservableProperty]
        private string stopwatchDisplay;

        [ObservableProperty]
        private double batteryLevel;

        [ObservableProperty]
        private bool isWifiConnected;

        [ObservableProperty]
        private string appVersion;

        #endregion

        #region Methods

        /// <summary>
        /// Lifecycle method executed when the page is loaded
        /// </summary>
        public override void Loaded()
        {
            // LoadedAsync runs without being awaited, so the lifecycle call returns at once; the
            // string labels the call for FireAndForget.
            FireAndForget.Forget(LoadedAsync(), "Loaded");
        }

        private async Task LoadedAsync()
        {
            // The base lifecycle runs first so that the base view model is ready before the
            // service calls below.
            base.Loaded();
            this.StoreName = ViewModelService.GetStoreName();
            this.PosMachineName = ViewModelService.SettingsService.PosMachineName;
            // A missing key reads as false, so pause mode is off until the preference is set.
            this.IsPauseModeEnabled = Preferences.Get("IsPauseModeEnabled", false);
            // The timer starts before the server call, so the clock keeps ticking while tasks
            // load.
            StartTimer();
            // Show buttons immediately with fallback UI (no active task)
            UpdateState(null);
            // The buttons already show the no-task state; this call replaces it with the real task
            // once the server answers.
            await RefreshTaskStateAsync();
            // Disconnect may have run while the refresh was awaited. Checking the flag keeps
            // inactivity tracking from restarting after the page has been left.
            if (_IsTimerAlive) { StartInactivityTracking(); }
        }

        /// <summary>
        /// Configure and start inactivity tracking for this page.
        /// </summary>
        public void StartInactivityTracking()
        {
            // After 60 idle seconds a warning counts down 20 seconds before the timeout action
            // runs.
            ViewModelService.InactivityTimeoutService.ConfigureAndStart(new InactivityTimeoutConfiguration
            {
                IsEnabled = true,
                InactivityDurationSeconds = 60,
                WarningCountdownSeconds = 20,
                WarningMessage = TimeTrackingRes.InactivityWarningMessage,
                TargetRoute = string.Empty // Disconnect closes overlay, no route navigation needed
            }, true);
            // The timeout disconnects instead of navigating to a route, and the action's argument
            // is ignored.
            ViewModelService.InactivityTimeoutService.NavigateAction = async _ => await Disconnect();
        }

        /// <summary>
        /// Lifecycle method executed when the page is disappearing
        /// </summary>
        public override void OnDisappearing()
        {
            // The timer is not stopped here. It ends only when StopTimer clears the flag or a
            // newer StartTimer supersedes it.
            base.OnDisappearing();
        }

        /// <summary>
        /// Update orientation state from display info (for code-behind)
        /// </summary>
        public void UpdateOrientation(DisplayInfo displayInfo)
        {
            // Any orientation other than Landscape, including an unknown one, counts as portrait.
            IsLandscape = displayInfo.Orientation == DisplayOrientation.Landscape;
            IsPortrait = !IsLandscape;
        }

        /// <summary>
        /// Start the timer for periodic updates
        /// </summary>
        public void StartTimer()
        {
            // The flag and generation are set before the null check, so without a current
            // Application no timer starts but the flag still reads true.
            _IsTimerAlive = true;
            int generation = ++_TimerGeneration;
            var app = Microsoft.Maui.Controls.Application.Current;
            if (app == null) return;
            app.Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Checked before any work, so a stopped or superseded timer makes no further
                // updates.
                if (!_IsTimerAlive || generation != _TimerGeneration)
                {
                    return false;
                }
                // The catch swallows a failing read such as battery or connectivity, and the
                // return below still keeps the timer alive.
                try
                {
                    CurrentTime = DateTime.Now.TimeOfDay;
                    CurrentDateTime = DateTime.Now;
                    TickCount++;
                    // The stopwatch advances only while the shift is Started. During a break it
                    // keeps its last value.
                    if (UserTask != null && UserTask.TaskStatus == EUserTaskStatus.Started && _ServiceStartTime.HasValue)
                    {
                        UpdateStopwatchDisplay();
                    }
                    // Only update CurrentPauseDurationString in the refresh loop if we're on break.
                    if (UserTask != null && UserTask.TaskStatus == EUserTaskStatus.Paused && UserTask.EndDate != null)
                    {
                        // EndDate of a paused task holds the break start that StartPauseAsync
                        // wrote, so this is the time on break so far.
                        TimeSpan duration = DateTime.Now - UserTask.EndDate.Value;
                        // Hours come from TotalHours, so a break of 1 day 2h 5m 30s shows
                        // "26h05m30s", where the Hours property would wrap to 2.
                        CurrentPauseDurationString = $"{Math.Floor(duration.TotalHours):00}h{duration.Minutes:00}m{duration.Seconds:00}s";
                    }
                    else
                    {
                        CurrentPauseDurationString = "00h00m00s";
                    }
                    
                    // Update battery level
                    BatteryLevel = Battery.Default.ChargeLevel;
                    
                    // Update WiFi status
                    IsWifiConnected = Connectivity.Current.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
                }
                catch (Exception)
                {
                    // Ignored exception - timer will continue
                }
                // The dispatcher repeats the timer only while this returns true.
                return _IsTimerAlive && generation == _TimerGeneration;
            });
        }

        /// <summary>
        /// Stop the timer
        /// </summary>
        public void StopTimer()
        {
            // Only clears the flag, so the timer ends at its next tick, up to one second later.
            _IsTimerAlive = false;
        }

        /// <summary>
        /// Update the UI state based on the current active task
        /// </summary>
        /// <param name="activeTask">The current active task to display</param>
        private void UpdateState(UserTask? activeTask)
        {
            // Assigned first so the commands see the task during the checks below; it is cleared
            // again at the end when the status is not a working one.
            UserTask = activeTask;
            // Update button visibility based on state
            (IsStartService, IsTogglePause) = activeTask?.TaskStatus switch
            {
                EUserTaskStatus.Started => (true, false), // Guard: service is working
                EUserTaskStatus.Paused => (true, true),    // Break state
                _ => (false, false)                       // Default state
            };

            // Update timing display
            bool isWorkingState = activeTask?.TaskStatus is EUserTaskStatus.Started or EUserTaskStatus.Paused;
            if (isWorkingState)
            {
                StartWorkingTime = activeTask!.BeginDate;
                // Only Started sets the origin, so a Paused task keeps the earlier value. On a
                // fresh load straight into a break, the origin stays null.
                if (activeTask.TaskStatus == EUserTaskStatus.Started)
                    _ServiceStartTime = activeTask.BeginDate; // Initialize stopwatch — never reset on break start
            }
            else
            {
                // Leaving a shift clears both times and resets the display, so a later start
                // counts from zero.
                StartWorkingTime = null;
                _ServiceStartTime = null;
                StopwatchDisplay = "00:00:00";
            }

            // Clean up inactive tasks from display
            if (activeTask?.TaskStatus is not EUserTaskStatus.Started and not EUserTaskStatus.Paused)
            {
                // Closed or other statuses are dropped so that StartService allows a new shift.
                UserTask = null;
            }
        }

        #endregion

        #region Commands

        [RelayCommand]
        private async Task RefreshTaskStateAsync()
        {
            // With no user there is nothing to query, so the no-task state is shown without an API
            // call.
            if (SelectedUser == null)
            {
                UpdateState(null);
                return;
            }
            // The query reaches back to midnight of the previous server day, and the success
            // handler then keeps only tasks created on today's server date.
            var filter = new UserTaskFilter
            {
                BeginDateMin = BusinessContext.Current.ServerDateTimeNow.Date.AddDays(-1),
                BeginDateMax = BusinessContext.Current.ServerDateTimeNow,
                AffectedUserLogin = SelectedUser.Login
            };

            await CallApiAsync(
                apiCall: () => this.ViewModelService.UserTaskService.GetUserTasksApiAsync(filter),
                callMethodName: nameof(RefreshTaskStateAsync),
                onSuccess: data =>
                {
                    // Filters on CreateDate while the query filtered on BeginDate, so yesterday's
                    // tasks returned by the query are discarded here.
                    var filteredTasks = data.Where(it => it.CreateDate.Date == BusinessContext.Current.ServerDateTimeNow.Date).ToList();
                    if (!filteredTasks.Any())
                    {
                        UpdateState(null);
                        UserTaskModel = null;
                        return;
                    }

                    UserTaskModel = new UserTaskModel(filteredTasks, SelectedUser);
                    // The last task of the model is taken as the current one. If it is Closed,
                    // UpdateState falls back to the no-task state.
                    UpdateState(UserTaskModel.UserTasks.LastOrDefault());
                },
                onFailure: (errorMessage, error) =>
                {
                    // On error, show default UI with buttons visible and allow retry
                    UpdateState(null);  // Shows buttons with no active task
                    // Confirming the retry re-runs the whole refresh, and each failure asks again.
                    ConfirmRetry(
                        AppRes.ConfirmRetry,
                        errorMessage,
                        error,
                        false,
                        async result =>
                        {
                            if (result == true)
                                await RefreshTaskStateAsync();
                        });
                },
                true,
                AppRes.Loading);
        }

        /// <summary>
        /// Builds a task starting at server time now. If today's latest task is Paused, its
        /// TaskCode is carried over so the resumed segment shares the code. The hourly rate comes
        /// from the first planning entry and is 0 when the user, planning or entries are missing.
        /// </summary>
        private UserTask CreateNewStartedTask()
        {
            string? currentTaskCode = null;
            if (UserTaskModel != null && UserTaskModel.UserTasks.Last().TaskStatus == EUserTaskStatus.Paused)
            {
                currentTaskCode = UserTaskModel.UserTasks.Last().TaskCode;
            }

            // Lookup user casual hours
            var hourlyRate = SelectedUser?.UserPlanning?.PlanningEntries.Select(e => e.HourlyRate).FirstOrDefault() ?? 0m;

            // Create new UserTask instance
            return ViewModelService.UserTaskService.CreateNewUserTask(
                SelectedUser?.Login,
                hourlyRate,
                BusinessContext.Current.ServerDateTimeNow,
                currentTaskCode
            );
        }

        /// <summary>
        /// Callers stop inactivity tracking before opening the overlay. If showing it throws,
        /// tracking is restarted here and the exception rethrown, while normal outcomes are handled
        /// by the callback.
        /// </summary>
        private async Task ShowTaskFormOrResumeAsync(
                string title,
                UserTask task,
                UserTaskFormDialogModel.EUserTaskMode mode,
                        System.Action<bool?, UserTask?> callback)
        {
            try
            {
                await ViewModelService.ShowUserTaskFormOverlayAsync(title, task, mode, callback, null);
            }
            catch
            {
                StartInactivityTracking();
                throw;
            }
        }

        [RelayCommand]
        private async Task StartService()
        {
            // Guards run before inactivity tracking is stopped, so an early return leaves the
            // timeout running.
            if (SelectedUser == null)
            {
                await ViewModelService.ShowToastAsync(TimeTrackingRes.NoUserSelectedError);
                return;
            }

            // A non-null UserTask is always Started or Paused here, so a shift is already open.
            if (UserTask != null)
            {
                await ViewModelService.ShowToastAsync(string.Format(TimeTrackingRes.ShiftAlreadyInProgressFormat, UserTask.TaskStatus));
                return;
            }

            var newTask = CreateNewStartedTask();
            // Stopped so the timeout cannot disconnect while the clock-in form is open.
            ViewModelService.InactivityTimeoutService.Stop();
            // Show start shift dialog — dedicated 3-mode form
            await ShowTaskFormOrResumeAsync(TimeTrackingRes.ClockInTitle, newTask, UserTaskFormDialogModel.EUserTaskMode.Summary, async (dialogResult, taskFromDialog) =>
            {
                // No save call is made in this method. On confirmation the state is reloaded from
                // the server and the page disconnects.
                if (dialogResult == true && taskFromDialog != null)
                {
                    await RefreshTaskStateAsync();
                    // Disconnect after successful clock-in
                    await Disconnect();
                }
                else
                {
                    // On cancel the buttons go back to the no-task state and the idle timeout is
                    // armed again.
                    UpdateState(null);
                    StartInactivityTracking();
                }
            });
        }

        /// <summary>
        /// Ends the current shift through the form in Finish mode, passing the current UserTask
        /// object itself.
        /// </summary>
        [RelayCommand]
        private async Task EndService()
        {
            if (SelectedUser == null)
            {
                await ViewModelService.ShowToastAsync(TimeTrackingRes.NoUserSelectedError);
                return;
            }

            if (UserTask == null)
            {
                await ViewModelService.ShowToastAsync(string.Format(TimeTrackingRes.NoShiftInProgressFormat, SelectedUser?.Login));
                return;
            }

            ViewModelService.InactivityTimeoutService.Stop();

            // Dedicated Finish mode
            await ShowTaskFormOrResumeAsync(TimeTrackingRes.EndDayConfirmTitle, UserTask, UserTaskFormDialogModel.EUserTaskMode.Finish, async (dialogResult, taskFromDialog) =>
            {
                if (dialogResult == true && taskFromDialog != null)
                {
                    await RefreshTaskStateAsync();
                    // Disconnect after successful end shift
                    await Disconnect();
                }
                else
                {
                    // On cancel only the timeout is re-armed, and the task and buttons stay as
                    // they were.
                    StartInactivityTracking();
                }
            });
        }

        [RelayCommand]
        private async Task TogglePause()
        {
            if (UserTask == null || SelectedUser == null)
            {
                await ViewModelService.ShowToastAsync(TimeTrackingRes.NoShiftToManage);
                return;
            }

            // The message depends on the status at click time. The callback checks the status
            // again after confirmation.
            var displayMessage = UserTask.TaskStatus == EUserTaskStatus.Started ? TimeTrackingRes.PauseConfirmMessage : TimeTrackingRes.ResumeConfirmMessage;

            // Show confirmation dialog for both pause and resume
            await ViewModelService.ShowConfirmDialog(TimeTrackingRes.ConfirmationTitle, displayMessage, string.Empty, TimeTrackingRes.PauseConfirmNo, TimeTrackingRes.PauseConfirmYes, async confirmed =>
            {
                if (confirmed == false)
                    return; // User cancelled

                bool success = false;
                // A Started task goes on break, and a Paused task is resumed as a new task. Any
                // other status only shows a toast.
                if (UserTask.TaskStatus == EUserTaskStatus.Started)
                {
                    success = await StartPauseAsync();
                }
                else if (UserTask.TaskStatus == EUserTaskStatus.Paused)
                {
                    success = await EndPauseAndResumeServiceAsync();
                }
                else
                {
                    await ViewModelService.ShowToastAsync(string.Format(TimeTrackingRes.ActionNotAllowedFormat, UserTask.TaskStatus));
                }

                // On failure nothing reloads, and the pause and resume methods leave the local
                // task matching the server.
                if (success)
                {
                    await RefreshTaskStateAsync();
                    // Disconnect after successful pause/resume
                    await Disconnect();
                }
            });
        }
        private async Task<bool> StartPauseAsync()
        {
            if (UserTask == null) return false;
            // The previous EndDate is kept so it can be put back if the save does not go through.
            DateTime? endDate = UserTask.EndDate;
            UserTask.TaskStatus = EUserTaskStatus.Paused;
            // Server time now becomes the break start, which the timer uses for the pause
            // duration.
            UserTask.EndDate = BusinessContext.Current.ServerDateTimeNow;
            // Does not return until the save succeeds or the user stops retrying.
            bool success = await SaveTaskAsync(UserTask);
            if (success)
            {
                await ViewModelService.ShowToastAsync(string.Format(TimeTrackingRes.BreakStartedFormat, SelectedUser?.Login));
            }
            else
            {
                // A failed or cancelled save leaves the task started, as the server still has it.
                UserTask.TaskStatus = EUserTaskStatus.Started;
                UserTask.EndDate = endDate;
            }
            return success;
        }
        private async Task<bool> EndPauseAndResumeServiceAsync()
        {
            if (UserTask == null) return false;

            // Created before any save while UserTaskModel still ends with the paused task, so the
            // new task picks up its TaskCode.
            var newTask = CreateNewStartedTask();

            // The paused task is saved unchanged first; if that fails, no new task is sent.
            bool success = await SaveTaskAsync(UserTask);
            if (!success) return false;

            // The new task becomes the current one only once saved, so a failed or cancelled save
            // leaves the break on screen, as the server still has it.
            success = await SaveTaskAsync(newTask);
            if (success)
            {
                // Update stopwatch to new task's begin date — start counting from break end
                _ServiceStartTime = newTask.BeginDate;
                UserTask = newTask; // Set the new task as current task
                await ViewModelService.ShowToastAsync(string.Format(TimeTrackingRes.BreakEndedFormat, SelectedUser?.Login));
            }
            return success;
        }
        /// <summary>
        /// The file name uses the current task's login and the local HHmmss time in the app data
        /// directory, while the PDF's user comes from the first listed task. Creation errors are
        /// logged to debug output and shown as a toast.
        /// </summary>
        private async Task ExportPDF(List<UserTask> userTasks)
        {
            try
            {
                // Create PDF file path
                string fileName = $"CarreTAB_PointageEnCours_{UserTask?.AffectedUserLogin}_{DateTime.Now:HHmmss}.pdf";
                string filePath = Path.Combine(FileSystem.Current.AppDataDirectory, fileName);

                // Create PDF using the service
                _PdfService.CreatePdfForUserTask(userTasks, userTasks.First().AffectedUserLogin, DateTime.Now, filePath, 0, false);

                // Open PDF viewer
                await this.OpenPdfAsync(filePath);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error exporting PDF: {ex.Message}");
                await ViewModelService.ShowToastAsync(TimeTrackingRes.PdfCreationError);
            }
        }

        /// <summary>
        /// Opens a PDF file using the default system viewer
        /// </summary>
        /// <param name="filePath">The path to the PDF file to open</param>
        public async Task OpenPdfAsync(string filePath)
        {
            // Launcher hands the file to the system's default handler, and a failure is shown as a
            // toast rather than thrown.
            try
            {
                // Open the PDF file with the default system viewer
                await Launcher.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(filePath)
                });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error opening PDF: {ex.Message}");
                await ViewModelService.ShowToastAsync(TimeTrackingRes.PdfOpenError);
            }
        }
     
        private async Task SelectHistoryUserTaskModel(List<UserTaskModel> userTaskModels)
        {
            // A null or empty list only shows a toast and opens no overlay.
            if (userTaskModels == null || userTaskModels.Count == 0)
            {
                await ViewModelService.ShowToastAsync(TimeTrackingRes.NoDayFoundError);
                return;
            }

            // Each day becomes one choice labelled with its day and month. Tag carries the model
            // back to the callback.
            var successeurChoices = userTaskModels.Select(utm => new ChoiceItem
            {
                Name = string.Format(TimeTrackingRes.DayOfFormat, utm.BeginDate.ToString("dd MMM")),
                Value = utm.Name,
                Tag = utm
            }).ToList();

            await ViewModelService.ShowChoiceOverlayAsync(TimeTrackingRes.SelectDayToExportTitle, string.Empty, string.Empty, successeurChoices, 1, async (dialogResult, choice) =>
            {
                if (dialogResult == true)
                {
                    // If the chosen Tag is not a UserTaskModel, nothing is exported.
                    var userTaskModel = choice?.Tag as UserTaskModel;
                    if (userTaskModel != null)
                    {
                        await ExportPDF(userTaskModel.UserTasks.ToList());
                    }
                }
            });
        }

        [RelayCommand]
        private async Task RefreshUserTaskHistory()
        {
            // Without a user the page falls back to the no-task state instead of querying.
            if (SelectedUser == null)
            {
                UpdateState(null);
                return;
            }

            // The query runs from midnight three server days back until now, spanning four
            // calendar days including today.
            var filter = new UserTaskFilter
            {
                BeginDateMin = BusinessContext.Current.ServerDateTimeNow.Date.AddDays(-3),
                BeginDateMax = BusinessContext.Current.ServerDateTimeNow,
                AffectedUserLogin = SelectedUser.Login
            };

            await CallApiAsync(
                apiCall: () => this.ViewModelService.UserTaskService.GetUserTasksApiAsync(filter),
                callMethodName: nameof(RefreshTaskStateAsync),
                onSuccess: async (data) =>
                {
                    // A null or empty result shows a toast and opens no day picker.
                    if (data == null || !data.Any())
                    {
                        await ViewModelService.ShowToastAsync(TimeTrackingRes.NoHistoryFoundError);
                        return;
                    }

                    var result = new List<UserTaskModel>();
                    // Groups by the day of BeginDate, one model per day. GroupBy keeps the order
                    // in which each day first appears in the data.
                    foreach (var dateGroup in data.GroupBy(task => task.BeginDate.Date))
                    {
                        var userTaskModel = new UserTaskModel(dateGroup, SelectedUser);
                        result.Add(userTaskModel);
                    }

                    await SelectHistoryUserTaskModel(result);
                },
                onFailure: (errorMessage, error) =>
                {
                    // Confirming the retry re-runs the full history query.
                    ConfirmRetry(
                        AppRes.ConfirmRetry,
                        errorMessage,
                        error,
                        false,
                        async result =>
                        {
                            if (result == true)
                                await RefreshUserTaskHistory();
                        });
                },
                true,
                AppRes.Loading);
        }

        /// <summary>
        /// Turns the callback-based API call into a bool. Success sets the flag and completes the
        /// completion source. Failure asks to retry, and the source gets either the result of a
        /// nested SaveTaskAsync or false on cancel. If the flag is still false after the call, the
        /// method waits on that source.
        /// </summary>
        private async Task<bool> SaveTaskAsync(UserTask taskToSave)
        {
            if (taskToSave == null) return false;
            bool success = false;
            var retryTcs = new TaskCompletionSource<bool>();

            await CallApiAsync(
                apiCall: () => this.ViewModelService.UserTaskService.SaveUserTaskApiAsync(taskToSave),
                callMethodName: nameof(SaveTaskAsync),
                onSuccess: data =>
                {
                    success = true;
                    retryTcs.SetResult(true); // Signal retry path completed with success
                },
                onFailure: (errorMessage, error) =>
                {
                    ConfirmRetry(
                        AppRes.ConfirmRetry,
                        errorMessage,
                        error,
                        false,
                        async result =>
                        {
                            if (result == true)
                            {
                                // Each retry runs a nested call with its own completion source.
                                // Its result feeds this level's source, so a chain of retries
                                // resolves from the innermost call outwards.
                                bool retrySuccess = await SaveTaskAsync(taskToSave);  // Recursive call for retry
                                retryTcs.SetResult(retrySuccess); // Signal that retry path has completed
                            }
                            else
                            {
                                retryTcs.SetResult(false); // Signal that user chose to cancel
                            }
                        });
                },
                true,
                AppRes.Loading);

            // If initial call failed, wait for retry decision (blocks until user confirms retry or cancels)
            if (!success)
            {
                // Waits until the user has chosen to retry or cancel.
                success = await retryTcs.Task;
            }

            return success;
        }

        [RelayCommand]
        private async Task Disconnect()
        {
            // Both the timeout and the timer stop before navigating so neither fires while leaving
            // the page.
            ViewModelService.InactivityTimeoutService.Stop();
            StopTimer();
            // Route through BlazorHostSession: navigate among the registered Blazor tools.
            // Falls back to the Shell GoBackward flow when session is unavailable.
            var session = ViewModelService.ServiceProvider.GetRequiredService<BlazorHostSession>();
            // If this view model is the session's launcher tool, the login tool takes its place.
            // Otherwise, or if showing it fails, the page navigates back.
            if (ReferenceEquals(session.LauncherToolViewModel, this)
                && session.TryShowLauncherTool(ViewModelService.ServiceProvider.GetRequiredService<TimeTrackingUserLoginViewModel>(), false))
            {
                return;
            }
            await ViewModelService.GoBackwardAsync();
        }

        #endregion

        #region Pure MVVM Commands

        [ObservableProperty]
        private bool isTimeEventsVisible;

        [RelayCommand]
        private void ToggleTimeEvents()
        {
            IsTimeEventsVisible = !IsTimeEventsVisible;
        }

        /// <summary>
        /// Elapsed time is local now minus the origin. An origin later than the device clock is
        /// clamped to zero rather than shown as negative.
        /// </summary>
        private void UpdateStopwatchDisplay()
        {
            if (!_ServiceStartTime.HasValue)
            {
                StopwatchDisplay = "00:00:00";
                return;
            }
            var elapsed = DateTime.Now - _ServiceStartTime.Value;
            if (elapsed.TotalSeconds < 0) elapsed = TimeSpan.Zero;
            // TotalHours keeps hours past 24, so 26h03m09s shows "26:03:09", and beyond 99 hours
            // the field widens to three digits.
            int h = (int)elapsed.TotalHours;
            int m = elapsed.Minutes;
            int s = elapsed.Seconds;
            StopwatchDisplay = $"{h:00}:{m:00}:{s:00}";
        }

        [RelayCommand]
        private void Print(UserTask userTask)
        {
            // Built first with the check-out layout and rebuilt without it when the task is not
            // Closed, so only closed tasks print as check-out.
            var textItems = TextItemsHelperForApp.Default.GetTextItemsForTimeTrackerResumeTracking(userTask, compactMode: false, StoreName, isCheckOut: true);
            if (userTask.TaskStatus != EUserTaskStatus.Closed)
                textItems = TextItemsHelperForApp.Default.GetTextItemsForTimeTrackerResumeTracking(userTask, compactMode: false, StoreName, false);
            // The target comes from the receipt printer configuration: IP, TCP port, printer type
            // and USB name.
            PosComPeripheric peripheric = ViewModelService.SystemConfigurationStateService.GetReceiptPrinterSystemConfigurationStateManager().Peripheric;
            var escPos = TextItemsEscPosHelper.GetEscPosCmds(textItems);
            var workflow = new PrintEscPosCmdsWorkFlow(ViewModelService, this, peripheric.Ip, peripheric.TcpIpPort, peripheric.PrinterType, escPos.ToString(), peripheric.USBPrinterName, false, 0, 1000);
            // The workflow runs with an empty callback, so the print result is not reported on
            // this page.
            workflow.Run(result => { });
        }

        #endregion
    }
}
