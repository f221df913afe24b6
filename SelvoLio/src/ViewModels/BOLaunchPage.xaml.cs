/*
 * Launch screen for a store passed in through the UserStore query property, offering tiles for the
 * web back office, store configuration and a manager time-tracking dashboard. On the first
 * appearance it creates a web API context for the store's PosId. On every appearance it reloads
 * the user's scopes and then rebuilds the tiles, which depend on the store being online, its
 * version, the Config_Edit scope and whether the config object is loaded. Time-tracking navigation
 * loads the config object on demand, initializes converters, redraws the tiles and starts a blob
 * sync before navigating. Failed API calls offer a retry that repeats the same call.
 */
using System.Collections.ObjectModel;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels
{
    [QueryProperty(nameof(UserStore), nameof(UserStore))]
    public partial class BOLaunchViewModel(ViewModelService viewModelService) : BaseBusinessPageViewModel(viewModelService)
    {
        /// <summary>
        /// Bound tile list, refilled in name order by RefreshApplications.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ApplicationObject> _applicationObjects = [];

        /// <summary>
        /// Replaced wholesale after a successful scope load and read by IsScopeActive.
        /// </summary>
        [ObservableProperty]
        private List<UserScope> _userScopes = [];


        /// <summary>
        /// Makes the web API context setup in OnAppearing run only once per view model.
        /// </summary>
        bool FirstTimeAppearing { get; set; } = true;
        
        [ObservableProperty]
        private UserStore? _userStore;

        [ObservableProperty]
        private bool _optionsVisible;

        /// <summary>
        /// Set false on the first appearance and true only in InitApp. It gates the manager tile
        /// and decides whether navigation must load the config object first.
        /// </summary>
        bool IsAppInitialized { get; set; }

        public override void Loaded()
        {
            base.Loaded();
        }

        private async Task GetUserScopes()
        {
            // Cleared before the call, so until a load succeeds every scope check returns false
            // and the config tile stays hidden.
            UserScopes.Clear();

            await this.CallApiAsync(() => ViewModelService.ApiRequestProvider.GetScopes(), "GetUserScopes", data =>
            {
                if (data != null)
                {
                    // Null data leaves the list empty.
                    UserScopes = [.. data];
                }
            },
            (errorMessage, error) =>
            {
                // Accepting the retry calls GetUserScopes again; declining leaves the scopes
                // empty.
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                {
                    if (result == true)
                    {
                        await GetUserScopes();
                    }
                });
            }, true, AppRes.Processing);
        }

        /// <summary>
        /// Returns Active of the first scope with a matching name; a missing code gives false.
        /// </summary>
        private bool IsScopeActive(string scopeCode)
        {
            foreach (var item in UserScopes)
            {
                if (item.Name == scopeCode)
                    return item.Active;
            }

            return false;
        }

        /// <summary>
        /// GetUserScopes is awaited before RefreshApplications so the Config_Edit check sees the
        /// fresh scopes.
        /// </summary>
        public override async void OnAppearing()
        {
            if (FirstTimeAppearing)
            {
                if (UserStore != null)
                {
                    // Without a UserStore no context is created, but the first-time flag is still
                    // cleared, so this is not attempted again.
                    BusinessContext.NewWebApiContext(UserStore.PosId);
                }

                IsAppInitialized = false;
                FirstTimeAppearing = false;
            }

            await GetUserScopes();
            RefreshApplications();
        }

        private void RefreshApplications()
        {
            // The back-office tile is always present; the other two are added only under the
            // conditions below.
            var apps =
            new List<ApplicationObject>
            {
                new("Ouvrir le Back-Office Web", false, "dashboardapp.png", "dashboardapp.png", async () => await ShowBackOffice("direct")),
            };

            // Versions are compared numerically part by part, so "4.10..." ranks above "4.6...".
            if (UserStore != null && UserStore.Online && RenriLiaVersion.IsAtLeast(UserStore.Version, "4.6.2504.559"))
            {
                // Need scope to config
                if (this.IsScopeActive(UserScopeCode.Config_Edit.ToString()))
                {
                    apps.Add(new("Paramétrage caisse", false, "configurationapp.png", "configurationapp.png", async() => await ViewModelService.GotoAsync("BOConfigLaunchView", new Dictionary<string, object>() { { "UserStore", UserStore } }, true)));
                }
                // Needs IsAppInitialized, so this tile first appears once InitApp runs after
                // GotoConfigSetting has loaded the config object.
                if (this.IsAppInitialized && ViewModelService.SystemConfigurationStateService.GetTimeTrackerSystemConfiguration().ConfigGeneral.IsManagerEnabled)
                {
                    apps.Add(new("Pointage manageur", false, "timetrackingapp.png", "timetrackingapp.png", async () => await this.ShowTimeTrackingManager(nameof(Views.ManagerDashboardView))));
                }
            }

            ApplicationObjects.Clear();
            // Sorting by Name fixes the display order whatever order the tiles were added in.
            foreach (var item in apps.OrderBy(it => it.Name))
            {
                ApplicationObjects.Add(item);
            }
        }

        /// <summary>
        /// Navigates at once when the config object is already loaded; otherwise it loads it first
        /// and navigates from the callback.
        /// </summary>
        private async Task ShowTimeTrackingManager(string route)
        {
            if (this.IsAppInitialized == true)
            {
                await this.ViewModelService.GotoAsync(route, true);
            }
            else
            {
                await this.InternalLoadConfigObject(this.UserStore!, async() => await this.ViewModelService.GotoAsync(route, true));
            }
        }

        private async Task InternalLoadConfigObject(UserStore userStore, Action callBack)
        {
            await this.CallApiAsync(() =>
            {
                // The POS connection is refreshed before the config object is reloaded, and the
                // reload's task is what CallApiAsync awaits.
                ViewModelService.PosRequestProvider.RefreshConnection();
                return ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync();
            }, "InternalLoadConfigObject", configObject =>
            {
                // Config object is ready
                this.InitApp(configObject);
                // The callback runs after InitApp, so navigation happens with the converters
                // initialized and the tiles redrawn.
                callBack?.Invoke();
            },
            (errorMessage, error) =>
            {
                // On dit que l'erreur est afiichée donc pas de LogError
                this.ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                {
                    if (result == true)
                    {
                        // The retry reuses the same store and callback, so a successful retry
                        // still navigates.
                        await this.InternalLoadConfigObject(userStore, callBack);
                    }
                });
            }, true, AppRes.Loading);
        }

        /// <summary>
        /// The configObject argument is not read here; the converters take their settings from
        /// SystemConfigurationStateService.
        /// </summary>
        private void InitApp(ConfigObject configObject)
        {
            // Initialisation de l'application
            ProductPageGridColumnSizeConverter.Init(ViewModelService.SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.ProductPageColumns);
            PrinterNameConverter.Init(ViewModelService.SystemConfigurationStateService);

            IsAppInitialized = true;

            RefreshApplications();

            // Not awaited, so InitApp returns and the navigation callback runs while the blob sync
            // is still going; false means no forced download.
            LoadBlobs(false);
        }

        /// <summary>
        /// async void, so the catch is the only place sync errors surface; they are logged and not
        /// rethrown.
        /// </summary>
        private async void LoadBlobs(bool forceDownload)
        {
            try
            {
                await ViewModelService.BlobDataService.SyncAll(forceDownload);
            }
            catch (Exception error)
            {
                ViewModelService.Logger.LogError(error, "Synchronize blobdata");
            }
        }

        private async Task ShowBackOffice(string page, bool isDialogMode = false)
        {
            // A token is fetched on each call and placed in the URL query for automatic sign-in.
            var token = await ViewModelService.ApiRequestProvider.GetTokenAsync();
            var href = "https://backoffice.example?token=" + token;

            // authentification automatique
            if (UserStore != null)
            {
                // With a store, the URL carries its PosId and the page name; without one, only the
                // token is sent.
                href = $"https://backoffice.example/store/{UserStore.PosId}/{page}?token={token}";
            }

            var uri = new Uri(href);
            await Browser.Default.OpenAsync(uri);
        }

        [RelayCommand]
        private Task ShowBackOfficeDirect()
        {
            // Opens the same "direct" page as the back-office tile.
            return ShowBackOffice("direct");
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        [RelayCommand]
        private void GotoApp(ApplicationObject applicationObject)
        {
            // Every tile needs a store; without one an information message is shown and nothing
            // opens.
            if (UserStore == null)
            {
                ViewModelService.DisplayInformationAsync("Aucun établissement");
                return;
            }

            // The null-conditional check also covers a null tile passed by the binding.
            if (applicationObject?.GoToCallback != null)
            {
                applicationObject.GoToCallback();
            }
        }

        [RelayCommand]
        private void Options()
        {
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private async Task GotoConfigSetting()
        {
            // Goes through ShowTimeTrackingManager, so the config object is loaded first when
            // needed, and the manager tile appears afterwards.
            await ShowTimeTrackingManager("BOConfigSettingView");
        }
    }
}
