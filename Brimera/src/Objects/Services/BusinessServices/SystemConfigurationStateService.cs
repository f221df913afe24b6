/*
 * Loads and saves system configuration states for a point-of-sale client, and wraps each state in
 * a typed manager object. Business-entity settings are looked up by item code in the loaded
 * ConfigObject. Device settings come from the POS machine collections of the config data store,
 * and the barcode reader tries the server collection first. Most getters build their manager once
 * and park it in the cache object the data store returns, so later calls that see that object get
 * the same instance. Save methods call Synchronize on a manager, send its state through the API
 * service, write the server's copy back into the store and, in most cases, clear the cache slot so
 * the next getter rebuilds from that copy.
 */
using Brimera.Common;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Objects.Services.BusinessServices;

/// <summary>
/// Service for SystemConfigurationState operations.
/// </summary>
public class SystemConfigurationStateService
{
    /// <summary>
    /// The data store is the source for all local lookups here: the ConfigObject with its
    /// business-entity states, the local and server POS machine states, and the cache object behind
    /// the Cache property.
    /// </summary>
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IMemoryCache _MemoryCache;
    /// <summary>
    /// Sends every save to the server, and supplies business-entity states when no ConfigObject is
    /// loaded. Its ApiResult values are checked for both IsSuccess and non-null Data before
    /// anything local is touched.
    /// </summary>
    private readonly SystemConfigurationStateApiService _ApiService;

    /// <summary>
    /// All three dependencies are stored as given and none is checked for null here, so a missing
    /// one only surfaces at its first use.
    /// </summary>
    public SystemConfigurationStateService(ConfigDataStore configDataStore, IMemoryCache memoryCache, SystemConfigurationStateApiService apiService)
    {
        _ConfigDataStore = configDataStore;
        _MemoryCache = memoryCache;
        _ApiService = apiService;
    }

