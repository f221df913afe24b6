/*
 * Offers delete, get, list and save for user tasks over the "/UserTask" routes, each as one
 * awaited call on the Medium configuration. The single-task routes end with a slash. The id is
 * passed separately to ExecuteDelete or ExecuteGetWithId, which decides how it joins the route.
 */
using System;

using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.ApiServices;

public class UserTaskApiService
{
    /// <summary>
    /// Shared by all four methods and assigned only in the constructor.
    /// </summary>
    private readonly IUniversalApiService _UniversalApiRequestService;


    public UserTaskApiService(IUniversalApiService universalApiRequestService)
    {
        _UniversalApiRequestService = universalApiRequestService;
    }

    public async Task<ApiResult<bool>> DeleteUserTaskApiAsync(Guid userTaskId)
    {
        return await _UniversalApiRequestService.ExecuteDelete("/UserTask/UserTask/",
                                                                userTaskId.ToString(),
                                                                EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<UserTask>> GetUserTaskApiAsync(Guid userTaskId)
    {
        // The Guid goes in its ToString form, the same id format DeleteUserTaskApiAsync sends.
        return await _UniversalApiRequestService.ExecuteGetWithId<UserTask>("/UserTask/UserTask/",
                                                                             userTaskId.ToString(),
                                                                             "app/json",
                                                                             EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<UserTask[]>> GetUserTasksApiAsync(UserTaskFilter filters)
    {
        // The filter object goes to ExecuteGetWithObject instead of being posted as a body. Here
        // "app/json" fills that method's responseContentType parameter.
        return await _UniversalApiRequestService.ExecuteGetWithObject<UserTask[]>("/UserTask/UserTasks/", filters, "app/json", EHttpClientConfiguration.Medium);
    }

    public async Task<ApiResult<UserTask>> SaveUserTaskApiAsync(UserTask userTask)
    {
        // Posts the whole UserTask to the route used for get and delete; the result holds the task
        // from the reply.
        return await _UniversalApiRequestService.ExecutePost<UserTask>("/UserTask/UserTask/",
                                                                       userTask,
                                                                       "app/json",
                                                                       "",
                                                                       "",
                                                                       EHttpClientConfiguration.Medium);
    }
}
