/*
 * Checks how the back-office app catalogue treats a role refusal for an app that needs a
 * permission: when the rights callback grants it the refusal reason is cleared, and when it gives
 * no answer the catalogue's role refusal stands.
 */
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects.ApiClient.ConnectedServices;
using Brimera.Objects.Permissions;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class BackOfficeAppCatalogTests
{
    [Fact]
    public void CatalogueRoleRefusalIsDroppedOnlyWhenRightsDecideTheApp()
    {
        var app = new BackOfficeApp("x", "/x", "X", "x", RequiresPosOnline: false, RequiredPermission: UserPermission.CanDiscount);
        var catalog = new BackOfficeAppCatalog([app], ["x"]);
        var refusals = new Dictionary<string, string> { ["x"] = "Role" };
        var services = ConnectedServicesResult.Confirmed([]);

        var granted = catalog.Evaluate(services, true, "Manager", refusals, rights: _ => true);
        // A null from the rights callback means rights give no verdict.
        var unjudged = catalog.Evaluate(services, true, "Manager", refusals, rights: _ => null);

        Assert.Null(granted.Apps.Single().Reason);
        Assert.Equal("Role", unjudged.Apps.Single().Reason);
    }
}
