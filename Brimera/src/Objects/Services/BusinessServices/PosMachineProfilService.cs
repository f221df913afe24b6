/*
 * Keeps the POS machine profile list in ConfigDataStore's config object in step with the API.
 * Reads come straight from that in-memory list. Cancel and save first call
 * PosMachineProfilApiService, and only on success with returned data do they write the server's
 * copy back into the list through ListHelper.AddOrReplace. Save also raises the Devices change
 * flag through Helper.SetChanges; cancel does not.
 */
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.Caching.Memory;

namespace Brimera.Objects.Services.BusinessServices;

public class PosMachineProfilService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IMemoryCache _MemoryCache;

    private readonly PosMachineProfilApiService _ApiService;

    public PosMachineProfilService(ConfigDataStore configDataStore, PosMachineProfilApiService apiService, IMemoryCache memoryCache)
    {
        _ConfigDataStore = configDataStore;

        _ApiService = apiService;
        _MemoryCache = memoryCache;
    }

    public List<PosMachineProfil> GetPosMachineProfils()
    {
        // Returns a new list on each call, so callers can add or remove entries without touching
        // the stored collection; the profile objects inside are the stored ones.
        return _ConfigDataStore.GetConfigObject().PosMachineProfils.ToList();
    }

    public async Task<TechnicalServices.ApiResult<PosMachineProfil>> CancelChangesPosMachineProfilApiAsync(PosMachineProfil posMachineProfil)
    {
        // Discards local edits by fetching the profile again from the API and putting that copy in
        // place of the edited one.
        var apiResult = await _ApiService.GetPosMachineProfilApiAsync(posMachineProfil);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.PosMachineProfils = Brimera.Common.ListHelper.AddOrReplace(result.PosMachineProfils, posMachineProfil, apiResult.Data);
        }

        return apiResult;
    }

    public async Task<TechnicalServices.ApiResult<PosMachineProfil>> SavePosMachineProfilApiAsync(PosMachineProfil posMachineProfil)
    {
        var apiResult = await _ApiService.SavePosMachineProfilApiAsync(posMachineProfil);
        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            var result = _ConfigDataStore.GetConfigObject();
            result.PosMachineProfils = Brimera.Common.ListHelper.AddOrReplace(result.PosMachineProfils, posMachineProfil, apiResult.Data);

            // Rechargement de la liste des machines...
            Helper.SetChanges(ETransferConfigDataFlag.Devices);
        }

        return apiResult;
    }
}
