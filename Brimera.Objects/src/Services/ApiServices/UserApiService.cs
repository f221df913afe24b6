/*
 * Maps user operations onto the "/User" routes of IUniversalApiService: fetch one or all users,
 * save, delete, and report an opened cash drawer. Every call uses the Medium configuration and
 * "app/json". Each method awaits a single request and returns its ApiResult as is. The get sends
 * only UserId, but the delete sends the whole user serialized into its id argument.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using System;

namespace Brimera.Objects.Services.ApiServices;

public class UserApiService
{
    /// <summary>
    /// Set once in the constructor and shared by every method.
    /// </summary>
    private readonly IUniversalApiService _UniversalApiRequestService;

    public UserApiService(IUniversalApiService universalApiService)
    {
        _UniversalApiRequestService = universalApiService;
    }

    public async Task<ApiResult<User>> GetUserApiAsync(User user)
    {
        // Only user.UserId is sent, formatted with ToString; the user's other properties play no
        // part.
        return await _UniversalApiRequestService.ExecuteGetWithId<User>("/User/User",
                                                                         user.UserId.ToString(),
                                                                         "app/json",
                                                                         EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<bool>> DeleteUserApiAsync(User user)
    {
        // The id argument here is the full user serialized by ObjectHelper.SerializeObject with
        // false as its second argument. The route therefore receives all of the user's fields, not
        // just UserId.
        return await _UniversalApiRequestService.ExecuteDelete("/User/User",
                                                                ObjectHelper.SerializeObject(user, false),
                                                                EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<User>> SaveUserApiAsync(User user)
    {
        // Posts the full user as the body; the result carries the User from the reply.
        return await _UniversalApiRequestService.ExecutePost<User>("/User/User",
                                                                   user,
                                                                   "app/json",
                                                                   "",
                                                                   "",
                                                                   EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<List<User>>> GetAllUsersAsync()
    {
        // Takes no parameters: "/User/Users" is fetched whole in one call, with no paging or
        // filter.
        return await _UniversalApiRequestService.ExecuteGet<List<User>>("/User/Users",
                                                                        "app/json",
                                                                        EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<bool>> CashDrawerOpenedApiAsync(Api.Universal.Payloads.CashDrawerOpenedRequest request)
    {
        // Posts to a User route even though the payload concerns a cash drawer. The request goes
        // through unchanged and the reply is a bool.
        return await _UniversalApiRequestService.ExecutePost<bool>("/User/CashDrawerOpened",
                                                                   request,
                                                                   "app/json",
                                                                   "",
                                                                   "",
                                                                   EHttpClientConfiguration.Medium);
    }
}
