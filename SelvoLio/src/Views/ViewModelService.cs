/*
 * Gives the view-models one access point: the injected business, configuration and device services
 * sit behind read-only properties, and this class opens every dialog, overlay and hosted panel the
 * screens ask for. Navigation first tries to open a route as a launcher tool inside the Blazor
 * host session, and uses Shell navigation only when that is declined. Going back and closing a
 * dialog likewise try to close hosted panels before falling back to the base class. Many Show
 * methods try the pad dialog host first and otherwise open a XAML dialog or a cached overlay;
 * wrapped callbacks close their own panel or overlay before passing the result on. Await variants
 * wrap the callback forms in a TaskCompletionSource that keeps the first result, kiosk overlays
 * are wrapped so any tap resets the kiosk inactivity timer, and both inactivity services navigate
 * through this class's GotoAsync.
 */
using System.IO.Compression;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Pos;
using Brimera.Objects.Services;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using Brimera.TechnicalServices;
using SelvoLio.Models;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using SelvoLio.Views.Common;
using SelvoLio.Views.Common.Overlays;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.PosHost;
using SelvoLio.Views.Settings;
using RenriLia.Plus.ApiClient;
using CommunityToolkit.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Newtonsoft.Json;

namespace SelvoLio.Views;

/// <summary>
/// Builds on CommonDialogService, which supplies the dialog and overlay primitives used throughout
/// (OpenDialogAsync, OpenOverlayAsync, OpenCachedOverlayAsync, ShowInPadHostAsync) and the pad
/// dialog host reached as _PadDialogHost and PadHost; the constructor hands that host to the base.
/// </summary>
public class ViewModelService : CommonDialogService
{
  

    /// <summary>
    /// Each field below is readonly and is set exactly once in the constructor from its injected
    /// argument; the matching public properties only return them, so the instances are fixed for
    /// the whole life of this service.
    /// </summary>
    private readonly IScreenInfoService _ScreenInfoService;
    private readonly IPrinterService _PrinterService;
    private readonly IServiceProvider _ServiceProvider;
    private readonly IApiRequestProvider _ApiRequestProvider;
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly SalesLocationItemService _SalesLocationItemService;
    private readonly ISettingsService _SettingsService;
    private readonly IBlueToothPrinterService _BlueToothPrinterService;
    private readonly ISecureSettingsService _SecureSettingsService;
    private readonly ProductService _ProductService;
    private readonly ProductItemService _ProductItemService;
    private readonly ProductCategoryService _ProductCategoryService;
    private readonly ProductSubCategoryService _ProductSubCategoryService;
    private readonly TaxService _TaxService;
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;
    private readonly PosConfigBlobService _PosConfigBlobService;
    private readonly PadConfigBlobService _PadConfigBlobService;
    private readonly KioskConfigBlobService _KioskConfigBlobService;
    private readonly UserService _UserService;
    private readonly PaymentTypeService _PaymentTypeService;
    private readonly RoleService _RoleService;
    private readonly SalesTypeService _SalesTypeService;
    private readonly BlobDataService _BlobDataService;
    private readonly ImageProcessingApiService _ImageProcessingApiService;
    private readonly IImageJobService _ImageJobService;
    private readonly UserTaskService _UserTaskService;
    private readonly MachineService _MachineService;
    private readonly PosMachineService _PosMachineService;
    private readonly PosMachineProfilService _PosMachineProfilService;
    private readonly ProductPageService _ProductPageService;
    private readonly SalesOrderDetailService _SalesOrderDetailService;
    private readonly SalesOrderPaymentService _SalesOrderPaymentService;
    private readonly SalesLocationService _SalesLocationService;
    private readonly BrandService _BrandService;
    private readonly SupplierService _SupplierService;
    private readonly ProductAdjectiveService _ProductAdjectiveService;
    private readonly LabelService _LabelService;
    private readonly AIService _AIService;
    private readonly MessageService _MessageService;
    private readonly IPopupService _PopupService;
    private readonly IInactivityTimeoutService _InactivityTimeoutService;
    private readonly IKioskInactivityTimeoutService _KioskInactivityTimeoutService;
    private readonly SalesOrderService _SalesOrderService;
    private readonly GiftCardService _GiftCardService;
    private readonly LittleBillService _LittleBillService;
    private readonly CustomerAccountService _CustomerAccountService;
    private readonly PdfServiceForTimeTrackingManager _PdfServiceForTimeTrackingManager;

    public IScreenInfoService ScreenInfoService => _ScreenInfoService;
    /// <summary>
    /// The screen values are read from the screen info service on every access, not cached, so they
    /// follow rotation and window resizes as that service reports them.
    /// </summary>
    public double DisplayWidth => _ScreenInfoService.DisplayWidth;
    public double DisplayHeight => _ScreenInfoService.DisplayHeight;
    public double WindowWidth => _ScreenInfoService.WindowWidth;
    public double WindowHeight => _ScreenInfoService.WindowHeight;
    public DisplayOrientation ScreenOrientation => _ScreenInfoService.Orientation;
    public DisplayInfo CurrentDisplayInfo => _ScreenInfoService.CurrentDisplayInfo;

    public IPrinterService PrinterService => _PrinterService;
    public IServiceProvider ServiceProvider => _ServiceProvider;
    /// <summary>
    /// The two request providers are resolved from the container on every read rather than stored;
    /// GetRequiredService throws InvalidOperationException when no registration exists, so reading
    /// one of these properties in a container without it fails at that point.
    /// </summary>
    public IPosRequestProvider PosRequestProvider => _ServiceProvider.GetRequiredService<IPosRequestProvider>();
    public ICloudRequestProvider CloudRequestProvider => _ServiceProvider.GetRequiredService<ICloudRequestProvider>();

