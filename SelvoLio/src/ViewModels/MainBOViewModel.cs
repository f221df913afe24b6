/*
 * Drives a back-office login screen: the constructor copies stored settings into the static
 * SystemConfig, the font converter and BusinessContext.Current, moving old Preferences entries
 * into the settings services first. Login checks the credentials by fetching the user's stores
 * through CallApiAsync; on success it saves the credentials, may save a POS id, and goes to the
 * launch page, with a biometric check first when that setting is on. InternalLoaded,
 * InternalLogout and Login each rewrite the same BusinessContext.Current connection fields, so the
 * shared context always follows the settings services or the values typed on screen. OnAppearing
 * refreshes the bindable fields from storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.KioskManager;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.Views.BlazorShared;
using RenriLia.Plus.ApiClient;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

namespace SelvoLio.ViewModels
{
    public partial class MainBOViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// Exposes the injected biometry service so bindings outside the view model can reach it.
        /// </summary>
        public IBiometryService BiometryService => _BiometryService;

        /// <summary>
        /// Set once at construction, so the shown date does not change if the screen stays open
        /// past midnight.
        /// </summary>
        [ObservableProperty]
        private string _Date = DateTime.Now.ToLongDateString().ToString();

        [ObservableProperty]
        private string _AppVersion = AppInfo.Current.Version.ToString();

        /// <summary>
        /// The generated BusinessEntity property starts with an empty entity rather than null.
        /// </summary>
        [ObservableProperty]
        private BusinessEntity _BusinessEntity = new BusinessEntity();

        /// <summary>
        /// The four WebApi fields are filled from the settings services in OnAppearing, and Login
        /// reads the user and password fields before the stored values.
        /// </summary>
        [ObservableProperty]
        private string _WebApiUser;

        [ObservableProperty]
        private string _WebApiPassword;

        [ObservableProperty]
        private string _WebApiPosId;

        [ObservableProperty]
        private int _WebApiSvrIndex;

        /// <summary>
        /// Shows or hides the options panel; Options toggles it, while Logout, InternalLogout and
        /// Close set it to false.
        /// </summary>
        [ObservableProperty]
        private bool _OptionsVisible;

        private readonly IBiometryService _BiometryService;

        /// <summary>
        /// Starts true and turns false once an automatic biometric login has been tried, so
        /// LoadedAsync launches it at most once per view model instance.
        /// </summary>
        private bool FirstLoading { get; set; } = true;

        public MainBOViewModel(ViewModelService viewModelService, IBiometryService biometryService)
            : base(viewModelService)
        {
            _BiometryService = biometryService;

            // IsTraceMode takes the dev-mode setting, so both flags switch together.
            SystemConfig.IsDevMode = _ViewModelService.SettingsService.IsDevMode;
            SystemConfig.IsTraceMode = _ViewModelService.SettingsService.IsDevMode;
            SystemConfig.IsFullScreen = _ViewModelService.SettingsService.IsFullScreen;
            SystemConfig.EnableAnimations = _ViewModelService.SettingsService.EnableAnimations;

            EFontSizeToEscPosFontSizeConverter.TitleFontSize = _ViewModelService.SettingsService.TitleFontSize;
            EFontSizeToEscPosFontSizeConverter.NormalPlusFontSize = _ViewModelService.SettingsService.NormalPlusFontSize;
            EFontSizeToEscPosFontSizeConverter.NormalFontSize = _ViewModelService.SettingsService.NormalFontSize;
            EFontSizeToEscPosFontSizeConverter.SmallFontSize = _ViewModelService.SettingsService.SmallFontSize;

            //migration Preferences => SecureSettingsService            
            if (string.IsNullOrEmpty(_ViewModelService.SecureSettingsService.WebApiUser) && Microsoft.Maui.Storage.Preferences.Default.ContainsKey("UserName") && !string.IsNullOrEmpty(Microsoft.Maui.Storage.Preferences.Default.Get("UserName", string.Empty)))
            {
                _ViewModelService.SecureSettingsService.WebApiUser = Microsoft.Maui.Storage.Preferences.Default.Get("UserName", string.Empty);
                Microsoft.Maui.Storage.Preferences.Default.Remove("UserName");
            }

            if (string.IsNullOrEmpty(_ViewModelService.SecureSettingsService.WebApiPassword) && Microsoft.Maui.Storage.Preferences.Default.ContainsKey("Password") && !string.IsNullOrEmpty(Microsoft.Maui.Storage.Preferences.Default.Get("Password", string.Empty)))
            {
                _ViewModelService.SecureSettingsService.WebApiPassword = Microsoft.Maui.Storage.Preferences.Default.Get("Password", string.Empty);
                Microsoft.Maui.Storage.Preferences.Default.Remove("Password");
            }

            if (string.IsNullOrEmpty(_ViewModelService.SettingsService.WebApiPosId) && Microsoft.Maui.Storage.Preferences.Default.ContainsKey("DefaultPosId") && !string.IsNullOrEmpty(Microsoft.Maui.Storage.Preferences.Default.Get("DefaultPosId", string.Empty)))
            {
                _ViewModelService.SettingsService.WebApiPosId = Microsoft.Maui.Storage.Preferences.Default.Get("DefaultPosId", string.Empty);
                Microsoft.Maui.Storage.Preferences.Default.Remove("DefaultPosId");
            }

            BusinessContext.Current.WebApiUserName = _ViewModelService.SecureSettingsService.WebApiUser;
            BusinessContext.Current.WebApiPassword = _ViewModelService.SecureSettingsService.WebApiPassword;
            // The chained assignment stores 1 in both the settings service and the context,
            // whatever index was saved before.
            BusinessContext.Current.WebApiSvrIndex = _ViewModelService.SettingsService.WebApiSvrIndex = 1;
            BusinessContext.Current.ApiConnectionMode = Brimera.ApplicationObjects.EApiConnectionMode.eApi;
            BusinessContext.Current.WebApiPosId = _ViewModelService.SettingsService.WebApiPosId;
            BusinessContext.Current.WebApiToken = _ViewModelService.SettingsService.WebApiToken;
            BusinessContext.Current.WebApiExpirationDate = _ViewModelService.SettingsService.WebApiExpirationDate;

            AppCulture.Apply(_ViewModelService.SettingsService.SelectedCulture);

            if (Microsoft.Maui.Controls.Application.Current is not null)
            {
                // ThemeId is cast straight to the MAUI AppTheme enum, so the stored number must
                // match one of that enum's values; it is skipped when no application instance
                // exists yet.
                Microsoft.Maui.Controls.Application.Current.UserAppTheme = (Microsoft.Maui.ApplicationModel.AppTheme)_ViewModelService.SettingsService.ThemeId;
            }
        }

        public override void Loaded()
        {
            // Loaded cannot be async, so the work runs in LoadedAsync and is handed to
            // FireAndForget.
            FireAndForget.Forget(LoadedAsync(), nameof(Loaded));
        }

        private async Task LoadedAsync()
        {
            // Runs the base load before InternalLoaded pushes the stored connection settings into
            // BusinessContext.Current.
            base.Loaded();
            InternalLoaded();

            if (SystemConfig.IsFullScreen)
            {
                SetFullScreen(true);
            }

            //bio login
            if (IsLoginEnabled && FirstLoading && ViewModelService.SettingsService.UseBiometry)
            {
                FirstLoading = false;
                await Login();
            }
        }

        [RelayCommand]
        private void Logout()
        {
            // With no credentials entered there is nothing to confirm, so the state is cleared at
            // once without a dialog.
            if (!IsLoginEnabled)
            {
                OptionsVisible = false;
                InternalLogout();
                return;
            }

            ViewModelService.ShowConfirmDialog("Déconnexion", "Voulez-vous vraiment vous déconnecter ?", null, AppRes.Cancel, AppRes.Ok, result =>
            {
                if (result == true)
                {
                    InternalLogout();
                }
            });
        }

        private void InternalLogout()
        {
            OptionsVisible = false;
            BusinessContext.Current.ApiConnectionMode = Brimera.ApplicationObjects.EApiConnectionMode.eApi;
            // Each chained assignment clears the stored value and the context field together, so a
            // new load cannot bring the old account back; the expiration date is set to now.
            BusinessContext.Current.WebApiUserName = ViewModelService.SecureSettingsService.WebApiUser = string.Empty;
            BusinessContext.Current.WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword = string.Empty;
            BusinessContext.Current.WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex = 1;
            BusinessContext.Current.WebApiPosId = ViewModelService.SettingsService.WebApiPosId = string.Empty;
            BusinessContext.Current.WebApiToken = ViewModelService.SettingsService.WebApiToken = string.Empty;
            BusinessContext.Current.WebApiExpirationDate = ViewModelService.SettingsService.WebApiExpirationDate = DateTime.Now;
            ViewModelService.ApiRequestProvider.ResetToken();
            
            // Reloads the cleared settings into the context, then OnAppearing empties the bound
            // fields and raises IsLoginEnabled.
            InternalLoaded();
            OnAppearing();
        }

        [RelayCommand]
        private async Task Login()
        {
            BusinessContext.Current.ApiConnectionMode = Brimera.ApplicationObjects.EApiConnectionMode.eApi;
            // A null field falls back to the stored value, but an empty string is kept, because ??
            // only replaces null.
            BusinessContext.Current.WebApiUserName = WebApiUser ?? ViewModelService.SecureSettingsService.WebApiUser;
            BusinessContext.Current.WebApiPassword = WebApiPassword ?? ViewModelService.SecureSettingsService.WebApiPassword;
            BusinessContext.Current.WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex;
            BusinessContext.Current.WebApiPosId = ViewModelService.SettingsService.WebApiPosId;

            await CallApiAsync<IEnumerable<UserStore>>(
                                    () => ViewModelService.ApiRequestProvider.GetStores(),
                                    nameof(Login),
            onSuccess: async userStores =>
            {
                // Only when exactly one store comes back is its PosId saved; with zero or several
                // stores the earlier POS id stays.
                if (userStores is not null && userStores.Count() == 1)
                {
                    ViewModelService.SettingsService.WebApiPosId = userStores.First().PosId;
                }

                BusinessContext.Current.ApiConnectionMode = Brimera.ApplicationObjects.EApiConnectionMode.eApi;
                // The credentials are written to secure storage only after the store call
                // succeeds, so a failed login leaves the saved account unchanged.
                BusinessContext.Current.WebApiUserName = ViewModelService.SecureSettingsService.WebApiUser = WebApiUser ?? ViewModelService.SecureSettingsService.WebApiUser;
                BusinessContext.Current.WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword = WebApiPassword ?? ViewModelService.SecureSettingsService.WebApiPassword;
                BusinessContext.Current.WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex;
                BusinessContext.Current.WebApiPosId = ViewModelService.SettingsService.WebApiPosId;

                // Clears FirstLoading when the biometry setting read from CommonSettingsService is
                // on; LoadedAsync reads the one in SettingsService.
                if (FirstLoading && ViewModelService.CommonSettingsService.UseBiometry)
                {
                    FirstLoading = false;
                }

                await GotoLaunchPage();
            },
            onFailure: (errorMessage, error) =>
            {
                var messageErrorMessage = MainRes.Connection_failed + "\n" + errorMessage;

                // A 401 is found by searching the error text, so it takes an error object whose
                // message contains "401"; a null error or any other failure goes to the retry
                // prompt.
                if(error is not null && error.Message.Contains("401"))
                {
                    messageErrorMessage = MainRes.Connection_failed + "\n" + "identifiant ou mot de passe invalide";

                    ViewModelService.ShowInfoDialog(AppRes.Information,
                    messageErrorMessage,
                    AppRes.Close);
                }
                else
                {
                    // Accepting the retry calls Login again from the start, so the context is
                    // rebuilt from the current fields before each new request.
                    ConfirmRetry(AppRes.ConfirmRetry, messageErrorMessage, error, false, async result =>
                    {
                        if (result == true)
                        {
                            await Login();
                        }
                    });
                }
            },
            busyMessage: AppRes.Loading);
        }

        [RelayCommand]
        private async Task ForgotPassword()
        {
            // Opens the password-recovery page in the system's preferred browser; the command ends
            // when the browser launch returns.
            Uri uri = new Uri("https://backoffice.example/lost");
            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        [RelayCommand]
        private async Task CreateAccount()
        {
            // Same as ForgotPassword, for the account-creation page.
            Uri uri = new Uri("https://backoffice.example/register");
            await Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        /// <summary>
        /// Computed, not stored: within this class the UI is told it changed only when OnAppearing
        /// raises PropertyChanged for it.
        /// </summary>
        public bool IsLoginEnabled => !string.IsNullOrEmpty(WebApiUser) && !string.IsNullOrEmpty(WebApiPassword);

        public string AppName => SystemConfig.AppName;

        public override void OnAppearing()
        {
            // Reloading all four fields from storage undoes any unsaved edits made on the screen.
            WebApiUser = ViewModelService.SecureSettingsService.WebApiUser;
            WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword;
            WebApiPosId = ViewModelService.SettingsService.WebApiPosId;
            WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex;

            OnPropertyChanged(nameof(IsLoginEnabled));
            OnPropertyChanged(nameof(AppName));
        }

        private void InternalLoaded()
        {
            BusinessContext.Current.ApiConnectionMode = Brimera.ApplicationObjects.EApiConnectionMode.eApi;
            BusinessContext.Current.WebApiUserName = ViewModelService.SecureSettingsService.WebApiUser;
            BusinessContext.Current.WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword;
            BusinessContext.Current.WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex;
            BusinessContext.Current.WebApiPosId = ViewModelService.SettingsService.WebApiPosId;
            // Also records the machine name and local IPv4 address in SystemConfig on each load
            // and logout.
            SystemConfig.MachineName = System.Environment.MachineName;
            SystemConfig.LocalIp = GetLocalIpAddress();
        }

        private string GetLocalIpAddress()
        {
            var allEntries = Dns.GetHostEntry(Dns.GetHostName());
            var ipAddresses = allEntries.AddressList;
            // Takes the first IPv4 address the host resolves to; IPv6 entries are skipped. With no
            // IPv4 entry it returns the loopback address.
            var ipAddress = ipAddresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return ipAddress?.ToString() ?? "127.0.0.1";
        }

        [RelayCommand]
        private async Task GotoLaunchPage()
        {
            // Three paths: biometry off, or on but not available on the device, both go straight
            // on; biometry on and available asks for authentication first.
            if (ViewModelService.CommonSettingsService.UseBiometry)
            {
                if (await _BiometryService.IsAvailableAsync())
                {
                    AuthenticationRequest request = new AuthenticationRequest(MainRes.Biometry, MainRes.UseBiometryToConnect);
                    AuthenticationResult result = await _BiometryService.AuthenticateAsync(request);

                    if (result.Authenticated)
                    {
                        // The toast shows for 2000 ms before navigation starts.
                        await ViewModelService.ShowToastAsync(MainRes.AuthenticatedExclam, 2000, "#323232", "White", null);
                        await InternalGotoLaunchPage();
                        return;
                    }
                    else
                    {
                        // A failed or cancelled check only shows a message and stays on this page;
                        // the saved credentials are kept.
                        await ViewModelService.DisplayInformationAsync(MainRes.NotAuthenticatedExclam);
                    }
                }
                else
                {
                    await InternalGotoLaunchPage();
                }
            }
            else
            {
                await InternalGotoLaunchPage();
            }
        }

        private Task InternalGotoLaunchPage()
        {
            // GetRequiredService throws if BlazorHostSession is not registered. Navigation is only
            // requested here, so the method returns a completed task.
            var blazorSession = ViewModelService.ServiceProvider.GetRequiredService<BlazorHostSession>();
            blazorSession.RequestBackOfficeRoute("/stores?entry=1");
            return Task.CompletedTask;
        }

        [RelayCommand]
        private void Options()
        {
            // Each call flips the panel, so one command both opens and closes it.
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private async Task Close()
        {
            // Hides the options panel before asking the service to close the app.
            OptionsVisible = false;
            await ViewModelService.CloseAppAsync();
        }
        
    }
}
