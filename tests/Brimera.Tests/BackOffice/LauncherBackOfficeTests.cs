using System.Reflection;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.Tests.App.Jobs;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The back-office tools as the till's launcher opens them.</summary>
[Collection(AppCollection.Name)]
public class LauncherBackOfficeTests(AppFixture app)
{
    [Fact]
    public async Task TheCustomerDisplayToolOpensABackOfficePage()
    {
        var session = app.Run(s => s.GetRequiredService<BlazorHostSession>());
        // Continuations run asynchronously, so the app's thread raising the event never runs the
        // rest of this test inline.
        var requested = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        // TrySetResult does not throw if the event is raised more than once.
        session.BackOfficeRouteRequested += () => requested.TrySetResult(session.BackOfficeEntryRoute);
        var launcher = app.Run(s => s.GetRequiredService<LaunchViewModel>());

        // The launcher is driven on the app's own context.
        app.Run(_ =>
        {
            launcher.OnAppearing();
            // The tool is picked by its image, and exactly one must match.
            launcher.ApplicationObjects.Single(tool => tool.LightImage == "ecranclientapp.png").GoToCallback();
            return 0;
        });

        string route = await requested.Task.WaitAsync(TimeSpan.FromSeconds(10));
        // The requested route must be the route template of some page in the back-office assembly.
        Assert.Contains(typeof(BackOfficeChanges).Assembly.GetTypes(), page =>
            page.GetCustomAttributes<RouteAttribute>().Any(it => it.Template == route));
    }
}
