/*
 * Lists active roles from the in-memory catalog and saves or refetches single roles through
 * RoleApiService. When the server answers with data, its copy is merged into the catalog's Roles
 * list via ListHelper.AddOrReplace, and the result is assigned back.
 */
using Brimera.Common;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Brimera.Objects.Services.ApiServices;


namespace Brimera.Objects.Services.BusinessServices
{
    public class RoleService
    {
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly IMemoryCache _MemoryCache;
        private readonly RoleApiService _ApiService;

        public RoleService(ConfigDataStore configDataStore, RoleApiService apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService; 
            _MemoryCache = memoryCache;
        }

        public List<Role> GetRoles()
        {
            // Inactive roles are left out, so a role just saved as inactive drops out of this
            // list.
            return _ConfigDataStore.GetConfigObject().Roles.Where(it => it.IsActive == true).ToList();
        }

        public async Task<ApiResult<Role>> CancelChangesRoleApiAsync(Role role)
        {
            // Cancel overwrites the local role with the server copy and, unlike save, raises no
            // change flag.
            var apiResult = await _ApiService.GetRoleApiAsync(role);
            if ( apiResult.IsSuccess && apiResult.Data != null )
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.Roles = ListHelper.AddOrReplace( configObject.Roles, role , apiResult.Data );
            }
            return apiResult; 
        }

        public async Task<ApiResult<Role>> SaveRoleApiAsync(Role role)
        {
            var apiResult = await _ApiService.SaveRoleApiAsync(role);
            if ( apiResult.IsSuccess && apiResult.Data != null )
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.Roles = ListHelper.AddOrReplace(configObject.Roles , role , apiResult.Data ); 
                // Marks roles as changed only after the catalog has been updated.
                Helper.SetChanges(ETransferConfigDataFlag.Roles);
            }
            return apiResult;        
        }
    }
}
