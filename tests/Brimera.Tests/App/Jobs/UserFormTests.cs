using Brimera.Objects;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>The user form of the configuration's Utilisateurs: a badge code typed for a user.</summary>
[Collection(AppCollection.Name)]
public class UserFormTests(AppFixture app)
{
    [Fact]
    public async Task IdentificationCode_Typed_IsKeptAsTheCode_AndLeavesThePassword()
    {
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var host = app.ShowTill();
        var user = new User { Login = "SERVEUR", Password = "1234" };
        var form = app.Run(s =>
        {
            var service = s.GetRequiredService<ViewModelService>();
            return new UserFormDialogModel(service, service.UserService, service.RoleService, service.ProductPageService, "Utilisateur", user);
        });

        // The command is not awaited, because it stays pending until the pad closes.
        _ = app.Run(_ => form.SelectCodeKeyboardCommand.ExecuteAsync(null));
        while (app.Run(_ => host.Keyboard) is null)
            await Task.Delay(20, cancel.Token);
        // The pad's value is written to the user as the pad closes, so the asserts can read the
        // user straight away.
        app.Run(_ => { host.CloseKeyboard(true, "4711"); return 0; });

        // The typed code becomes AlternateId, and the password is left as it was.
        Assert.Equal("4711", user.AlternateId);
        Assert.Equal("1234", user.Password);
    }
}
