/*
 * Exercises ReportConsolidation and ReportPeriod. It sums site reports while setting aside offline
 * sites and refusing mixed currencies, merges product, payment and VAT lines on normalised keys,
 * and builds inclusive date periods whatever the order of their ends.
 */
using Brimera.CarreWebComponents.BackOffice.Reports;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class ReportConsolidationTests
{
    /// <summary>
    /// Builds a site report where only Ok and Partial sites get totals; the amount fills the first
    /// two totals fields. Any other state gets null totals.
    /// </summary>
    private static SiteReport Site(string name, SiteState state, string currency = "EUR", decimal ttc = 0m, int tickets = 0) =>
        new(name, name, currency, state)
        {
            Totals = state is SiteState.Ok or SiteState.Partial ? new SiteTotals(ttc, ttc, 0m, tickets, 0, 0m) : null,
        };

    [Fact]
    public void ContributingSitesAddUpAndTheOthersAreMissing()
    {
        SiteReport[] sites =
        [
            Site("Nord", SiteState.Ok, "eur ", 100m, 4) with { Payments = [new PaymentAmount("cb", "Carte", 80m, 3), new PaymentAmount("ESP", "Espèces", 20m, 1)] },
            Site("Sud", SiteState.Partial, "EUR", 50m, 1) with { Payments = [new PaymentAmount(" CB ", "CB", 50m, 1)] },
            Site("Est", SiteState.Offline),
        ];

        var report = ReportConsolidation.Consolidate(sites);

        Assert.True(report.IsConsolidable);
        Assert.Equal((3, 2), (report.SitesExpected, report.SitesIncluded));
        Assert.Equal(["Est"], report.MissingSites.Select(site => site.Name));
        Assert.Equal(["Sud"], report.PartialSites.Select(site => site.Name));
        Assert.Equal(["EUR"], report.Currencies);
        Assert.Equal(150m, report.Totals.Ttc);
        // The average ticket is 150 divided by the 4 tickets from Nord plus 1 from Sud, which
        // gives 30; the offline site adds nothing.
        Assert.Equal(30m, report.Totals.AverageTicket);
        // Card payments merge to 80 + 50 = 130 over 3 + 1 = 4 payments, under the upper-case code
        // and with the first site's label Carte.
        Assert.Equal([new PaymentAmount("CB", "Carte", 130m, 4), new PaymentAmount("ESP", "Espèces", 20m, 1)], report.Payments);
    }

    [Fact]
    public void TwoCurrenciesAreNotSummed()
    {
        var report = ReportConsolidation.Consolidate([Site("Paris", SiteState.Ok, "EUR", 10m, 1), Site("Genève", SiteState.Ok, "CHF", 10m, 1)]);

        Assert.False(report.IsConsolidable);
        Assert.Equal(["CHF", "EUR"], report.Currencies);
        // EUR and CHF cannot be summed, so the totals are null while both currencies are listed in
        // sorted order.
        Assert.Null(report.Totals);
    }

    [Fact]
    public void ProductsMergeByIdAndUnknownOnesStayApart()
    {
        ProductAmount[] lines =
        [
            new("p1", "Café", 2m, 3m),
            new(" P1", "café serré", 5m, 7.5m),
            new(null, "Divers", 1m, 4m),
            new("", "Divers", 1m, 2m),
        ];

        var (identified, unidentified) = ReportConsolidation.MergeProducts(lines);

        // p1 and " P1" merge on their trimmed id with case ignored. Quantities add to 2 + 5 = 7
        // and amounts to 3 + 7.5 = 10.5, keeping the id p1 and the name café serré.
        Assert.Equal([new ProductAmount("p1", "café serré", 7m, 10.5m)], identified);
        // Lines with a null or empty id are not merged and keep their own amounts in their input
        // order.
        Assert.Equal([4m, 2m], unidentified.Select(line => line.Ttc));
    }

    [Fact]
    public void VatLinesMergeOnlyOnTheSameRateAndCode()
    {
        var vat = ReportConsolidation.MergeVat([new VatLine(10m, "b", 10m, 1m, 11m), new VatLine(10m, "B", 20m, 2m, 22m), new VatLine(20m, "B", 5m, 1m, 6m)]);

        // The two rate-10 lines with codes b and B merge under B into 10 + 20, 1 + 2 and 11 + 22.
        // The rate-20 line stays apart.
        Assert.Equal([new VatLine(10m, "B", 30m, 3m, 33m), new VatLine(20m, "B", 5m, 1m, 6m)], vat);
    }

    [Fact]
    public void PeriodsIncludeBothEndsWhateverTheirOrder()
    {
        // The dates are given end first and with a time of day. The begin is 1 March, the
        // exclusive end is midnight after 5 March, and the period counts 5 days.
        var dates = ReportPeriod.OfDates(new DateTime(2025, 3, 5, 18, 0, 0), new DateTime(2025, 3, 1));

        Assert.Equal((new DateTime(2025, 3, 1), new DateTime(2025, 3, 6), 5), (dates.Begin, dates.EndExclusive, dates.Days));
        // December's exclusive end rolls over into the next year.
        Assert.Equal(new DateTime(2025, 1, 1), ReportPeriod.OfMonth(2024, 12).EndExclusive);
        // A year period uses monthly lines, while a month period does not.
        Assert.True(ReportPeriod.OfYear(2024).UseMonthlyLines);
        Assert.False(ReportPeriod.OfMonth(2024, 1).UseMonthlyLines);
    }
}