    // Surcharges de la navigation : ouverture dans l'hôte Blazor quand la
    // route y est prise en charge, sinon navigation standard.
    public Task GotoAsync(string route, bool animate = true)
    {
        // TryOpenLauncherRoute returns true only when the route was shown as a launcher tool; in
        // that case no Shell navigation runs and an already completed task is returned. Example:
        // "SettingsView" on PosHostView, with the Blazor home and no sale shown, opens in the
        // host; the same route while a sale is shown goes to base.GotoAsync.
        if (!TryOpenLauncherRoute(route))
        {
            return base.GotoAsync(route, animate);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Same routing with navigation parameters: the launcher path copies the entries it knows onto
    /// the tool's view-model, while base.GotoAsync receives the dictionary unchanged whenever the
    /// host path returns false.
    /// </summary>
    public Task GotoAsync(string route, Dictionary<string, object?> parameters, bool animate = true)
    {
        if (!TryOpenLauncherRoute(route, parameters))
        {
            return base.GotoAsync(route, parameters, animate);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Outils du lanceur portés par des vues Blazor : la route est ouverte
    /// dans l'hôte quand l'accueil Blazor est affiché sur PosHostView et
    /// qu'aucune vente n'est montrée. Routes absentes de la table : inchangé.
    /// </summary>
    private bool TryOpenLauncherRoute(string route, Dictionary<string, object?>? parameters = null)
    {
        // The host session is resolved from the container on each call instead of being kept in a
        // field.
        BlazorHostSession host = _ServiceProvider.GetRequiredService<BlazorHostSession>();
        // Any one of these conditions sends the caller back to Shell navigation before the route
        // is even looked up: a sale is shown, there is no Blazor home, or the current page is not
        // PosHostView, which also covers Shell.Current being null.
        if (host.IsSaleShown
            || !AppHost.HasBlazorHome
            || Shell.Current?.CurrentPage is not PosHostView)
        {
            return false;
        }

        // Route names map to view-models resolved from the container; a name not in this table
        // gives null, which makes the method return false further down without touching the host.
        // Matching is exact and case-sensitive, as with any C# string switch.
        BasePageViewModel? viewModel = route switch
        {
            "BOGroupHomeView" => _ServiceProvider.GetRequiredService<BOGroupHomeViewModel>(),
            "BOGroupLaunchView" => _ServiceProvider.GetRequiredService<BOGroupLaunchViewModel>(),
            "DeviceInfoView" => _ServiceProvider.GetRequiredService<DeviceInfoViewModel>(),
            "KioskHomeView" => _ServiceProvider.GetRequiredService<KioskHomeViewModel>(),
            "SupportHomeView" => _ServiceProvider.GetRequiredService<SupportHomeViewModel>(),
            "SettingsHomeView" => _ServiceProvider.GetRequiredService<SettingsHomeViewModel>(),
            "SettingsView" => _ServiceProvider.GetRequiredService<SettingsViewModel>(),
            // Sous-écrans du menu Paramètres
            "AccountSettingsView" => _ServiceProvider.GetRequiredService<AccountSettingsViewModel>(),
            "SecuritySettingsView" => _ServiceProvider.GetRequiredService<SecuritySettingsViewModel>(),
            "AboutSettingsView" => _ServiceProvider.GetRequiredService<AboutSettingsViewModel>(),
            "SysAdminSettingsView" => _ServiceProvider.GetRequiredService<SysAdminSettingsViewModel>(),
            "TechnicalLogsView" => _ServiceProvider.GetRequiredService<TechnicalLogsViewModel>(),
            "PrintersSettingsView" => _ServiceProvider.GetRequiredService<PrintersSettingsViewModel>(),
            "TpeTechAdminView" => _ServiceProvider.GetRequiredService<TpeTechAdminViewModel>(),
            "CashCounterWithoutScanView" => _ServiceProvider.GetRequiredService<CashCounterWithoutScanViewModel>(),
            "PadConfigSettingsView" => _ServiceProvider.GetRequiredService<PadConfigSettingsViewModel>(),
            "CashCounterView" => _ServiceProvider.GetRequiredService<CashCounterViewModel>(),
            "TimeTrackingUserLoginView" => _ServiceProvider.GetRequiredService<TimeTrackingUserLoginViewModel>(),
            // Pointage de l'utilisateur choisi (paramètre SelectedUser)
            "TimeTrackingUserHomeView" => _ServiceProvider.GetRequiredService<TimeTrackingUserHomeViewModel>(),
            "TimeTrackerConfigSettingsView" => _ServiceProvider.GetRequiredService<TimeTrackerConfigSettingsViewModel>(),
            "TimeTrackerConfigHomeView" => _ServiceProvider.GetRequiredService<TimeTrackerConfigHomeViewModel>(),
            _ => null
        };

        // Paramètres de navigation reportés sur le modèle de l'outil.
        switch (viewModel)
        {
            // A missing "SelectedUser" entry, an entry of another type, or no dictionary at all
            // (the ?. then yields null, which fails the type pattern) throws ArgumentException
            // instead of falling back to Shell navigation, and nothing opens in the host.
            case TimeTrackingUserHomeViewModel timeTracking:
                if (parameters?.GetValueOrDefault("SelectedUser") is not User selectedUser)
                {
                    throw new ArgumentException("L'utilisateur doit être fourni au pointage.", nameof(parameters));
                }
                timeTracking.SelectedUser = selectedUser;
                break;
            // Same rule for the group launch screen: the "UserStoreGroupModel" entry must hold a
            // UserStoreGroupModel, otherwise the call throws before the host is asked.
            case BOGroupLaunchViewModel groupLaunch:
                if (parameters?.GetValueOrDefault("UserStoreGroupModel") is not UserStoreGroupModel group)
                {
                    throw new ArgumentException("Le groupe doit être fourni à son accueil.", nameof(parameters));
                }
                groupLaunch.UserStoreGroupModel = group;
                break;
            // The device info tool needs a MainDeviceInfo under "Info"; without it the
            // ArgumentException names the parameters argument and the tool does not open.
            case DeviceInfoViewModel deviceInfo:
                if (parameters?.GetValueOrDefault("Info") is not MainDeviceInfo info)
                {
                    throw new ArgumentException("Les commandes de la fiche technique doivent être fournies.", nameof(parameters));
                }
                deviceInfo.Info = info;
                break;
            // When the resolved view-model is a HubPairingViewModel it is switched to the native
            // scan overlay; no parameter is read for it.
            case HubPairingViewModel pairing:
                pairing.UseNativeScanOverlay = true;
                break;
        }

        // Null means the route is not a launcher tool. Otherwise the host decides, and a false
        // from TryShowLauncherTool also sends the caller to Shell navigation, with the parameters
        // above already assigned to the resolved view-model.
        return viewModel is not null && host.TryShowLauncherTool(viewModel);
    }

    public Task GoBackwardAsync()
    {
        BlazorHostSession host = _ServiceProvider.GetRequiredService<BlazorHostSession>();
        // Short-circuit order: an open card transaction closes first, then a launcher tool, then a
        // back-office tool; the first one that reports a close ends the call with a completed
        // task, so one back press closes at most one of them. Only when none was open does the
        // method look further.
        if (!_PadDialogHost.CloseCardTransaction() && !host.TryCloseLauncherTool() && !host.TryCloseBackOfficeTool())
        {
            // The launcher on the till's page leads back home, as the back button does there.
            if (host.LauncherViewModel is not null && Shell.Current?.CurrentPage is PosHostView)
            {
                // Showing the home of the Blazor host replaces a Shell pop here, so the back press
                // does not leave PosHostView.
                host.ShowHome();
                return Task.CompletedTask;
            }
            // Any other page, or no launcher view-model in the session, falls back to the base
            // Shell back navigation.
            return base.GoBackwardAsync();
        }

        return Task.CompletedTask;
    }

    public Task CloseDialogAsync()
    {
        // Hosted panels are tried in this order: the font-size panel, the card transaction, the BO
        // login, then the multi-text panel. The first close that succeeds ends the call, so one
        // call closes at most one of them; only when none is open does base.CloseDialogAsync close
        // a XAML dialog.
        if (!_PadDialogHost.CloseHostedOf(typeof(PadFontSizeModal))
            && !_PadDialogHost.CloseCardTransaction()
            && !_PadDialogHost.CloseBoLogin()
            && !_PadDialogHost.CloseMultiText())
        {
            return base.CloseDialogAsync();
        }

        return Task.CompletedTask;
    }

    public Task OpenCashCounterScannerAsync(CashCounterViewModel viewModel)
    {
        // This always pushes a native page with startScanner set, and skips the launcher routing that
        // GotoAsync would apply.
        return Shell.Current.Navigation.PushAsync(new CashCounterView(viewModel, startScanner: true));
    }

    /// <summary>Préparation BO par BlazorHostSession, puis navigation
    /// vers la route obtenue.</summary>
    public Task GotoBackOfficeAsync(string route)
    {
        // PrepareBackOffice turns the requested route into the one to navigate to. The result
        // still goes through this class's GotoAsync, so it may open as a launcher tool rather than
        // a Shell page, and it never animates.
        BlazorHostSession host = _ServiceProvider.GetRequiredService<BlazorHostSession>();
        string navRoute = host.PrepareBackOffice(route);

        return GotoAsync(navRoute, animate: false);
    }

    // Navigue vers la route puis attend le retour sur une BlazorHybridView.
    public async Task VisitFromBackOfficeAsync(string route, Dictionary<string, object?>? parameters = null)
    {
        // RunContinuationsAsynchronously keeps the code after the await on returned.Task from
        // running inside the Navigated event dispatch, so the handler is removed in the finally
        // block outside that event callback.
        var returned = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        // Any Shell navigation that ends on a BlazorHybridView completes the wait; TrySetResult
        // makes every later matching navigation a no-op for this call.
        void OnNavigated(object? sender, ShellNavigatedEventArgs e)
        {
            if (Shell.Current?.CurrentPage is BlazorHybridView)
            {
                returned.TrySetResult();
            }
        }

        // The handler is attached before navigating, so a navigation that already lands on a
        // BlazorHybridView while GotoAsync is still running is not missed.
        Shell.Current.Navigated += OnNavigated;
        try
        {
            // When the route opens as a launcher tool, no Shell navigation happens here, and the
            // wait then ends only on a later Shell navigation that reaches a BlazorHybridView.
            await (parameters == null ? GotoAsync(route) : GotoAsync(route, parameters));
            await returned.Task;
        }
        finally
        {
            // The handler is detached on every exit, including when GotoAsync throws, so no
            // subscription stays on the Shell after this call.
            Shell.Current.Navigated -= OnNavigated;
        }
    }
    /// <summary>
    /// Plain pass-through getters over the constructor-injected services; none of them resolves
    /// anything at read time, unlike the two request providers above.
    /// </summary>
    public IApiRequestProvider ApiRequestProvider => _ApiRequestProvider;
    public ConfigDataStore ConfigDataStore => _ConfigDataStore;
    public SalesLocationItemService SalesLocationItemService => _SalesLocationItemService;
    public ISettingsService SettingsService => _SettingsService;
    public IBlueToothPrinterService BlueToothPrinterService => _BlueToothPrinterService;
    public ISecureSettingsService SecureSettingsService => _SecureSettingsService;
    public ProductService ProductService => _ProductService;
    public ProductItemService ProductItemService => _ProductItemService;
    public ProductCategoryService ProductCategoryService => _ProductCategoryService;
    public ProductSubCategoryService ProductSubCategoryService => _ProductSubCategoryService;
    public TaxService TaxService => _TaxService;
    public SystemConfigurationStateService SystemConfigurationStateService => _SystemConfigurationStateService;
    public PosConfigBlobService PosConfigBlobService => _PosConfigBlobService;
    public PadConfigBlobService PadConfigBlobService => _PadConfigBlobService;
    public KioskConfigBlobService KioskConfigBlobService => _KioskConfigBlobService;
    public UserService UserService => _UserService;
    /// <summary>
    /// The only auto-property among the service accessors: it has no private field and is assigned
    /// once, in the constructor.
    /// </summary>
    public MauiUserPermissions UserPermissions { get; }
    public PaymentTypeService PaymentTypeService => _PaymentTypeService;
    public RoleService RoleService => _RoleService;
    public SalesTypeService SalesTypeService => _SalesTypeService;
    public BlobDataService BlobDataService => _BlobDataService;
    public ImageProcessingApiService ImageProcessingApiService => _ImageProcessingApiService;
    public IImageJobService ImageJobService => _ImageJobService;
    public UserTaskService UserTaskService => _UserTaskService;
    public MachineService MachineService => _MachineService;
    public PosMachineService PosMachineService => _PosMachineService;
    public PosMachineProfilService PosMachineProfilService => _PosMachineProfilService;
    public ProductPageService ProductPageService => _ProductPageService;
    public SalesOrderDetailService SalesOrderDetailService => _SalesOrderDetailService;
    public SalesOrderPaymentService SalesOrderPaymentService => _SalesOrderPaymentService;
    public SalesLocationService SalesLocationService => _SalesLocationService;
    public BrandService BrandService => _BrandService;
    public SupplierService SupplierService => _SupplierService;
    public ProductAdjectiveService ProductAdjectiveService => _ProductAdjectiveService;
    public LabelService LabelService => _LabelService;
    public AIService AIService => _AIService;
    public MessageService MessageService => _MessageService;
    public IPopupService PopupService => _PopupService;
    public IInactivityTimeoutService InactivityTimeoutService => _InactivityTimeoutService;
    public IKioskInactivityTimeoutService KioskInactivityTimeoutService => _KioskInactivityTimeoutService;
    public SalesOrderService SalesOrderService => _SalesOrderService;
    public GiftCardService GiftCardService => _GiftCardService;
    public LittleBillService LittleBillService => _LittleBillService;
    public CustomerAccountService CustomerAccountService => _CustomerAccountService;
    public PdfServiceForTimeTrackingManager PdfServiceForTimeTrackingManager => _PdfServiceForTimeTrackingManager;

    /// <summary>
    /// Every dependency arrives by constructor injection; the base receives the logger factory, the
    /// settings service and the pad dialog host, and each remaining argument is stored in its
    /// readonly field before the timeout services are wired.
    /// </summary>
    public ViewModelService(ILoggerFactory loggerFactory, ISettingsService settingsService, ISecureSettingsService secureSettingsService, IScreenInfoService screenInfoService, IPrinterService printerService, IApiRequestProvider apiRequestProvider, IPopupService popupService, IInactivityTimeoutService inactivityTimeoutService, IKioskInactivityTimeoutService kioskInactivityTimeoutService
                            , ConfigDataStore configDataStore, ProductService productService, ProductItemService productItemService, ProductCategoryService productCategoryService, ProductPageService productPageService, ProductSubCategoryService productSubCategoryService, TaxService taxService, UserService userService, MauiUserPermissions userPermissions, RoleService roleService, SalesTypeService salesTypeService, SupplierService supplierService, BrandService brandService, UserTaskService userTaskService, MachineService machineService, PosMachineService posMachineService, PosMachineProfilService posMachineProfilService
                            , BlobDataService blobDataService, ImageProcessingApiService imageProcessingApiService, IImageJobService imageJobService, SystemConfigurationStateService systemConfigurationStateService
                            , ProductAdjectiveService productAdjectiveService
                            , LabelService labelService, AIService aiService
                            , MessageService messageService, SalesOrderService salesOrderService, SalesOrderDetailService salesOrderDetailService, SalesOrderPaymentService salesOrderPaymentService, IBlueToothPrinterService blueToothPrinterService, SalesLocationService salesLocationService, SalesLocationItemService salesLocationItemService, PaymentTypeService paymentTypeService, KioskConfigBlobService kioskConfigBlobService, PosConfigBlobService posConfigBlobService, PadConfigBlobService padConfigBlobService, IServiceProvider serviceProvider, PdfServiceForTimeTrackingManager pdfServiceForTimeTrackingManager
                            , GiftCardService giftCardService, LittleBillService littleBillService, CustomerAccountService customerAccountService
                            , PadDialogHost padDialogHost)
        : base(loggerFactory, settingsService, padDialogHost)
    {
        _ScreenInfoService = screenInfoService;
        _PrinterService = printerService;
        _ApiRequestProvider = apiRequestProvider;
        _ConfigDataStore = configDataStore;
        _SettingsService = settingsService;
        _SecureSettingsService = secureSettingsService;
        _ProductService = productService;
        _ProductItemService = productItemService;
        _ProductPageService = productPageService;
        _ProductCategoryService = productCategoryService;
        _ProductSubCategoryService = productSubCategoryService;
        _TaxService = taxService;
        _SystemConfigurationStateService = systemConfigurationStateService;
        _UserService = userService;
        UserPermissions = userPermissions;
        _RoleService = roleService;
        _SalesTypeService = salesTypeService;
        _BlobDataService = blobDataService;
        _ImageProcessingApiService = imageProcessingApiService;
        _ImageJobService = imageJobService;
        _SupplierService = supplierService;
        _BrandService = brandService;
        _UserTaskService = userTaskService;
        _MachineService = machineService;
        _PosMachineService = posMachineService;
        _PosMachineProfilService = posMachineProfilService;

        _ProductAdjectiveService = productAdjectiveService;

        _LabelService = labelService;
        _AIService = aiService;
        _MessageService = messageService;
        _PopupService = popupService;

        _SalesOrderService = salesOrderService;
        _SalesOrderDetailService = salesOrderDetailService;
        _SalesOrderPaymentService = salesOrderPaymentService;
        _BlueToothPrinterService = blueToothPrinterService;
        _SalesLocationService = salesLocationService;
        _SalesLocationItemService = salesLocationItemService;

        _PaymentTypeService = paymentTypeService;

        _KioskConfigBlobService = kioskConfigBlobService;
        _PosConfigBlobService = posConfigBlobService;
        _PadConfigBlobService = padConfigBlobService;

        _ServiceProvider = serviceProvider;

        _InactivityTimeoutService = inactivityTimeoutService;
        _KioskInactivityTimeoutService = kioskInactivityTimeoutService;
        _PdfServiceForTimeTrackingManager = pdfServiceForTimeTrackingManager;
        _GiftCardService = giftCardService;
        _LittleBillService = littleBillService;
        _CustomerAccountService = customerAccountService;

        // Configurer les actions de navigation des services de timeout avec modal
        _InactivityTimeoutService.NavigateAction = async route => await GotoAsync(route);
        // Both timeout services navigate through this class's GotoAsync, so a timeout route that
        // is in the launcher table opens in the Blazor host when its conditions hold and otherwise
        // goes through Shell. The lambdas capture this instance, which the services then keep
        // referenced.
        _KioskInactivityTimeoutService.NavigateAction = async route => await GotoAsync(route);

    }

    // Saisie d'un nombre en clair (pas de code masqué).
    public Task<double?> AskNumberAsync(string title, string message, string initialValue, bool withDecimalChar = false, bool withMinusChar = false)
        => AskNumberAsync(title, message, initialValue, withDecimalChar, withMinusChar, isPassword: false);

    // Information sans suite : l'appelant n'attend pas la réponse.
    public Task ShowInfoDialog(string title, string message, string textValid = "OK") => ShowInfoDialog(title, message, textValid, null);

    /// <summary>
    /// Reads the configuration object on each call and takes the display name of its first business
    /// entity; with no entity, or a null name, the result is an empty string, never null.
    /// </summary>
    public string GetStoreName()
    {
        ConfigObject configuration = ConfigDataStore.GetConfigObject();
        return configuration.BusinessEntities.FirstOrDefault()?.DisplayName ?? string.Empty;
    }

    public Task ShowTextItemsOverlayAsync(string title
                                        , string message
                                        , TextItemsModel textItemsModel
                                        , Action<bool?> callback
                                        , bool optionsEnabled = true
                                        , ColorPalette? colorPalette = null)
    {
        // The cached overlay factory receives the overlay handle. The view-model's result callback
        // closes that handle before passing the result on, so anything the caller opens from its
        // callback comes after this overlay has closed.
        return OpenCachedOverlayAsync<TextItemsOverlayView>(handle =>

            new TextItemsOverlayViewModel(this
                                                           , title
                                                           , message
                                                           , textItemsModel
                                                           , dialogResult =>
                                                           {
                                                               handle.Close();
                                                               callback?.Invoke(dialogResult);
                                                           }
                                                           , optionsEnabled
                                                           , colorPalette));
    }

    /// <summary>
    /// Suppléments englobants d'une formule, hors modale de modificateurs.
    /// </summary>
    public void ShowPosExtras(PosExtrasModel model)
    {
        // The model receives the host's close action so it can close its own panel; the factory
        // then hands back this same model rather than building a new one.
        model.Close = _PadDialogHost.CloseHosted;
        // There is no XAML fallback for the extras: when the host refuses, the warning logs the
        // host's reasons and the screen is simply not shown.
        if (!_PadDialogHost.TryShowHosted(typeof(PadExtrasModal), () => model, _ => _PadDialogHost.CloseHosted()))
        {
            Logger.LogWarning("[Suppléments] Écran non affiché : {Reasons}", _PadDialogHost.CannotTakeReasons());
        }
    }

    public Task ShowFontSizeSettingsDialog(Action<bool?> callback)
    {
        // Panneau hébergé d'abord, dialogue XAML sinon.
        var vm = new FontSizeSettingsDialogModel(this, "FontSize", string.Empty);
        // The factory given to TryShowHosted sets the callback and runs Loaded on the shared vm
        // only when the host builds the panel; the last argument is how the host cancels it, here
        // through the model's CancelCommand.
        if (!_PadDialogHost.TryShowHosted(
            typeof(PadFontSizeModal),
            () =>
            {
                vm.Callback = dialogResult => callback?.Invoke(dialogResult);
                vm.Loaded();
                return vm;
            },
            fontSize => fontSize.CancelCommand.Execute(null)))
        {
            // When the host declines, the same vm drives the XAML dialog, and the callback is also
            // handed to the dialog's constructor.
            vm.Callback = dialogResult => callback?.Invoke(dialogResult);
            return OpenDialogAsync(new FontSizeSettingsDialog(vm, vm.Callback));
        }

        return Task.CompletedTask;
    }

    public Task ShowMultiTextItemsDialog(string title, string message
                                            , List<TextItemsModel> textItemsModels
                                            , Action<bool?> callback)
    {
        var vm = new MultiTextItemsDialogModel(this, title, message, textItemsModels);
        // The choice rests on CanTake alone: once it is true the hosted multi-text path is taken
        // and the method returns a completed task without opening the XAML dialog.
        if (_PadDialogHost.CanTake)
        {
            vm.Callback = dialogResult => callback?.Invoke(dialogResult);
            vm.Loaded();
            _PadDialogHost.TryShowMultiText(vm);
            return Task.CompletedTask;
        }
        // XAML fallback: the same view-model becomes the dialog's binding context, with the same
        // callback wrapper.
        vm.Callback = dialogResult => callback?.Invoke(dialogResult);
        return OpenDialogAsync(new MultiTextItemsDialog { BindingContext = vm });
    }

    public Task ShowUserTaskFormOverlayAsync(string title
                                             , UserTask userTask
                                             , UserTaskFormDialogModel.EUserTaskMode mode
                                             , Action<bool?, UserTask> callback
                                             , ColorPalette? colorPalette = null)
    {
        // Unlike the cached overlays, this builds a new UserTaskFormOverlayView on every call; the
        // view-model also receives the blob data and user task services, and its callback closes
        // the overlay before reporting (result, task).
        return OpenOverlayAsync(handle => new UserTaskFormOverlayView
        {
            BindingContext = new UserTaskFormOverlayViewModel(this
                                                              , BlobDataService
                                                              , UserTaskService
                                                              , title
                                                              , userTask
                                                              , mode
                                                              , (result, user) =>
                                                              {
                                                                  handle.Close();
                                                                  callback?.Invoke(result, user);
                                                              }
                                                              , colorPalette)
        });
    }

    public async Task<(bool? DialogResult, UserTask? UserTask)> ShowUserTaskFormOverlayAsync(string title
                                                                                             , UserTask userTask
                                                                                             , UserTaskFormDialogModel.EUserTaskMode mode
                                                                                             , ColorPalette? colorPalette = null)
    {
        // Await variant: the show call is awaited first, then the task that the callback
        // completes. TrySetResult keeps the first result only. Example: closing with (true, task)
        // returns (true, task).
        var tcs = new TaskCompletionSource<(bool? DialogResult, UserTask? UserTask)>();
        await ShowUserTaskFormOverlayAsync(title, userTask, mode, (result, task) => tcs.TrySetResult((result, task)), colorPalette);

        return await tcs.Task;
    }

    public async Task HandleRetry(string title, string message, string logMessage, Exception ex, Action retryCallback
                                  , Action abordCallback, Action cancelCallback)
    {
        // The exception is logged before the choice dialog opens, whatever the user picks
        // afterwards.
        Logger.LogError(ex, logMessage);

        // Both items are created per call, and the user's pick is compared with these two
        // instances below.
        var choiceRetry = new ChoiceItem { Value = "retry", Name = "retry" };
        var choiceAbord = new ChoiceItem { Value = "abord", Name = "abord" };

        // The retry item's value is passed as the preselected choice, next to the two items.
        await ShowChoiceDialog(title, message, choiceRetry.Value, [choiceRetry, choiceAbord],
                               1,
                               (dialogResult, choice) =>
                               {
                                   // Routing: a confirmed retry item calls retryCallback and a
                                   // confirmed abord item calls abordCallback; a dismissed dialog
                                   // (false or null), a null choice or any other item calls
                                   // cancelCallback. Each callback may be null and is then
                                   // skipped.
                                   if (dialogResult == true && choice != null)
                                   {
                                       if (choice == choiceRetry)
                                       {
                                           retryCallback?.Invoke();
                                       }
                                       else if (choice == choiceAbord)
                                       {
                                           abordCallback?.Invoke();
                                       }
                                       else
                                       {
                                           cancelCallback?.Invoke();
                                       }
                                   }
                                   else
                                   {
                                       cancelCallback?.Invoke();
                                   }
                               });
    }

    public async Task ShowCarreTabLoginOverlayAsync(string title, string message, EApiConnectionMode? mode, Action<bool?> callback
                                                    , ColorPalette? colorPalette = null
                                                    , bool startScanning = false
                                                    , bool localPairingOnly = false)
    {
        // The palette is handed to the host before either path, so both the hosted panel and the
        // XAML fallback are preceded by it.
        PadHost.UsePalette(colorPalette);

        // Accueil Blazor : on attend jusqu'à 5 s que l'hôte puisse prendre le
        // panneau de connexion avant de tenter de l'y afficher.
        if (AppHost.HasBlazorHome)
        {
            // Polls CanTake every 100 ms for at most 5 000 ms, that is at most 50 delays. Example:
            // if the host frees up at 320 ms, the checks at 0, 100, 200 and 300 ms fail and the
            // one at 400 ms ends the loop after four delays.
            for (int elapsed = 0; elapsed < 5_000 && !PadHost.CanTake; elapsed += 100)
            {
                await Task.Delay(100);
            }

            // After a full timeout CanTake is still false here, and the method falls through to
            // the XAML overlay.
            if (PadHost.CanTake)
            {
                // The hosted view-model is built with nativeScanOverlay set; its callback closes
                // the connection panel before the caller sees the result.
                var vm = new CarreTabLoginOverlayViewModel(this
                                                           , title
                                                           , message
                                                           , mode
                                                           , dialogResult =>
                                                           {
                                                               PadHost.CloseConnection();
                                                               callback?.Invoke(dialogResult);
                                                           }
                                                           , colorPalette
                                                           , startScanning
                                                           , localPairingOnly
                                                           , nativeScanOverlay: true);

                if (PadHost.TryShowConnection(vm))
                {
                    // Scanning starts only after the host has accepted the panel; when
                    // TryShowConnection fails, this vm is dropped and the fallback builds its own.
                    if (startScanning)
                    {
                        vm.StartScanning();
                    }

                    return;
                }
            }
        }

        // The warning is logged on every path that reaches this point, including when there is no
        // Blazor home at all.
        Logger.LogWarning("[Connexion] Repli sur l'overlay XAML : {Reasons}", PadHost.CannotTakeReasons());

        // The fallback view-model gets the same arguments except nativeScanOverlay, which keeps
        // its default; its callback closes the cached overlay first.
        await OpenCachedOverlayAsync<CarreTabLoginOverlayView>(handle =>
            new CarreTabLoginOverlayViewModel(this
                                              , title
                                              , message
                                              , mode
                                              , dialogResult =>
                                              {
                                                  handle.Close();
                                                  callback?.Invoke(dialogResult);
                                              }
                                              , colorPalette
                                              , startScanning
                                              , localPairingOnly));
    }

    public Task ShowCarreBOLoginDialog(string title, string message, Action<bool?> callback)
    {
        // The view-model is built first and serves both the hosted panel and the XAML dialog.
        var vm = new CarreBOLoginDialogModel(this, title, message);

        // Panneau hébergé si autorisé et disponible, dialogue XAML sinon.
        if (PadDialogHost.BlazorUnverifiedDialogs && _PadDialogHost.CanTake)
        {
            // Here the caller's callback goes to the view-model unwrapped: unlike most overlays in
            // this class, no panel close is placed in front of it.
            vm.Callback = callback;
            vm.Loaded();
            _PadDialogHost.TryShowBoLogin(vm);
            return Task.CompletedTask;
        }

        return OpenDialogAsync(new CarreBOLoginDialog(vm, callback));
    }

    public Task ShowColorSelectDialog(string title, string colorInitialValue
                                      , Action<bool, string> callback
                                      , ColorPalette? colorPalette = null)
    {
        // The palette is handed to the host before the hosted try, and is set even when the XAML
        // dialog ends up opening.
        _PadDialogHost.UsePalette(colorPalette);

        // Sélecteur couleur hébergé, dialogue XAML sinon.
        if (PadDialogHost.BlazorUnverifiedDialogs)
        {
            // The hosted callback closes the panel and forwards (result, color). The cancel action
            // invokes that same callback with (false, null), so a host-side dismissal reaches the
            // caller as a refusal with no colour.
            if (_PadDialogHost.TryShowHosted(
                typeof(PadColorSelectModal), 
                () => new ColorSelectDialogModel(this, title, colorInitialValue, colorPalette)
                {
                    Callback = (dialogResult, color) =>
                    {
                        _PadDialogHost.CloseHosted();
                        callback?.Invoke(dialogResult, color);
                    }
                },
                selector => selector.Callback?.Invoke(false, null)))
            {
                return Task.CompletedTask;
            }
        }

        // Reached when the switch is off or the host refuses; a fresh view-model is built because
        // the hosted one exists only inside the factory.
        var viewModel = new ColorSelectDialogModel(this, title, colorInitialValue, colorPalette);
        return OpenDialogAsync(new ColorSelectDialog(viewModel, callback));
    }

    public Task ShowCreditCartTransactionDialog(decimal valueToDebit, string paymentType, Action<bool, bool> callback)
    {
        // Both paths share this view-model and the caller's callback unwrapped; only the hosted
        // path runs Loaded here before the host shows it.
        var vm = new CreditCartTransactionFormDialogModel(this, valueToDebit, paymentType);

        // Transaction carte dans l'hôte si autorisé et disponible, dialogue XAML sinon.
        if (PadDialogHost.BlazorUnverifiedDialogs && _PadDialogHost.CanTake)
        {
            vm.Callback = callback;
            vm.Loaded();
            _PadDialogHost.TryShowCardTransaction(vm);
            return Task.CompletedTask;
        }

        vm.Callback = callback;
        return OpenDialogAsync(new CreditCartTransactionFormDialog { BindingContext = vm });
    }

    /// <summary>
    /// Two modes: without manual editing and with a free host, a choice overlay lists the
    /// predefined palettes; otherwise the palette editor opens, hosted when allowed, XAML
    /// otherwise.
    /// </summary>
    public Task ShowUIColorPaletteDialog(string title, ColorPalette colorPalette, Action<bool?> callback, bool allowManualColorEdit = true)
    {
        // Sans édition manuelle : choix parmi les palettes prédéfinies.
        if (!allowManualColorEdit && _PadDialogHost.CanTake)
        {
            // Names are copied to an array once; the current palette's name is the preselected
            // value, and the title gets " / Color palette" appended, so "Theme" becomes "Theme /
            // Color palette".
            string[] paletteNames = ColorPalette.AvailablePaletteNames.ToArray();
            return ShowChoiceOverlayAsync($"{title} / Color palette", null, colorPalette.Name,
                paletteNames.Select(name => new ChoiceItem { Name = name, Value = name }),
                1,
                (dialogResult, choice) =>
                {
                    // Only a confirmed, non-null choice changes anything: CopyFrom overwrites the
                    // caller's palette instance in place with the chosen predefined palette, so
                    // every holder of that reference sees the new colours. The callback runs in
                    // every case with the dialog result.
                    if (dialogResult == true)
                    {
                        string? selectedPalette = choice?.Value;
                        if (selectedPalette != null)
                        {
                            colorPalette.CopyFrom(ColorPalette.GetPredefined(selectedPalette));
                        }
                    }
                    callback?.Invoke(dialogResult);
                });
        }

        // Reached when manual editing is allowed or the host cannot take the choice overlay.
        _PadDialogHost.UsePalette(colorPalette);

        if (PadDialogHost.BlazorUnverifiedDialogs)
        {
            // In the hosted editor, the cancel action invokes the model's callback with true, so a
            // host-side dismissal closes the panel and reports a confirmation rather than a
            // refusal.
            if (_PadDialogHost.TryShowHosted(
                typeof(PadColorPaletteModal), 
                () => new UIColorPaletteDialogModel(this, title, colorPalette, dialogResult =>
                {
                    _PadDialogHost.CloseHosted();
                    callback?.Invoke(dialogResult);
                }, allowManualColorEdit),
                palette => palette.Callback?.Invoke(true)))
            {
                return Task.CompletedTask;
            }
        }

        // XAML fallback: the caller's callback goes to the view-model directly, with no panel
        // close in front of it.
        var viewModel = new UIColorPaletteDialogModel(this, title, colorPalette, callback, allowManualColorEdit);
        return OpenDialogAsync(new UIColorPaletteDialog { BindingContext = viewModel });
    }

    public Task ShowUserSelectOverlayAsync(UserSelectOptions options, Action<bool?, User?> callback, ColorPalette? colorPalette = null)
    {
        _PadDialogHost.UsePalette(colorPalette);

        // The hosted path needs CanTake; if TryShowUserSelect then refuses, the cached XAML
        // overlay below opens instead.
        if (_PadDialogHost.CanTake)
        {
            // Le panneau se ferme sauf confirmation avec KeepOpenOnConfirm
            var userSelect = new UserSelectOverlayViewModel(this, UserService, options, (result, user) =>
                  {
                      // Closing rule: a true result with KeepOpenOnConfirm leaves the panel open;
                      // true without it, false or null closes it. Example: with KeepOpenOnConfirm,
                      // two confirmations give two callbacks while the panel stays up, and a
                      // cancel then closes it.
                      if (result != true || !options.KeepOpenOnConfirm)
                      {
                          _PadDialogHost.CloseUserSelect();
                      }
                      callback?.Invoke(result, user);
                  },
                colorPalette);

            if (_PadDialogHost.TryShowUserSelect(userSelect))
            {
                return Task.CompletedTask;
            }
        }

        // The XAML overlay closes on every result; KeepOpenOnConfirm has no effect on this path.
        return OpenCachedOverlayAsync<UserSelectOverlayView>(handle =>
            new UserSelectOverlayViewModel(this, UserService, options,
                (result, user) =>
                {
                    handle.Close();
                    callback?.Invoke(result, user);
                },
                colorPalette));
    }

    // Ferme le panneau sélecteur hébergé.
    public void CloseUserSelectOverlay()
    {
        _PadDialogHost.CloseUserSelect();
    }

    /// <summary>Variante await de la sélection d'utilisateur.</summary>
    public async Task<UserSelectResult> ShowUserSelectOverlayAsync(UserSelectOptions options, ColorPalette? colorPalette = null)
    {
        // Completes with the first callback only; with KeepOpenOnConfirm the hosted panel may stay
        // open after this task has returned, and later confirmations are ignored by TrySetResult.
        var tcs = new TaskCompletionSource<UserSelectResult>();
        await ShowUserSelectOverlayAsync(options, (result, user) => tcs.TrySetResult(new UserSelectResult(result, user)), colorPalette);

        return await tcs.Task;
    }

    public Task ShowKioskCancelConfirmationOverlayAsync(KioskContext kioskContext
                                                        , KioskAppearanceConfig kioskAppearanceConfig
                                                        , EConfirmationScenario scenario
                                                        , Action<bool?> callback
                                                        , string? messageOverride = null
                                                        , string? titleOverride = null
                                                        , int autoCloseSeconds = 0)
    {
        // Kiosk overlays go through OpenKioskOverlayAsync, so taps on them reset the kiosk
        // inactivity timer; messageOverride, titleOverride and autoCloseSeconds reach the
        // view-model unchanged.
        return OpenKioskOverlayAsync(handle => new KioskCancelConfirmationOverlayView
        {
            BindingContext = new KioskCancelConfirmationOverlayViewModel(kioskContext, kioskAppearanceConfig, scenario,
                result =>
                {
                    handle.Close();
                    callback?.Invoke(result);
                }, messageOverride, titleOverride, autoCloseSeconds)
        });
    }

    // Variante await.
    public async Task<bool?> ShowKioskCancelConfirmationOverlayAsync(KioskContext kioskContext
                                                                     , KioskAppearanceConfig kioskAppearanceConfig
                                                                     , EConfirmationScenario scenario
                                                                     , string? messageOverride = null
                                                                     , string? titleOverride = null
                                                                     , int autoCloseSeconds = 0)
    {
        // Await variant: resolves with the first confirmation result reported by the overlay's
        // callback.
        var tcs = new TaskCompletionSource<bool?>();
        await ShowKioskCancelConfirmationOverlayAsync(kioskContext, kioskAppearanceConfig, scenario, result => tcs.TrySetResult(result), messageOverride, titleOverride, autoCloseSeconds);

        return await tcs.Task;
    }

    public Task ShowPosDetailAdjectiveOverlayAsync(PosContext posContext, PosAppearanceConfig posAppearanceConfig, AddSalesOrderDetailInfo addInfo, Product product, Action<bool, AddSalesOrderDetailInfo?> callback, ColorPalette? colorPalette = null, bool includeOptional = false)
    {
        // ShowInPadHostAsync gets a name, a try-show function and a refusal action.
        // CanTakeAdjective is checked before the view-model is constructed, so a busy host builds
        // none, and the refusal action reports (false, null) to the caller.
        return ShowInPadHostAsync("Adjective",
            () => _PadDialogHost.CanTakeAdjective
                  && _PadDialogHost.TryShowAdjective(new PosDetailAdjectiveOverlayViewModel(this
                                                                                            , posContext
                                                                                            , posAppearanceConfig
                                                                                            , addInfo
                                                                                            , product
                                                                                            , (result, finalAddInfo) =>
                                                                                            {
                                                                                                _PadDialogHost.CloseAdjective();
                                                                                                callback?.Invoke(result, finalAddInfo);
                                                                                            }
                                                                                            , includeOptional)),
            () => callback?.Invoke(false, null));
    }

    // Variante await.
    public async Task<(bool DialogResult, AddSalesOrderDetailInfo? AddInfo)> ShowPosDetailAdjectiveOverlayAsync(PosContext posContext
                                                                                                                 , PosAppearanceConfig posAppearanceConfig
                                                                                                                 , AddSalesOrderDetailInfo addInfo
                                                                                                                 , Product product
                                                                                                                 , ColorPalette? colorPalette = null
                                                                                                                 , bool includeOptional = false)
    {
        // Await variant of the adjective panel: resolves with the (result, add info) pair from the
        // first callback.
        var tcs = new TaskCompletionSource<(bool DialogResult, AddSalesOrderDetailInfo? AddInfo)>();
        await ShowPosDetailAdjectiveOverlayAsync(posContext,
            posAppearanceConfig,
            addInfo,
            product,
            (result, finalAddInfo) => tcs.TrySetResult((result, finalAddInfo)),
            colorPalette,
            includeOptional);

        return await tcs.Task;
    }

    // Commentaire libre d'une ligne de ticket.
    public Task ShowPosCommentOverlayAsync(PosContext posContext, PosAppearanceConfig posAppearanceConfig, SalesOrderDetail salesOrderDetail, Product product, Action<bool, string[]?> callback, ColorPalette? colorPalette = null, IReadOnlyList<string>? requiredCategories = null, bool isFreeMode = false)
    {
        // The palette reaches the host before the comment panel is tried.
        _PadDialogHost.UsePalette(colorPalette);
        // No availability check precedes TryShowComment; its own result decides, and (false, null)
        // is the refusal reported to the caller.
        return ShowInPadHostAsync("Comment",
            () => _PadDialogHost.TryShowComment(new PosCommentOverlayViewModel(
                this,
                posContext,
                posAppearanceConfig,
                salesOrderDetail,
                product,
                (result, finalComments) =>
                {
                    _PadDialogHost.CloseComment();
                    callback?.Invoke(result, finalComments);
                },
                requiredCategories,
                isFreeMode)),
            () => callback?.Invoke(false, null));
    }

    // Commentaires par unité : un ensemble de commentaires par unité.
    public Task ShowPosCommentLinesOverlayAsync(PosContext posContext, PosAppearanceConfig posAppearanceConfig, SalesOrderDetail salesOrderDetail
        , Product product, int unitCount, Action<bool, string[][]?> callback
        , ColorPalette? colorPalette, IReadOnlyList<string> requiredCategories, bool isFreeMode)
    {
        _PadDialogHost.UsePalette(colorPalette);
        // Per-unit mode: the single-set callback is passed as null and results come through
        // linesCallback, whose string[][] holds one comment set per entry; unitCount goes to the
        // view-model unchanged.
        return ShowInPadHostAsync("Comment",
            () => _PadDialogHost.TryShowComment(new PosCommentOverlayViewModel(
                this,
                posContext,
                posAppearanceConfig,
                salesOrderDetail,
                product,
                callback: null,
                requiredCategories: requiredCategories,
                isFreeMode: isFreeMode,
                unitCount: unitCount,
                linesCallback: (result, sets) =>
                {
                    _PadDialogHost.CloseComment();
                    callback?.Invoke(result, sets);
                })),
            () => callback?.Invoke(false, null));
    }

    public Task ShowPosDetailModifierOverlayAsync(PosContext posContext, PosAppearanceConfig posAppearanceConfig, AddSalesOrderDetailInfo addInfo, Product product, Action<bool, AddSalesOrderDetailInfo?> callback, ColorPalette? colorPalette = null, decimal? parentFormulaTotal = null)
    {
        // Same shape as the adjective panel with CanTakeModifier as the gate; parentFormulaTotal
        // is handed to the view-model as given and is null by default.
        return ShowInPadHostAsync("Modifier",
            () => _PadDialogHost.CanTakeModifier
                  && _PadDialogHost.TryShowModifier(new PosDetailModifierOverlayViewModel(this
                                                                                          , posContext
                                                                                          , posAppearanceConfig
                                                                                          , addInfo
                                                                                          , product
                                                                                          , (result, finalAddInfo) =>
                                                                                            {
                                                                                                _PadDialogHost.CloseModifier();
                                                                                                callback?.Invoke(result, finalAddInfo);
                                                                                            }
                                                                                            , parentFormulaTotal)),
                                                            () => callback?.Invoke(false, null));
    }

    // Variante await.
    public async Task<(bool DialogResult, AddSalesOrderDetailInfo? AddInfo)> ShowPosDetailModifierOverlayAsync(PosContext posContext
                                                                                                                , PosAppearanceConfig posAppearanceConfig
                                                                                                                , AddSalesOrderDetailInfo addInfo
                                                                                                                , Product product
                                                                                                                , ColorPalette? colorPalette = null
                                                                                                                , decimal? parentFormulaTotal = null)
    {
        // Await variant of the modifier panel: resolves with the (result, add info) pair from the
        // first callback.
        var tcs = new TaskCompletionSource<(bool DialogResult, AddSalesOrderDetailInfo? AddInfo)>();
        await ShowPosDetailModifierOverlayAsync(posContext,
            posAppearanceConfig,
            addInfo,
            product,
            (result, finalAddInfo) => tcs.TrySetResult((result, finalAddInfo)),
            colorPalette,
            parentFormulaTotal);

        return await tcs.Task;
    }

    public async Task ShowPosPaymentOverlayAsync(string title, decimal amountDue, Action<bool> callback, PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null, bool onAccountAllowed = true, string? scannedBarCode = null)
    {
        // Un devis ne s'encaisse jamais : il doit d'abord être transformé en commande
        if (SelvoLio.ViewModels.QuotationRules.IsQuotation(posContext?.OpSalesOrder?.SalesOrder))
        {
            // French text is chosen only for EAppLanguage.French; any other language gets the
            // English wording. The message box is awaited, so callback(false) runs only after it
            // closes.
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            await ShowMessageBoxOverlayAsync(MessageBoxType.Warning
                , fr ? "Devis" : "Quotation"
                , fr
                    ? "Un devis ne s'encaisse pas. Transformez-le en commande (acompte) depuis la liste des devis de la caisse."
                    : "A quotation cannot be paid. Turn it into an order (deposit) from the quotation list on the till."
                , null, "OK", null, posAppearanceConfig?.General?.Palette, autoSeconds: 0);
            // Returns without opening the payment panel, so the await variant completes with
            // false.
            callback(false);
            return;
        }

        // Une commande à montant négatif n'est pas encaissée depuis l'hôte monté
        if (IsPadHostMounted && amountDue < 0)
        {
            // The refusal applies only while the pad host is mounted and only to a strictly
            // negative amount: -5.00 stops here, while 0.00 goes on to the payment panel.
            bool fr = BusinessContext.Current.CurrentLanguage == EAppLanguage.French;
            await ShowMessageBoxOverlayAsync(MessageBoxType.Warning
                , fr ? "Remboursement non autorisé" : "Refund not allowed"
                , fr ? "Ce ticket a un total négatif. Le parcours Pad/Tab ne réalise ni remboursement ni émission d'avoir." : "This order has a negative total. The Pad/Tab flow does not perform refunds or issue credit notes."
                , null, "OK", null, posAppearanceConfig?.General?.Palette, autoSeconds: 0);
            callback(false);
            return;
        }

        // The try-show function returns false when the host cannot take a payment or refuses the
        // view-model; the refusal action is null here.
        await ShowInPadHostAsync("Payment", () =>
              {
                  if (!_PadDialogHost.CanTakePayment) return false;
                  // The view-model's callback closes the payment panel first, then reports the
                  // result.
                  var vm = new PosPaymentOverlayViewModel(this, title, amountDue, posContext, posAppearanceConfig, result =>
                  {
                      _PadDialogHost.ClosePayment();
                      callback?.Invoke(result);
                  }, onAccountAllowed);
                  if (!_PadDialogHost.TryShowPayment(vm)) return false;
                  // With a scanned code, payment starts right after the panel shows and is not
                  // awaited; the discard means this method never observes its outcome or
                  // exceptions.
                  if (scannedBarCode != null)
                  {
                      // Code scanné : le paiement démarre derrière la modale
                      _ = vm.PayWithScannedCodeAsync(scannedBarCode);
                  }
                  return true;
              }, null);
    }

    // Variante await.
    public async Task<bool> ShowPosPaymentOverlayAsync(string title, decimal amountDue, PosContext? posContext = null
        , PosAppearanceConfig? posAppearanceConfig = null, bool onAccountAllowed = true, string? scannedBarCode = null)
    {
        // Await variant of the payment panel: resolves with the first result the callback reports.
        var tcs = new TaskCompletionSource<bool>();
        await ShowPosPaymentOverlayAsync(title, amountDue, result => tcs.TrySetResult(result), posContext, posAppearanceConfig, onAccountAllowed, scannedBarCode);
        return await tcs.Task;
    }

    // Paiement fractionné : le total est réparti en N parts.
    public Task ShowPosPaymentSplitOverlayAsync(string title, decimal totalAmount, int numberOfParts, Action<bool> callback, PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null)
    {
        // Needs CanTakePaymentSplit; the total and numberOfParts reach the view-model unchanged,
        // and its callback closes the split panel before reporting.
        return ShowInPadHostAsync("PaymentSplit",
            () => _PadDialogHost.CanTakePaymentSplit
                  && _PadDialogHost.TryShowPaymentSplit(new PosPaymentSplitOverlayViewModel(this, title, totalAmount, numberOfParts, posContext, posAppearanceConfig, result =>
                  {
                      _PadDialogHost.ClosePaymentSplit();
                      callback?.Invoke(result);
                  })), null);
    }

    // Variante await.
    public async Task<bool> ShowPosPaymentSplitOverlayAsync(string title, decimal totalAmount, int numberOfParts
                                                            , PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null)
    {
        // Await variant of the split payment: resolves with the first result.
        var tcs = new TaskCompletionSource<bool>();
        await ShowPosPaymentSplitOverlayAsync(title, totalAmount, numberOfParts, result => tcs.TrySetResult(result), posContext, posAppearanceConfig);

        return await tcs.Task;
    }

    // Éclatement de la commande.
    public Task ShowPosOrderSplitOverlayAsync(OpSalesOrder opSalesOrder, Action<bool> callback
                                              , PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null, bool cashInBehind = true)
    {
        // Needs CanTakeOrderSplit; cashInBehind is true by default and is handed to the view-model
        // as given, and the callback closes the panel before reporting.
        return ShowInPadHostAsync("OrderSplit",
            () => _PadDialogHost.CanTakeOrderSplit
                  && _PadDialogHost.TryShowOrderSplit(new PosOrderSplitOverlayViewModel(this, opSalesOrder, posContext, posAppearanceConfig, result =>
                  {
                      _PadDialogHost.CloseOrderSplit();
                      callback?.Invoke(result);
                  }, cashInBehind)), null);
    }

    // Variante await.
    public async Task<bool> ShowPosOrderSplitOverlayAsync(OpSalesOrder opSalesOrder
                                                          , PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null, bool cashInBehind = true)
    {
        // Await variant of the order split: resolves with the first result.
        var tcs = new TaskCompletionSource<bool>();
        await ShowPosOrderSplitOverlayAsync(opSalesOrder, result => tcs.TrySetResult(result), posContext, posAppearanceConfig, cashInBehind);

        return await tcs.Task;
    }

    // Paiement partiel : saisie du montant et du mode de paiement.
    public Task ShowPosPartialPaymentOverlayAsync(string title, decimal targetAmount, Action<bool, decimal, string?> callback, PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null, bool requireFullTarget = false)
    {
        // Needs CanTakePartialPayment; the callback reports success, the amount and the payment
        // type code after closing the panel, and requireFullTarget goes to the view-model
        // unchanged.
        return ShowInPadHostAsync("PartialPayment",
            () => _PadDialogHost.CanTakePartialPayment
                  && _PadDialogHost.TryShowPartialPayment(new PosPartialPaymentOverlayViewModel(this, title, targetAmount, posContext, posAppearanceConfig, (success, amount, code) =>
                  {
                      _PadDialogHost.ClosePartialPayment();
                      callback?.Invoke(success, amount, code);
                  }, requireFullTarget)), null);
    }

    // Variante await.
    public async Task<(bool Success, decimal Amount, string? PaymentTypeCode)> ShowPosPartialPaymentOverlayAsync(string title, decimal targetAmount
                                                                                                                 , PosContext? posContext = null, PosAppearanceConfig? posAppearanceConfig = null, bool requireFullTarget = false)
    {
        // Await variant: the three callback values are packed into one tuple, and the first report
        // wins.
        var tcs = new TaskCompletionSource<(bool Success, decimal Amount, string? PaymentTypeCode)>();
        await ShowPosPartialPaymentOverlayAsync(title, targetAmount,
            (success, amount, paymentTypeCode) => tcs.TrySetResult((success, amount, paymentTypeCode)),
            posContext,
            posAppearanceConfig,
            requireFullTarget);

        return await tcs.Task;
    }

    /// <summary>
    /// Session de saisie d'un ensemble : la session est créée avec l'action
    /// de fermeture du panneau, puis affichée dans l'hôte ; sinon elle est
    /// annulée.
    /// </summary>
    public Task ShowPosSetSessionAsync(Func<Action, PosSetSessionViewModel> createSession)
    {
        // The session is built before any availability check and receives the host's CloseSet as
        // its close action; when the host cannot take a set or refuses it, the session's
        // CancelAsync runs instead.
        PosSetSessionViewModel session = createSession(() => _PadDialogHost.CloseSet());

        return ShowInPadHostAsync("Set",
            () => _PadDialogHost.CanTakeSet
                  && _PadDialogHost.TryShowSet(session),
            () => session.CancelAsync());
    }

    public Task ShowUserTaskResumeOverlayAsync(UserTask userTask, bool isCheckOut, Action<bool> callback, ColorPalette? colorPalette = null)
    {
        // The palette is set first; the hosted panel then opens only if the static switch is on
        // and TryShowHosted accepts it, and the host cancels it through the model's CloseCommand.
        _PadDialogHost.UsePalette(colorPalette);

        // Reprise de pointage : panneau hébergé si autorisé, overlay XAML sinon.
        if (PadDialogHost.BlazorUnverifiedDialogs
            && _PadDialogHost.TryShowHosted(typeof(PadUserTaskResumeModal),
                () => new UserTaskResumeOverlayViewModel(this, userTask, isCheckOut, result =>
                {
                    _PadDialogHost.CloseHosted();
                    callback?.Invoke(result);
                }, colorPalette),
                resume => resume.CloseCommand.Execute(null)))
        {
            return Task.CompletedTask;
        }

        // Cached overlay fallback; its callback closes the overlay before reporting.
        return OpenCachedOverlayAsync<UserTaskResumeOverlayView>(handle =>
         new UserTaskResumeOverlayViewModel(this
                                            , userTask
                                            , isCheckOut
                                            , result =>
                                              {
                                                  handle.Close();
                                                  callback?.Invoke(result);
                                              }
                                            , colorPalette));
    }

    // Variante await.
    public async Task<bool?> ShowUserTaskResumeOverlayAsync(UserTask userTask, bool isCheckOut, ColorPalette? colorPalette = null)
    {
        // Await variant of the resume overlay: resolves with the first result.
        var tcs = new TaskCompletionSource<bool?>();
        await ShowUserTaskResumeOverlayAsync(userTask, isCheckOut, result => tcs.TrySetResult(result), colorPalette);

        return await tcs.Task;
    }
    public Task ShowKioskCartOverlayAsync(KioskContext kioskContext, KioskAppearanceConfig kioskAppearanceConfig
                                          , BaseBusinessPageViewModel businessPageViewModel
                                          , Action<SalesOrderDetail>? onEditModifier = null
                                          , ColorPalette? colorPalette = null)
    {
        // The cart's own result closes the overlay and is not passed on. The edit hook exists only
        // when onEditModifier is given, and then it closes the cart before handing over the detail
        // line.
        return OpenKioskOverlayAsync(handle => new KioskCartOverlayView
        {
            BindingContext = new KioskCartOverlayViewModel(this, kioskContext, kioskAppearanceConfig, businessPageViewModel,
                _ => handle.Close(),
                onEditModifier == null ? null : detail =>
                {
                    handle.Close();
                    onEditModifier(detail);
                }, colorPalette)
        });
    }

    public Task ShowKioskCheckoutUpSellOverlayAsync(KioskContext kioskContext, KioskAppearanceConfig kioskAppearanceConfig
                                                    , KioskAppConfig kioskAppConfig, int priceType
                                                    , Action<bool> callback, ColorPalette? colorPalette = null)
    {
        // The checkout upsell receives the app config and price type as given; its callback closes
        // the overlay before reporting.
        return OpenKioskOverlayAsync(handle => new KioskCheckoutUpSellOverlayView
        {
            BindingContext = new KioskCheckoutUpSellOverlayViewModel(this, kioskContext, kioskAppearanceConfig, kioskAppConfig, priceType,
                result =>
                {
                    handle.Close();
                    callback?.Invoke(result);
                }, colorPalette)
        });
    }

    public Task ShowKioskItemUpSellOverlayAsync(KioskContext kioskContext, KioskAppearanceConfig kioskAppearanceConfig
                                                , Product parentProduct, int priceType
                                                , Action<bool> callback, ColorPalette? colorPalette = null)
    {
        // The item upsell is built around parentProduct and priceType; the callback closes the
        // overlay first.
        return OpenKioskOverlayAsync(handle => new KioskItemUpSellOverlayView
        {
            BindingContext = new KioskItemUpSellOverlayViewModel(this, kioskContext, kioskAppearanceConfig, parentProduct, priceType,
                result =>
                {
                    handle.Close();
                    callback?.Invoke(result);
                }, colorPalette)
        });
    }

    // Variante await : vrai quand le client achète le produit décrit.
    public async Task<bool> ShowKioskProductDescriptionOverlayAsync(KioskContext kioskContext, KioskAppearanceConfig kioskAppearanceConfig
                                                                    , Product product, int priceIndex, ColorPalette? colorPalette = null)
    {
        // Completes with the overlay's result after closing it; the show call is awaited before
        // the result.
        var tcs = new TaskCompletionSource<bool>();
        await OpenKioskOverlayAsync(handle => new KioskProductDescriptionOverlayView
        {
            BindingContext = new KioskProductDescriptionOverlayViewModel(this, kioskContext, kioskAppearanceConfig, product, priceIndex,
                result =>
                {
                    handle.Close();
                    tcs.TrySetResult(result);
                }, colorPalette)
        });

        return await tcs.Task;
    }

    // Variante await : (validé, informations d'ajout modifiées).
    public async Task<(bool DialogResult, AddSalesOrderDetailInfo? AddInfo)> ShowKioskDetailAdjectiveOverlayAsync(KioskContext kioskContext
                                                                                                               , KioskAppearanceConfig kioskAppearanceConfig
                                                                                                               , AddSalesOrderDetailInfo addInfo, Product product)
    {
        // Kiosk adjective choice: the view-model gets no palette, and its callback closes the
        // overlay before resolving with (result, info).
        var tcs = new TaskCompletionSource<(bool, AddSalesOrderDetailInfo?)>();
        await OpenKioskOverlayAsync(handle => new KioskDetailAdjectiveOverlayView
        {
            BindingContext = new KioskDetailAdjectiveOverlayViewModel(this, kioskContext, kioskAppearanceConfig, addInfo, product,
                (result, info) =>
                {
                    handle.Close();
                    tcs.TrySetResult((result, info));
                })
        });

        return await tcs.Task;
    }

    // Variante await : (validé, informations d'ajout modifiées).
    public async Task<(bool DialogResult, AddSalesOrderDetailInfo? AddInfo)> ShowKioskDetailModifierOverlayAsync(KioskContext kioskContext
                                                                                                              , KioskAppearanceConfig kioskAppearanceConfig
                                                                                                              , AddSalesOrderDetailInfo addInfo, Product product)
    {
        // Kiosk modifier choice: same flow as the adjective overlay above, with the modifier view
        // and view-model.
        var tcs = new TaskCompletionSource<(bool, AddSalesOrderDetailInfo?)>();
        await OpenKioskOverlayAsync(handle => new KioskDetailModifierOverlayView
        {
            BindingContext = new KioskDetailModifierOverlayViewModel(this, kioskContext, kioskAppearanceConfig, addInfo, product,
                (result, info) =>
                {
                    handle.Close();
                    tcs.TrySetResult((result, info));
                })
        });

        return await tcs.Task;
    }

    public Task ShowKioskSalesOrderDetailSetOverlayAsync(KioskContext kioskContext, KioskAppearanceConfig kioskAppearanceConfig
                                                         , Product setProduct, Guid parentSalesOrderDetailId, double mainQty
                                                         , int priceIndex, bool isNew, List<AddSalesOrderDetailInfo>? initialDetails
                                                         , Action<bool, List<AddSalesOrderDetailInfo>?> callback, Action? deleteCallback)
    {
        // Both hooks close the overlay before calling back. A null deleteCallback passes null to
        // the view-model, so no delete hook exists then.
        return OpenKioskOverlayAsync(handle => new KioskSalesOrderDetailSetOverlayView
        {
            BindingContext = new KioskSalesOrderDetailSetOverlayViewModel(this, kioskContext, kioskAppearanceConfig, setProduct,
                parentSalesOrderDetailId, mainQty, priceIndex, isNew, initialDetails,
                (result, details) =>
                {
                    handle.Close();
                    callback?.Invoke(result, details);
                },
                deleteCallback == null ? null : () =>
                {
                    handle.Close();
                    deleteCallback();
                })
        });
    }

    public Task ShowKioskMessagePopupOverlayAsync(KioskContext kioskContext, KioskAppearanceConfig kioskAppearanceConfig
                                                  , Action<bool>? callback = null, ColorPalette? colorPalette = null)
    {
        // The callback is optional; this view-model receives only the appearance config, the close
        // wrapper and the palette.
        return OpenKioskOverlayAsync(handle => new KioskMessagePopupOverlayView
        {
            BindingContext = new KioskMessagePopupOverlayViewModel(kioskAppearanceConfig,
                result =>
                {
                    handle.Close();
                    callback?.Invoke(result);
                }, colorPalette)
        });
    }

    public Task ShowKioskToastOverlayAsync(KioskAppearanceConfig kioskAppearanceConfig, EKioskToastType toastType = EKioskToastType.ProductAdded
                                           , string? message = null, int? durationInS = null, ColorPalette? colorPalette = null)
    {
        // The toast closes through a parameterless action and reports nothing back; durationInS
        // and message may be null and are passed unchanged.
        return OpenKioskOverlayAsync(handle => new KioskToastOverlayView
        {
            BindingContext = new KioskToastOverlayViewModel(kioskAppearanceConfig, toastType, message, durationInS, colorPalette, () => handle.Close())
        });
    }

    public Task ShowLicenceObjectDialog(string title, Action<bool?, string?> callback)
    {
        // The view-model and the caller's callback both go to the dialog's constructor.
        var viewModel = new LicenceObjectDialogModel(this, title);
        return OpenDialogAsync(new LicenceObjectDialog(viewModel, callback));
    }

    // The licence request, tax, category, brand, supplier, proof and image forms below also take their
    // view-model, its callback set and loaded, as binding context; each model closes its dialog itself.
    public Task ShowRequestLicenceDialog(string title, bool isOther, string typeInstall, string requestor, Action<bool?, WizardChoice> callback)
        => OpenFormDialogAsync(new RequestLicenceDialog(), new RequestLicenceDialogModel(this, title, isOther, typeInstall, requestor) { Callback = callback });

    public Task ShowSummaryLicenceDialog(string title, string requestor, string typeInstall, WizardChoice? wizardChoice, Action<bool?, WizardChoice?> callback)
        => OpenFormDialogAsync(new SummaryLicenceFormDialog(), new SummaryLicenceFormDialogModel(this, title, requestor, typeInstall, wizardChoice) { Callback = callback });

    public Task ShowPreliminaryInfoFormDialog(string title, string requestor, ELicenceLevel licenceLevel, EInstallMode installMode, string licenceSubType, PosMachine posMachine, Action<bool?, EInstallMode?, ELicenceLevel?> callback)
        => OpenFormDialogAsync(new PreliminaryInfoFormDialog(), new PreliminaryInfoFormDialogModel(this, title, requestor, licenceLevel, installMode, licenceSubType, posMachine) { Callback = callback });

    public Task ShowMerchantPreliminaryInfoFormDialog(string title, PosMachine posMachine, Action<bool?, Brimera.Objects.Licences.LicenceRequestForm?> callback)
        => OpenFormDialogAsync(new MerchantPreliminaryInfoFormDialog(), new MerchantPreliminaryInfoFormDialogModel(this, title, posMachine) { Callback = callback });

    public Task ShowTaxFormDialog(string title, Tax tax, bool isNewTax, Action<bool?, Tax> callback)
        => OpenFormDialogAsync(new TaxFormDialog(), new TaxFormDialogModel(this, TaxService, title, tax, isNewTax) { Callback = callback });

    public Task ShowCategoryFormDialog(string title, string? message, ProductCategory category, bool isEditionMode, Action<bool?, ProductCategory> callback)
        => OpenFormDialogAsync(new ProductCategoryFormDialog(), new ProductCategoryFormDialogModel(this, this, BlobDataService, title, message, category, isEditionMode) { Callback = callback });

    public Task ShowBrandFormDialog(string title, string? message, Brand brand, Action<bool?, Brand?> callback)
        => OpenFormDialogAsync(new ProductBrandFormDialog(), new ProductBrandFormDialogModel(this, this, BlobDataService, title, message, brand) { Callback = callback });

    public Task ShowSupplierFormDialog(string title, string message, Supplier supplier, Action<bool?, Supplier?> callback)
        => OpenFormDialogAsync(new ProductSupplierFormDialog(), new ProductSupplierFormDialogModel(this, this, BlobDataService, title, message, supplier) { Callback = callback });

    public Task ShowUserTaskProofDialog(UserTask userTask, Action<bool?> callback)
        => OpenFormDialogAsync(new UserTaskProofDialog(), new UserTaskProofDialogModel(this, userTask) { Callback = callback });

    public Task ShowBlobDataFormDialog(BlobData blobData, Action<bool?, BlobData?> callback)
        => OpenFormDialogAsync(new BlobDataFormDialog(), new BlobDataFormDialogModel(this, BlobDataService, blobData) { Callback = callback });

    public Task ShowOptionKeyboard(string title, EProductPageType productPageType, Action<bool?> callback)
        => OpenFormDialogAsync(new KeyboardDisplaySettingsFormDialog(), new KeyboardDisplaySettingsFormDialogModel(this, SystemConfigurationStateService, title, productPageType) { Callback = callback });

    /// <summary>
    /// Loaded runs before the view-model becomes the binding context, so the dialog binds to an
    /// already loaded model; opening the dialog comes last.
    /// </summary>
    private Task OpenFormDialogAsync(Page dialog, BaseViewModel viewModel)
    {
        viewModel.Loaded();
        dialog.BindingContext = viewModel;
        return OpenDialogAsync(dialog);
    }

    // The machine, profile, sub-category and product form pages take no arguments: the view-model, its
    // callback set and loaded, is given as their binding context.
    public Task ShowMachineConfigDialog(string title, PosMachine posMachine, bool isNew, Action<bool?, PosMachine> onClose)
    {
        // Same order as OpenFormDialogAsync, written inline: callback set in the initializer, then
        // Loaded, then binding context.
        var viewModel = new MachineConfigFormDialogModel(this, title, posMachine, isNew) { Callback = onClose };
        viewModel.Loaded();
        return OpenDialogAsync(new MachineConfigFormDialog { BindingContext = viewModel });
    }

    public Task ShowPosMachineProfilFormDialog(string title, PosMachineProfil posMachineProfil, Action<bool?, PosMachineProfil> callback)
    {
        // Same inline order for the machine profile form.
        var viewModel = new PosMachineProfilFormDialogModel(this, title, posMachineProfil) { Callback = callback };
        viewModel.Loaded();
        return OpenDialogAsync(new PosMachineProfilFormDialog { BindingContext = viewModel });
    }

    public Task ShowSubCategoryFormDialog(string title, string message, ProductSubCategory subCategory, bool isEditionMode, Action<bool?, ProductSubCategory> callback)
    {
        // The sub-category form receives this service twice and the blob data service, with
        // isEditionMode passed as given.
        var viewModel = new ProductSubCategoryFormDialogModel(this, this, BlobDataService, title, message, subCategory, isEditionMode) { Callback = callback };
        viewModel.Loaded();
        return OpenDialogAsync(new ProductSubCategoryFormDialog { BindingContext = viewModel });
    }

    public Task ShowProductFormDialog(string title, Product product, Action<bool?, Product?> callback)
    {
        // The product form gets the product, supplier and brand services in addition to this
        // service.
        var viewModel = new ProductFormDialogModel(this, ProductService, SupplierService, BrandService, title, product) { Callback = callback };
        viewModel.Loaded();
        return OpenDialogAsync(new ProductFormDialog { BindingContext = viewModel });
    }

    public Task ShowEntryProductDialog(string title, string? initialValue, Action<bool?, List<Product>> callback
                                       , bool allowMultipleSelection = false, Product[]? preselectedProducts = null)
    {
        // initialValue is accepted for the callers' form; the dialog model takes no initial text.
        var viewModel = new EntryProductDialogModel(this, ProductService, BlobDataService, title, allowMultipleSelection, preselectedProducts);
        // The view-model and the callback go to the dialog's constructor; preselectedProducts may
        // be null.
        return OpenDialogAsync(new EntryProductDialog(viewModel, callback));
    }

    public Task ShowProductTraductionDialog(Product product, Action<bool, Product> callback
                                            , List<Product>? productList = null, int productIndex = 0)
    {
        // productList may be null and productIndex defaults to 0; both go to the view-model as
        // given, next to the product.
        var viewModel = new ProductTraductionDialogModel(this, ProductService, BlobDataService, product, productList, productIndex)
        {
            Callback = callback
        };
        return OpenDialogAsync(new ProductTraductionDialog(viewModel));
    }

    // Traduction des adjectifs : la liste est parcourue à partir du premier.
    public Task ShowAdjectiveTraductionDialog(List<Adjective> adjectives, Action<bool, Adjective> callback, int adjectiveIndex = 0)
    {
        // adjectives[adjectiveIndex] is read here, so an empty list or an index outside 0 to Count
        // - 1 throws ArgumentOutOfRangeException before any dialog opens. Example: with three
        // adjectives and index 2, the dialog starts on the third.
        var viewModel = new AdjectiveTraductionDialogModel(this, ProductAdjectiveService, BlobDataService, adjectives[adjectiveIndex], adjectives, adjectiveIndex)
        {
            Callback = callback
        };
        return OpenDialogAsync(new AdjectiveTraductionDialog(viewModel));
    }

    public Task ShowDateInputOverlayAsync(string title, string message, DateTime initialValue
                                          , Action<bool?, DateTime?> callback, ColorPalette? colorPalette = null)
    {
        // Cached overlay; the callback closes it before reporting (result, date).
        return OpenCachedOverlayAsync<DateInputOverlayView>(handle =>
            new DateInputOverlayViewModel(title, message, initialValue, (result, value) =>
            {
                handle.Close();
                callback?.Invoke(result, value);
            }, colorPalette));
    }

    // Saisie de date : aucun dialogue de ce nom, c'est la saisie de date en surcouche.
    public Task ShowDateDialog(string title, string message, DateTime value, Action<bool?, DateTime?> callback, ColorPalette? colorPalette = null)
        => ShowDateInputOverlayAsync(title, message, value, callback, colorPalette);

    // Aucun dialogue XAML de ce nom : c'est la surcouche d'édition du pointage.
    public Task ShowUserTaskEditDialog(string title, bool isCreatingUserTask, UserTask userTask, Action<bool?, UserTask> callback, ColorPalette? colorPalette = null)
        => ShowUserTaskEditOverlayAsync(title, isCreatingUserTask, userTask, callback, colorPalette);

    /// <summary>
    /// Role, user and sales type forms take the view-model and callback in the dialog constructor,
    /// with no Loaded call here.
    /// </summary>
    public Task ShowRoleFormDialog(string title, Role role, Action<bool?, Role> callback)
        => OpenDialogAsync(new RoleFormDialog(new RoleFormDialogModel(this, RoleService, title, role), callback));

    public Task ShowUserFormDialog(string title, User user, Action<bool?, User> callback)
        => OpenDialogAsync(new UserFormDialog(new UserFormDialogModel(this, UserService, RoleService, ProductPageService, title, user), callback));

    public Task ShowSalesTypeFormDialog(string title, SalesType salesType, Action<bool?, SalesType> callback)
        => OpenDialogAsync(new SalesTypeFormDialog(new SalesTypeFormDialogModel(this, SalesTypeService, TaxService, ProductPageService, SystemConfigurationStateService, title, salesType), callback));

    // Aucun dialogue XAML de ce nom : c'est la surcouche des lignes de texte.
    public Task ShowTextItemsDialog(string title, string message, TextItemsModel textItemsModel, Action<bool?> callback, bool optionsEnabled = true, ColorPalette? colorPalette = null)
        => ShowTextItemsOverlayAsync(title, message, textItemsModel, callback, optionsEnabled, colorPalette);

    public Task ShowUserTaskEditOverlayAsync(string title, bool isAddingMode, UserTask userTask
                                             , Action<bool?, UserTask> callback, ColorPalette? colorPalette = null)
    {
        // Cached overlay; isAddingMode is handed through and the callback closes the overlay
        // before reporting.
        return OpenCachedOverlayAsync<UserTaskEditOverlayView>(handle =>
            new UserTaskEditOverlayViewModel(this, title, isAddingMode, userTask, (result, value) =>
            {
                handle.Close();
                callback?.Invoke(result, value);
            }, colorPalette));
    }

    public Task ShowUserTaskListOverlayAsync(UserTaskModel userTaskModel, Action<bool?> callback, ColorPalette? colorPalette = null)
    {
        // The list overlay receives the PDF service for the time tracking manager; its callback
        // closes the overlay first.
        return OpenCachedOverlayAsync<UserTaskListOverlayView>(handle =>
            new UserTaskListOverlayViewModel(this, PdfServiceForTimeTrackingManager, userTaskModel, result =>
            {
                handle.Close();
                callback?.Invoke(result);
            }, colorPalette));
    }

    public Task ShowTouchImageSelectDialog(string initialTouchImage, string imageType, Action<bool, TouchImage> callback)
    {
        // The view-model and callback go to the dialog's constructor.
        var viewModel = new TouchImageSelectDialogModel(this, initialTouchImage, imageType);
        return OpenDialogAsync(new TouchImageSelectDialog(viewModel, callback));
    }

    public Task ShowSelectCategoryDialog(string title, string? categoryNameInitialValue, string? subCategoryNameInitialValue
                                         , bool isSubCategoryRequired
                                         , Action<bool?, ProductCategory?, ProductSubCategory?> callback)
    {
        // The callback is set on the view-model, which becomes the dialog's binding context.
        var viewModel = new SelectCategoryDialogModel(this, ProductCategoryService, ProductSubCategoryService, title
                                                      , categoryNameInitialValue, subCategoryNameInitialValue, isSubCategoryRequired)
        {
            Callback = callback
        };
        return OpenDialogAsync(new SelectCategoryDialog { BindingContext = viewModel });
    }

    // Sélection d'utilisateur : le panneau de sélection de la caisse (mêmes résultats que l'ancien dialogue :
    // true et l'utilisateur, false à l'annulation, null/null pour revenir au choix précédent).
    // The other arguments are taken for the callers' form; the panel has no setting for them.
    public Task ShowUserSelectDialog(string title, string message, Action<bool?, User?> callback
                                     , bool hideTypeSelection = false, bool hasHourCredit = false, bool hasVacationCredit = false
                                     , bool isMultiSelection = false, bool showAllSimulationOption = false, bool excludeCurrentUser = false)
    {
        // The panel only picks the user (AdminMode: no password asked there): the workflows that
        // open it ask for what they need next, such as SelectUserWorkFlow's password step.
        return ShowUserSelectOverlayAsync(new UserSelectOptions { Title = title, Message = message, AdminMode = true }, callback);
    }

    public Task ShowBlobDataSelectDialog(string blobDataCategory, Action<bool, BlobDataLine> callback)
    {
        // The selected line comes back through the callback given to the dialog constructor.
        var viewModel = new BlobDataSelectDialogModel(this, BlobDataService, blobDataCategory);
        return OpenDialogAsync(new BlobDataSelectDialog(viewModel, callback));
    }

    // Ordre des pages du clavier.
    public Task ShowReorderProductPage(string title, System.Collections.ObjectModel.ObservableCollection<ProductPage> productPages, Action<bool?> callback)
    {
        // The collection instance itself is handed to the view-model.
        var viewModel = new ProductPageReorderDialogModel(this, title, productPages);
        return OpenDialogAsync(new ProductPageReorderDialog(viewModel, callback));
    }

    // Édition d'une page du clavier ; le rappel reçoit la page, ou null quand elle a été supprimée.
    public Task ShowEditProductPage(string title, ProductPageService productPageService, ProductPage productPage, Action<bool?, ProductPage> callback)
    {
        // Uses the productPageService argument, not the injected ProductPageService.
        var viewModel = new KeyboardSettingsFormDialogModel(this, productPageService, BlobDataService, title, productPage);
        return OpenDialogAsync(new KeyboardSettingsFormDialog(viewModel, callback));
    }

    // Menu d'une touche du clavier : le rappel dit quoi faire de la touche (EKeyMenu).
    public Task ShowKeyMenuDialog(string title, string message, bool isKeyExisting, ProductItemHolder productItemHolder, ProductPage productPage
                                  , Action<bool?, EKeyMenu, ProductItemHolder> callback)
    {
        // The callback is set on the view-model, which is the dialog's binding context.
        var viewModel = new KeyMenuFormDialogModel(this, title, message, isKeyExisting, productItemHolder, productPage)
        {
            Callback = callback
        };
        return OpenDialogAsync(new KeyMenuFormDialog { BindingContext = viewModel });
    }

    // Choix de plusieurs noms : sourceItems à gauche, targetItems (déjà choisis) à droite.
    // Without multiple selection a name moved to the right leaves the left list.
    public Task ShowMultiSelectionListDialog(string title, string message, IEnumerable<string> sourceItems, IEnumerable<string> targetItems
                                             , bool multipleSelect, bool isReOrderVisible, Action<bool?, List<string>?> callback
                                             , int? maxSelectionCount = null)
    {
        // The view-model receives !multipleSelect, so multipleSelect false arrives there as true;
        // the next argument is null, and maxSelectionCount is null by default.
        var viewModel = new MultiSelectionListDialogModel(this, title, message, isReOrderVisible, sourceItems, targetItems, !multipleSelect, null, maxSelectionCount)
        {
            Callback = callback
        };
        return OpenDialogAsync(new MultiSelectionListDialog { BindingContext = viewModel });
    }

    public Task ShowProductModifierOpeAdminDialog(string title, Product product, Action<bool, Product> callback)
    {
        // The callback is set on the view-model, which is the dialog's binding context.
        var viewModel = new ProductModifierOpeAdminDialogModel(this, title, product)
        {
            Callback = callback
        };
        return OpenDialogAsync(new ProductModifierOpeAdminDialog { BindingContext = viewModel });
    }

    // Ticket de la borne : vue ReceiptOverlayView.
    public Task ShowReceptOverlayAsync(KioskAppearanceConfig kioskAppearanceConfig, List<TextItem> textItems, ColorPalette? colorPalette = null)
    {
        // The receipt overlay's result is ignored; any result only closes it.
        return OpenKioskOverlayAsync(handle => new ReceiptOverlayView
        {
            BindingContext = new ReceiptOverlayViewModel(this, kioskAppearanceConfig, textItems, _ => handle.Close(), colorPalette)
        });
    }

    /// <summary>
    /// Wraps OpenOverlayAsync so every kiosk overlay carries a tap recognizer that resets the kiosk
    /// inactivity timer.
    /// </summary>
    protected Task OpenKioskOverlayAsync(Func<OverlayHandle, ContentView> viewFactory)
    {
        return OpenOverlayAsync(handle =>
        {
            var preview = viewFactory(handle);

            // When the built view's content is a Grid, the recognizer is added to that Grid and
            // the view is returned without extra layers.
            if (preview is ContentView cv && cv.Content is Grid g)
            {
                var rec = new TapGestureRecognizer();
                // Each tap resets the kiosk inactivity timer; the ?. skips the reset when the
                // service is null.
                rec.Tapped += (s, e) => _KioskInactivityTimeoutService?.ResetTimer();
                g.GestureRecognizers.Add(rec);

                return cv;
            }

            // Any other view is placed in a new Grid inside a new ContentView, so the recognizer
            // has a Grid to sit on; the overlay then shows this wrapper.
            var grid = new Grid();
            grid.Children.Add(preview);

            var rec2 = new TapGestureRecognizer();
            rec2.Tapped += (s, e) => _KioskInactivityTimeoutService?.ResetTimer();
            grid.GestureRecognizers.Add(rec2);
            var container = new ContentView { Content = grid };

            return container;

        });
    }

    #region
    public Task ShowChoiceMachineOverlayAsync(string title, string message, Action<bool?, ChoiceItem?> callback, ColorPalette? colorPalette = null)
    {
        // This method goes through PadHost rather than _PadDialogHost; the palette is set first.
        PadHost.UsePalette(colorPalette);

        if (PadDialogHost.BlazorUnverifiedDialogs)
        {
            // Hosted only when the static switch is on and TryShowHosted accepts it; the host
            // cancels through the model's CancelCommand.
            if (PadHost.TryShowHosted(
                typeof(PadChoiceMachineModal), 
                () => new ChoiceMachineOverlayViewModel(title, message, (dialogResult, value) =>
                {
                    PadHost.CloseHosted();
                    callback?.Invoke(dialogResult, value);
                }, _PosMachineService, colorPalette),
                machines => machines.CancelCommand.Execute(null)))
            {
                return Task.CompletedTask;
            }
        }

        // Cached overlay fallback; the callback closes it before reporting.
        return OpenCachedOverlayAsync<ChoiceMachineOverlayView>(handle =>
        new ChoiceMachineOverlayViewModel(title, message, (dialogResult, value) =>
        {
            handle.Close();
            callback?.Invoke(dialogResult, value);
        }, _PosMachineService, colorPalette));
    }
    #endregion

    /// <summary>
    /// Formats de commande à offrir sur le clavier : le format "SP", sinon
    /// "DIR", présélectionné seul ; à défaut tous les formats.
    /// </summary>
    public static SalesType[] DefaultPadSalesTypes(IReadOnlyCollection<SalesType> salesTypes)
    {
        // The first "SP" entry wins, else the first "DIR" entry. Example: codes DIR, LIV, SP give
        // [SP]; DIR, LIV give [DIR]; only LIV gives [LIV], the whole list.
        var preSelected = salesTypes.FirstOrDefault(it => it.Code == "SP")
            ?? salesTypes.FirstOrDefault(it => it.Code == "DIR");

        // Collection expressions build a new array in both cases; an empty input gives an empty
        // array.
        return preSelected == null
            ? [.. salesTypes]
            :
            [
                preSelected
            ];
    }

    public Task ShowSalesOrderNameInputOverlayAsync(string title
                                                    , string letters
                                                    , object? defaultValue
                                                    , bool withSalesTypes
                                                    , Action<bool?, string?, SalesType?> callback
                                                    , ColorPalette? colorPalette = null
                                                    , bool offersMap = false)
    {
        SalesType[]? salesTypes = null;
        // Without sales types the array stays null and is passed as null to the view-model.
        if (withSalesTypes)
        {
            // OrderByDescending on a bool puts "LIV" entries first and, being a stable sort, keeps
            // the others in order. Example: SP, LIV, DIR becomes LIV, SP, DIR.
            salesTypes = SalesTypeService.GetDefaultSalesTypes().OrderByDescending(salesType => salesType.Code == "LIV").ToArray();
        }

        // The palette is set before the order name panel is tried.
        _PadDialogHost.UsePalette(colorPalette);

        // Needs CanTake; the map option is offered only when the caller asks for it and
        // PosSaleSettings.IsMapFirst returns true for this service. The refusal path reports
        // (false, null, null).
        return ShowInPadHostAsync("OrderName",
            () => _PadDialogHost.CanTake
                  && _PadDialogHost.TryShowOrderName(new SalesOrderNameInputOverlayViewModel(
                   title,
                   letters,
                   defaultValue,
                   salesTypes,
                   (dialogResult, expression, selectedSalesType) =>
                   {
                       _PadDialogHost.CloseOrderName();
                       callback?.Invoke(dialogResult, expression, selectedSalesType);
                   },
                   colorPalette,
                   offersMap && PosSaleSettings.IsMapFirst(this))),
            () => callback?.Invoke(false, null, null));
    }

    // Rendu de monnaie au client.
    public Task ShowSalesOrderPaymentMoneyBackOverlayAsync(SalesOrder salesOrder
                                                            , SalesOrderPayment salesOrderPayment
                                                            , decimal amountToPay
                                                            , bool isFinalPayment
                                                            , Action<bool> callback
                                                            , ColorPalette? colorPalette = null
                                                            , MoneyBackOptions? options = null)
    {
        // The palette is set before the change panel is tried.
        _PadDialogHost.UsePalette(colorPalette);

        // Needs CanTake; the callback closes the change panel before reporting, and the refusal
        // action is null.
        return ShowInPadHostAsync("MoneyBack",
            () => _PadDialogHost.CanTake
                  && _PadDialogHost.TryShowMoneyBack(new SalesOrderPaymentMoneyBackOverlayViewModel(
                      this,
                      salesOrder,
                      salesOrderPayment,
                      amountToPay,
                      isFinalPayment,
                      dialogResult =>
                      {
                          _PadDialogHost.CloseMoneyBack();
                          callback?.Invoke(dialogResult);
                      },
                      colorPalette,
                      options)), null);
    }

    // Variante await.
    public async Task<bool> ShowSalesOrderPaymentMoneyBackOverlayAsync(SalesOrder salesOrder
                                                                        , SalesOrderPayment salesOrderPayment
                                                                        , decimal amountToPay
                                                                        , bool isFinalPayment
                                                                        , ColorPalette? colorPalette = null
                                                                        , MoneyBackOptions? options = null)
    {
        // Await variant of the change panel: resolves with the first result.
        var tcs = new TaskCompletionSource<bool>();
        await ShowSalesOrderPaymentMoneyBackOverlayAsync(salesOrder,
            salesOrderPayment,
            amountToPay,
            isFinalPayment,
            result => tcs.TrySetResult(result),
            colorPalette,
            options);

        return await tcs.Task;
    }

    // Vérifie le code de configuration borne ; retourne vrai si déverrouillé.
    public async Task<bool> UnlockKioskConfigCodeAsync(string? message = null
                                                       , bool allowWhenEmpty = false)
    {
        // The code is read from the function security manager's options on each call.
        string unlockCode = SystemConfigurationStateService.GetFunctionSecurityManager().Options.KioskConfigCode;

        // Null or empty code: without allowWhenEmpty a two-second toast is shown and false
        // returned; with it, a warning dialog must be closed, and then the method returns true.
        if (string.IsNullOrEmpty(unlockCode))
        {
            if (!allowWhenEmpty)
            {
                await ShowToastAsync("Aucun code configuration borne défini — sortie impossible (code à rentrer dans CarréPOS)", 2000);

                return false;
            }

            // The dialog's callback completes warningTcs, so true is returned only once the
            // warning is closed.
            var warningTcs = new TaskCompletionSource<bool>();
            await ShowInfoDialog("Accueil borne non protégé", "Aucun code configuration borne n'est défini : un consommateur peut accéder à cet écran.\nDéfinissez le code dans CarréPOS (Sécurité).", AppRes.Close, _ => warningTcs.TrySetResult(true));
            await warningTcs.Task;
            return true;
        }

        // The tuple holds whether the entry was confirmed and whether it matched.
        var tcs = new TaskCompletionSource<(bool dialogResult, bool isUnlocked)>();

        // Attend jusqu'à 10 s que l'hôte puisse afficher la saisie.
        await _PadDialogHost.WaitUntilKioskCanTakeAsync(TimeSpan.FromSeconds(10));

        // The numeric entry opens after the wait returns, whether or not the host became free
        // within the 10 seconds.
        await ShowNumericOverlayAsync(
            "Code configuration borne",
            message ?? "Entrer le code pour continuer",
            (dialogResult, value) =>
            {
                // Unlocked only when the entry is confirmed and the text equals the stored code
                // exactly, with ordinal comparison. Example with code "1234": entering "1234"
                // gives (true, true); "12345" gives (true, false); cancelling gives (false,
                // false).
                tcs.TrySetResult((dialogResult == true, dialogResult == true && value == unlockCode));
            },
            true);

        var (dialogResult, isUnlocked) = await tcs.Task;

        // A confirmed wrong code shows a two-second "Code invalide" toast; a cancel returns false
        // with no message.
        if (dialogResult && !isUnlocked)
        {
            await ShowToastAsync("Code invalide", 2000);
        }

        return isUnlocked;
    }

}
