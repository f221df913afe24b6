/*
 * Registers a host licence and a navigation service, then calls AddCarreWebBackOffice and inspects
 * the resulting service descriptors. The licence must stay the host's type, while the navigation
 * orchestrator must be mapped to BackOfficeNavigationService. Single() also requires exactly one
 * descriptor for each service type.
 */
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.BackOffice.Bills;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Brimera.Tests.Web;

public class BackOfficeRegistrationTests
{
    private sealed class HostLicence : IInvoiceSystemLicence
    {
        public Task<bool> IsDeblockedAsync(CancellationToken cancellationToken = default) => Task.FromResult(false);
    }

    [Fact]
    public void BackOfficeKeepsTheHostLicenceButAlwaysTakesOverNavigation()
    {
        var services = new ServiceCollection();
        services.AddScoped<IInvoiceSystemLicence, HostLicence>();
        services.AddScoped<NavigationOrchestratorService>();

        services.AddCarreWebBackOffice();

        Assert.Equal(typeof(HostLicence), services.Single(d => d.ServiceType == typeof(IInvoiceSystemLicence)).ImplementationType);
        Assert.Equal(typeof(BackOfficeNavigationService), services.Single(d => d.ServiceType == typeof(NavigationOrchestratorService)).ImplementationType);
    }
}
