namespace Brimera.CarreWebComponents.BackOffice.Shell;

using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;

/// Whether the BackOffice carries its own factory apps, and why not when it does not: the switch
/// lives on the BUSINESS ENTITY (not the establishment), hence a business-wide read.
public static class FactoryTile
{
    public const string Code = "factory";

    /// <summary>
    /// Both false and unreadable (null) refuse as "Establishment", so missing data hides the
    /// factory tile.
    /// </summary>
    public static string? RefusalOf(bool? useFactoryApps) => useFactoryApps == true ? null : "Establishment";

    /// Null when unreadable — the caller keeps the last known truth instead of guessing.
    public static async Task<bool?> ReadAsync(SystemConfigurationStateApiService configurations)
    {
        // Exceptions from this read are not caught here and reach the caller.
        var reply = await configurations.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.BusinessConfigurationData.Code);
        return reply is not null && reply.IsSuccess && reply.Data is not null
            ? new BusinessConfigurationSystemConfigurationStateManager(reply.Data).Data.UseFactoryApps
            : null;
    }

    /// <summary>
    /// This reuses the CashBook rule with the factory code, so reason precedence is the same: the
    /// first refusal wins.
    /// </summary>
    public static BackOfficeAppFilterResult Apply(BackOfficeAppFilterResult result, string? refusal)
        => CashBookTile.Apply(result, Code, refusal);
}
