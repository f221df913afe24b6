/*
 * Lists, saves, reads and deletes product adjectives through the shared universal API client, with
 * all single-adjective calls on one route. Each overload that takes an Adjective reads its
 * AdjectiveId and delegates to the Guid version, so requests are built in one place per verb.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
    public class ProductAdjectiveApiService
    {
        private readonly IUniversalApiService _UniversalApiRequestService;

        public ProductAdjectiveApiService(IUniversalApiService universalApiRequestService)
        {
            _UniversalApiRequestService = universalApiRequestService;
        }

        public async Task<ApiResult<Adjective[]>> GetProductAdjectivesApiAsync()
        {
            return await _UniversalApiRequestService.ExecuteGet<Adjective[]>(
                "/Adjective/Adjectives");
        }

        public async Task<ApiResult<Adjective>> SaveProductAdjectiveApiAsync(Adjective adjective)
        {
            return await _UniversalApiRequestService.ExecutePost<Adjective>(
                "/Adjective/Adjective",
                adjective);
        }

        /// <summary>
        /// The id goes out as its hyphenated Guid string; ExecuteDelete takes no type argument and
        /// returns ApiResult&lt;bool&gt; directly.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductAdjectiveApiAsync(Guid adjectiveId)
        {
            return await _UniversalApiRequestService.ExecuteDelete(
                "/Adjective/Adjective",
                adjectiveId.ToString());
        }

        /// <summary>
        /// Reads only AdjectiveId; a null adjective throws before any request.
        /// </summary>
        public async Task<ApiResult<bool>> DeleteProductAdjectiveApiAsync(Adjective adjective)
        {
            return await DeleteProductAdjectiveApiAsync(adjective.AdjectiveId);
        }

        public async Task<ApiResult<Adjective>> GetAdjectiveApiAsync(Guid adjectiveId)
        {
            return await _UniversalApiRequestService.ExecuteGetWithId<Adjective>(
                "/Adjective/Adjective",
                adjectiveId.ToString());
        }

        /// <summary>
        /// Same delegation as the delete overload: the object is reduced to its id and nothing else
        /// is sent.
        /// </summary>
        public async Task<ApiResult<Adjective>> GetAdjectiveApiAsync(Adjective adjective)
        {
            return await GetAdjectiveApiAsync(adjective.AdjectiveId);
        }
    }
}
