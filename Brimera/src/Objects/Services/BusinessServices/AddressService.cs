/*
 * Holds an injected configuration data store and memory cache in read-only fields, both set once
 * by the constructor.
 */
using Brimera.Common;
using Microsoft.Extensions.Caching.Memory;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public class AddressService
{
    private readonly ConfigDataStore _ConfigDataStore;
    private readonly IMemoryCache _MemoryCache;
    
    public AddressService(ConfigDataStore configDataStore, IMemoryCache memoryCache)
    {
        _ConfigDataStore = configDataStore;
        _MemoryCache     = memoryCache;
    }
}
