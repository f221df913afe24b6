/*
 * Reads and updates the current business entity, its fiscal configuration and its financial
 * periods through the universal API service. Reads are parameterless GETs. The update and the
 * fiscal validation are POSTs, and the update bundles its three arguments into a single
 * CreateOrUpdateBusinessEntityV2Request body. Routes span the BusinessEntity, FiscalConfiguration
 * and BusinessManagement prefixes, all served by the same injected service with its default client
 * configuration.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
namespace Brimera.Objects.Services.ApiServices;
using Brimera.Dtos;
using Brimera.Objects.Api.Universal.Payloads;

public class BusinessEntityApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public BusinessEntityApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<BusinessEntityHeader>> GetCurrentBusinessEntityHeaderAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<BusinessEntityHeader>("/BusinessEntity/CurrentBusinessEntityHeader");
    }

    public async Task<ApiResult<string>> GetBusinessEntityProfilAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<string>("/BusinessEntity/BusinessEntityProfil");
    }

    public Task<ApiResult<BusinessEntity>> UpdateBusinessEntityAsync(BusinessEntity businessEntityObject, bool isOwnerChanged, string posMachineName)
    {
        // The owner-changed flag and the POS machine name travel beside the entity in one request
        // object rather than as route values, and the reply is typed as BusinessEntity.
        return _UniversalApiRequestService.ExecutePost<BusinessEntity>(
            "/BusinessEntity/UpdateBusinessEntity",
            new CreateOrUpdateBusinessEntityV2Request
            {
                BusinessEntityObject = businessEntityObject,
                IsOwnerChanged = isOwnerChanged,
                PosMachineName = posMachineName
            });
    }

    public Task<ApiResult<FiscalConfigurationState>> GetFiscalConfigurationAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<FiscalConfigurationState>("/FiscalConfiguration");
    }

    public Task<ApiResult<FiscalConfigurationResult>> ValidateFiscalConfigurationAsync(FiscalConfigurationRequest request)
    {
        // Validation posts the request and returns a FiscalConfigurationResult, a separate type
        // from the FiscalConfigurationState that GetFiscalConfigurationAsync reads.
        return _UniversalApiRequestService.ExecutePost<FiscalConfigurationResult>(
            "/FiscalConfiguration/Validate",
            request);
    }

    public Task<ApiResult<BusinessFinancialPeriod[]>> GetFinancialPeriodsAsync()
    {
        return _UniversalApiRequestService.ExecuteGet<BusinessFinancialPeriod[]>("/BusinessManagement/FinancialPeriods");
    }

    public async Task<ApiResult<BusinessEntity>> GetDefaultBusinessEntityAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<BusinessEntity>("/BusinessEntity/GetDefaultBusinessEntity");
    }
}
