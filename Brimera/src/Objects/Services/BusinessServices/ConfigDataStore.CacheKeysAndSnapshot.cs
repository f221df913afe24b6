/*
 * Builds per-tenant memory cache key strings for the config data store. Also defines the snapshot
 * shape: one config object plus two lists of system configuration states.
 */
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
namespace Brimera.Objects.Services.BusinessServices;

public static class ConfigDataStoreCacheKeys
{
    public static string ConfigObject(string posId) => $"{Prefix(posId)}:ConfigObject";

    public static string Product(string posId, Guid productId) => $"{Prefix(posId)}:Product:{productId}";

    internal static string Generation(string posId) => $"{Prefix(posId)}:Generation";

    /// <summary>
    /// Every key starts with this tenant prefix, so a posId's config object, product and generation
    /// keys differ only in their suffix; for example, Product(posId, id) ends in ":Product:"
    /// followed by the Guid.
    /// </summary>
    private static string Prefix(string posId) => TenantCacheKey.For(posId, "ConfigDataStore");
}

public class ConfigSnapshot
{
    public ConfigObject ConfigObject { get; set; }
    public List<SystemConfigurationState> ServerPosMachineStates { get; set; } = new();
    public List<SystemConfigurationState> PosMachineStates { get; set; } = new();
}
