/*
 * Builds the launcher tiles on the home screen for whichever app variant is running, and handles
 * the commands fired from that screen. OnAppearing reads the SystemConfig flags and picks one of
 * four builders. Each builder makes ApplicationObject tiles from a name, two icon names and a
 * callback, then replaces the contents of the shared ApplicationObjects collection with them
 * sorted by name. The GotoApp command later runs the callback of the tile that was tapped. Entry
 * to settings can be locked behind a SYSADMIN code prompt.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Kiosk;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoLio.Views;
using SelvoLio.Services;
using SelvoLio.Resources.Languages;
using SelvoLio.Views.BlazorShared;
using System.Linq;
using Brimera.Objects.UIConfig;

namespace SelvoLio.ViewModels
{
    public partial class LaunchViewModel : BaseBusinessPageViewModel
    {
        [ObservableProperty]
        PosMachine _PosMachine;

        public LaunchViewModel(ViewModelService viewModelService) : base(viewModelService)
        {
        }

        public string Title => "ACCUEIL";

        /// <summary>
        /// The toolkit generates an ApplicationObjects property around this field. The same
        /// instance is kept and refilled in place by Clear and Add, so a view bound to it gets
        /// collection-change notifications rather than a property change.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<ApplicationObject> _ApplicationObjects = new ObservableCollection<ApplicationObject>();

        [ObservableProperty]
        string _StoreName = string.Empty;

        public override void Loaded()
        {
            // The base Loaded runs before the polling interval is set. GetRequiredService throws
            // if IMessagePollingService is not registered.
            base.Loaded();

            // Polling toutes les 4 secondes sur l'accueil
            var pollingService = ViewModelService.ServiceProvider.GetRequiredService<IMessagePollingService>();
            pollingService.SetPollingInterval(4);
        }

        public override void OnAppearing()
        {
            // The store name is refreshed on each appearance, not only on first load, so a change
            // of business context shows up when the user returns to this page.
            StoreName = BusinessContext.Current.BusinessEntityName;
            // The flags are checked in a fixed order, and the first true one wins. If
            // IsCarreManager and IsCarreKiosk were both set, only the manager tiles would be
            // built. The tab builder is the fallback when no flag is set.
            if (SystemConfig.IsCarreManager)
            {
                this.OnCarreManagerAppearing();
            }
            else if (SystemConfig.IsCarreKiosk)
            {
                // The kiosk builder awaits a config fetch, so it is started without waiting and
                // OnAppearing returns at once.
                FireAndForget.Forget(this.OnCarreKioskAppearing(), nameof(OnAppearing));
            }
            else if (SystemConfig.IsPeltarix)
            {
                this.OnPeltarixAppearing();
            }
            else
            {
                this.OnCarreTabAppearing();
            }
        }

        private void OnCarreManagerAppearing()
        {
            var lst = new List<ApplicationObject>();

            lst.Add(new ApplicationObject(CarreAppRes.CalcApp, false, "calcapp.png", "calcapp.png", async () =>
            {
                await ViewModelService.ShowCalculatorDialog(CarreAppRes.CalcApp, "", "0");
            }));

            lst.Add(new ApplicationObject(CarreAppRes.CounterApp, false, "compteurapp.png", "compteurapp.png", async () =>
            {
                await OpenCashCounterAsync();
            }));

            lst.Add(new ApplicationObject(CarreAppRes.ProductsApp, false, "produitsapp.png", "produitsapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/products");
            }));

            lst.Add(new ApplicationObject(CarreAppRes.Taxes, false, "tvaapp.png", "tvaapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/administration/taxes");
            }));

            // Clearing right before the refill means each appearance replaces the tiles instead of
            // adding to them. Repeated visits therefore never duplicate entries.
            ApplicationObjects.Clear();
            // OrderBy is stable and uses the default string comparison of the localized names, so
            // the tile order can change with the UI language.
            foreach (var it in lst.OrderBy(it => it.Name))
                ApplicationObjects.Add(it);
        }

        private void OnCarreTabAppearing()
        {
            var lst = new List<ApplicationObject>();
            lst.Add(new ApplicationObject(CarreAppRes.CalcApp, false, "calcapp.png", "calcapp.png", async () =>
            {
                await ViewModelService.ShowCalculatorDialog(CarreAppRes.CalcApp, "", "0");
            }));

            lst.Add(new ApplicationObject(CarreAppRes.CustomerDisplayApp, false, "ecranclientapp.png", "ecranclientapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/settings/customer-display");
            }));

            // Developer-only tiles are added only when IsDevMode is set. Without it the tab
            // variant has 12 sorted tiles plus the POS tile; with it, 14 plus the POS tile.
            if (IsDevMode)
            {
                lst.Add(new ApplicationObject(CarreAppRes.DevApp, false, "devapp.png", "devapp.png", async () =>
                {
                    await ViewModelService.GotoAsync("DevelopperView", true);
                }));
            }

            lst.Add(new ApplicationObject(CarreAppRes.SupportApp, false, "assistanceapp.png", "assistanceapp.png", async () =>
            {
                await ViewModelService.GotoAsync("SupportHomeView", true);
            }));

            lst.Add(new ApplicationObject(CarreAppRes.CounterApp, false, "compteurapp.png", "compteurapp.png", async () =>
            {
                await OpenCashCounterAsync();
            }));

            lst.Add(new ApplicationObject(CarreAppRes.ProductsApp, false, "produitsapp.png", "produitsapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/products");
            }));

            lst.Add(new ApplicationObject("Pointage manageur", false, "timetrackingapp.png", "timetrackingapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/timetracking");
            }));

            lst.Add(new ApplicationObject(CarreAppRes.TimeClockApp, false, "pointeuseapp.png", "pointeuseapp.png", async () =>
            {
                await OpenTimeClockAsync();
            }));

            lst.Add(new ApplicationObject("Utilisateurs", false, "usersapp.png", "usersapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/administration/users");
            }));

            if (IsDevMode)
            {
                lst.Add(new ApplicationObject("BackOffice web", false, "backofficeapp.png", "backofficeapp.png", async () =>
                {
                    await ShowBackOfficeDialog();
                }));
            }

            lst.Add(new ApplicationObject(CarreAppRes.Taxes, false, "tvaapp.png", "tvaapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/administration/taxes");
            }));

            lst.Add(new ApplicationObject("Mes établissements", false, "multibusinesshomeapp.png", "multibusinesshomeapp.png", () =>
             {
                 var workflow = new BOConnectionWorkFlow(ViewModelService, this);
                 // Run is handed a callback instead of being awaited, so this tile's callback does
                 // not return an awaitable task.
                 workflow.Run(async result =>
                 {
                     // Navigation happens only when the workflow reports exactly true. Any other
                     // outcome leaves the user on the launcher.
                     if (result == true)
                         await ViewModelService.GotoBackOfficeAsync("/stores?entry=1");
                 });
             }));

            lst.Add(new ApplicationObject("Mes groupes d'établissements", false, "multienseignesapp.png", "multienseignesapp.png", () =>
            {
                var workflow = new BOConnectionWorkFlow(ViewModelService, this);
                workflow.Run(async result =>
                {
                    if (result == true)
                        await ViewModelService.GotoBackOfficeAsync("/stores/groups");
                });
            }));

            lst.Add(new ApplicationObject("Accueil kiosk", false, "kioskhomeapp.png", "kioskhomeapp.png", async () =>
            {
                await ViewModelService.GotoAsync("KioskHomeView", true);
            }));

            // The collection is cleared before the POS tile is added. The sorted tiles are
            // appended after it, so POS always stays first whatever its name sorts to.
            ApplicationObjects.Clear();

            // The POS tile takes its label and navigation command from MainViewModel, resolved
            // from the service provider, rather than from a resource string.
            var mainVm = ViewModelService.ServiceProvider.GetRequiredService<MainViewModel>();

            ApplicationObjects.Add(new ApplicationObject(mainVm.PosAppName, false, "caisseapp.png", "caisseapp.png", async () =>
            {
                await mainVm.GotoPosPageCommand.ExecuteAsync(null);

                var session = ViewModelService.ServiceProvider.GetRequiredService<BlazorHostSession>();
                // After the POS command runs, this view model is registered as the sale launcher,
                // but only if the sale screen actually ended up shown.
                if (session.IsSaleShown)
                    session.SetSaleLauncher(this);
            })
            { IsPrimary = true });

            foreach (var it in lst.OrderBy(it => it.Name))
                ApplicationObjects.Add(it);
        }

        /// <summary>
        /// The list ends up with at most one tile, the kiosk tile, present only when the fetched
        /// config enables the kiosk app.
        /// </summary>
        private async Task OnCarreKioskAppearing()
        {
            var config = await ViewModelService.KioskConfigBlobService.GetKioskAppConfigAsync(false);
            var lst = new List<ApplicationObject>();

            if (config.AppKioskEnabled)
            {
                lst.Add(new ApplicationObject("Borne", false, "kiosk_native.png", "kiosk_native.png", async () =>
                {
                    await ViewModelService.GotoAsync("KioskHomeView", true);
                }));
            }

            // The old tiles stay visible until the config fetch completes, because the clear
            // happens only after the await.
            ApplicationObjects.Clear();
            foreach (var it in lst.OrderBy(it => it.Name))
                ApplicationObjects.Add(it);
        }

        /// <summary>
        /// The Peltarix variant has 5 tiles, or 7 in dev mode with the developer and users tiles
        /// added. It has no POS tile.
        /// </summary>
        private void OnPeltarixAppearing()
        {
            var lst = new List<ApplicationObject>();

            lst.Add(new ApplicationObject(CarreAppRes.CalcApp, false, "calcapp.png", "calcapp.png", async () =>
            {
                await ViewModelService.ShowCalculatorDialog(CarreAppRes.CalcApp, "", "0");
            }));

            if (IsDevMode)
            {
                lst.Add(new ApplicationObject(CarreAppRes.DevApp, false, "devapp.png", "devapp.png", async () =>
                {
                    await ViewModelService.GotoAsync("DevelopperView", true);
                }));
            }

            lst.Add(new ApplicationObject(CarreAppRes.SupportApp, false, "assistanceapp.png", "assistanceapp.png", async () =>
            {
                await ViewModelService.GotoAsync("SupportHomeView", true);
            }));

            lst.Add(new ApplicationObject(CarreAppRes.CounterApp, false, "compteurapp.png", "compteurapp.png", async () =>
            {
                await OpenCashCounterAsync();
            }));

            lst.Add(new ApplicationObject(CarreAppRes.ProductsApp, false, "produitsapp.png", "produitsapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/products");
            }));

            if (IsDevMode)
            {
                lst.Add(new ApplicationObject("Utilisateurs", false, "usersapp.png", "usersapp.png", async () =>
                {
                    await ViewModelService.GotoBackOfficeAsync("/administration/users");
                }));
            }

            lst.Add(new ApplicationObject(CarreAppRes.Taxes, false, "tvaapp.png", "tvaapp.png", async () =>
            {
                await ViewModelService.GotoBackOfficeAsync("/administration/taxes");
            }));

            ApplicationObjects.Clear();
            foreach (var it in lst.OrderBy(it => it.Name))
                ApplicationObjects.Add(it);

        }

        private async Task OpenCashCounterAsync()
        {
            var sp = ViewModelService.ServiceProvider;
            var session = sp.GetRequiredService<BlazorHostSession>();
            // TryShowLauncherTool is tried first with the resolved view model. The separate
            // CashCounterWithoutScanView page is opened only when it returns false.
            if (!session.TryShowLauncherTool(sp.GetRequiredService<CashCounterWithoutScanViewModel>(), false))
                await ViewModelService.GotoAsync("CashCounterWithoutScanView", true);
        }

        private async Task OpenTimeClockAsync()
        {
            var sp = ViewModelService.ServiceProvider;
            var session = sp.GetRequiredService<BlazorHostSession>();
            // This follows the same fallback as OpenCashCounterAsync, with the time-tracking login
            // view model and its page.
            if (!session.TryShowLauncherTool(sp.GetRequiredService<TimeTrackingUserLoginViewModel>(), false))
                await ViewModelService.GotoAsync("TimeTrackingUserLoginView", true);
        }

        async Task ShowBackOfficeDialog()
        {
            // A fresh API token is put into the query string, and the page opens in the
            // system-preferred browser mode. Only the dev-mode back-office tile reaches this
            // method.
            var token = await ViewModelService.ApiRequestProvider.GetTokenAsync();
            var url = $"https://back-office.example?token={token}";
            await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(url, Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
        }

        [RelayCommand]
        async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        [RelayCommand]
        void GotoApp(ApplicationObject applicationObject)
        {
            // The callback is null-conditional, so a tile built without a callback does nothing
            // when tapped instead of throwing.
            applicationObject.GoToCallback?.Invoke();
        }

        [RelayCommand]
        async Task GotoSettings()
        {
            // Réglages étant désormais un onglet du menu (et non plus une page à part), les contrôles bloquants ne peuvent plus
            // se jouer au changement de page : ils sont faits ici, à l'entrée.
            var isProtected = PosSaleSettings.IsConfigProtected(ViewModelService);
            // The code prompt is shown only when the configuration is protected. A failed or
            // cancelled unlock leaves isProtected true, and the method returns before any
            // navigation.
            if (isProtected)
                isProtected = !await UnlockSysAdminCodeAsync();
            if (isProtected)
                return;

            // The check below runs after navigation. With UseWebApiConnection on and an empty
            // WebApiUserName, the user reaches SettingsHomeView and is sent straight back.
            await ViewModelService.GotoAsync("SettingsHomeView", true);

            // Si la config n'est pas renseignée, on revient sur le menu (le contrôle bloquant est ci-dessus).
            if (string.IsNullOrEmpty(BusinessContext.Current.WebApiUserName) && BusinessContext.Current.UseWebApiConnection)
                await ViewModelService.GoBackwardAsync();
        }

        async Task<bool> UnlockSysAdminCodeAsync()
        {
            // The TaskCompletionSource turns the overlay's callback into something that can be
            // awaited. TrySetResult ignores any later invocations, so only the first result
            // counts.
            var tcs = new TaskCompletionSource<(bool ok, string code)>();
            await ViewModelService.ShowNumericOverlayAsync(
                "Réglages",
                "Code SYSADMIN :",
                (dialogResult, code) => tcs.TrySetResult((dialogResult == true, code)),
                isPassword: true);

            // The overlay call itself may return before the user answers; this await is what waits
            // for the entered code.
            var (ok, code) = await tcs.Task;
            // Unlocking needs both a confirmed dialog and an exact, case-sensitive match with the
            // machine's SYSADMIN code.
            var isUnlocked = ok && code == ViewModelService.MachineService.GetSysAdminCode();
            // A cancelled dialog returns false with no toast. A confirmed wrong code, for example
            // any entry that differs from the stored code, shows "Code invalide" for 2000 ms and
            // returns false.
            if (ok && !isUnlocked)
                await ViewModelService.ShowToastAsync("Code invalide", 2000, "#323232", "White");
            return isUnlocked;
        }

        /// <summary>
        /// Asks for a secret code in a password-style numeric overlay and hands it to
        /// DevModeActivationService.
        /// </summary>
        async Task ShowDevCodeDialog()
        {
            var devModeService = ViewModelService.ServiceProvider.GetRequiredService<DevModeActivationService>();

            await ViewModelService.ShowNumericOverlayAsync(
                "Mode développeur",
                "Entrez le code secret :",
                async (dialogResult, code) =>
                {
                    // The activation service is called only when the dialog was confirmed and the
                    // code is non-empty. This method does not inspect the service's result.
                    if (dialogResult == true && !string.IsNullOrEmpty(code))
                    {
                        await devModeService.TryEnableDevModeAsync(code);
                    }
                },
                isPassword: true
            );
        }
    }
}
