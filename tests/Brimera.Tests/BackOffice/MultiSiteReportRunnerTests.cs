/*
 * Runs a multi-site report over four sites with a source that answers at once, waits until
 * cancelled, or throws. It checks each site's last reported state: an offline site, a timeout, and
 * an error carrying its message. Consolidating the last reports still yields the one good site's
 * total of 10.
 */
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.Objects.api.DTO;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class MultiSiteReportRunnerTests
{
    private sealed class Source : ISiteReportSource
    {
        public async Task<SiteReport> ReadAsync(UserStore store, string name, ReportPeriod period, ReportSections sections, CancellationToken cancellationToken)
        {
            if (store.PosId == "slow")
                await Task.Delay(Timeout.Infinite, cancellationToken);
            if (store.PosId == "broken")
                throw new InvalidOperationException("refused");
            return new SiteReport(store.PosId, name, "EUR", SiteState.Ok) { Totals = new SiteTotals(10m, 8m, 2m, 1, 1, 0m) };
        }
    }

    [Fact]
    public async Task EverySiteEndsReadOfflineOrFailed()
    {
        UserStore[] sites =
        [
            new() { PosId = "ok", Online = true },
            new() { PosId = "off", Online = false },
            new() { PosId = "slow", Online = true },
            new() { PosId = "broken", Online = true },
        ];
        // The 200 ms limit is what turns the never-ending slow site into a Timeout failure.
        var runner = new MultiSiteReportRunner(new Source(), 2, TimeSpan.FromMilliseconds(200), store => store.PosId);
        // Each report overwrites the site's previous entry, so the dictionary keeps only each
        // site's last report.
        var last = new Dictionary<string, SiteReport>();

        await runner.RunAsync(sites, ReportPeriod.OfDay(new DateTime(2025, 3, 1)), ReportSections.Totals, report => last[report.PosId] = report);

        Assert.Equal(SiteState.Ok, last["ok"].State);
        Assert.Equal(SiteState.Offline, last["off"].State);
        Assert.Equal((SiteState.Error, SiteFailure.Timeout), (last["slow"].State, last["slow"].Failure));
        Assert.Equal((SiteState.Error, SiteFailure.Error, "refused"), (last["broken"].State, last["broken"].Failure, last["broken"].Message));
        Assert.Equal(10m, ReportConsolidation.Consolidate([.. last.Values]).Totals.Ttc);
    }
}
