using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>Splitting what is due into parts paid apart, and a part paid with change given.</summary>
public class PaymentSplitTests
{
    [Fact(Skip = AppModuleGate.Reason)]
    public void Divide_LastPartTakesTheRemainingCents()
    {
        Assert.Equal(new[] { 33.33m, 33.33m, 33.34m }, SplitAmountCalculator.Divide(100m, 3));
    }

    [Fact(Skip = AppModuleGate.Reason)]
    public void Divide_RoundedUpBaseLeavingNothingForTheLastPart_IsCapped()
    {
        // 0.09 in 6: 1.5 cents rounds up to 2, and five parts of 2 would take 10 of 9 cents; the
        // base drops to 1 cent and the last part takes 4.
        Assert.Equal(new[] { 0.01m, 0.01m, 0.01m, 0.01m, 0.01m, 0.04m }, SplitAmountCalculator.Divide(0.09m, 6));
    }

    [Fact(Skip = AppModuleGate.Reason)]
    public void Divide_PartsUnderOneCent_GivesNoSplit()
    {
        Assert.Empty(SplitAmountCalculator.Divide(0.02m, 3));
    }

    [Fact(Skip = AppModuleGate.Reason)]
    public void CoversTarget_CashAboveThePart_Covers_ShortByACent_DoesNot()
    {
        // 20.00 in cash for a 12.50 part covers it (7.50 change); 12.49 leaves it due.
        Assert.True(SplitAmountCalculator.CoversTarget(20m, 12.50m));
        Assert.False(SplitAmountCalculator.CoversTarget(12.49m, 12.50m));
    }
}
