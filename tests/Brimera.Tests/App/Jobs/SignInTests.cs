using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>The till's home with nobody signed in: ACCÉDER asks for a user and their password before the sale.</summary>
[Collection(AppCollection.Name)]
public class SignInTests(AppFixture app)
{
    [Fact]
    public async Task Acceder_TheAdministratorAndTheirPassword_SignsTheAdministratorIn()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var host = app.ShowTill();
        var home = app.Run(s => s.GetRequiredService<MainViewModel>());
        var users = home.ViewModelService.UserService;
        // Another test may have left a user of its own signed in.
        app.Run(_ => { users.SetCurrentUser(null); return 0; });

        // ACCÉDER waits for the sign-in, then opens the sale (a shell navigation, which this fixture has no shell for).
        _ = app.Run(_ => home.GotoPosPageCommand.ExecuteAsync(null));
        while (app.Run(_ => host.UserSelect) is null)
            await Task.Delay(20, cancel.Token);
        var admin = app.Run(_ => home.ViewModelService.ConfigDataStore.GetConfigObject().Users.Single(it => it.Login == "admin"));
        await app.Run(_ => host.UserSelect!.ValidCommand.ExecuteAsync(admin)).WaitAsync(cancel.Token);
        while (app.Run(_ => host.Keyboard) is null)
            await Task.Delay(20, cancel.Token);
        app.Run(_ => { host.CloseKeyboard(true, "1234"); return 0; });
        while (app.Run(_ => users.GetCurrentUser()) is null)
            await Task.Delay(20, cancel.Token);

        Assert.Equal("admin", app.Run(_ => users.GetCurrentUser()?.Login));
    }
}
