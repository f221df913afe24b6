using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Maui.Handlers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using CommunityToolkit.Maui;
using SelvoLio.Services;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using Brimera.Objects.Services.Extensions;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.BusinessServices;
using SelvoLio.ViewModels;
using SelvoLio.TechnicalServices;
using SelvoLio.Views;
using SelvoLio.Views.PosHost;
using Brimera.Infrastructure.Logging;
using Brimera.Infrastructure.Extensions;
using Brimera.Infrastructure.ConnectedServices;
using Brimera.Objects.Permissions;
using Brimera.Objects.Services.ApiServices;
using RenriLia.Plus.ApiClient;
#if WINDOWS
using Windows.System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Controls;
#endif
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.CarreWebComponents.Agent.Http;
using SelvoLio.Views.BlazorHybrid.Agent;
using Plugin.Maui.Audio;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents.Agent.Services;
using Microsoft.AspNetCore.Components.WebView.Maui;
using MudBlazor.Services;
using SelvoLio.Controls;
using SelvoLio.DI;
using Brimera.CarreWebComponents.KioskManager.Services;
using HubRequestProvider = Brimera.Infrastructure.Web.RequestProvider.HubUniversalRequestProvider;

namespace SelvoLio;

public static class MauiProgram
{
    /// <summary>
    /// Builds the app: the shell and its pages, the toolkit, the fonts the views name, the Blazor
    /// views and the services of every part.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("MaterialIcons-Regular.ttf", "MaterialIcons");
                fonts.AddFont("Roboto-Bold.ttf", "RobotoBold");
                fonts.AddFont("Roboto-Black.ttf", "RobotoBlack");
                fonts.AddFont("Nunito-Regular.ttf", "NunitoRegular");
                fonts.AddFont("Nunito-ExtraBold.ttf", "NunitoExtraBold");
                fonts.AddFont("VeraMono.ttf", "VeraMono");
                fonts.AddFont("CourierNew.ttf", "CourierNew");
                fonts.AddFont("Trebuchet-Bold.ttf", "TrebuchetBold");
            });
        BorderlessEntry.RegisterHandler();

        // What this build is, as its constants name it: set before the logger, whose folder and
        // file names read them.
        SystemConfig.AppName = AppConstants.AppName;
        SystemConfig.AppCode = AppConstants.AppCode;
        SystemConfig.WebSite = AppConstants.WebSite;
        SystemConfig.WebContact = AppConstants.WebContact;

        var services = builder.Services;
        services.AddMauiBlazorWebView();
        services.AddMudServices();
        services.AddInfrastructure(SystemConfig.AppName);
        // What the till's home and the about board show of this build: the app's own assembly.
        services.AddSingleton(new Brimera.Blazor.Core.Build.BuildInfo(typeof(MauiProgram).Assembly));
        RegisterTransport(services);
        RegisterTechnicalServices(services);
        RegisterBusinessServices(services);
        RegisterViewsAndViewModels(services);
        services.AddCarreWebBackOffice();
        services.AddCarreWebKioskComponents();
        builder.RegisterServices();
        return builder.Build();
    }

    /// <summary>
    /// Returns the first IPv4 address of the host, in the order DNS lists them; IPv6 entries are
    /// skipped. On a machine with several adapters this may not be the one facing the kiosk
    /// network. DNS errors propagate to the caller.
    /// </summary>
    private static string GetLocalIpAddress()
    {
        foreach (var address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
        {
            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                return address.ToString();
            }
        }
        // Reached when the host has no IPv4 address; loopback keeps the result a usable address
        // string rather than empty.
        return "127.0.0.1";
    }

    /// <summary>
    /// Same rule as GetLocalIpAddress, but any failure in the lookup is swallowed and yields the
    /// loopback address, so callers never see an exception.
    /// </summary>
    private static async Task<string> GetLocalIpAddressAsync()
    {
        try
        {
            foreach (var address in (await Dns.GetHostEntryAsync(Dns.GetHostName())).AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
        return "127.0.0.1";
    }

    /// <summary>
    /// The transport every *ApiService sends through: 008's UniversalApiService (AddBusinessServicesSingleton registers
    /// it as IUniversalApiService) hands each request to UniversalRequestProvider, which sends it to the till server
    /// (PosRequestProvider, at the server-address setting), the web API (ApiRequestProvider) or the cloud
    /// (CloudRequestProvider), as the business context says. The request providers take their HttpClient from the
    /// factory under the name of the EHttpClientConfiguration a call asks for.
    /// </summary>
    private static void RegisterTransport(IServiceCollection services)
    {
        foreach (EHttpClientConfiguration configuration in Enum.GetValues<EHttpClientConfiguration>())
        {
            services.AddHttpClient(configuration.ToString(), client => client.Timeout = configuration switch
            {
                EHttpClientConfiguration.Short => TimeSpan.FromSeconds(15),
                EHttpClientConfiguration.Long => TimeSpan.FromMinutes(5),
                EHttpClientConfiguration.VeryLong => TimeSpan.FromMinutes(15),
                _ => TimeSpan.FromSeconds(100),
            });
        }
        services.AddSingleton<ICloudRequestProvider, Brimera.Infrastructure.Web.RequestProvider.CloudRequestProvider>();
        // The connected services (the back office's diagnostic): the cloud web API, with the web API's user token.
        services.AddSingleton<ConnectedServicesCache>();
        services.AddHttpClient(CloudApiConnectedServicesProvider.HttpClientName, (sp, client) => client.BaseAddress = new Uri(sp.GetRequiredService<ISuperSettingsService>().GetWebApiBaseAddress()));
        services.AddTransient<Brimera.Objects.ApiClient.ConnectedServices.IConnectedServicesProvider>(sp => new CloudApiConnectedServicesProvider(
            sp.GetRequiredService<IHttpClientFactory>().CreateClient(CloudApiConnectedServicesProvider.HttpClientName), _ => sp.GetRequiredService<IApiRequestProvider>().GetTokenAsync(),
            sp.GetRequiredService<ConnectedServicesCache>(), sp.GetRequiredService<Microsoft.Extensions.Logging.ILogger<CloudApiConnectedServicesProvider>>()));
    }

    /// <summary>
    /// All technical services are singletons, so each holds one shared state for the app lifetime;
    /// the sales queues and lock service rely on that to serialize work across screens.
    /// </summary>
    private static void RegisterTechnicalServices(in IServiceCollection services)
    {
        services.AddSingleton<ICommonSettingsService, CommonSettingsService>();
        services.AddSingleton<ISuperSettingsService, SuperSettingsService>();
        services.AddSingleton<ISuperSecureSettingsService, SuperSecureSettingsService>();
        services.AddSingleton<DevModeActivationService>();
        services.AddSingleton<IThemeService, ThemeService>();
        services.AddSingleton<IInactivityTimeoutService, InactivityTimeoutService>();
        services.AddSingleton<IKioskInactivityTimeoutService, KioskInactivityTimeoutService>();
        services.AddSingleton<IImageJobService, SelvoLio.Services.ImageJobService>();
        services.AddSingleton<SelvoLio.Services.Kiosk.KioskScheduledRefreshService>();
        services.AddSingleton<IMessagePollingService, MessagePollingService>();
        // The factory runs on first resolution, not at registration, so the version lookup happens
        // the first time UpdateManager is requested.
        services.AddSingleton<UpdateManager>(sp =>
        {
            const string versionUrl = "https://updates.example/setup/downloads/kiosk/version.json";

            Version currentVersion;
            try { currentVersion = Version.Parse(Microsoft.Maui.ApplicationModel.AppInfo.VersionString); }
            catch { currentVersion = new Version(1, 0, 0, 0); }

            string inno_appId = "RenriLia_Kiosk";
            return new UpdateManager(versionUrl, currentVersion, inno_appId);
        });
        services.AddSingleton<IApiRequestProvider, Brimera.Infrastructure.Web.RequestProvider.ApiRequestProvider>();
        services.AddSingleton<IPosRequestProvider, PosRequestProvider>();
        services.AddSingleton<HubRequestProvider>();
        services.AddSingleton<HubPairingService>();
        services.AddSingleton<Brimera.Objects.ApiClient.HubPairing.PeltarixPairingWatch>();
        services.AddSingleton<PeltarixActivationService>();
        services.AddSingleton<DevicePairingService>();
        services.AddSingleton<SalesDocumentStore>();
        services.AddSingleton<HubSalesQueue>();
        services.AddSingleton<PosSalesQueue>();
        services.AddSingleton<AbandonTraceQueue>();
        services.AddSingleton<SalesLockService>();
        services.AddSingleton<IBiometryService, BiometryService>();
        services.AddSingleton<IDialogService, DialogService>();
        services.AddSingleton<IHardwareService, HardwareService>();
        services.AddSingleton<IPrinterService, PrinterService>();
        services.AddSingleton<IPrinterDiscoveryService, PrinterDiscoveryService>();
        services.AddSingleton<IUniversalRequestProvider, UniversalRequestProvider>();
        services.AddSingleton<IQnABotRequestProvider, QnABotRequestProvider>();
        services.AddSingleton<MessageProcessor>();
        services.AddSingleton<ConfigChangeTracker>();
        services.AddSingleton<ConfigSnapshotStore>();
        services.AddKioskModeService();
    }

    private static void RegisterBusinessServices(in IServiceCollection services)
    {
        services.AddSingleton<ISettingsService, SettingsService>();
        // The machine the till is paired as: the settings keep its id, name, order numbering and configuration.
        services.AddSingleton<IPosMachineContext>(sp => (IPosMachineContext)sp.GetRequiredService<ISettingsService>());
        services.AddSingleton<INetworkInfoService, NetworkInfoService>();
        services.AddSingleton<ServerAddressStore>();
        services.AddSingleton<INetworkDiagnosticService, NetworkDiagnosticService>();
        services.AddSingleton<INetworkRecoveryService, NetworkRecoveryService>();
        services.AddSingleton<IDeviceMetricsService, DeviceMetricsService>();
        services.AddSingleton<ISecureSettingsService, SecureSettingsService>();
        services.AddSingleton<IBlueToothPrinterService, BlueToothPrinterService>();
        services.AddSingleton<IScreenInfoService, ScreenInfoService>();
        services.AddSingleton<MachineService>();
        services.AddSingleton<PadDialogHost>();
        services.AddSingleton<CommonDialogService>();
        services.AddSingleton<MauiUserPermissions>();
        services.AddSingleton<ViewModelService>();
        services.AddSingleton<PdfServiceForTimeTrackingManager>();
        services.AddBusinessServicesSingleton();
        services.AddSingleton<CashFundApiService>();
        services.AddSingleton<IApiRequestUser, MauiApiRequestUser>();
        // The NEPTING card terminal (till, kiosk, terminal admin): the proxy hands every call to the one native client.
        // The app-to-app client is Android's and not in this build, so the service gets the same client in both places.
        services.AddSingleton<NepTransactionClient>();
        services.AddSingleton<SelvoLio.Services.Nepting.INepTransactionClient, SelvoLio.Services.Nepting.NepProxyTransactionClient>();
        services.AddSingleton<SelvoLio.Services.Nepting.INepLoginService, SelvoLio.Services.Nepting.NepLoginService>();
        services.AddSingleton<SelvoLio.Services.Nepting.INepService, SelvoLio.Services.Nepting.NepService>();
    }

    private static void RegisterViewsAndViewModels(in IServiceCollection services)
    {
        // TabBar main - interface unique shell (discovery pattern)
        services.AddSingleton<MainView>();
        services.AddSingleton<MainViewModel>();
        services.AddSingleton<PosHostView>();

        // Routes (navigation vers pages sans onglet)
        services.AddTransientWithShellRoute<SettingsView, SettingsViewModel>("SettingsView");
        services.AddTransientWithShellRoute<WebViewView, WebViewViewModel>("WebViewView");
        services.AddTransientWithShellRoute<AccountSettingsView, AccountSettingsViewModel>("AccountSettingsView");
        services.AddTransientWithShellRoute<AboutSettingsView, AboutSettingsViewModel>("AboutSettingsView");
        services.AddTransientWithShellRoute<SecuritySettingsView, SecuritySettingsViewModel>("SecuritySettingsView");
        services.AddTransientWithShellRoute<PrintersSettingsView, PrintersSettingsViewModel>("PrintersSettingsView");
        services.AddTransientWithShellRoute<PadConfigSettingsView, PadConfigSettingsViewModel>("PadConfigSettingsView");
        services.AddTransientWithShellRoute<HubPairingView, HubPairingViewModel>("HubPairingView");
        services.AddTransientWithShellRoute<TimeTrackerConfigSettingsView, TimeTrackerConfigSettingsViewModel>("TimeTrackerConfigSettingsView");
        services.AddTransientWithShellRoute<TimeTrackerConfigHomeView, TimeTrackerConfigHomeViewModel>("TimeTrackerConfigHomeView");
        services.AddTransientWithShellRoute<SysAdminSettingsView, SysAdminSettingsViewModel>("SysAdminSettingsView");
        // Kiosk screens are registered here in the middle of the route list; KioskHomeView itself
        // is registered further down with its route.
        RegisterKioskViewsAndViewModels(services);
        services.AddTransientWithShellRoute<TechnicalLogsView, TechnicalLogsViewModel>("TechnicalLogsView");
        services.AddTransientWithShellRoute<LaunchView, LaunchViewModel>("LaunchView");
        services.AddTransientWithShellRoute<DeviceInfoView, DeviceInfoViewModel>("DeviceInfoView");
        services.AddTransientWithShellRoute<DeviceDiagnosticsView, DeviceDiagnosticsViewModel>("DeviceDiagnosticsView");
        services.AddTransientWithShellRoute<TpeTechAdminView, TpeTechAdminViewModel>("TpeTechAdminView");
        services.AddTransientWithShellRoute<DevelopperView, DevelopperViewModel>("DevelopperView");
        services.AddTransientWithShellRoute<SettingsHomeView, SettingsHomeViewModel>("SettingsHomeView");
        services.AddTransientWithShellRoute<CashCounterWithoutScanView, CashCounterWithoutScanViewModel>("CashCounterWithoutScanView");
        services.AddTransientWithShellRoute<CashCounterView, CashCounterViewModel>("CashCounterView");
        services.AddTransientWithShellRoute<TimeTrackingUserLoginView, TimeTrackingUserLoginViewModel>("TimeTrackingUserLoginView");
        services.AddTransientWithShellRoute<TimeTrackingUserHomeView, TimeTrackingUserHomeViewModel>("TimeTrackingUserHomeView");
        services.AddTransientWithShellRoute<ScanCounterView, ScanCounterViewModel>("ScanCounterView");
        services.AddTransientWithShellRoute<ProductMenuImportView, ProductMenuImportViewModel>("ProductMenuImportView");
        // Back-office pages the launchers open by name: products, users, time clock.
        services.AddTransientWithShellRoute<ProductListView, ProductListViewModel>("ProductListView");
        services.AddTransientWithShellRoute<ProductCategoryListView, ProductCategoryListViewModel>("ProductCategoryListView");
        services.AddTransientWithShellRoute<ProductAdjectiveListView, ProductAdjectiveListViewModel>("ProductAdjectiveListView");
        services.AddTransientWithShellRoute<ProductBrandListView, ProductBrandListViewModel>("ProductBrandListView");
        services.AddTransientWithShellRoute<ProductSupplierListView, ProductSupplierListViewModel>("ProductSupplierListView");
        services.AddTransientWithShellRoute<ProductModifierPageListView, ProductModifierPageListViewModel>("ProductModifierPageListView");
        services.AddTransientWithShellRoute<KeyboardSettingsView, KeyboardSettingsViewModel>("KeyboardSettingsView");
        services.AddTransientWithShellRoute<KeyboardSettingsPadView, KeyboardSettingsPadViewModel>("KeyboardSettingsPadView");
        services.AddTransientWithShellRoute<BlobDataListMinView, BlobDataListMinViewModel>("BlobDataListMinView");
        services.AddTransientWithShellRoute<UserListView, UserListViewModel>("UserListView");
        services.AddTransientWithShellRoute<TimeTrackerListView, TimeTrackerListViewModel>("TimeTrackerListView");
        services.AddTransientWithShellRoute<ManagerDashboardView, ManagerDashboardViewModel>("ManagerDashboardView");
        services.AddTransientWithShellRoute<UserTaskHistoryView, UserTaskHistoryViewModel>("UserTaskHistoryView");
        services.AddTransientWithShellRoute<UserTaskDailyBoardView, UserTaskDailyBoardViewModel>("UserTaskDailyBoardView");
        // These two view models are singletons without a route, so order state held in them
        // survives navigation between pages.
        services.AddSingleton<PosOrderViewModel>();
        services.AddSingleton<PendingSalesOrdersViewModel>();
        services.AddTransientWithShellRoute<SupportHomeView, SupportHomeViewModel>("SupportHomeView");
        services.AddTransientWithShellRoute<BOGroupHomeView, BOGroupHomeViewModel>("BOGroupHomeView");
        services.AddTransientWithShellRoute<BOGroupLaunchView, BOGroupLaunchViewModel>("BOGroupLaunchView");
        services.AddTransientWithShellRoute<KioskHomeView, KioskHomeViewModel>("KioskHomeView");
        services.AddSingleton<Views.BlazorShared.BlazorHostSession>();
        // What the shared Blazor components take from their host.
        services.AddSingleton<Brimera.CarreWebComponents.Services.IPosContext, Views.BlazorShared.BusinessPosContext>();
        services.AddSingleton<Brimera.CarreWebComponents.Services.BlazorDialogService>();
        // One navigation per connection, under both names (AddCarreWebBackOffice puts the back office's in its place).
        services.AddScoped<Brimera.CarreWebComponents.Services.NavigationOrchestratorService>();
        services.AddScoped<Brimera.CarreWebComponents.Services.INavigationService>(sp => sp.GetRequiredService<Brimera.CarreWebComponents.Services.NavigationOrchestratorService>());
        Brimera.CarreWebComponents.Services.EmbeddedJsonLocalizationExtensions.AddEmbeddedJsonLocalizer<Brimera.CarreWebComponents.Resources.Shared>(services);
        services.AddSingleton<IBackOfficeRole, Views.BlazorShared.TillBackOfficeRole>();
        // The machine settings, the reports' choices and the developer mode the back office asks of its host: the app's.
        services.AddSingleton<Views.BlazorShared.TillBackOfficeHost>();
        services.AddSingleton<IMachineSettingsHost>(sp => sp.GetRequiredService<Views.BlazorShared.TillBackOfficeHost>());
        services.AddSingleton<IBackOfficeReportPreferences>(sp => sp.GetRequiredService<Views.BlazorShared.TillBackOfficeHost>());
        services.AddSingleton<IBackOfficeDeveloperMode>(sp => sp.GetRequiredService<Views.BlazorShared.TillBackOfficeHost>());
        // The back office's stores, settings and scope are the app's: one host under each of its names.
        services.AddSingleton<BackOfficeCloudHost>();
        services.AddSingleton<IBackOfficeStores>(sp => sp.GetRequiredService<BackOfficeCloudHost>());
        services.AddSingleton<IBackOfficeAppSettings>(sp => sp.GetRequiredService<BackOfficeCloudHost>());
        services.AddSingleton<IBackOfficeScope>(sp => sp.GetRequiredService<BackOfficeCloudHost>());
        services.AddSingleton<IBackOfficeStoreApi>(sp => sp.GetRequiredService<BackOfficeCloudHost>());
        // The sales statistics read the till's own server.
        services.AddSingleton<IStatsSnapshotReader, Views.BlazorShared.TillStatsSnapshotReader>();
        services.AddSingleton<BlazorHybridView>();
        services.AddSingleton<BlazorHybridViewViewModel>();

        // Agent caisse embarqué
        services.AddSingleton<AgentSession>();
        // These three forwards resolve to the same AgentSession instance, so state set through one
        // contract is visible through the others. Registering them as their own singletons would
        // create separate sessions.
        services.AddSingleton<Brimera.ZalneRex.Agent.Contracts.IPosSession>(sp => sp.GetRequiredService<AgentSession>());
        services.AddSingleton<Brimera.ZalneRex.Agent.Contracts.IAgentHost>(sp => sp.GetRequiredService<AgentSession>());
        services.AddSingleton<Brimera.CarreWebComponents.Agent.Http.IAgentAccess>(sp => sp.GetRequiredService<AgentSession>());
        services.AddSingleton<IAgentNetwork, MauiAgentNetwork>();
        // The false argument is passed straight to the agent HTTP client setup; its meaning lies
        // in that extension.
        services.AddAgentHttpClients(false);
        services.AddAgentComponents();

        // Voix dans l’Agent caisse.
        services.AddSingleton<IVoiceSession, Views.BlazorHybrid.Agent.NoVoiceSession>();
        services.AddSingleton<Brimera.ZalneRex.Agent.Contracts.ISpeechRecognizer, Views.BlazorHybrid.Agent.NoSpeechRecognizer>();
        services.AddSingleton<Brimera.ZalneRex.Agent.Contracts.ISpeechSynthesizer, Views.BlazorHybrid.Agent.MauiSpeechSynthesizer>();

        // Document sources backed by API
        services.AddTransient<Views.BlazorShared.ApiReferentialSource>();
        services.AddTransient<Views.BlazorShared.ApiSystemSource>();
        services.AddTransient<Views.BlazorShared.ApiProductFormSource>();
    }

    private static void RegisterKioskViewsAndViewModels(IServiceCollection services)
    {
        services.AddSingleton<SelvoLio.Views.KioskBlazor.Theming.KioskBlazorImageService>();
        services.AddSingleton<SelvoLio.Views.KioskBlazor.State.KioskBlazorSession>();
        // Transient: each navigation to the kiosk Blazor view builds a fresh view and view model,
        // while the image service and session above are shared and keep state across them.
        services.AddTransient<KioskBlazorView>();
        services.AddTransient<KioskBlazorViewModel>();
        // KioskHomeView + KioskHomeViewModel enregistrés dans RegisterViewsAndViewModels (route navigation)
    }
}
