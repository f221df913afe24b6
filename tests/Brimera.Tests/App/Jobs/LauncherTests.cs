using Microsoft.Extensions.DependencyInjection;
using SelvoLio;
using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>The launcher (ACCUEIL): its first tile, which opens the till, shows the app's name.</summary>
[Collection(AppCollection.Name)]
public class LauncherTests(AppFixture app)
{
    [Fact]
    public void Launcher_TheTillTile_IsNamedAsTheApp()
    {
        var launcher = app.Run(s => s.GetRequiredService<LaunchViewModel>());

        app.Run(_ => { launcher.OnAppearing(); return 0; });

        Assert.Equal(AppConstants.AppName, app.Run(_ => launcher.ApplicationObjects.Single(it => it.IsPrimary).Name));
    }
}
