/*
 * Sends a MailSendRequest to "/Email/SendMail" and returns the server's bool answer wrapped in
 * ApiResult, without awaiting here.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;
public class MailApiService
{
    private readonly IUniversalApiService _UniversalApiRequestService;

    public MailApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public Task<ApiResult<bool>> SendMailApiAsync(MailSendRequest request)
    {
        return _UniversalApiRequestService.ExecutePost<bool>("/Email/SendMail", request, "app/json");
    }
}
