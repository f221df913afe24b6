/*
 * Loads the level-name configuration into a manager, falling back to a blank state tagged with the
 * level-name code when none is stored, and resolves a level's display name from configured names
 * or a localized default.
 */
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

namespace Brimera.CarreWebComponents.BackOffice.Products;

public static class LevelNames
{
    public static async Task<LevelNameConfigurationStateManager> GetLevelNameManagerAsync(this SystemConfigurationStateApiService api)
    {
        SystemConfigurationState? state = (
            await api.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.LevelName.Code)).Data;
        if (state is null)
        {
            state = new SystemConfigurationState();
            state.SystemConfigurationItemCode = SystemConfigurationItem.LevelName.Code;
        }
        return new LevelNameConfigurationStateManager(state);
    }

    /// <summary>
    /// A null dictionary or an unset level falls back to the localized default; either choice
    /// passes through ToDisplayName.
    /// </summary>
    public static string NameOr(this NameDictionary? names, int level, string localizedDefault)
        => SalesOrderDetailLevel.ToDisplayName(names?.IsSet(level) == true ? names.Resolve(level) : localizedDefault);

    /// <summary>
    /// Ten level indexes, 0 through 9.
    /// </summary>
    public static IEnumerable<int> All => Enumerable.Range(0, 10);
}
