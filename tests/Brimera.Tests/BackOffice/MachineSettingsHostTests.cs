/*
 * Saves a new active machine and a cash drawer configuration for it on the app's server, then
 * pairs the app with that machine as an admin user. It renders the back-office cash drawer page in
 * bUnit and waits for the saved command string to show in one of its inputs. The page's context
 * takes the app's machine-settings host and back-office role, with the app scope's provider as
 * fallback for everything else. The finally block restores the fixture's original pairing.
 */
using Brimera.CarreWebComponents.BackOffice.Devices;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Tests.App.Jobs;
using Brimera.TechnicalServices;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The back office's device pages in the app: the till is their host, for the machine it is paired as.</summary>
[Collection(AppCollection.Name)]
public class MachineSettingsHostTests(AppFixture app)
{
    [Fact]
    public async Task TheCashDrawerPageReadsTheSettingsOfThePairedMachine()
    {
        using var scope = app.Services.CreateScope();
        var services = scope.ServiceProvider;
        var machine = new PosMachine { PosMachineId = Guid.NewGuid(), Name = "CAISSE7", IsActive = true, IsActivated = true };
        await services.GetRequiredService<PosMachineApiService>().SavePosMachineApiAsync(machine).WaitAsync(TimeSpan.FromSeconds(20));
        var drawer = new CashDrawerSystemConfigurationStateManager(new SystemConfigurationState { SystemConfigurationItemCode = SystemConfigurationItem.CashDrawer1.Code, PosMachineId = machine.PosMachineId });
        // The page must later show this exact string, so it is set on the options and Synchronize
        // is called before the manager's state is saved.
        drawer.Options.CommandsInBytes = "27,112,0";
        drawer.Synchronize();
        await services.GetRequiredService<SystemConfigurationStateApiService>().SaveSystemConfigurationStateApiAsync(drawer.SystemConfigurationState).WaitAsync(TimeSpan.FromSeconds(20));
        var paired = services.GetRequiredService<IPosMachineContext>();
        (string id, string name) = (paired.PosMachineId, paired.PosMachineName);
        // The current user and the pairing are changed inside app.Run, on the app's own thread, as
        // the fixture's other changes to app state are.
        app.Run(_ =>
        {
            services.GetRequiredService<UserService>().SetCurrentUser(new User { Login = "admin", UserRoles = [Role.Admin] });
            paired.SetPosMachineId(machine.PosMachineId.ToString(), machine.Name);
            return 0;
        });
        try
        {
            await using var context = new BunitContext();
            context.JSInterop.Mode = JSRuntimeMode.Loose;
            context.Services.AddMudServices();
            context.Services.AddScoped<Brimera.CarreWebComponents.Services.NavigationOrchestratorService>();
            // What the page asks of its service provider by name, as the app registers it.
            context.Services.AddSingleton(services.GetRequiredService<IMachineSettingsHost>());
            context.Services.AddSingleton(services.GetRequiredService<IBackOfficeRole>());
            // Anything not registered on the test context is resolved from the app scope's
            // provider.
            context.Services.AddFallbackServiceProvider(services);

            var page = context.Render<CashDrawerSettings>();

            // The page loads its settings asynchronously, so the check retries for up to twenty
            // seconds until some input's value matches.
            page.WaitForAssertion(() => Assert.Contains("27,112,0", page.FindAll("input").Select(input => input.GetAttribute("value"))), TimeSpan.FromSeconds(20));
        }
        finally
        {
            app.Run(_ => { paired.SetPosMachineId(id, name); return 0; });
        }
    }
}
