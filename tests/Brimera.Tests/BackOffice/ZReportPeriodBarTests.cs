/*
 * Checks that the period selector shows a count per month taken from GetValueForMonth. It also
 * checks the request built for a machine Z report from an archived report's date.
 */
using Brimera.Blazor.Core.Period;
using Bunit;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The Z list's period bar: the count of reports under each month, as the list passes it.</summary>
public class ZReportPeriodBarTests
{
    [Fact]
    public void EachMonthShowsTheCountThePageGives()
    {
        using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();

        var bar = context.Render<PeriodSelector>(parameters => parameters
            .Add(p => p.Year, 2026)
            .Add(p => p.Month, 3)
            .Add(p => p.GetValueForMonth, month => month == 3 ? 7 : 0));

        // The selected month button for 2026 is March, and month 3 maps to 7, which is expected in
        // brackets.
        var march = bar.FindAll(".month-btn").Single(button => button.TextContent.Contains("2026") && button.ClassList.Contains("month-btn-selected"));
        Assert.Contains("(7)", march.TextContent);
    }

    [Fact]
    public void TheZPerMachineOfAnArchivedReportCoversItsCalendarDay()
    {
        var report = new Brimera.Objects.CashDrawerReport { ArchivedDate = new DateTime(2026, 3, 14, 15, 30, 0) };

        // With null and 2026/3, the request covers the archived report's calendar day, from
        // midnight on 14 March to midnight on 15 March. The 15:30 time of day is dropped.
        var request = Brimera.CarreWebComponents.BackOffice.ZReports.ZReportPeriod.MachineReport(report, null, 2026, 3);

        Assert.Equal(new DateTime(2026, 3, 14), request.BeginDate);
        Assert.Equal(new DateTime(2026, 3, 15), request.EndDate);
    }
}
