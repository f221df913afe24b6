/*
 * Reads sales location items from the in-memory catalog and saves, refetches or deletes them
 * through SalesLocationItemApiService. Each successful call writes back into the catalog's
 * SalesLocationItems by assigning the result of ListHelper.AddOrReplace, which is given the local
 * item and the server's copy. Only save raises the SalesLocations change flag.
 */
using Brimera.Common;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.Objects.Services.BusinessServices
{
    public class SalesLocationItemService
    {
        private readonly ConfigDataStore _ConfigDataStore;
        private readonly IMemoryCache _MemoryCache;
        private readonly SalesLocationItemApiService _ApiService;

        public SalesLocationItemService(ConfigDataStore configDataStore, SalesLocationItemApiService apiService, IMemoryCache memoryCache)
        {
            _ConfigDataStore = configDataStore;
            _ApiService = apiService; 
            _MemoryCache = memoryCache;
        }

        public List<SalesLocationItem> GetSalesLocationItems( Guid salesLocationId)
        {
           // Returns an empty list when the location has no items.
           return _ConfigDataStore.GetConfigObject().SalesLocationItems.Where( it => it.SalesLocationId == salesLocationId ).ToList();
        }

        public SalesLocationItem GetSalesLocationItem( Guid salesLocationObjectId )
        {
           // First throws when no item has this id, unlike a FirstOrDefault lookup.
           return _ConfigDataStore.GetConfigObject().SalesLocationItems.Where( it => it.SalesLocationItemId == salesLocationObjectId ).First();
        }

        public List<SalesLocationItem> GetSalesLocationItems()
        {
           // Copies every item of every location into a new list.
           return _ConfigDataStore.GetConfigObject().SalesLocationItems.ToList();
        }

        public async Task<ApiResult<SalesLocationItem>> CancelChangesSalesLocationItemsApiAsync(SalesLocationItem salesLocationItem)
        {
            var apiResult = await _ApiService.GetSalesLocationItemApiAsync( salesLocationItem );
            // Requires returned data before overwriting the local item, so a failed fetch keeps
            // the user's edits in place.
            if ( apiResult.IsSuccess && apiResult.Data != null )
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.SalesLocationItems = ListHelper.AddOrReplace( configObject.SalesLocationItems , salesLocationItem , apiResult.Data );
            }
            return apiResult;        
        }

        public async Task<ApiResult<SalesLocationItem>> SaveSalesLocationItemApiAsync(SalesLocationItem salesLocationItem)
        {
            var apiResult = await _ApiService.SaveSalesLocationItemApiAsync(salesLocationItem);
            if ( apiResult.IsSuccess && apiResult.Data != null )
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                configObject.SalesLocationItems = ListHelper.AddOrReplace( configObject.SalesLocationItems , salesLocationItem , apiResult.Data );
                // Flags sales locations as changed only after the catalog holds the saved item.
                Helper.SetChanges(ETransferConfigDataFlag.SalesLocations);
            }
            return apiResult;        
        }

        public async Task<ApiResult<bool>> DeleteSalesLocationItemApiAsync(SalesLocationItem salesLocationItem)
        {
            var apiResult = await _ApiService.DeleteSalesLocationItemApiAsync(salesLocationItem);
            if (  apiResult.IsSuccess )
            {
                var configObject = _ConfigDataStore.GetConfigObject();
                // Success alone is enough here. AddOrReplace is called with null as the server
                // copy, and no change flag is raised after the delete.
                configObject.SalesLocationItems = ListHelper.AddOrReplace( configObject.SalesLocationItems , salesLocationItem , null);
            }
            return apiResult;         
        }

    }
}
