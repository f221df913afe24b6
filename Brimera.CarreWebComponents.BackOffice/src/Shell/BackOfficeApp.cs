namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Une application du back-office, décrite comme une donnée.
/// </summary>
public sealed record BackOfficeApp(
    string Code,
    string Route,
    string LabelKey,
    string Icon,
    string? Section = null,
    string? MinRole = null,
    string? RequiredConnectedService = null,
    bool RequiresPosOnline = true,
    BackOfficeDataSource DataSource = BackOfficeDataSource.PosConfiguration,
    BackOfficeScope Scope = BackOfficeScope.Establishment,
    bool HasNativeEquivalent = false,
    bool InOptionsMenu = false,
    Brimera.Objects.Permissions.UserPermission? RequiredPermission = null)
{
    /// <summary>Rattachée à un magasin : proposée dans le back-office.</summary>
    public bool IsOffered => Scope == BackOfficeScope.Establishment;

    /// <summary>Pictogramme produit, placé sous wwwroot/images/apps/.</summary>
    public string IconUrl => $"_content/Brimera.CarreWebComponents/images/apps/{Icon}.png";
}
