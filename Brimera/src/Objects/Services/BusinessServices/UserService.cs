/*
 * Manages the user list stored in the ConfigDataStore configuration object and the user currently
 * signed in on this POS machine. The query methods filter that local array. The async methods call
 * UserApiService first and change the local array only after a successful result; save and delete
 * also raise the USER change flag. The current user is held in a private field, and every
 * SetCurrentUser call raises CurrentUserChanged.
 */
using Brimera.Common;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.BusinessServices
{
	public class UserService
	{
        readonly ConfigDataStore _ConfigDataStore;
        readonly IMemoryCache _MemoryCache;
        readonly UserApiService _ApiService;
        readonly IPosMachineContext _PosMachineContext;

        /// <summary>
        /// This field is null until SetCurrentUser is called. While it is null, GetCurrentUserLogin
        /// returns the machine name instead.
        /// </summary>
        Objects.User _CurrentUser;

        public UserService(ConfigDataStore configDataStore, UserApiService apiService, IMemoryCache memoryCache, IPosMachineContext posMachineContext)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService;
            _MemoryCache = memoryCache;
            _PosMachineContext = posMachineContext;
        }

        /// <summary>
        /// Returns the API task without awaiting it, so any failure only appears when the caller
        /// awaits the task.
        /// </summary>
        public Task<ApiResult<bool>> LogCashDrawerOpenedApiAsync(string userLogin, string posMachineName)
        {
            var request = new CashDrawerOpenedRequest
            {
                UserLogin = userLogin,
                PosMachineName = posMachineName
            };

            return _ApiService.CashDrawerOpenedApiAsync(request);
        }

        /// <summary>
        /// Reverts local edits by replacing the given user with the server's copy. Nothing is
        /// replaced when the call fails or returns no data.
        /// </summary>
        public async Task<ApiResult<User>> CancelChangesUserApiAsync(User user)
        {
            var result = await _ApiService.GetUserApiAsync(user);
            
            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.Users = ListHelper.AddOrReplace(configObject.Users, user, result.Data);
            }

            return result;
        }

        public async Task<ApiResult<bool>> DeleteUserApiAsync(User user)
        {
            var result = await _ApiService.DeleteUserApiAsync(user);
            if (result.IsSuccess)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.Users = ListHelper.AddOrReplace(configObject.Users, user, null);
                Helper.SetChanges(ETransferConfigDataFlag.USER);
            }

            return result;
        }

        /// <summary>
        /// The sysadmin login is always excluded, even when isActive is false. The result is sorted
        /// by Login.
        /// </summary>
        public List<User> GetUsers(bool isActive = true)
        {
            var users = _ConfigDataStore.GetConfigObject().Users.Where(it=>it.Login!=User.LOGIN_SYSADMIN);
            
            if (isActive)
                users = users.Where(it => it.IsActive);

            return users.OrderBy(it => it.Login).ToList();
        }

        /// <summary>
        /// Unlike GetUsers, this passes the full array, including inactive users and the sysadmin,
        /// together with the local clock time.
        /// </summary>
        public List<User> GetOnlyPlanifiedUsers()
        {
            return User.GetPlannifiedUserList(_ConfigDataStore.GetConfigObject().Users.ToList(), DateTime.Now);
        }

        public async Task<ApiResult<User>> SaveUserApiAsync(User user)
        {
            var result = await _ApiService.SaveUserApiAsync(user);

            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.Users = ListHelper.AddOrReplace(configObject.Users, user, result.Data);
                Helper.SetChanges(ETransferConfigDataFlag.USER);
            }

            return result;
        }

        public async Task<ApiResult<List<User>>> ReloadUsersAsync()
        {
            var result = await _ApiService.GetAllUsersAsync();

            if (result.IsSuccess && result.Data != null)
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                // Replaces the whole local array with the server list, so a user missing on the
                // server disappears locally.
                configObject.Users = result.Data.ToArray();
            }

            return result;
        }


        public event Action CurrentUserChanged;

        public User GetCurrentUser() { return _CurrentUser; }
        /// <summary>
        /// The event fires on every call, even when the same user or null is set again.
        /// </summary>
        public void SetCurrentUser(Objects.User user)
        {
            _CurrentUser = user;
            this.CurrentUserChanged?.Invoke();
        }

        public string GetCurrentUserLogin()
        {
            if (_CurrentUser == null)
            {
                return _PosMachineContext.PosMachineName;
            }

            return _CurrentUser.Login;
        }
		
		public IEnumerable<User> GetCanSaleUsers()
        {
            var valideUsers = new List<User>();

            foreach (var user in GetUsers())
            {
                // GetUsers() already keeps only active users and drops the sysadmin; this check
                // adds the non-system and CanSale conditions.
                if (user.IsActive && user.IsSystem == false && user.Options.CanSale)
                {
                    valideUsers.Add(user);
                }
            }

            return valideUsers;
        }

    }
}
