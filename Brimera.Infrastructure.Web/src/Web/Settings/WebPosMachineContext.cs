/*
 * Supplies the POS machine identity and sales order numbering for the web app. The machine id and
 * name come first from values set through SetPosMachineId, then from claims of the current
 * authenticated user. The id can also be resolved by name against a cached configuration. The
 * sales order index and its reset day are kept per machine id in PosMachineIndexStore, so contexts
 * sharing one store instance see the same counters. Some settings are fixed values and the rest
 * are read from configuration.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using System.Collections.Concurrent;
using System.Security.Claims;

namespace Brimera.Infrastructure.Web.Settings;

/// <summary>
/// Thread-safe map from machine id to its current index and day. A null or empty id is stored under
/// the key default, so every caller without an id shares one entry.
/// </summary>
public class PosMachineIndexStore
{
    // Key: PosMachineId, Value: Index
    private readonly ConcurrentDictionary<string, IndexData> _Store = new();

    public class IndexData
    {
        public int Index { get; set; }
        public int Day { get; set; }
    }

    public IndexData GetOrAdd(string posMachineId, int defaultIndex, int defaultDay) 
    {
        string key = string.IsNullOrEmpty(posMachineId) ? "default" : posMachineId;
        // The defaults apply only when the key is new; an existing entry is returned unchanged.
        return _Store.GetOrAdd(key, _ => new IndexData { Index = defaultIndex, Day = defaultDay });
    }

    public void Update(string posMachineId, int index, int day)
    {
        string key = string.IsNullOrEmpty(posMachineId) ? "default" : posMachineId;
        // Replaces the whole entry instead of changing it, so an IndexData already handed out
        // keeps its old values.
        _Store[key] = new IndexData { Index = index, Day = day };
    }
}

public class WebPosMachineContext : IPosMachineContext
{
    private readonly AuthenticationStateProvider _AuthStateProvider;
    private readonly PosMachineIndexStore _IndexStore;
    private readonly IConfiguration _Configuration;
    private readonly BusinessContext _BusinessContext;
    private readonly IMemoryCache _MemoryCache;

    public WebPosMachineContext(
        AuthenticationStateProvider authStateProvider,
        PosMachineIndexStore indexStore,
        IConfiguration configuration,
        BusinessContext businessContext,
        IMemoryCache memoryCache)
    {
        _AuthStateProvider = authStateProvider;
        _IndexStore = indexStore;
        _Configuration = configuration;
        _BusinessContext = businessContext;
        _MemoryCache = memoryCache;
    }

    private ClaimsPrincipal CurrentUser
    {
        get
        {
            try
            {
                // Blocks on the async auth call so the synchronous properties can read claims. Any
                // exception yields an empty principal with no claims, which sends the getters to
                // their defaults.
                var authState = _AuthStateProvider.GetAuthenticationStateAsync().GetAwaiter().GetResult();
                return authState.User;
            }
            catch
            {
                return new ClaimsPrincipal();
            }
        }
    }

    private string? _OverridePosMachineId;
    private string? _OverridePosMachineName;

    /// <summary>
    /// Both values take precedence over the claims. An empty string for either one lets that
    /// property fall back to the claims again.
    /// </summary>
    public void SetPosMachineId(string posMachineId, string posMachineName)
    {
        _OverridePosMachineId = posMachineId;
        _OverridePosMachineName = posMachineName;
    }

    /// <summary>
    /// True when the id is non-empty and is not the empty Guid text that PosMachineId returns when
    /// nothing is found.
    /// </summary>
    public bool IsPosMachineIdSet() => PosMachineId is { Length: > 0 } id && id != Guid.Empty.ToString();

    public string PosMachineId
    {
        get
        {
            if (!string.IsNullOrEmpty(_OverridePosMachineId))
                return _OverridePosMachineId;

            var user = CurrentUser;
            var claimValue = user.FindFirst("pos_machine_id")?.Value;
            if (!string.IsNullOrEmpty(claimValue))
            {
                // A claim that already parses as a Guid is used as it is.
                if (Guid.TryParse(claimValue, out _))
                    return claimValue;

                // Fallback para buscar por nombre en caché
                string posMachineName = claimValue.Contains('|') ? claimValue.Split('|').Last() : claimValue;

                // The name is the part after the last pipe. A claim such as shop|Till 2 is looked
                // up as Till 2 and compared, ignoring case, with the cached machine names.
                if (_MemoryCache.TryGetValue("ConfigDataStore_ConfigObject", out ConfigObject? config) && config?.PosMachines != null)
                {
                    var machine = config.PosMachines.FirstOrDefault(it => string.Equals(it.Name, posMachineName, StringComparison.OrdinalIgnoreCase));
                    if (machine != null)
                    {
                        return machine.PosMachineId.ToString();
                    }
                }

                // With no cache entry or no matching name, the raw claim text is returned even
                // though it is not a Guid.
                return claimValue;
            }

            return "00000000-0000-0000-0000-000000000000";
        }
    }


    public string PosMachineName
    {
        get
        {
            if (!string.IsNullOrEmpty(_OverridePosMachineName))
                return _OverridePosMachineName;

            var user = CurrentUser;

            var claimValue = user.FindFirst("pos_machine_name")?.Value;
            if (!string.IsNullOrEmpty(claimValue))
            {
                return claimValue;
            }

            // Falls back to the user's login, then to a fixed client name.
            claimValue = user.FindFirst("user_login")?.Value;
            if (!string.IsNullOrEmpty(claimValue))
            {
                return claimValue;
            }
            return "WebAppClient";
        }
    }

    public int SalesOrderIndex
    {
        get
        {
            var posMachineId = PosMachineId;
            // The first read for a machine creates its entry with index 1 and the day of the month
            // five hours before now. For example, at 03:00 on the 10th that gives the 9th.
            var data = _IndexStore.GetOrAdd(posMachineId, 1, DateTime.Now.AddHours(-5).Day);
            return data.Index;
        }
        set
        {
            var posMachineId = PosMachineId;
            // Reading ResetSalesOrderIndexDay first keeps the stored day, creating the entry if
            // needed, so only the index changes.
            _IndexStore.Update(posMachineId, value, ResetSalesOrderIndexDay);
        }
    }

    public int ResetSalesOrderIndexDay
    {
        get
        {
            var posMachineId = PosMachineId;
            var data = _IndexStore.GetOrAdd(posMachineId, 1, DateTime.Now.AddHours(-5).Day);
            return data.Day;
        }
        set
        {
            var posMachineId = PosMachineId;
            // Fetches the entry so its index is kept while the day is replaced.
            var data = _IndexStore.GetOrAdd(posMachineId, 1, DateTime.Now.AddHours(-5).Day);
            _IndexStore.Update(posMachineId, data.Index, value);
        }
    }

    // Settings estáticos para aplicación Web
    public bool UseEmbeddedPrinter => false;
    public string PreparationProfilId => string.Empty;
    /// <summary>
    /// Falls back to DIR when the configuration key is absent. CustomPaymentTypes below falls back
    /// to an empty string in the same way.
    /// </summary>
    public string DefaultSalesTypeName => _Configuration["Settings:DefaultSalesTypeName"] ?? "DIR";
    public string CustomPaymentTypes => _Configuration["Settings:CustomPaymentTypes"] ?? string.Empty;
}
