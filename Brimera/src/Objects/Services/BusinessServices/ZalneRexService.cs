/*
 * Posts a magic-link request to the given base URL through the injected IHttpService, adding a
 * fixed generator-key header. The outcome is wrapped in ApiResult: a success carries the
 * deserialized response, and a failure carries the exception message and the exception. Callers
 * check IsSuccess instead of catching.
 */
using Brimera.Objects.Services.Models;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
    public class ZalneRexService
    {
        private const string GeneratorKeyHeader = "X-Generator-Key";
        private const string GeneratorKeyValue = "YOUR_GENERATOR_KEY";

        private readonly IHttpService _HttpService; 
        public ZalneRexService(IHttpService httpService)
        {
            _HttpService = httpService;
        }

        public async Task<ApiResult<MagicLinkResponse>> GenerateMagicLinkAsync(string zalneRexUrl, MagicLinkRequest magicLinkRequest)
        {
            try
            {
                // A trailing "/" on zalneRexUrl produces a double slash in the path.
                var magicLinkGenerationUrl = zalneRexUrl + "/api/link/generate";
                var response = await _HttpService.PostAsync<MagicLinkRequest, MagicLinkResponse>(
                    magicLinkGenerationUrl,
                    magicLinkRequest,
                    headers: new Dictionary<string, string> { { GeneratorKeyHeader, GeneratorKeyValue } }
                    );
                return ApiResult<MagicLinkResponse>.Success(response);
            }
            catch (Exception ex)
            {
                // Every exception thrown while building the URL or posting becomes a failed
                // result, cancellation included, so no exception reaches the caller.
                return ApiResult<MagicLinkResponse>.Failure(ex.Message, ex);
            }
        }
    }
}
