/*
 * Resolves display names for print locations. It starts from the built-in names, finds the POS
 * machine whose name matches the context's server machine name, and overrides each location with
 * the name stored in that machine's configuration states. Results are cached per POS id and server
 * name, and Invalidate clears the cache. Format turns a location value into a comma-separated list
 * of these names.
 */
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.CarreWebComponents.BackOffice.Products;

public sealed class PrintLocationNames
{
    private readonly PosMachineApiService posMachineApiService;
    private readonly SystemConfigurationStateApiService systemConfigurationStateApiService;
    private readonly IPosContext posContext;
    /// <summary>
    /// Holds the identity key the names were built for; it is null until a full lookup succeeds,
    /// and null again after Invalidate.
    /// </summary>
    private (string Key, Dictionary<EPrintLocation, string> Names)? _Cache;

    public PrintLocationNames(PosMachineApiService posMachineApiService,
        SystemConfigurationStateApiService systemConfigurationStateApiService, IPosContext posContext)
    {
        this.posMachineApiService = posMachineApiService;
        this.systemConfigurationStateApiService = systemConfigurationStateApiService;
        this.posContext = posContext;
    }

    public void Invalidate() => _Cache = null;

    public async Task<IReadOnlyDictionary<EPrintLocation, string>> GetAsync()
    {
        var identity = $"{posContext.PosId}|{posContext.ServerMachineName}";
        if (_Cache?.Key == identity)
        {
            return _Cache.Value.Names;
        }
        var serverName = posContext.ServerMachineName;
        var names = PrintLocation.PrintLocations.ToDictionary(pair => pair.Key, pair => pair.Value.Name);
        var posMachines = (await posMachineApiService.GetPosMachinesApiAsync()).Data;
        var posMachine = posMachines?.FirstOrDefault(m =>
            string.Equals(m.Name, serverName, StringComparison.OrdinalIgnoreCase));
        // This fallback and the one for failed states return the default names without caching
        // them, so the next call retries the lookup.
        if (posMachine is null)
        {
            return names;
        }
        var states = await systemConfigurationStateApiService.GetPosMachineSystemConfigurationStatesApiAsync(posMachine.PosMachineId);
        if (!states.IsSuccess)
        {
            return names;
        }
        foreach (var state in states.Data ?? [])
        {
            // Only state codes that parse as a location already in the dictionary are renamed;
            // other codes are skipped.
            if (Enum.TryParse<EPrintLocation>(state.SystemConfigurationItemCode, out var location)
                && names.ContainsKey(location))
            {
                names[location] = new KitchenPrinterSystemConfigurationStateManager(state).Name;
            }
        }
        _Cache = (identity, names);
        return names;
    }

    public static string Format(EPrintLocation locations, IReadOnlyDictionary<EPrintLocation, string> names)
    {
        if (locations == 0)
        {
            return string.Empty;
        }
        // When the value prints as flag names, e.g. "A, B", each part is looked up separately; a
        // part with no configured name is shown as printed.
        return string.Join(", ", locations.ToString().Split(',', StringSplitOptions.TrimEntries)
            .Select(key => Enum.TryParse<EPrintLocation>(key, out var flag) && names.TryGetValue(flag, out var name) ? name : key));
    }
}
