using Microsoft.Extensions.Configuration;

namespace Brimera.CarreWebComponents.BackOffice;

/// <summary>
/// Back office feature flags read from the host's configuration (<c>BackOffice:*</c> keys).
/// Each flag is false when its key is missing or not a boolean.
/// </summary>
public sealed class BackOfficeFeatures
{
    /// <summary>
    /// A null configuration leaves every flag false; Preparation comes from the argument, not from
    /// configuration.
    /// </summary>
    public BackOfficeFeatures(IConfiguration? configuration, bool preparation = true)
    {
        Preparation = preparation;
        // TryParse fails on a missing key, so the && yields false, and it also yields false for a
        // parsed "false"; a value like "True" parses as true.
        AiEnabled            = bool.TryParse( configuration?["BackOffice:AiEnabled"],        out bool aiEnabled )        && aiEnabled;
        MultiSiteReports     = bool.TryParse( configuration?["BackOffice:MultiSiteReports"], out bool multiSiteReports ) && multiSiteReports;
        MenuImportBlazor     = bool.TryParse( configuration?["BackOffice:MenuImportBlazor"], out bool menuImportBlazor ) && menuImportBlazor;
        CategoryChart        = bool.TryParse( configuration?["BackOffice:CategoryChart"],    out bool categoryChart )    && categoryChart;
    }

    public bool Preparation { get; }
    public bool AiEnabled { get; }
    public bool MultiSiteReports { get; }
    public bool MenuImportBlazor { get; }
    public bool CategoryChart { get; }
}
