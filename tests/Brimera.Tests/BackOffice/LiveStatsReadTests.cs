/*
 * Reads the live figures through the app's LiveStatsSource, then posts a closed sales order for
 * 6.40 through the sales order API and reads again. It checks that the sale added 6.40 to
 * collected and one closed ticket, while the amount still to collect is unchanged.
 */
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Tests.App.Jobs;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The back office's live figures as the app reads them from the till's server.</summary>
[Collection(AppCollection.Name)]
public class LiveStatsReadTests(AppFixture app)
{
    [Fact]
    public async Task ASaleTheTillClosesCountsAsCollectedInTheLiveFigures()
    {
        using var scope = app.Services.CreateScope();
        var live = scope.ServiceProvider.GetRequiredService<LiveStatsSource>();
        // The twenty-second limits make a server that never answers fail the test instead of
        // hanging it.
        LiveSnapshot? before = (await live.ReadAsync().WaitAsync(TimeSpan.FromSeconds(20))).Data;
        Assert.NotNull(before);

        var order = new SalesOrder { SalesOrderId = Guid.NewGuid(), TotalDue = 6.40m, GuestCount = 2 };
        var line = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ProductCode = "LIVE-TEA", Name = "THE", Qty = 2, TotalDue = 6.40m };
        var saved = await app.Run(s => s.GetRequiredService<SalesOrderApiService>())
            .PostSalesOrderMobileObjectApiAsync(new SalesOrderMobileObject { SalesOrder = order, SalesOrderDetails = [line], CloseSalesOrder = true })
            .WaitAsync(TimeSpan.FromSeconds(20));
        Assert.True(saved.IsSuccess, saved.ErrorMessage);

        LiveRead<LiveSnapshot> after = await live.ReadAsync().WaitAsync(TimeSpan.FromSeconds(20));
        Assert.Null(after.Error);
        Assert.Equal(before.Collected + 6.40m, after.Data!.Collected);
        Assert.Equal(before.ClosedTickets + 1, after.Data.ClosedTickets);
        Assert.Equal(before.ToCollect, after.Data.ToCollect);
    }
}
