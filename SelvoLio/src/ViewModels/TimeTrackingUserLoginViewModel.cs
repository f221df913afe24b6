/*
 * Runs the time-tracking login screen. Loading fills the store and machine names and starts a
 * one-second dispatcher timer that refreshes the clock, battery and Wi-Fi values until the view
 * disappears or a newer timer replaces it. Picking a user from an overlay either shows the user
 * home view model inside the Blazor host session's launcher tool, when this instance is that tool,
 * or navigates to the home route with the user as a parameter. Going back stops the timer, then
 * closes the launcher tool if it can, otherwise navigates back.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.TimeTracking;

namespace SelvoLio.ViewModels
{
    public partial class TimeTrackingUserLoginViewModel : BaseBusinessPageViewModel
    {
        #region properties

        private bool _IsTimerAlive = false;
        /// <summary>
        /// Each StartTimer call increments this and its ticks keep the captured value, so a second
        /// call retires the first timer: the first timer holds 1, the counter becomes 2, and the
        /// first timer's next tick returns false.
        /// </summary>
        private int _TimerGeneration = 0;

        [ObservableProperty]
        private DateTime currentDateTime = DateTime.Now;

        [ObservableProperty]
        private TimeSpan currentTime = DateTime.Now.TimeOfDay;

        [ObservableProperty]
        private string storeName = string.Empty;

        [ObservableProperty]
        private string posMachineName = string.Empty;

        [ObservableProperty]
        private bool isCarreTimeTracking = SystemConfig.IsCarreTimeTracking;

        [ObservableProperty]
        private bool isLandscape = false;

        [ObservableProperty]
        private bool isPortrait = true;

        [ObservableProperty]
        private double batteryLevel;

        [ObservableProperty]
        private bool isWifiConnected;

        [ObservableProperty]
        private string appVersion = Microsoft.Maui.ApplicationModel.AppInfo.Current.Version.ToString();

        #endregion

        #region constructor

        public TimeTrackingUserLoginViewModel(ViewModelService viewModelService) : base(viewModelService)
        {
        }

        #endregion

        #region page methods

        /// <summary>Initialise la vue</summary>
        public override void Loaded()
        {
            base.Loaded();
            StoreName = ViewModelService.GetStoreName();
            PosMachineName = ViewModelService.SettingsService.PosMachineName;
            StartTimer();
        }

        /// <summary>Méthode appelée lors de la fermeture de la vue</summary>
        public override void OnDisappearing()
        {
            StopTimer();
            base.OnDisappearing();
        }

        #endregion

        #region public methods

        public void UpdateOrientation(Microsoft.Maui.Devices.DisplayInfo displayInfo)
        {
            IsLandscape = displayInfo.Orientation == Microsoft.Maui.Devices.DisplayOrientation.Landscape;
            // Any orientation other than Landscape, including an unknown one, counts as portrait.
            IsPortrait = !IsLandscape;
        }

        public void StartTimer()
        {
            _IsTimerAlive = true;
            // The alive flag is set before the dispatcher check, so with no dispatcher it stays
            // true while no timer runs.
            int generation = ++_TimerGeneration;
            var dispatcher = Application.Current?.Dispatcher;

            if (dispatcher is null)
                return;

            dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Returning false ends this dispatcher timer, whether it was stopped or replaced
                // by a newer generation.
                if (!_IsTimerAlive || generation != _TimerGeneration)
                    return false;

                // Failures from the clock or device APIs are ignored, so the tick still returns
                // and the timer keeps repeating.
                try
                {
                    CurrentTime = DateTime.Now.TimeOfDay;
                    CurrentDateTime = DateTime.Now;
                    BatteryLevel = Microsoft.Maui.Devices.Battery.Default.ChargeLevel;
                    IsWifiConnected = Microsoft.Maui.Networking.Connectivity.Current.ConnectionProfiles.Contains(Microsoft.Maui.Networking.ConnectionProfile.WiFi);
                }
                catch (Exception)
                {
                    // ignored
                }

                // The return value decides whether the dispatcher schedules another tick.
                return _IsTimerAlive && generation == _TimerGeneration;
            });
        }

        public void StopTimer()
        {
            // This only clears the flag. The running timer ends at its next tick, which returns
            // false.
            _IsTimerAlive = false;
        }

        #endregion

        #region commands

        [RelayCommand]
        private async Task SelectUser()
        {
            var result = await ViewModelService.ShowUserSelectOverlayAsync(new UserSelectOptions
            {
                Title = TimeTrackingRes.SelectUserTitle
            });

            // A cancelled overlay or a missing user leaves the screen unchanged.
            if (!result.IsConfirmed || result.User is null)
                return;
            var blazorHostSession = ViewModelService.ServiceProvider.GetRequiredService<BlazorHostSession>();

            // The launcher tool path applies only when the session's launcher tool is this exact
            // instance. If TryShowLauncherTool returns false, route navigation below runs instead.
            if (ReferenceEquals(blazorHostSession.LauncherToolViewModel, this))
            {
                var userHomeViewModel = ViewModelService.ServiceProvider.GetRequiredService<TimeTrackingUserHomeViewModel>();
                userHomeViewModel.SelectedUser = result.User;

                if (blazorHostSession.TryShowLauncherTool(userHomeViewModel))
                    return;
            }

            await ViewModelService.GotoAsync("TimeTrackingUserHomeView", new Dictionary<string, object>
            {
                { "SelectedUser", result.User }
            });
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            // The timer is stopped before leaving, whichever path the navigation then takes.
            StopTimer();
            var blazorHostSession = ViewModelService.ServiceProvider.GetRequiredService<BlazorHostSession>();

            if (blazorHostSession.TryCloseLauncherTool())
                return;

            await ViewModelService.GoBackwardAsync();
        }

        #endregion
    }
}
