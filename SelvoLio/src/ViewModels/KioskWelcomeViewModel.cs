/*
 * Drives the kiosk welcome page, which shows a title, an identifier string and a rotating image
 * carousel, and starts an order. While the carousel is enabled, a timer ticks every second on the
 * main thread, counts RemainingSeconds down, and at zero advances CarouselCurrentIndex and
 * restarts the countdown, which in turn refreshes CurrentCarouselImage. The carousel is rebuilt on
 * OnAppearing and after RefreshUIAsync reloads both configurations. The order command checks the
 * terminal and arms the inactivity timeout when allowed. It then stops the carousel and navigates.
 */
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio;
using SelvoLio.Models;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// ViewModel de la page d'accueil Kiosk.
    /// Utilise KioskAppConfig pour l'initialisation et KioskWelcomeConfig pour l'apparence.
    /// </summary>
    [QueryProperty(nameof(KioskLaunchContext), nameof(KioskLaunchContext))]
    public partial class KioskWelcomeViewModel : BaseKioskPageViewModel
    {
        #region Observable Properties

        [ObservableProperty]
        private int _CarouselCurrentIndex = 0;

        [ObservableProperty]
        private int _RemainingSeconds;

        #endregion

        #region Private Fields

        /// <summary>
        /// This is null whenever the carousel is stopped, which makes repeated stops harmless;
        /// StartCarousel always creates a new instance.
        /// </summary>
        private System.Timers.Timer? _CarouselTimer;

        #endregion
        #region Abstract Implementation

        protected override KioskConfigDialogModel.TabSelection GetInitialConfigTab()
        {
            return KioskConfigDialogModel.TabSelection.Welcome;
        }
        #endregion

        #region Properties

        public UIImageConfig? CurrentCarouselImage
        {
            get
            {
                // ElementAtOrDefault yields null instead of throwing when the index is past the
                // end, for example index 3 with only 2 active images; a missing level of the
                // config chain also gives null.
                return KioskAppearanceConfig?
                    .Welcome?
                    .Carousel?
                    .ActiveImages?
                    .ElementAtOrDefault(CarouselCurrentIndex);
            }
        }
        public string Title
        {
            get
            {
                // With no appearance config, or with an empty configured title while a business
                // context exists, the business display name is used (or an empty string).
                // Otherwise the configured text is returned, even when it is empty.
                return KioskAppearanceConfig == null || (string.IsNullOrEmpty(KioskAppearanceConfig.Welcome.Title.Text) && BusinessContext.Current != null) ? BusinessContext.Current?.BusinessEntityDisplayName ?? string.Empty : KioskAppearanceConfig.Welcome.Title.Text;
            }
        }
        [ObservableProperty]
        private string _IdKioskString = string.Empty;
        #endregion


        #region Constructor

        public KioskWelcomeViewModel(
            ViewModelService viewModelService,
            ConfigChangeTracker configChangeTracker,
            IDispatcher dispatcher)
            : base(viewModelService, configChangeTracker, dispatcher)
        {
            // Only KioskAppearanceConfig is null-checked here; when it is null the countdown
            // starts at 5 seconds.
            RemainingSeconds = KioskAppearanceConfig?.Welcome.Carousel.TimerSeconds ?? 5;
        }

        #endregion

        #region Lifecycle
        public override async void Loaded()
        {
            base.Loaded();
            // Joins the machine name, the RenriLiaIp setting and the app version with slashes;
            // ShowMachineName shows this string, which stays empty until Loaded runs.
            IdKioskString = MachineName + "/" + ViewModelService.SettingsService.RenriLiaIp + "/" + AppInfo.Current.Version.ToString();
        }
        public override void OnAppearing()
        {
            base.OnAppearing();

            RefreshCarousel();
        }
        private void RefreshCarousel()
        {
            // Stopping first keeps a single timer; otherwise every appearance or refresh would add
            // another timer, each decrementing RemainingSeconds, which would speed up the
            // rotation.
            StopCarousel();

            if (KioskAppearanceConfig?.Welcome?.Carousel?.IsEnabled == true)
            {
                StartCarousel();
            }
        }
        #endregion

        #region Abstract Implementation


        protected override async Task RefreshUIAsync()
        {
            KioskAppConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync();
            KioskAppearanceConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppearanceConfigAsync(KioskLaunchContext.AppearanceMode);
            // Title is computed, so it must be announced after the configs change;
            // RemainingSeconds is not reset here, and the new TimerSeconds applies only at the
            // next rollover.
            OnPropertyChanged(nameof(Title));
            RefreshCarousel();
        }
        #endregion

        #region Methods

        partial void OnCarouselCurrentIndexChanged(int value)
        {
            // CurrentCarouselImage depends on the index but has no backing field, so its
            // notification comes from this generated change hook.
            OnPropertyChanged(nameof(CurrentCarouselImage));
        }

        private void StartCarousel()
        {
            _CarouselTimer = new System.Timers.Timer(1000);
            _CarouselTimer.Elapsed += OnCountdownTimerElapsed;
            _CarouselTimer.AutoReset = true;
            _CarouselTimer.Start();
        }

        private void StopCarousel()
        {
            if (_CarouselTimer == null)
                return;

            _CarouselTimer.Stop();
            _CarouselTimer.Elapsed -= OnCountdownTimerElapsed;
            _CarouselTimer.Dispose();
            _CarouselTimer = null;
        }

        private void OnCountdownTimerElapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised off the UI thread, so the bound properties are updated on the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                RemainingSeconds--;

                if (RemainingSeconds <= 0)
                {
                    var imageCount = KioskAppearanceConfig?
                        .Welcome?
                        .Carousel?
                        .ActiveImages?
                        .Count() ?? 0;

                    if (imageCount > 1)
                    {
                        // For example, with 3 active images and index 2, (2 + 1) % 3 wraps to 0;
                        // with 0 or 1 image the index stays put and only the countdown restarts.
                        CarouselCurrentIndex = (CarouselCurrentIndex + 1) % imageCount;
                    }

                    // A TimerSeconds of 0 or less makes every tick reach this branch, so the image
                    // changes once per second.
                    RemainingSeconds = KioskAppearanceConfig?.Welcome?.Carousel?.TimerSeconds ?? 5;
                }
            });
        }

        #endregion

        #region Commands

        [RelayCommand]
        private async Task ShowMachineName()
        {
            await ViewModelService.ShowToastAsync(IdKioskString);
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            ViewModelService.KioskInactivityTimeoutService.Stop();
            StopCarousel();
            await ViewModelService.GotoHomeAsync();
        }

        [RelayCommand]
        private async Task GoToOrderModeSelection()
        {
            KioskContext = new KioskContext();
            if (!await RefreshCurrentPosMachineAsync())
            {
                await ViewModelService.DisplayAlertAsync("Avertissement", "Impossible de vérifier le terminal auprès du serveur. Veuillez contacter le support.", null);
                return;
            }

            if(CurrentLicence == null || CurrentPosMachine == null)
            {
                await ViewModelService.DisplayAlertAsync("Avertissement", "Impossible de vérifier le terminal auprès du serveur. Veuillez contacter le support.", null);
                return;
            }

            if (!CurrentPosMachine.IsActive)
            {
                await ViewModelService.DisplayAlertAsync("Avertissement", "Ce terminal est désactivé. Veuillez contacter le support.", null);
                return;
            }

            if (!CheckDeviceOwnership())
            {
                await ViewModelService.DisplayAlertAsync("Avertissement", "Ce terminal n'est pas reconnu. Veuillez contacter le support.", null);
                return;
            }

            // Unlike the checks above, a failed validity check only shows a dialog, and the flow
            // continues on to navigation.
            if (!ViewModelService.PosMachineService.IsValid())
            {
                await ViewModelService.ShowInfoDialog("LICENCE", "Licence ou machine invalide");
            }

            // A null launch context also passes this first test, because its LaunchMode then reads
            // as null, which differs from DesignPreview.
            if (KioskLaunchContext?.LaunchMode != EKioskLaunchMode.DesignPreview
               && KioskAppearanceConfig?.InactivityDialog is not null)
            {
                ViewModelService.KioskInactivityTimeoutService.IsKioskMode = true;
                var kioskAppConfig = await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync();
                var kioskInactivityDialog = KioskAppearanceConfig.InactivityDialog;
                ViewModelService.KioskInactivityTimeoutService.UpdateKioskDialogConfig(kioskAppConfig, kioskInactivityDialog);
                ViewModelService.KioskInactivityTimeoutService.NavigateAction = NavigateAsync;
                ViewModelService.KioskInactivityTimeoutService.Start();
            }

            StopCarousel();

            await ViewModelService.GotoAsync("KioskOrderModeSelectionView", new Dictionary<string, object>
                {
                    { "KioskContext", KioskContext },
                    { "KioskLaunchContext", KioskLaunchContext },
                }, true);
        }
        private async Task NavigateAsync(string route)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Before navigating, the shared launch context is reset to normal mode with
                // KioskAppConfig's default appearance mode.
                KioskLaunchContext.Instance.LaunchMode = EKioskLaunchMode.Normal;
                KioskLaunchContext.Instance.AppearanceMode = KioskAppConfig.DefaultAppearanceMode;
                await ViewModelService.GotoAsync(route, true);
            });
        }
        #endregion
    }
}
