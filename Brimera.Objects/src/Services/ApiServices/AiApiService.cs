/*
 * Wraps the AI routes of the universal API service, one method per route, each forwarding its
 * payload (or nothing) and returning the service's ApiResult unchanged. Every POST here sends the
 * same "app/json" content type, two empty string arguments and EHttpClientConfiguration.VeryLong.
 * The two label GETs use EHttpClientConfiguration.Medium instead. No method keeps state between
 * calls, so they can run in any order, and only DescribeImageAsync and ImportMenuCardAsync accept
 * a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using Brimera.Objects.Custom.Ai;

namespace Brimera.Objects.Services.ApiServices;

public class AiApiService
{
    /// <summary>
    /// The single injected request service. The constructor stores it without a null check, so a
    /// null service surfaces as a NullReferenceException on the first call.
    /// </summary>
    private readonly IUniversalApiService _UniversalApiRequestService;

    public AiApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<Dictionary<string, string>>> TranslateAsync(TranslatePayload request)
    {
        // Unlike the other methods here, the reply is typed as a Dictionary<string, string>, so
        // callers read the translation by key rather than through a result class.
        return await _UniversalApiRequestService.ExecutePost<Dictionary<string, string>>(
            "/Ai/Translate",
            request,
            "app/json",
            "",
            "",
            EHttpClientConfiguration.VeryLong);
    }

    public async Task<ApiResult<TagGenerationResult>> GenerateTagsAsync(GenerateTagsPayload request)
    {
        return await _UniversalApiRequestService.ExecutePost<TagGenerationResult>(
            "/Ai/GenerateTags",
            request,
            "app/json",
            "",
            "",
            EHttpClientConfiguration.VeryLong);
    }

    public async Task<ApiResult<TagAssignmentResult>> AssignTagsAsync(AssignTagsPayload request)
    {
        return await _UniversalApiRequestService.ExecutePost<TagAssignmentResult>(
            "/Ai/AssignTags",
            request,
            "app/json",
            "",
            "",
            EHttpClientConfiguration.VeryLong);
    }

    public async Task<ApiResult<string>> GetButtonLabelAsync()
    {
        // Takes no payload: the GET carries only the route and content type, and uses the Medium
        // configuration instead of VeryLong.
        return await _UniversalApiRequestService.ExecuteGet<string>(
            "/Ai/GetButtonLabel",
            "app/json",
            EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<string>> GetTranslateButtonLabelAsync()
    {
        return await _UniversalApiRequestService.ExecuteGet<string>(
            "/Ai/GetTranslateButtonLabel",
            "app/json",
            EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<string>> DescribeAsync(DescribePayload request)
    {
        return await _UniversalApiRequestService.ExecutePost<string>(
            "/Ai/Describe",
            request,
            "app/json",
            "",
            "",
            EHttpClientConfiguration.VeryLong);
    }

    public async Task<ApiResult<DescribeImageResult>> DescribeImageAsync(DescribeImagePayload request, CancellationToken cancellationToken = default)
    {
        // The token is handed to ExecutePost as the last argument; the POST methods above pass
        // none, so their calls cannot be cancelled from here.
        return await _UniversalApiRequestService.ExecutePost<DescribeImageResult>(
            "/Ai/DescribeImage",
            request,
            "app/json",
            "",
            "",
            EHttpClientConfiguration.VeryLong,
            cancellationToken);
    }

    public async Task<ApiResult<ImportMenuCardResult>> ImportMenuCardAsync(ImportMenuCardPayload request, CancellationToken cancellationToken = default)
    {
        return await _UniversalApiRequestService.ExecutePost<ImportMenuCardResult>(
            "/Ai/ImportMenuCard",
            request,
            "app/json",
            "",
            "",
            EHttpClientConfiguration.VeryLong,
            cancellationToken);
    }
}
