/*
 * Runs against the app fixture: it posts a closed order dated yesterday at 14:00 through the sales
 * order API. It then loads that order's whole month from StatsSource and checks the source name,
 * the last closed day, the day's taxed total and the product quantity.
 */
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.Tests.App.Jobs;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The back office's sales statistics as the app reads them from the till's server.</summary>
[Collection(AppCollection.Name)]
public class StatsTillReaderTests(AppFixture app)
{
    [Fact]
    public async Task TheMonthOfASaleTheTillClosedShowsItsSummary()
    {
        // A sale dated yesterday is the day LastClosedDay is expected to report.
        DateTime closed = DateTime.Today.AddDays(-1).AddHours(14);
        var order = new SalesOrder { SalesOrderId = Guid.NewGuid(), Status = ESalesStatus.Closed, ClosedDate = closed, TotalDue = 8.20m, TotalDueWoTax = 7.45m, TaxAmount = 0.75m, GuestCount = 2 };
        var line = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ProductCode = "STATS-EXP", Name = "EXPRESSO", Qty = 2, TotalDue = 8.20m, TotalDueWoTax = 7.45m };
        // Each wait is capped at twenty seconds, so a stalled server fails the run instead of
        // hanging it.
        var saved = await app.Run(s => s.GetRequiredService<SalesOrderApiService>())
            .PostSalesOrderMobileObjectApiAsync(new SalesOrderMobileObject { SalesOrder = order, SalesOrderDetails = [line], CloseSalesOrder = true })
            .WaitAsync(TimeSpan.FromSeconds(20));
        Assert.True(saved.IsSuccess, saved.ErrorMessage);

        using var scope = app.Services.CreateScope();
        var source = scope.ServiceProvider.GetRequiredService<StatsSource>();
        // The loaded window runs from the first to the last day of the sale's month.
        DateTime month = new(closed.Year, closed.Month, 1);
        StatsView view = await source.LoadAsync(month, month.AddMonths(1).AddDays(-1), default, wholeMonth: true).WaitAsync(TimeSpan.FromSeconds(20));

        Assert.Equal(StatsReadStatus.Ready, view.Status);
        // Pos names the till's server as the reader that answered.
        Assert.Equal("Pos", view.Source);
        Assert.Equal(closed.Date, source.LastClosedDay);
        Assert.Equal(8.20m, view.Window.Days.Single(day => day.Date == closed.Date).Ttc);
        Assert.Equal(2, view.Window.Products.Single(product => product.Code == "STATS-EXP").Qty);
    }
}
