/*
 * Sends mail by handing the request straight to MailApiService and returning its task unawaited;
 * no state is kept here.
 */
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class MailService
{
    private readonly MailApiService _ApiService;

    public MailService(MailApiService apiService)
    {
        _ApiService = apiService;
    }

    public Task<ApiResult<bool>> SendMailAsync(MailSendRequest request)
    {
        return _ApiService.SendMailApiAsync(request);
    }
}
