/*
 * Holds the result of filtering back-office apps, namely each app's availability, the connected
 * services, optional allowed codes and profile applications, and derives which app codes are
 * hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects.ApiClient.AppProfiles;
using Brimera.Objects.ApiClient.ConnectedServices;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

public sealed record BackOfficeAppFilterResult(
    IReadOnlyList<BackOfficeAppAvailability> Apps,
    ConnectedServicesResult ConnectedServices,
    IReadOnlySet<string>? AllowedCodes = null,
    AppProfileResult<string>? ProfileApplications = null)
{
    /// <summary>
    /// Rebuilt on each access from apps that are not available; duplicate codes collapse into one
    /// set entry.
    /// </summary>
    public IReadOnlySet<string> HiddenCodes => Apps
        .Where(app => !app.IsAvailable)
        .Select(app => app.App.Code)
        .ToHashSet();
}
