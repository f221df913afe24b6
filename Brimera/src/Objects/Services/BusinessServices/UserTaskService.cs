/*
 * Passes user task reads, writes and deletes straight to UserTaskApiService. It also builds new
 * UserTask objects locally, each with a generated task code. That code is the login, an underscore
 * and the server time from ConfigDataStore.Context, so the codes follow the server's clock rather
 * than the device's.
 */
using Brimera.Common;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
	public class UserTaskService
	{
        readonly ConfigDataStore _ConfigDataStore;
        readonly IMemoryCache _MemoryCache;
        readonly UserTaskApiService _ApiService;

        public UserTaskService(ConfigDataStore configDataStore, UserTaskApiService apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService;
            _MemoryCache = memoryCache;
        }        


        public Task<ApiResult<bool>> DeleteUserTaskApiAsync(Guid userTaskId)
        {
            return _ApiService.DeleteUserTaskApiAsync(userTaskId);
        }

        public Task<ApiResult<UserTask>> GetUserTaskApiAsync(Guid userTaskId)
        {
            return _ApiService.GetUserTaskApiAsync(userTaskId);
        }

        public Task<ApiResult<UserTask[]>> GetUserTasksApiAsync(UserTaskFilter filters)
        {
            return _ApiService.GetUserTasksApiAsync(filters);
        }

        public Task<ApiResult<UserTask>> SaveUserTaskApiAsync(UserTask userTask)
        {
            return _ApiService.SaveUserTaskApiAsync(userTask);
        }

        public string CreateTaskCode(string userLogin)
        {
            // Example: login "cashier1" gives "cashier1_" followed by 14 digits from year to
            // second. Two calls for the same login within the same second give the same code.
            return $"{userLogin}_{_ConfigDataStore.Context.ServerDateTimeNow:yyyyMMddHHmmss}";
        }

        public UserTask CreateNewUserTask(string userLogin, decimal? hourlyRate, DateTime beginDate, string? lastTaskCode = null)
        {
            string taskCode = CreateTaskCode(userLogin);

            // A non-blank lastTaskCode replaces the generated code, so the caller can keep an
            // earlier code. The new task always starts as Started with a fresh random id.
            if (string.IsNullOrWhiteSpace(lastTaskCode) == false)
                taskCode = lastTaskCode;

            return new UserTask
            {
                AffectedUserLogin = userLogin,
                HourlyRate = hourlyRate,
                BeginDate = beginDate,
                TaskCode = taskCode,
                TaskStatus = EUserTaskStatus.Started,
                UserTaskId = Guid.NewGuid()
            };
        }

        public UserTask CreateAnonymousUserTaskAsync(DateTime beginDate, DateTime endDate)
        {
            // The prefix already ends in an underscore, so these codes read "ANONYMOUS__" plus the
            // timestamp. The stored login is "anonyme", not this prefix.
            string taskCode = CreateTaskCode("ANONYMOUS_");

            return new UserTask
            {
                AffectedUserLogin = "anonyme",
                TaskCode = taskCode,
                TaskStatus = EUserTaskStatus.Started,
                BeginDate = beginDate,
                EndDate = endDate,
                UserTaskId = Guid.NewGuid()
            };
        }
    }
}
