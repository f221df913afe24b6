namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Le périmètre du back-office : un magasin, ou un groupe de magasins.</summary>
public interface IBackOfficeScope
{
    bool IsGroup { get; }
}

/// <summary>Les interrupteurs des applications web et de l'appareil que l'hôte propose.</summary>
public interface IBackOfficeAppSettings
{
    IReadOnlyList<BackOfficeWebAppToggle> WebApps { get; }

    IReadOnlyList<BackOfficeHostToggle> DeviceToggles { get; }
}

/// <summary>Photo ou image choisie sur l'appareil, pour l'import de menu.</summary>
public interface IBackOfficeMenuImageSource
{
    Task<MenuImageResult> CaptureAsync();

    Task<MenuImageResult> PickAsync();
}

/// <summary>Choix mémorisés des rapports multi-sites : les sites retenus, le site de production.</summary>
public interface IBackOfficeReportPreferences
{
    Task<IReadOnlyList<string>> GetSelectionAsync();

    Task SetSelectionAsync(IEnumerable<string> posIds);

    Task<string?> GetFactoryAsync();

    Task SetFactoryAsync(string? posId);
}

/// <summary>L'hôte, quand il permet de régler l'appareil sur lequel le back-office tourne.</summary>
public interface IMachineSettingsHost
{
    bool AllowsMachineSettings { get; }

    /// <summary>Le nom réseau de l'appareil, rapproché du nom d'une caisse.</summary>
    string? MachineName { get; }
}

/// <summary>Le mode développeur de l'hôte.</summary>
public interface IBackOfficeDeveloperMode
{
    bool IsEnabled { get; }
}
