/*
 * Sends the advance-mentions settings requests through the injected universal API service, and
 * both read and write calls are POSTs that return the settings object.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class AdvanceSettingsApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public AdvanceSettingsApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService =
            universalApiRequestService;
    }

    /// <summary>
    /// The read also goes out as a POST, with an empty object as its body.
    /// </summary>
    public Task<ApiResult<AdvanceMentionsSettings>> GetMentionsApiAsync()
        => _UniversalApiRequestService.ExecutePost<AdvanceMentionsSettings>(
            "/AdvanceSettings/Mentions", new object());

    public Task<ApiResult<AdvanceMentionsSettings>> SetMentionsApiAsync(
        AdvanceMentionsRequest request)
        => _UniversalApiRequestService.ExecutePost<AdvanceMentionsSettings>(
            "/AdvanceSettings/SetMentions", request);
}
