/*
 * Builds the tab station's back-office catalog from the standard app list, giving the "stats" app
 * the code "stats-sales" and recording which standard code it came from.
 */
using Brimera.CarreWebComponents.BackOffice.Shell;
using System.Collections.Generic;
using System.Linq;

namespace SelvoLio.Services;

/// <summary>
/// Catalogue des lancements BackOffice du POSTE TAB : le code standard « stats »
/// RENOMMÉ « stats-sales ».
/// </summary>
public sealed class TabBackOfficeCatalog : IBackOfficeAppCatalogProvider
{
    public const string SalesStatsCode = "stats-sales";

    public BackOfficeAppCatalog Catalog { get; }

    public TabBackOfficeCatalog()
    {
        var apps = new List<BackOfficeApp>();
        // The record copy changes only the code on the "stats" entry; every other app is kept as
        // is.
        apps.AddRange(BackOfficeApps.All.Select(app => app.Code == "stats" ? app with { Code = TabBackOfficeCatalog.SalesStatsCode } : app));
        // The dictionary maps the new code back to "stats".
        Catalog = new BackOfficeAppCatalog(apps, BackOfficeApps.CatalogueCodes, new Dictionary<string, string> { [TabBackOfficeCatalog.SalesStatsCode] = "stats" });
    }
}