    /// <summary>
    /// Saves a business entity SystemConfigurationState and syncs the cached ConfigObject.
    /// </summary>
    public async Task<ApiResult<SystemConfigurationState>> SaveBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationState systemConfigurationState)
    {
        // The server save completes before any local change, so a failed or empty result leaves
        // the ConfigObject's list untouched by this method.
        var result = await _ApiService.SaveSystemConfigurationStateApiAsync(systemConfigurationState);

        // Both checks are needed because a success that carries no data would give AddOrReplace no
        // server copy to put in the list.
        if (result.IsSuccess && result.Data != null)
        {
            // When no ConfigObject is loaded yet, the server result is still returned as is; only
            // the local update is skipped.
            if (_ConfigDataStore.TryGetConfigObject(out ConfigObject? config))
            {
                // Both the sent instance and the server's returned copy go to
                // ListHelper.AddOrReplace. The list it returns is assigned back to the property,
                // so that list is the one later lookups by code search.
                config.BusinessEntitySystemConfigurationStates = ListHelper.AddOrReplace(config.BusinessEntitySystemConfigurationStates, systemConfigurationState, result.Data);
            }
        }

        return result;
    }

    /// <summary>
    /// Saves a POS machine SystemConfigurationState and syncs the POS machine cache.
    /// </summary>
    public async Task<ApiResult<SystemConfigurationState>> SavePosSystemConfigurationStateApiAsync(SystemConfigurationState systemConfigurationState)
    {
        // Same order as the business-entity save: the server call finishes before the local POS
        // machine store is updated.
        var result = await _ApiService.SaveSystemConfigurationStateApiAsync(systemConfigurationState);

        if (result.IsSuccess && result.Data != null)
        {
            // The server's copy, not the caller's instance, is written to the store, so getters
            // that later rebuild from GetPosMachineSystemConfigurationState see what the server
            // returned.
            _ConfigDataStore.SetPosMachineSystemConfigurationState(result.Data);
        }

        return result;
    }

    /// <summary>
    /// Gets the Nepting system configuration from ConfigObject.
    /// </summary>
    public NeptingSystemConfigurationStateManager GetNeptingSystemConfiguration()
    {
        // Lazy getter pattern shared by most methods below. The cache slot is checked first, and
        // only a null slot triggers the state lookup and the construction of a new manager. The
        // first call pays for the lookup; later calls return the stored instance until something
        // clears the slot. Business-entity lookups in these sync getters go straight to
        // GetConfigObject, without the TryGetConfigObject check that the async variants make.
        if (Cache.NeptingSystemConfiguration == null)
        {
            // When no entry with this code exists, the manager receives a blank state that carries
            // only the code, not an error.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.NeptingManager.Code);
            Cache.NeptingSystemConfiguration = new NeptingSystemConfigurationStateManager(state);
        }

        return Cache.NeptingSystemConfiguration;
    }

    /// <summary>
    /// Gets the Tpe system configuration from ConfigObject.
    /// </summary>
    public TpeSystemConfigurationStateManager GetTpeSystemConfiguration()
    {
        if (Cache.TpeSystemConfiguration == null)
        {
            // Read from the local POS machine states rather than from the ConfigObject's
            // business-entity list; SaveTpeSystemConfigurationApiAsync sends it back through the
            // POS save path to match.
            SystemConfigurationState state = _ConfigDataStore.GetPosMachineSystemConfigurationState(SystemConfigurationItem.TpeManager.Code);
            Cache.TpeSystemConfiguration = new TpeSystemConfigurationStateManager(state);
        }

        return Cache.TpeSystemConfiguration;
    }

    /// <summary>
    /// Gets the TimeTracker system configuration from ConfigObject.
    /// </summary>
    public TimeTrackerSystemConfigurationManager GetTimeTrackerSystemConfiguration()
    {
        if (Cache.TimeTrackerSystemConfiguration == null)
        {
            // This sync getter and GetTimeTrackerSystemConfigurationAsync share one cache slot, so
            // whichever runs first decides the instance both of them return.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.TimeTrackerManager.Code);
            Cache.TimeTrackerSystemConfiguration = new TimeTrackerSystemConfigurationManager(state);
        }

        return Cache.TimeTrackerSystemConfiguration;
    }

    /// <summary>
    /// Gets the RenriLia hub client system configuration from ConfigObject.
    /// </summary>
    public RenriLiaHubClientSystemConfigurationStateManager GetRenriLiaHubClientSystemConfiguration()
    {
        if (Cache.RenriLiaHubClientSystemConfiguration == null)
        {
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.RenriLiaHubClientManager.Code);
            Cache.RenriLiaHubClientSystemConfiguration = new RenriLiaHubClientSystemConfigurationStateManager(state);
        }

        return Cache.RenriLiaHubClientSystemConfiguration;
    }

    /// <summary>
    /// Gets the RenriLia plus manager system configuration (async, includes API fallback).
    /// </summary>
    public async Task<ApiResult<RenriLiaPlusSystemConfigurationStateManager>> GetRenriLiaPlusManagerSystemConfigurationAsync()
    {
        // Unlike the TimeTracker and ZReport async getters, nothing is cached here: each call
        // wraps the looked-up state in a new manager.
        var result = await GetBusinessEntitySystemConfigurationAsync(SystemConfigurationItem.RenriLiaPlusManager.Code);
        if (result.IsSuccess && result.Data != null)
        {
            return ApiResult<RenriLiaPlusSystemConfigurationStateManager>.Success(new RenriLiaPlusSystemConfigurationStateManager(result.Data));
        }

        // When the lookup failed, or succeeded without data, its error message and exception are
        // forwarded unchanged.
        return ApiResult<RenriLiaPlusSystemConfigurationStateManager>.Failure(result.ErrorMessage, result.Exception);
    }

    /// <summary>
    /// Gets the ZalneRex manager system configuration (async, includes API fallback).
    /// </summary>
    public async Task<ApiResult<ZalneRexSystemConfigurationStateManager>> GetZalneRexSystemConfigurationAsync()
    {
        // Each call builds a new manager; edits made on one instance are kept only when that
        // instance is passed to SaveZalneRexSystemConfigurationAsync.
        var result = await GetBusinessEntitySystemConfigurationAsync(SystemConfigurationItem.ZalneRexManager.Code);
        if (result.IsSuccess && result.Data != null)
        {
            return ApiResult<ZalneRexSystemConfigurationStateManager>.Success(new ZalneRexSystemConfigurationStateManager(result.Data));
        }

        return ApiResult<ZalneRexSystemConfigurationStateManager>.Failure(result.ErrorMessage, result.Exception);
    }

    /// <summary>
    /// Saves the ZalneRex system configuration.
    /// </summary>
    public async Task<ApiResult<bool>> SaveZalneRexSystemConfigurationAsync(ZalneRexSystemConfigurationStateManager manager)
    {
        // The caller owns the manager instance, since this service does not cache ZalneRex
        // settings; a null one is reported as not loaded instead of being sent.
        if (manager == null)
        {
            return ApiResult<bool>.Failure("ZalneRexSystemConfiguration is not loaded.");
        }

        // Synchronize runs before the state is read on the next line, so whatever it writes into
        // SystemConfigurationState is part of what gets sent.
        manager.Synchronize();
        // Goes through the business-entity save, so on success the ConfigObject's list is also
        // updated when a ConfigObject is loaded.
        var result = await SaveBusinessEntitySystemConfigurationStateApiAsync(manager.SystemConfigurationState);
        if (result.IsSuccess && result.Data != null)
        {
            // Only a boolean comes back. A caller that wants the saved values calls
            // GetZalneRexSystemConfigurationAsync again, which builds a new manager from the
            // updated source.
            return ApiResult<bool>.Success(true);
        }

        return ApiResult<bool>.Failure(result.ErrorMessage ?? string.Empty, result.Exception);
    }

    /// <summary>
    /// Gets the TimeTracker system configuration (async, includes API fallback).
    /// </summary>
    public async Task<ApiResult<TimeTrackerSystemConfigurationManager>> GetTimeTrackerSystemConfigurationAsync()
    {
        // When the slot is already filled, no ConfigObject or API lookup happens at all, even if
        // the filled slot came from the sync getter.
        if (Cache.TimeTrackerSystemConfiguration == null)
        {
            // With no ConfigObject loaded, this goes to the API; a state fetched that way is held
            // only by the cached manager and is not added to any local list.
            var result = await GetBusinessEntitySystemConfigurationAsync(SystemConfigurationItem.TimeTrackerManager.Code);
            if (result.IsSuccess && result.Data != null)
            {
                Cache.TimeTrackerSystemConfiguration = new TimeTrackerSystemConfigurationManager(result.Data);
                return ApiResult<TimeTrackerSystemConfigurationManager>.Success(Cache.TimeTrackerSystemConfiguration);
            }

            // On failure the slot stays null, so the next call tries the lookup again instead of
            // remembering the error.
            return ApiResult<TimeTrackerSystemConfigurationManager>.Failure(result.ErrorMessage, result.Exception);
        }

        return ApiResult<TimeTrackerSystemConfigurationManager>.Success(Cache.TimeTrackerSystemConfiguration);
    }

    /// <summary>
    /// Saves the TimeTracker system configuration.
    /// </summary>
    public async Task<ApiResult<bool>> SaveTimeTrackerSystemConfigurationAsync()
    {
        // Reuses the cached manager when there is one, so edits made through either TimeTracker
        // getter are the ones that get saved.
        var manager = await GetTimeTrackerSystemConfigurationAsync();
        // Data is null when the load failed, and the load's own error message is replaced here by
        // a fixed one.
        if (manager == null || manager.Data == null)
        {
            return ApiResult<bool>.Failure("TimeTrackerSystemConfiguration is not loaded.");
        }

        var timeTrackerManager = manager.Data;
        // Synchronize must come before reading SystemConfigurationState, otherwise the state would
        // be sent without whatever that call writes into it.
        timeTrackerManager.Synchronize();
        var result = await SaveBusinessEntitySystemConfigurationStateApiAsync(timeTrackerManager.SystemConfigurationState);
        if (result.IsSuccess && result.Data != null)
        {
            // The slot is cleared only on success, so after a failed save the cached manager keeps
            // its unsaved edits and a retry sends them again.
            Cache.TimeTrackerSystemConfiguration = null;
            return ApiResult<bool>.Success(true);
        }

        // A null error message from the save becomes an empty string here, whereas the async
        // getters forward the message as they received it.
        return ApiResult<bool>.Failure(result.ErrorMessage ?? string.Empty, result.Exception);
    }

    /// <summary>
    /// Gets the Pad system configuration from ConfigObject.
    /// </summary>
    public PadSystemConfigurationManager GetPadSystemConfiguration()
    {
        if (Cache.PadSystemConfigurationManager == null)
        {
            // Pad, Tpe and ReceiptPrinter1 are the device settings read from the local POS machine
            // states; each has a save method that goes through
            // SavePosSystemConfigurationStateApiAsync.
            SystemConfigurationState state = _ConfigDataStore.GetPosMachineSystemConfigurationState(SystemConfigurationItem.PadManager.Code);
            Cache.PadSystemConfigurationManager = new PadSystemConfigurationManager(state);
        }

        return Cache.PadSystemConfigurationManager;
    }

    /// <summary>
    /// Gets the BarCodeReader1 system configuration from ConfigObject.
    /// </summary>
    public BarCodeReaderSystemConfigurationStateManager GetBarCodeReader1SystemConfiguration()
    {
        if (Cache.BarCodeReader1SystemConfigurationManager == null)
        {
            // Read the configuration from the server PosMachineSystemConfigurationStates collection first.
            SystemConfigurationState? state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(
                SystemConfigurationItem.BarCodeReader1.Code);

            // Fall back to the local POS machine configuration when no usable server entry exists.
            if (state == null || string.IsNullOrEmpty(state.OpeConfig))
            {
                // Worked case: a server entry whose OpeConfig is an empty string loses to the
                // local entry, exactly like a missing server entry; only a server entry with
                // non-empty OpeConfig is used.
                state = _ConfigDataStore.GetPosMachineSystemConfigurationState(
                    SystemConfigurationItem.BarCodeReader1.Code);
            }

            // Whichever state won is fixed in the cached manager, so later changes to either
            // collection go unseen until this slot is cleared.
            Cache.BarCodeReader1SystemConfigurationManager = new BarCodeReaderSystemConfigurationStateManager(state);
        }

        return Cache.BarCodeReader1SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the payment type options configuration from ConfigObject.
    /// </summary>
    public PaymentTypeOptionsConfigurationStateManager GetPaymentTypeOptionsConfiguration()
    {
        if (Cache.PaymentTypeOptionsConfigurationStateManager == null)
        {
            // Same lazy pattern as above, with no save method in this class clearing this slot, so
            // the manager built on first use stays for as long as the cache object holds it.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.PaymentTypeOptions.Code);
            Cache.PaymentTypeOptionsConfigurationStateManager = new PaymentTypeOptionsConfigurationStateManager(state);
        }

        return Cache.PaymentTypeOptionsConfigurationStateManager;
    }

    /// <summary>
    /// Gets the pricing manager system configuration from ConfigObject.
    /// </summary>
    public PricingSystemConfigurationStateManager GetPricingManagerSystemConfiguration()
    {
        if (Cache.PricingSystemConfigurationStateManager == null)
        {
            // The pricing and pricing planning managers are each built from their own
            // business-entity code, and each gets its own slot; neither slot is cleared by any
            // save in this class.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.PricingManager.Code);
            Cache.PricingSystemConfigurationStateManager = new PricingSystemConfigurationStateManager(state);
        }

        return Cache.PricingSystemConfigurationStateManager;
    }

    /// <summary>
    /// Gets the pricing planning manager system configuration from ConfigObject.
    /// </summary>
    public PricingPlanningSystemConfigurationStateManager GetPricingPlanningSystemConfiguration()
    {
        if (Cache.PricingPlanningSystemConfigurationStateManager == null)
        {
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.PricingPlanningManager.Code);
            Cache.PricingPlanningSystemConfigurationStateManager = new PricingPlanningSystemConfigurationStateManager(state);
        }

        return Cache.PricingPlanningSystemConfigurationStateManager;
    }

    /// <summary>
    /// Gets the main view manager system configuration from ConfigObject.
    /// </summary>
    public MainViewSystemConfigurationManager GetMainViewSystemConfiguration()
    {
        if (Cache.MainViewSystemConfigurationManager == null)
        {
            // SaveMainViewSystemConfigurationApiAsync clears this slot, after which this getter
            // rebuilds the manager from the ConfigObject's list.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.MainViewManager.Code);
            Cache.MainViewSystemConfigurationManager = new MainViewSystemConfigurationManager(state);
        }

        return Cache.MainViewSystemConfigurationManager;
    }

    /// <summary>
    /// Gets the preparation profils manager system configuration from ConfigObject.
    /// </summary>
    public PreparationProfilsSystemConfigurationStateManager GetPreparationProfilsManagerSystemConfiguration()
    {
        if (Cache.PreparationProfilsSystemConfigurationStateManager == null)
        {
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.PreparationProfilsManager.Code);
            Cache.PreparationProfilsSystemConfigurationStateManager = new PreparationProfilsSystemConfigurationStateManager(state);
        }

        return Cache.PreparationProfilsSystemConfigurationStateManager;
    }

    /// <summary>
    /// Gets the shared printers manager system configuration from ConfigObject.
    /// </summary>
    public SharedPrintersSystemConfigurationStateManager GetSharedPrintersManagerSystemConfiguration()
    {
        if (Cache.SharedPrintersSystemConfigurationStateManager == null)
        {
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.SharedPrintersManager.Code);
            Cache.SharedPrintersSystemConfigurationStateManager = new SharedPrintersSystemConfigurationStateManager(state);
        }

        return Cache.SharedPrintersSystemConfigurationStateManager;
    }

    /// <summary>
    /// Gets the sales type options system configuration from ConfigObject.
    /// </summary>
    public SalesTypeOptionsConfigurationStateManager GetSalesTypeOptionsSystemConfiguration()
    {
        if (Cache.SalesTypeOptionsConfigurationStateManager == null)
        {
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.SalesTypeOptions.Code);
            Cache.SalesTypeOptionsConfigurationStateManager = new SalesTypeOptionsConfigurationStateManager(state);
        }

        return Cache.SalesTypeOptionsConfigurationStateManager;
    }

    /// <summary>
    /// Gets the business configuration SystemConfigurationState from ConfigObject.
    /// </summary>
    public BusinessConfigurationSystemConfigurationStateManager GetBusinessConfigurationSystemConfiguration()
    {
        if (Cache.BusinessConfigurationSystemConfiguration == null)
        {
            // A missing business configuration entry yields a manager over a blank state rather
            // than a failure, as with every sync business-entity getter here.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.BusinessConfigurationData.Code);
            Cache.BusinessConfigurationSystemConfiguration = new BusinessConfigurationSystemConfigurationStateManager(state);
        }

        return Cache.BusinessConfigurationSystemConfiguration;
    }

    /// <summary>
    /// Gets the function security manager system configuration from ConfigObject.
    /// </summary>
    public FunctionSecuritySystemConfigurationStateManager GetFunctionSecurityManager()
    {
        if (Cache.FunctionSecuritySystemConfigurationStateManager == null)
        {
            // The function security manager is built once from the business-entity list and then
            // served from its slot on every later call.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.FunctionSecurityManager.Code);
            Cache.FunctionSecuritySystemConfigurationStateManager = new FunctionSecuritySystemConfigurationStateManager(state);
        }

        return Cache.FunctionSecuritySystemConfigurationStateManager;
    }

    /// <summary>
    /// Gets the product page SystemConfigurationState from ConfigObject.
    /// </summary>
    public ProductPageConfigurationStateManager GetProductPageSystemConfiguration()
    {
        if (Cache.ProductPageConfigurationStateManager == null)
        {
            // Cleared by SaveProductPageSystemConfiguration, so after that save this getter
            // returns a new instance built from the list.
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.ProductPage.Code);
            Cache.ProductPageConfigurationStateManager = new ProductPageConfigurationStateManager(state);
        }

        return Cache.ProductPageConfigurationStateManager;
    }

    /// <summary>
    /// Gets the receipt printer SystemConfigurationState from ConfigObject.
    /// </summary>
    public ReceiptPrinterSystemConfigurationStateManager GetReceiptPrinterSystemConfigurationStateManager()
    {
        if (Cache.ReceiptPrinterSystemConfigurationStateManager == null)
        {
            // Only the ReceiptPrinter1 code is read here, and only from the local POS machine
            // states.
            SystemConfigurationState state = _ConfigDataStore.GetPosMachineSystemConfigurationState(SystemConfigurationItem.ReceiptPrinter1.Code);
            Cache.ReceiptPrinterSystemConfigurationStateManager = new ReceiptPrinterSystemConfigurationStateManager(state);
        }

        return Cache.ReceiptPrinterSystemConfigurationStateManager;
    }

    /// <summary>
    /// Saves the ReceiptPrinter system configuration.
    /// </summary>
    public async Task<ApiResult<ReceiptPrinterSystemConfigurationStateManager>> SaveReceiptPrinterSystemConfigurationApiAsync()
    {
        // Device save flow, also used for Tpe and Pad. The getter returns the cached manager or
        // builds one; Synchronize updates its state; the state is sent through the POS path; the
        // slot is cleared; and on success the getter runs again.
        var receiptPrinter = GetReceiptPrinterSystemConfigurationStateManager();
        receiptPrinter.Synchronize();
        var receiptPrinterResult = await SavePosSystemConfigurationStateApiAsync(receiptPrinter.SystemConfigurationState);
        // The slot is cleared whether or not the save worked. After a failure, the next getter
        // builds a new manager from the store, so edits that were not saved are no longer held in
        // the cache.
        Cache.ReceiptPrinterSystemConfigurationStateManager = null;

        if (receiptPrinterResult.IsSuccess && receiptPrinterResult.Data != null)
        {
            // This second getter call reads the store after SetPosMachineSystemConfigurationState
            // has run, so the manager returned is a new instance over the server's copy, not the
            // one that was edited.
            return ApiResult<ReceiptPrinterSystemConfigurationStateManager>.Success(GetReceiptPrinterSystemConfigurationStateManager());
        }

        // On failure no manager is returned, and a null error message is turned into an empty
        // string.
        return ApiResult<ReceiptPrinterSystemConfigurationStateManager>.Failure(receiptPrinterResult.ErrorMessage ?? string.Empty, receiptPrinterResult.Exception);
    }

    /// <summary>
    /// Gets the Bar1 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetBarPrinter1SystemConfigurationManager()
    {
        if (Cache.BarPrinter1SystemConfigurationManager == null)
        {
            // The kitchen-type printers are read only from the server POS machine collection, with
            // no local fallback like the barcode reader's. All twelve Bar, Prepa and Kitchen
            // getters share this manager type, but each has its own slot and item code.
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.BarPrinter1.Code);
            Cache.BarPrinter1SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.BarPrinter1SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Bar2 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetBarPrinter2SystemConfigurationManager()
    {
        if (Cache.BarPrinter2SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.BarPrinter2.Code);
            Cache.BarPrinter2SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.BarPrinter2SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Bar3 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetBarPrinter3SystemConfigurationManager()
    {
        if (Cache.BarPrinter3SystemConfigurationManager == null)
        {
            // No method in this class saves or clears the printer slots, so each printer manager
            // is built once per cache object.
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.BarPrinter3.Code);
            Cache.BarPrinter3SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.BarPrinter3SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Bar4 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetBarPrinter4SystemConfigurationManager()
    {
        if (Cache.BarPrinter4SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.BarPrinter4.Code);
            Cache.BarPrinter4SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.BarPrinter4SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Prepa1 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetPrepaPrinter1SystemConfigurationManager()
    {
        if (Cache.PrepaPrinter1SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.PrepaPrinter1.Code);
            Cache.PrepaPrinter1SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.PrepaPrinter1SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Prepa2 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetPrepaPrinter2SystemConfigurationManager()
    {
        if (Cache.PrepaPrinter2SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.PrepaPrinter2.Code);
            Cache.PrepaPrinter2SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.PrepaPrinter2SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Prepa3 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetPrepaPrinter3SystemConfigurationManager()
    {
        if (Cache.PrepaPrinter3SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.PrepaPrinter3.Code);
            Cache.PrepaPrinter3SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.PrepaPrinter3SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Prepa4 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetPrepaPrinter4SystemConfigurationManager()
    {
        if (Cache.PrepaPrinter4SystemConfigurationManager == null)
        {
            // Same three steps as the other printer getters: check the slot, read the server entry
            // for this code, then build and store the manager.
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.PrepaPrinter4.Code);
            Cache.PrepaPrinter4SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.PrepaPrinter4SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Kitchen1 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetKitchenPrinter1SystemConfigurationManager()
    {
        if (Cache.KitchenPrinter1SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.KitchenPrinter1.Code);
            Cache.KitchenPrinter1SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.KitchenPrinter1SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Kitchen2 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetKitchenPrinter2SystemConfigurationManager()
    {
        if (Cache.KitchenPrinter2SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.KitchenPrinter2.Code);
            Cache.KitchenPrinter2SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.KitchenPrinter2SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Kitchen3 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetKitchenPrinter3SystemConfigurationManager()
    {
        if (Cache.KitchenPrinter3SystemConfigurationManager == null)
        {
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.KitchenPrinter3.Code);
            Cache.KitchenPrinter3SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.KitchenPrinter3SystemConfigurationManager;
    }

    /// <summary>
    /// Gets the Kitchen4 KitchenPrinterSystemConfigurationState from ConfigObject.
    /// </summary>
    public KitchenPrinterSystemConfigurationStateManager GetKitchenPrinter4SystemConfigurationManager()
    {
        if (Cache.KitchenPrinter4SystemConfigurationManager == null)
        {
            // Each printer getter reads its own item code; pointing one at another code would make
            // two slots hold managers over the same state.
            SystemConfigurationState state = _ConfigDataStore.GetServerPosMachineSystemConfigurationState(SystemConfigurationItem.KitchenPrinter4.Code);
            Cache.KitchenPrinter4SystemConfigurationManager = new KitchenPrinterSystemConfigurationStateManager(state);
        }

        return Cache.KitchenPrinter4SystemConfigurationManager;
    }

    /// <summary>
    /// Evaluated on every access, calling GetSystemConfigurationCache each time. The getters read
    /// and assign slots through it, so the managers live in whatever object that call returns
    /// rather than in this service.
    /// </summary>
    public SystemConfigurationCache Cache { get => _ConfigDataStore.GetSystemConfigurationCache(); }

    /// <summary>
    /// Saves the Tpe system configuration.
    /// </summary>
    public async Task<ApiResult<TpeSystemConfigurationStateManager>> SaveTpeSystemConfigurationApiAsync()
    {
        var tpe = GetTpeSystemConfiguration();
        tpe.Synchronize();
        // Goes through the POS save path, so on success the store holds the server's copy before
        // the slot is cleared on the next line.
        var tpeResult = await SavePosSystemConfigurationStateApiAsync(tpe.SystemConfigurationState);
        // Cleared even when the save failed, so a failed save drops the cached instance and its
        // unsaved edits.
        Cache.TpeSystemConfiguration = null;

        if (tpeResult.IsSuccess && tpeResult.Data != null)
        {
            // Rebuilt from the store, giving the caller a manager over the state the server
            // returned.
            return ApiResult<TpeSystemConfigurationStateManager>.Success(GetTpeSystemConfiguration());
        }

        return ApiResult<TpeSystemConfigurationStateManager>.Failure(tpeResult.ErrorMessage ?? string.Empty, tpeResult.Exception);
    }

    /// <summary>
    /// Saves the TimeTracker system configuration.
    /// </summary>
    public async Task<ApiResult<TimeTrackerSystemConfigurationManager>> SaveTimeTrackerSystemConfigurationApiAsync()
    {
        // Uses the sync getter, so this save reads the ConfigObject directly, while
        // SaveTimeTrackerSystemConfigurationAsync goes through the async getter with its API
        // fallback.
        var timeTracker = GetTimeTrackerSystemConfiguration();
        timeTracker.Synchronize();
        var timeTrackerResult = await SaveBusinessEntitySystemConfigurationStateApiAsync(timeTracker.SystemConfigurationState);
        // Unlike SaveTimeTrackerSystemConfigurationAsync, this method clears the shared
        // TimeTracker slot even when the save failed.
        Cache.TimeTrackerSystemConfiguration = null;

        if (timeTrackerResult.IsSuccess && timeTrackerResult.Data != null)
        {
            // The rebuilt manager reads the ConfigObject's list, which the business-entity save
            // has just updated when a ConfigObject is loaded.
            return ApiResult<TimeTrackerSystemConfigurationManager>.Success(GetTimeTrackerSystemConfiguration());
        }

        return ApiResult<TimeTrackerSystemConfigurationManager>.Failure(timeTrackerResult.ErrorMessage ?? string.Empty, timeTrackerResult.Exception);
    }

    /// <summary>
    /// Saves the Pad system configuration.
    /// </summary>
    public async Task<ApiResult<PadSystemConfigurationManager>> SavePadSystemConfigurationApiAsync()
    {
        var pad = GetPadSystemConfiguration();
        pad.Synchronize();
        // Pad settings are saved through the POS path like Tpe and the receipt printer, so the
        // store update precedes the rebuild.
        var padResult = await SavePosSystemConfigurationStateApiAsync(pad.SystemConfigurationState);
        Cache.PadSystemConfigurationManager = null;

        if (padResult.IsSuccess && padResult.Data != null)
        {
            return ApiResult<PadSystemConfigurationManager>.Success(GetPadSystemConfiguration());
        }

        return ApiResult<PadSystemConfigurationManager>.Failure(padResult.ErrorMessage ?? string.Empty, padResult.Exception);
    }

    /// <summary>
    /// Saves the MainView system configuration.
    /// </summary>
    public async Task<ApiResult<MainViewSystemConfigurationManager>> SaveMainViewSystemConfigurationApiAsync()
    {
        var mainView = GetMainViewSystemConfiguration();
        mainView.Synchronize();
        // MainView is a business-entity setting, so its save updates the ConfigObject's list
        // instead of the POS machine store.
        var mainViewResult = await SaveBusinessEntitySystemConfigurationStateApiAsync(mainView.SystemConfigurationState);
        Cache.MainViewSystemConfigurationManager = null;

        if (mainViewResult.IsSuccess && mainViewResult.Data != null)
        {
            return ApiResult<MainViewSystemConfigurationManager>.Success(GetMainViewSystemConfiguration());
        }

        return ApiResult<MainViewSystemConfigurationManager>.Failure(mainViewResult.ErrorMessage ?? string.Empty, mainViewResult.Exception);
    }

    /// <summary>
    /// Saves the ProductPage system configuration.
    /// </summary>
    public async Task<ApiResult<ProductPageConfigurationStateManager>> SaveProductPageSystemConfiguration()
    {
        var productPage = GetProductPageSystemConfiguration();
        productPage.Synchronize();
        // Same business-entity save flow as MainView; the slot is cleared whether or not the
        // server accepted the state.
        var productPageResult = await SaveBusinessEntitySystemConfigurationStateApiAsync(productPage.SystemConfigurationState);
        Cache.ProductPageConfigurationStateManager = null;

        if (productPageResult.IsSuccess && productPageResult.Data != null)
        {
            return ApiResult<ProductPageConfigurationStateManager>.Success(GetProductPageSystemConfiguration());
        }

        return ApiResult<ProductPageConfigurationStateManager>.Failure(productPageResult.ErrorMessage ?? string.Empty, productPageResult.Exception);
    }

    /// <summary>
    /// Gets a business entity SystemConfigurationState from ConfigObject, with API fallback.
    /// </summary>
    private async Task<ApiResult<SystemConfigurationState>> GetBusinessEntitySystemConfigurationAsync(string code)
    {
        // The presence of a ConfigObject decides the source. When one is loaded, the local list is
        // used even if it lacks this code, in which case a blank state is returned as success and
        // the API is never asked.
        if (_ConfigDataStore.TryGetConfigObject(out ConfigObject? config))
        {
            return ApiResult<SystemConfigurationState>.Success(GetBusinessEntitySystemConfiguration(code));
        }

        // The API result is returned as is, failure included, and nothing from it is stored
        // locally.
        return await _ApiService.GetBusinessEntitySystemConfigurationStateApiAsync(code);
    }

    /// <summary>
    /// Gets a business entity SystemConfigurationState from ConfigObject by code.
    /// </summary>
    private SystemConfigurationState GetBusinessEntitySystemConfiguration(string code)
    {
        // The first entry with a matching code wins and any later duplicates are ignored. Matching
        // uses string equality, so it is ordinal and case-sensitive.
        SystemConfigurationState? state = _ConfigDataStore.GetConfigObject().BusinessEntitySystemConfigurationStates.Where(it => it.SystemConfigurationItemCode == code).FirstOrDefault();

        if (state == null)
        {
            // The blank state is not added to BusinessEntitySystemConfigurationStates, so two
            // calls for an unknown code return two different objects.
            state = new SystemConfigurationState { SystemConfigurationItemCode = code };
        }  

        return state;
    }

    /// <summary>
    /// Gets the booking manager system configuration from ConfigObject.
    /// </summary>
    public BookingSystemConfigurationStateManager GetBookingSystemConfiguration()
    {
        // Booking follows the sync business-entity pattern, and its slot is cleared by
        // SaveBookingSystemConfiguration.
        if (Cache.BookingSystemConfigurationStateManager == null)
        {
            SystemConfigurationState state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.BookingManager.Code);
            Cache.BookingSystemConfigurationStateManager = new BookingSystemConfigurationStateManager(state);
        }

        return Cache.BookingSystemConfigurationStateManager;
    }

    /// <summary>
    /// Synchronizes and saves the booking SystemConfigurationState.
    /// </summary>
    public async Task<ApiResult<BookingSystemConfigurationStateManager>> SaveBookingSystemConfiguration()
    {
        var booking = GetBookingSystemConfiguration();
        // Synchronize comes before the save so the sent state carries whatever that call writes
        // into it.
        booking.Synchronize();
        var result = await SaveBusinessEntitySystemConfigurationStateApiAsync(booking.SystemConfigurationState);
        // Cleared before the result is checked, so after a failure the next
        // GetBookingSystemConfiguration call builds a new manager from the ConfigObject's list.
        Cache.BookingSystemConfigurationStateManager = null;

        if (result.IsSuccess && result.Data != null)
        {
            return ApiResult<BookingSystemConfigurationStateManager>.Success(GetBookingSystemConfiguration());
        }

        return ApiResult<BookingSystemConfigurationStateManager>.Failure(result.ErrorMessage ?? string.Empty, result.Exception);
    }

    /// <summary>
    /// Gets the ZReport system configuration (async, includes API fallback).
    /// </summary>
    public async Task<ApiResult<ZReportSystemConfigurationManager>> GetZReportSystemConfigurationAsync()
    {
        // Cached like the async TimeTracker getter: once filled, the slot is returned without a
        // lookup, and it is only filled on a successful lookup that has data.
        if (Cache.ZReportSystemConfigurationManager == null)
        {
            var result = await GetBusinessEntitySystemConfigurationAsync(SystemConfigurationItem.ZReport.Code);
            if (result.IsSuccess && result.Data != null)
            {
                Cache.ZReportSystemConfigurationManager = new ZReportSystemConfigurationManager(result.Data);
                return ApiResult<ZReportSystemConfigurationManager>.Success(Cache.ZReportSystemConfigurationManager);
            }

            return ApiResult<ZReportSystemConfigurationManager>.Failure(result.ErrorMessage, result.Exception);
        }

        return ApiResult<ZReportSystemConfigurationManager>.Success(Cache.ZReportSystemConfigurationManager);
    }

    /// <summary>
    /// Saves the ZReport system configuration.
    /// </summary>
    public async Task<ApiResult<bool>> SaveZReportSystemConfigurationAsync()
    {
        var manager = await GetZReportSystemConfigurationAsync();
        // Data is null when the ZReport load failed; that failure is reported with this fixed
        // message instead of the load's own.
        if (manager == null || manager.Data == null)
        {
            return ApiResult<bool>.Failure("ZReportSystemConfiguration is not loaded.");
        }

        var zReportManager = manager.Data;
        zReportManager.Synchronize();
        var result = await SaveBusinessEntitySystemConfigurationStateApiAsync(zReportManager.SystemConfigurationState);
        if (result.IsSuccess && result.Data != null)
        {
            // Cleared only after a successful save; after a failure the cached manager and its
            // edits stay in place for a retry.
            Cache.ZReportSystemConfigurationManager = null;
            return ApiResult<bool>.Success(true);
        }

        return ApiResult<bool>.Failure(result.ErrorMessage ?? string.Empty, result.Exception);
    }

    /// <summary>
    /// Gets the default sales type manager system configuration from ConfigObject.
    /// </summary>
    public DefaultSalesTypeSystemConfigurationStateManager GetDefaultSalesTypeManager()
    {
        if (Cache.DefaultSalesTypeSystemConfigurationStateManager == null)
        {
            // Default sales type is the last cached business-entity manager here, and no save
            // method in this class clears its slot.
            var state = GetBusinessEntitySystemConfiguration(SystemConfigurationItem.DefaultSalesType.Code);
            Cache.DefaultSalesTypeSystemConfigurationStateManager = new DefaultSalesTypeSystemConfigurationStateManager(state);
        }

        return Cache.DefaultSalesTypeSystemConfigurationStateManager;
    }
}
