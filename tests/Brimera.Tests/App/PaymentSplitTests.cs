using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>Splitting what is due into parts paid apart, and a part paid with change given.</summary>
public class PaymentSplitTests
{
    [Fact]
    public void Divide_LastPartTakesTheRemainingCents()
    {
        Assert.Equal(new[] { 33.33m, 33.33m, 33.34m }, SplitAmountCalculator.Divide(100m, 3));
    }

    [Fact]
    public void Divide_RoundedUpBaseLeavingNothingForTheLastPart_IsCapped()
    {
        // 0.07 in 4: 2 cents each would use 6 of 7 cents for three parts; the base drops to 1 cent.
        Assert.Equal(new[] { 0.01m, 0.01m, 0.01m, 0.04m }, SplitAmountCalculator.Divide(0.07m, 4));
    }

    [Fact]
    public void Divide_PartsUnderOneCent_GivesNoSplit()
    {
        Assert.Empty(SplitAmountCalculator.Divide(0.02m, 3));
    }

    [Fact]
    public void CoversTarget_CashAboveThePart_Covers_ShortByACent_DoesNot()
    {
        // 20.00 in cash for a 12.50 part covers it (7.50 change); 12.49 leaves it due.
        Assert.True(SplitAmountCalculator.CoversTarget(20m, 12.50m));
        Assert.False(SplitAmountCalculator.CoversTarget(12.49m, 12.50m));
    }
}
