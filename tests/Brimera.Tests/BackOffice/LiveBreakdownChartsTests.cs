/*
 * Renders the live breakdown charts and checks the fold button. The OnShow callback fires only on
 * the first unfold, the charts appear once a breakdown is supplied, and the per-user chart stays
 * out when CanSeeUsers is false.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class LiveBreakdownChartsTests
{
    [Fact]
    public void UnfoldingAsksForTheBreakdownsOnceAndTheUsersStayHiddenWithoutTheRight()
    {
        using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddLocalization();
        context.Services.AddSingleton(new EstablishmentCurrency { Code = "EUR" });
        var asked = 0;
        StatPoint[] points = [new("12", 10m, 1)];
        // One point is reused for all five breakdown series.
        var read = new LiveRead<LiveBreakdown>(new LiveBreakdown(points, points, points, points, points, new DateTime(2025, 6, 2, 12, 0, 0)), null);

        var charts = context.Render<LiveBreakdownCharts>(parameters => parameters
            .Add(p => p.OnShow, EventCallback.Factory.Create(this, () => asked++)));
        Assert.DoesNotContain("RevenueByHour", charts.Markup);

        // The first click unfolds and raises OnShow; the two later clicks fold and unfold again
        // without raising it, so asked stays at 1.
        charts.Find("button").Click();
        charts.Render(parameters => parameters.Add(p => p.Breakdown, read).Add(p => p.CanSeeUsers, false));
        charts.Find("button").Click();
        charts.Find("button").Click();

        Assert.Equal(1, asked);
        Assert.Contains("RevenueByHour", charts.Markup);
        Assert.DoesNotContain("ByUser", charts.Markup);
    }
}
