using Brimera.Objects;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App.Jobs;

/// <summary>A cash-in asks for a valid licence before anything else: the app starts unlicensed, so it is refused.</summary>
[Collection(AppCollection.Name)]
public class CashInLicenceTests(AppFixture app)
{
    [Fact]
    public async Task CashIn_OnAnUnlicensedMachine_IsRefused()
    {
        var host = app.ShowTill();
        var till = app.Run(s => s.GetRequiredService<PosOrderViewModel>());

        Task<bool> allowed = app.Run(_ => SecurityCheckWorkflow.ForCashIn(till, new SalesOrder()).RunAsync());

        Assert.Equal("Licence invalide", await app.AnswerMessageAsync(host, true));
        Assert.False(await allowed.WaitAsync(TimeSpan.FromSeconds(20)));
    }
}
