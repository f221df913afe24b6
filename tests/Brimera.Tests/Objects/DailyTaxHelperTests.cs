/*
 * Checks how tax-inclusive amounts are split into an amount excluding tax and a tax amount at a
 * rate given as a fraction (0.2 for 20%): for a single amount, accumulated per rate by TaxManager,
 * and summed per rate over several days.
 */
using Brimera.Objects;
using Brimera.Objects.Services;
using Xunit;

namespace Brimera.Tests.Objects;

public class DailyTaxHelperTests
{
    [Fact]
    public void TaxIsWhatTheRoundedExcludingTaxLeavesOfTheTtc()
    {
        Assert.Equal(10.00m, DailyTaxHelper.ExcludingTax(12.00m, 0.2));
        // 10.32 / 1.1 = 9.3818…, rounded to 9.38.
        Assert.Equal(9.38m, DailyTaxHelper.ExcludingTax(10.32m, 0.1));
        // The tax is 10.32 − 9.38 = 0.94, the remainder after the rounded amount excluding tax.
        Assert.Equal(0.94m, DailyTaxHelper.TaxAmount(10.32m, 0.1));
    }

    [Fact]
    public void TaxManagerSplitsTheTtcAddedAtARateIntoExcludingTaxAndTax()
    {
        var manager = new TaxManager();
        manager.Add(0.2, 5.00m);

        // Add at a rate already seen returns the running line for that rate: 5.00 + 7.00 = 12.00,
        // which splits into 10.00 and 2.00.
        var line = manager.Add(0.2, 7.00m);
        Assert.Equal(0.2, line.TaxRate);
        Assert.Equal(10.00m, line.ExcludingTax);
        Assert.Equal(2.00m, line.TaxAmount);
    }

    [Fact]
    public void SumOfDaysRoundsEachDayAndDropsDaysThatCancelOut()
    {
        var day1 = new DateTime(2026, 3, 2, 12, 0, 0);
        var day2 = day1.AddDays(1);
        // Day 1 at 0.2: 5.00 + 5.05 = 10.05, three hours apart on the same day. Day 2 at 0.2:
        // 10.05. Day 2 at 0.1: 4.00 − 4.00 = 0.
        var lines = new[]
        {
            new DailyTaxAmount { Day = day1, TaxRate = 0.2, AmountTtc = 5.00m },
            new DailyTaxAmount { Day = day1.AddHours(3), TaxRate = 0.2, AmountTtc = 5.05m },
            new DailyTaxAmount { Day = day2, TaxRate = 0.2, AmountTtc = 10.05m },
            new DailyTaxAmount { Day = day2, TaxRate = 0.1, AmountTtc = 4.00m },
            new DailyTaxAmount { Day = day2.AddHours(1), TaxRate = 0.1, AmountTtc = -4.00m },
        };

        // The 0.1 rate nets to zero and is dropped, and both days at 0.2 merge into a single line
        // per rate.
        var line = Assert.Single(DailyTaxHelper.SumOfDays(lines));
        Assert.Equal(20.10m, line.AmountTtc);
        // 10.05 / 1.2 rounds to 8.38 on each day: 16.76, not the 16.75 of the period split at once.
        Assert.Equal(16.76m, line.AmountExcludingTax);
        // 20.10 − 16.76 = 3.34.
        Assert.Equal(3.34m, line.TaxAmount);
    }
}
