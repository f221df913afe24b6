/*
 * Fetches business entity data from the backend API through UniversalApiService using GET
 * requests. Each method wraps its call so that a thrown exception is logged and comes back as a
 * failed ApiResult. Callers therefore always get a result object instead of an exception.
 */
using Brimera.Objects;
using Brimera.Objects.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices
{
    public class BusinessEntityService
    {
        #region Fields
        private readonly UniversalApiService _UniversalApiService;
        private readonly ILogger<BusinessEntityService> _Logger;
        #endregion

        #region CTor
        
        /// <summary>
        /// Both dependencies come from the caller. The logger is used only in the catch blocks.
        /// </summary>
        public BusinessEntityService(UniversalApiService universalApiService, ILogger<BusinessEntityService> logger)
        {
            _UniversalApiService = universalApiService;
            _Logger = logger;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Retrieves the current <see cref="BusinessEntityHeader"/> from the CarréPOS API.
        /// </summary>
        /// <returns>An <see cref="ApiResult{T}"/> containing the business entity header or errors.</returns>
        public async Task<TechnicalServices.ApiResult<BusinessEntityHeader>> GetCurrentBusinessEntityHeaderAsync()
        {
            // Any exception from ExecuteGet, such as a network failure, is caught here. It is
            // logged with its stack trace and turned into ApiResult.Failure carrying only the
            // exception message.
            try
            {
                var url = "/BusinessEntity/CurrentBusinessEntityHeader";
                return await _UniversalApiService.ExecuteGet<BusinessEntityHeader>(url);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Error getting current BusinessEntityHeader from CarréPOS API");
                return TechnicalServices.ApiResult<BusinessEntityHeader>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Retrieves the business entity profile from the CarréPOS API.
        /// </summary>
        /// <returns>An <see cref="ApiResult{T}"/> containing the profile string or errors.</returns>
        public async Task<TechnicalServices.ApiResult<string>> GetBusinessEntityProfilAsync()
        {
            // Uses the same pattern as the header call: errors become a failed ApiResult<string>
            // instead of propagating.
            try
            {
                var url = "/BusinessEntity/BusinessEntityProfil";
                return await _UniversalApiService.ExecuteGet<string>(url);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "Error getting BusinessEntityProfil from CarréPOS API");
                return TechnicalServices.ApiResult<string>.Failure(ex.Message);
            }
        }
        #endregion
    }
}
