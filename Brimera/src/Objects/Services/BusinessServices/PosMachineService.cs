/*
 * Serves POS machine data for the current device. Lookups read the PosMachines list in
 * ConfigDataStore's config object, matched by name against IPosMachineContext or the store
 * context's server machine name. API calls go through PosMachineApiService and, on success, write
 * their results back into that list with ListHelper.AddOrReplace. IPosMachineContext also carries
 * the per-day sales order counter, which the name generator reads, resets and advances, plus the
 * preparation profile id and the machine id used for licence checks. Licence validation chains the
 * context, the store's business code, GetCurrentPosMachine and LicenceReader.
 */
using System.Data;
using System.Net.NetworkInformation;
using Brimera.Common;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Licences;
using Brimera.Objects.Services.ApiServices;
using Brimera.Security;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;

namespace Brimera.Objects.Services.BusinessServices;

public class PosMachineService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IPosMachineContext _PosMachineContext;
    private readonly IMemoryCache _MemoryCache;
    private readonly UserService _UserService;
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;
    
    private readonly PosMachineApiService _ApiService;
    private readonly ILogger<PosMachineService> _Logger;

    public PosMachineService(IPosMachineContext posMachineContext,
                             ConfigDataStore configDataStore,
                             IMemoryCache memoryCache,
                             PosMachineApiService apiService,
                             ILogger<PosMachineService> logger,
                             UserService userService,
                             SystemConfigurationStateService systemConfigurationStateService)
    {
        _ConfigDataStore = configDataStore;
        _PosMachineContext = posMachineContext;
        _MemoryCache = memoryCache;
        _UserService = userService;

        _ApiService = apiService;
        _Logger = logger;
        
        _SystemConfigurationStateService = systemConfigurationStateService;
    }

    #region pos machines

    /// <summary>
    /// A null or empty deviceType returns every machine; otherwise only exact, case-sensitive
    /// matches on DeviceType are kept. The result is a new list, separate from the store's
    /// collection.
    /// </summary>
    public List<PosMachine> GetPosMachines(string? deviceType = null)
    {
        var query = _ConfigDataStore.GetConfigObject().PosMachines.AsQueryable();

        if (!string.IsNullOrEmpty(deviceType))
            query = query.Where(it => it.DeviceType == deviceType);

        return query.ToList();
    }
    public string GetCurrentPosMachineName()
    {
        return _PosMachineContext.PosMachineName;
    }

    /// <summary>
    /// Returns null in four cases: the context has no machine name, the config object is not yet
    /// available through TryGetConfigObject, no machine has that name, or anything throws (the
    /// exception is logged). With duplicate names the first match wins.
    /// </summary>
    public PosMachine? GetCurrentPosMachine()
    {
        try
        {
            var machineName = GetCurrentPosMachineName();
            if (!string.IsNullOrEmpty(machineName))
            {
                if (_ConfigDataStore.TryGetConfigObject(out var config))
                {
                    return config.PosMachines.Where(it => it.Name == machineName).FirstOrDefault();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, "GetPosMachine()");
            return null;
        }
    }

    /// <summary>
    /// Looks up the machine named by the store context's ServerMachineName. Unlike
    /// GetCurrentPosMachine it calls GetConfigObject directly, so any failure there is caught,
    /// logged and turned into null.
    /// </summary>
    public PosMachine? GetServerPosMachine()
    {
        try
        {
            if (!string.IsNullOrEmpty(_ConfigDataStore.Context.ServerMachineName))
            {
                return _ConfigDataStore.GetConfigObject().PosMachines.AsQueryable().Where(it => it.Name == _ConfigDataStore.Context.ServerMachineName).FirstOrDefault();
            }
            else
            {
                return null;
            }
        }
        catch (Exception ex)
        {
            _Logger.LogError(ex, nameof(GetServerPosMachine)+"()");
            return null;
        }
    }

    public async Task<TechnicalServices.ApiResult<CustomerLine>> GetCustomerVendor(string number)
    {
        return await _ApiService.GetCustomerVendor(number);
    }

    /// <summary>
    /// On success the returned machine replaces the local entry with the same PosMachineId; when no
    /// such entry exists, null is passed as the item to replace.
    /// </summary>
    public async Task<TechnicalServices.ApiResult<PosMachine>> GetLicence(Guid posMachineId)
    {
        var apiResult = await _ApiService.GetLicenceApiAsync(posMachineId);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var config = _ConfigDataStore.GetConfigObject();
            config.PosMachines = ListHelper.AddOrReplace(config.PosMachines, config.PosMachines.FirstOrDefault(it => it.PosMachineId == apiResult.Data.PosMachineId), apiResult.Data);
        }

        return apiResult;
    }

    public Task<TechnicalServices.ApiResult<PosMachineLicenceOptions>> GetLicenceOptionsApiAsync(Guid posMachineId)
    {
        return _ApiService.GetLicenceOptionsApiAsync(posMachineId);
    }

    public async Task<TechnicalServices.ApiResult<bool>> SendLicenceRequest(LicenceRequestForm licenceRequestForm)
    {
        return await _ApiService.SendLicenceRequest(licenceRequestForm);
    }

    #endregion

    #region sales order name generator
    /// <summary>
    /// Resets the counter to 1 whenever the day-of-month of the clock shifted back five hours
    /// differs from the stored reset day. Example: at 04:30 on the 12th the shifted time is 23:30
    /// on the 11th, so a counter reset on the 11th carries on; at 05:00 the day becomes 12 and the
    /// next call resets it. Only the day number is stored and compared.
    /// </summary>
    public int GetCurrentSalesOrderIndex()
    {
        var nowServerTime = DateTime.Now.AddHours(-5);

        if (_PosMachineContext.ResetSalesOrderIndexDay != nowServerTime.Day)
        {
            _PosMachineContext.SalesOrderIndex = 1;
            _PosMachineContext.ResetSalesOrderIndexDay = nowServerTime.Day;

            return 1;
        }

        return _PosMachineContext.SalesOrderIndex;
    }

    // Utilisé pour nouvelle commande...
    public string ComputeDefaultSalesOrderName(SalesType salesType)
    {
        // Builds the name from the current counter and then advances it, so consecutive calls
        // yield consecutive numbers.
        var newSalesOrderName = string.Empty;

        if (salesType.SalesTypeId == SalesType.LIM_Id)
        {
            var posMachine = GetServerPosMachine();
            // For the LIM sales type the prefix is the logged-in user's login cut to four
            // characters. With nobody logged in, it is the server machine's index, or "0" if there
            // is no server machine. Example: login "admin01" with counter 7 gives "admi7"; with no
            // user and server index 3 it gives "37".
            var currentUserLogin = _UserService.GetCurrentUser() == null ? posMachine?.PosMachineIndex.ToString() ?? "0" : _UserService.GetCurrentUserLogin();
            newSalesOrderName = string.Format("{0}{1}",
                                              currentUserLogin.Length > 4 ? currentUserLogin.Substring(0, 4) : currentUserLogin,
                                              GetCurrentSalesOrderIndex());
        }
        else
        {
            // Other sales types use the server machine index, 0 when none is found, and a dash:
            // index 3 with counter 7 gives "3-7".
            var serverPosMachine = GetServerPosMachine();
            newSalesOrderName = string.Format("{0}-{1}",
                                                serverPosMachine?.PosMachineIndex ?? 0,
                                                GetCurrentSalesOrderIndex());
        }

        // Définir le nouvel ID de la commande...
        GenerateNewSalesOrderIndex();

        return newSalesOrderName;
    }

    /// <summary>
    /// Increments the context's counter and returns the new value. After a day reset in
    /// GetCurrentSalesOrderIndex, the first name uses 1 and leaves the counter at 2.
    /// </summary>
    public int GenerateNewSalesOrderIndex()
    {
        var index = _PosMachineContext.SalesOrderIndex + 1;

        _PosMachineContext.SalesOrderIndex = index;

        return index;
    }
    #endregion

    #region use api

    public async Task<TechnicalServices.ApiResult<PosMachine[]>> GetPosMachinesApiAsync()
    {
        var apiResult = await _ApiService.GetPosMachinesApiAsync();

        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            // On success the whole PosMachines list is replaced by the server's array, dropping
            // any local entries it does not contain.
            _ConfigDataStore.GetConfigObject().PosMachines = apiResult.Data;
        }

        return apiResult;
    }

    public async Task<TechnicalServices.ApiResult<bool>> DeletePosMachineApiAsync(PosMachine posMachine)
    {
        // Only IsSuccess is checked, since the bool payload carries no machine; the local entry is
        // then passed with null as its replacement.
        var apiResult = await _ApiService.DeletePosMachineApiAsync(posMachine);
        if (apiResult.IsSuccess)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.PosMachines = ListHelper.AddOrReplace(result.PosMachines, posMachine, null);
        }

        return apiResult;
    }

    public string GetServiceId(Guid posMachineId, string posMachineName, string brimeraCode)
    {
        return _ApiService.GetServiceId(posMachineId, posMachineName, brimeraCode);
    }

    public PosMachine NewMachine(Guid posMachineId, string deviceName, string deviceTypeCode)
    {
        return _ApiService.NewMachine(posMachineId, deviceName, deviceTypeCode);
    }

    public async Task<TechnicalServices.ApiResult<PosMachine>> RegisterPosMachineApiAsync(Guid posMachineId, string deviceName, string deviceTypeCode)
    {
        return await _ApiService.RegisterPosMachineApiAsync(posMachineId, deviceName, deviceTypeCode);
    }

    public async Task<ApiResult<PosMachine>> GetPosMachineApiAsync(PosMachine posMachine)
    {
        var apiResult = await _ApiService.GetPosMachineApiAsync(posMachine);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.PosMachines = ListHelper.AddOrReplace(result.PosMachines, posMachine, apiResult.Data);
        }

        return apiResult;
    }

    public async Task<ApiResult<PosMachine>> UpdatePosMachineApiAsync(PosMachine posMachine, Action<PosMachine> change)
    {
        // The change delegate is handed to the API service together with the machine. On success
        // the returned copy replaces the local one and the Devices change flag is raised, as in
        // SavePosMachineApiAsync.
        var apiResult = await _ApiService.UpdatePosMachineApiAsync(posMachine, change);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.PosMachines = ListHelper.AddOrReplace(result.PosMachines, posMachine, apiResult.Data);

            Helper.SetChanges(ETransferConfigDataFlag.Devices);
        }
        return apiResult;
    }

    public async Task<ApiResult<PosMachine>> SavePosMachineApiAsync(PosMachine posMachine)
    {
        var apiResult = await _ApiService.SavePosMachineApiAsync(posMachine);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.PosMachines = ListHelper.AddOrReplace(result.PosMachines, posMachine, apiResult.Data);

            Helper.SetChanges(ETransferConfigDataFlag.Devices);
        }
        return apiResult;
    }

    public async Task<ApiResult<PosMachine>> CancelChangesPosMachineApiAsync(PosMachine posMachine)
    {
        // Reverts local edits by re-reading the machine from the API and replacing the edited
        // entry; no change flag is raised.
        var apiResult = await _ApiService.GetPosMachineApiAsync(posMachine);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.PosMachines = ListHelper.AddOrReplace(result.PosMachines, posMachine, apiResult.Data);
        }

        return apiResult;
    }

    public string GetPreparationProfilId(SalesOrder? salesOrder)
    {
        // Resolution order: first the device's own profile id, if it is still among the configured
        // non-null preparation profiles. Then the ProfilId of the order's sales location item,
        // then the ProfilId of the sales type whose Name equals the order's SalesTypeName. An
        // empty string is returned when none applies, and at once when the device id is unusable
        // and no order is given.
        var deviceProfilId = _PosMachineContext.PreparationProfilId;

        // Vérifier que le device id existe encore...
        var availablePreparationProfil = _SystemConfigurationStateService.GetPreparationProfilsManagerSystemConfiguration().Profils.AllNotNullProfils;
        if(!string.IsNullOrEmpty(deviceProfilId)
            && availablePreparationProfil.Any(it=>it.Id == deviceProfilId))
        {

            return deviceProfilId;
        }
        else
        {
            // Vérifier si on peut récupérer le profil à partir de la ligne de vente
            if(salesOrder == null)
            {
                return string.Empty;
            }

            var config = _ConfigDataStore.GetConfigObject();

            // An order without a SalesLocationItemId, or a config without SalesLocationItems,
            // falls through to the sales type lookup.
            var salesLine = salesOrder.SalesLocationItemId.HasValue ? config.SalesLocationItems?.FirstOrDefault(it => it.SalesLocationItemId == salesOrder.SalesLocationItemId.Value) : null;
            if(!string.IsNullOrEmpty(salesLine?.ProfilId))
            {
                return salesLine.ProfilId;
            }

            // Sinon, vérifier en fonction du type de vente
            return config.SalesTypes?.FirstOrDefault(it => it.Name == salesOrder.SalesTypeName)?.ProfilId ?? string.Empty;
        }
    }

    // Validation de la licence...
    public bool IsValid()
    {
        // A licence is valid only if all of these hold: the context has a machine id, the store
        // context has a business code, and the current machine exists with a licence key that
        // LicenceReader accepts for the service id computed from id, name and code.
        if (string.IsNullOrEmpty(_PosMachineContext.PosMachineId))
            return false;

        // Guid.Parse throws if the stored id is not a GUID, and nothing here catches it.
        var posMachineId = Guid.Parse(_PosMachineContext.PosMachineId);
        var posMachineName = _PosMachineContext.PosMachineName;
        var brimeraCode = _ConfigDataStore.Context.BusinessEntityBrimeraCode;

        if (string.IsNullOrEmpty(brimeraCode))
            return false;

        // The service id is computed locally through ServiceIdHelper, not through GetServiceId on
        // the API service.
        var newServiceId = ServiceIdHelper.ComputeNewServiceId(posMachineId, posMachineName, brimeraCode);

        var posMachine = GetCurrentPosMachine();

        if (posMachine == null)
            return false;

        var licenceReader = new LicenceReader(posMachine.LicenceKey);

        return licenceReader.IsValid(newServiceId);
    }

    /// <summary>
    /// Reads the context's setting on every access; nothing is cached here.
    /// </summary>
    public bool UseEmbeddedPrinter { get => _PosMachineContext.UseEmbeddedPrinter; }

    public async Task<ApiResult<CommonPrintResult>> ServerPrintAsync(PrintRequest request)
    {
        // This and the version, diagnostics, connected services and database maintenance calls
        // below pass straight through to the API service without touching the config store.
        return await _ApiService.ServerPrintAsync(request);
    }

    public Task<ApiResult<string>> GetAppVersionApiAsync()
    {
        return _ApiService.GetAppVersionApiAsync();
    }
    public Task<ApiResult<MachineDiagnostics>> GetDiagnosticsApiAsync()
    {
        return _ApiService.GetDiagnosticsApiAsync();
    }
    public Task<ApiResult<List<string>>> GetConnectedServicesApiAsync()
    {
        return _ApiService.GetConnectedServicesApiAsync();
    }
    public Task<ApiResult<bool>> ShrinkDatabaseApiAsync()
    {
        return _ApiService.ShrinkDatabaseApiAsync();
    }

    public Task<ApiResult<bool>> RepairDatabaseApiAsync(int option)
    {
        return _ApiService.RepairDatabaseApiAsync(option);
    }

    #endregion
}
