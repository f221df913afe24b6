/*
 * Resolves sales types from the configuration object that ConfigDataStore returns, and every
 * lookup fetches that object again through GetConfigObject. Name lookups fall back to the entry
 * whose code is "DIR", and the default methods build on that lookup. GetDefaultSalesType picks one
 * type from the POS machine setting, then the shop setting, then "DIR". GetDefaultSalesTypes can
 * expand a "DIR" type into several types according to its mode. Saving goes through the API first,
 * and only then patches the local configuration and raises the sales types change flag.
 */
using Brimera.Common;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices;

public class SalesTypeService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IMemoryCache _MemoryCache;
    private readonly SystemConfigurationStateService _SystemConfigurationStateService;
    private readonly IPosMachineContext _PosMachineContext;
    private readonly SalesTypeApiService _ApiService;

    public SalesTypeService(
        ConfigDataStore configDataStore,
        SalesTypeApiService apiService,
        IMemoryCache memoryCache,
        IPosMachineContext posMachineContext,
        SystemConfigurationStateService systemConfigurationStateService)
    {
        _ConfigDataStore = configDataStore;
        _ApiService = apiService;
        _MemoryCache = memoryCache;
        _PosMachineContext = posMachineContext;
        _SystemConfigurationStateService = systemConfigurationStateService;
    }

    /// <summary>
    /// Returns a new list from ToList, so adding or removing items in it leaves the configuration's
    /// own collection unchanged.
    /// </summary>
    public List<SalesType> GetSalesTypes()
    {
        return _ConfigDataStore.GetConfigObject().SalesTypes.ToList();
    }

    /// <summary>
    /// The name must match exactly and case-sensitively. When nothing matches, the entry with code
    /// "DIR" is returned instead, so an unknown name such as "Xyz" yields the DIR type. Null comes
    /// back only when neither exists.
    /// </summary>
    public SalesType? GetSalesType(string salesTypeName)
    {
        ConfigObject configObject = _ConfigDataStore.GetConfigObject();

        SalesType? result = configObject.SalesTypes.FirstOrDefault(it => it.Name == salesTypeName);
        if (result == null)
            result = configObject.SalesTypes.FirstOrDefault(it => it.Code == "DIR");
        return result;
    }

    /// <summary>
    /// Unlike GetSalesType there is no fallback here: an unknown code returns null.
    /// </summary>
    public SalesType? GetSalesTypeByCode(string salesTypeCode)
    {
        return _ConfigDataStore.GetConfigObject().SalesTypes.Where(it => it.Code == salesTypeCode).FirstOrDefault();
    }

    /// <summary>
    /// Uses First, so an id with no matching entry throws InvalidOperationException rather than
    /// returning null.
    /// </summary>
    public SalesType? GetSalesTypeId(Guid saleTypeId)
    {
        return _ConfigDataStore.GetConfigObject().SalesTypes.Where(it => it.SalesTypeId == saleTypeId).First();
    }

    /// <summary>
    /// The local configuration is patched only when the API reports success and returns data. The
    /// returned instance replaces the one passed in, and the SalesTypes flag is raised. On failure
    /// the result is still returned and the local list stays as it was.
    /// </summary>
    public async Task<ApiResult<SalesType>> SaveSalesTypeApiAsync(SalesType salesType)
    {
        ApiResult<SalesType> apiResult = await _ApiService.SaveSalesTypeApiAsync(salesType);

        if (apiResult.IsSuccess && apiResult.Data != null)
        {
            ConfigObject configObject = _ConfigDataStore.GetConfigObject();
            configObject.SalesTypes = ListHelper.AddOrReplace(configObject.SalesTypes, salesType, apiResult.Data);
            Helper.SetChanges(ETransferConfigDataFlag.SalesTypes);
        }

        return apiResult;
    }

    public SalesType? GetDefaultSalesType()
    {
        //
        // Le poste de caisse contient le nom du type de vente par défaut du poste.
        // La configuration système contient le nom du type de vente par défaut de la boutique.
        //

        string? defaultSalesTypeName = _PosMachineContext.DefaultSalesTypeName;

        // The POS machine setting wins. The shop-wide setting from the system configuration is
        // read only when the machine has none.
        if (string.IsNullOrEmpty(defaultSalesTypeName))
            defaultSalesTypeName = _SystemConfigurationStateService.GetDefaultSalesTypeManager().DefaultSalesTypeName;

        if (string.IsNullOrEmpty(defaultSalesTypeName))
        {
            // Aucun type de la vente sélectionné, affichage du type de vente par défaut "DIR"
            defaultSalesTypeName = "DIR";
        }
        else
        {
            // L'utilisateur peut sélectionner plusieurs valeurs de type de vente.
            // On concerve uniquement la première.
            var salesTypeNameParts = defaultSalesTypeName.Split(',');
            // The setting may hold a comma-separated list and only the first entry is kept, so
            // "TER,BAR" becomes "TER".
            if (salesTypeNameParts.Length > 0)
            {
                defaultSalesTypeName = salesTypeNameParts[0];
            }
            else
            {
                defaultSalesTypeName = "DIR";
            }
        }

        // GetSalesType already falls back to code "DIR", so a null here means neither the
        // configured name nor any DIR-coded entry exists. The name "DIR" is then looked up the
        // same way.
        if (GetSalesType(defaultSalesTypeName) != null)
        {
            // Retrouve le type de vente
            return GetSalesType(defaultSalesTypeName);
        }

        // Aucun type de vente trouvé, affichage du type de vente par défaut "DIR"
        defaultSalesTypeName = "DIR";
        return GetSalesType(defaultSalesTypeName);
    }

    /// <summary>
    /// Reads only the shop-wide setting, not the POS machine one, and returns every sales type it
    /// names. With includeDefault false and nothing configured or resolved, the result is an empty
    /// array.
    /// </summary>
    public SalesType[] GetDefaultSalesTypes(bool includeDefault = true)
    {
        string? defaultSalesTypeName;

        defaultSalesTypeName = _SystemConfigurationStateService.GetDefaultSalesTypeManager().DefaultSalesTypeName;

        // With no shop setting, the single default from GetDefaultSalesType is used, and that
        // method does consult the machine. A DIR type whose mode is SPEMP is expanded to SP and
        // EMP, and one whose mode is SPLIVEMP to SP, LIV and EMP.
        if (string.IsNullOrEmpty(defaultSalesTypeName) && includeDefault)
        {
            // Aucun type de vente sélectionné, affichage du type de vente par défaut
            var defaultSalesType = GetDefaultSalesType();
            if (defaultSalesType.Code == "DIR"
                && defaultSalesType.SalesTypeMode == SalesTypeMode.SPEMP)
            {
                return [GetSalesTypeByCode("SP")!, GetSalesTypeByCode("EMP")!];
            }
            else if (defaultSalesType.Code == "DIR"
                && defaultSalesType.SalesTypeMode == SalesTypeMode.SPLIVEMP)
            {
                return [GetSalesTypeByCode("SP")!, GetSalesTypeByCode("LIV")!, GetSalesTypeByCode("EMP")!];
            }
            else
            {
                return [defaultSalesType];
            }
        }

        // L'utilisateur peut sélectionner plusieurs valeurs de type de vente.
        // On concerve toutes les valeurs trouvées.

        List<SalesType> salesTypeList = new List<SalesType>();

        if (!string.IsNullOrEmpty(defaultSalesTypeName))
        {
            var selectedSalesTypeNameParts = defaultSalesTypeName.Split(',');
            if (selectedSalesTypeNameParts.Length > 0)
            {
                foreach (var selectedSalesTypeName in selectedSalesTypeNameParts)
                {
                    // Blank parts, such as the empty one in "A,,B", are skipped. Every other name
                    // goes through GetSalesType, so an unknown name adds the DIR entry: "A,Xyz"
                    // yields A and DIR.
                    if (!string.IsNullOrWhiteSpace(selectedSalesTypeName))
                    {
                        SalesType? st = GetSalesType(selectedSalesTypeName);
                        if (st != null)
                        {
                            salesTypeList.Add(st);
                        }
                    }
                }
            }
        }

        // A lone DIR result whose mode id differs from plain DIR is expanded like the default
        // above. The SPEMP expansion also requires includeDefault; without it that DIR type is
        // kept as it is, while SPLIVEMP expands either way.
        if ((salesTypeList.Count == 1) && salesTypeList[0].Code == "DIR"
            && salesTypeList[0].SalesTypeModeId != SalesTypeMode.DIR.Id)
        {
            var salesType = salesTypeList[0];
            salesTypeList.Clear();

            if (salesType.Code == "DIR"
               && salesType.SalesTypeMode == SalesTypeMode.SPEMP && includeDefault)
            {
                salesTypeList.AddRange([GetSalesTypeByCode("SP")!, GetSalesTypeByCode("EMP")!]);
            }
            else if (salesType.Code == "DIR"
                && salesType.SalesTypeMode == SalesTypeMode.SPLIVEMP)
            {
                salesTypeList.AddRange([GetSalesTypeByCode("SP")!, GetSalesTypeByCode("LIV")!, GetSalesTypeByCode("EMP")!]);
            }
            else
            {
                salesTypeList.AddRange([salesType]);
            }
        }

        // Reached when no configured name resolved. With includeDefault set, this falls back to
        // the same expanded default as the empty-setting case.
        if (salesTypeList.Count == 0 && includeDefault)
        {
            var defaultSalesType = GetDefaultSalesType();
            if (defaultSalesType.Code == "DIR"
                && defaultSalesType.SalesTypeMode == SalesTypeMode.SPEMP)
            {
                // Vitrine alimentaire
                salesTypeList.AddRange([GetSalesTypeByCode("SP")!, GetSalesTypeByCode("EMP")!]);
            }
            else if (defaultSalesType.Code == "DIR"
                && defaultSalesType.SalesTypeMode == SalesTypeMode.SPLIVEMP)
            {
                // Vitrine alimentaire vente à emporter
                salesTypeList.AddRange([GetSalesTypeByCode("SP")!, GetSalesTypeByCode("LIV")!, GetSalesTypeByCode("EMP")!]);
            }
            else
            {
                // Aucun type de vente trouvé, affichage du type de vente par défaut
                salesTypeList.AddRange([defaultSalesType]);
            }
        }

        return salesTypeList.ToArray();
    }

    /// <summary>
    /// Keeps only the types coded DIR, BAR, SP or TER, in configuration order, and leaves every
    /// other type out.
    /// </summary>
    public SalesType[] GetSalesTypesForPad()
    {
        // On retire les vitrines Alimentaires et Livraison (Pour les utilisateurs MobilePoint)

        List<SalesType> salesTypeList = new List<SalesType>();

        foreach (var salesType in GetSalesTypes())
        {
            if (salesType.Code == "DIR" ||
                salesType.Code == "BAR" ||
                salesType.Code == "SP" ||
                salesType.Code == "TER")
            {
                salesTypeList.Add(salesType);
            }
        }

        return salesTypeList.ToArray();
    }
}
