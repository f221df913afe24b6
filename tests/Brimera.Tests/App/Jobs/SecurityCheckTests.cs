using Brimera.Objects;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>The till's security check on an order's void: a user without the role is told so and refused.</summary>
[Collection(AppCollection.Name)]
public class SecurityCheckTests(AppFixture app)
{
    [Fact]
    public async Task CancelOrder_ByAUserWithoutTheRole_IsRefused()
    {
        var host = app.ShowTill();
        var till = app.Run(s => s.GetRequiredService<PosOrderViewModel>());
        // The till's configuration from the server, as the till loads it before selling.
        await app.Run(_ => till.ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync()).WaitAsync(TimeSpan.FromSeconds(20));
        app.Run(_ =>
        {
            till.ViewModelService.UserService.SetCurrentUser(new User { Login = "SERVEUR" });
            return 0;
        });

        Task<bool> allowed = app.Run(_ => SecurityCheckWorkflow.ForCancelSalesOrder(till, new SalesOrder()).RunAsync());

        Assert.Contains("accès", await app.AnswerMessageAsync(host, true));
        Assert.False(await allowed.WaitAsync(TimeSpan.FromSeconds(20)));
    }
}
