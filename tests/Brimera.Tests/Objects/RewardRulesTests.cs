/*
 * Tests the reward rules. These cover reading a points option's reward data, keeping operation
 * markers with a size limit, building the summary text of a reward plan, and placing points
 * products in ten-point brackets capped by the balance.
 */
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.Objects;

/// <summary>
/// The reward data a customer option carries (AdditionalInfo), the operation records kept in it
/// and the summary and selection rules of the reward plan.
/// </summary>
public class RewardRulesTests
{
    [Fact]
    public void APointsOptionWithAValueAndNoItemsIsAVoucher()
    {
        // A points option with a reward value and an empty Data list counts as a voucher.
        var option = new CustomerOption
        {
            OptionId = FidelityProgramConfigurationStateManager.Fidelity11_Id,
            AdditionalInfo = "{\"RewardCalculationMethod\":0,\"RewardValue\":5.0,\"Data\":[]}",
        };
        Assert.True(option.IsTotalPointVoucher);

        // One item in Data is enough to stop it being a voucher.
        option.AdditionalInfo = "{\"RewardValue\":5.0,\"Data\":[{\"Name\":\"AJOUT\",\"Qty\":10.0}]}";
        Assert.False(option.IsTotalPointVoucher);
    }

    [Fact]
    public void OperationsKeepTheNewestSixAndAPipeInTheComment()
    {
        var data = new FidelityProgramData();
        var ids = Enumerable.Range(0, 7).Select(_ => Guid.NewGuid()).ToList();
        // Seven markers are written, one more than are kept, and the comment contains the pipe
        // character.
        foreach (var id in ids)
            RewardOperationMarker.Write(data, new RewardOperationMarker { OperationId = id, State = RewardOperationMarker.StateDone, Comment = "a|b", Qty = 1.5 });

        var markers = RewardOperationMarker.ReadAll(data);
        // The oldest is dropped and the newest six stay in the order they were written.
        Assert.Equal(ids.Skip(1), markers.Select(m => m.OperationId));
        // The pipe in the comment survives being stored and read back.
        Assert.Equal("a|b", markers[0].Comment);
        Assert.Equal(1.5, markers[0].Qty);
    }

    [Fact]
    public void SummaryAddsAmountsGroupsPercentsAndCountsFreeItems()
    {
        // -5 and 2.5 add as 7.50, the two 10% entries group as "2 x (10 %)", the special offer
        // counts one free item, and the null entry is skipped.
        var summary = RewardPlanRules.BuildSummary(new[]
        {
            new FidelityProgramData { RewardCalculationMethod = ERewardCalculationMethod.Absolute, RewardValue = -5 },
            new FidelityProgramData { RewardCalculationMethod = ERewardCalculationMethod.Absolute, RewardValue = 2.5 },
            new FidelityProgramData { RewardCalculationMethod = ERewardCalculationMethod.Percent, RewardValue = 0.1 },
            new FidelityProgramData { RewardCalculationMethod = ERewardCalculationMethod.PercentTotalDue, RewardValue = 0.1 },
            new FidelityProgramData { RewardCalculationMethod = ERewardCalculationMethod.SpecialOffer },
            null,
        });

        // The non-breaking spaces from currency and percent formatting are turned into plain
        // spaces before comparing.
        Assert.Equal("7,50 € DE REMISE | 2 x (10 %) | 1 GRATUITE(S)", summary.Replace('\u00a0', ' ').Replace('\u202f', ' '));
    }

    [Fact]
    public void PointsProductsFallIntoTenPointBracketsUpToTheBalance()
    {
        // With a balance of 20, A (27) is above it and D (0) is left out, while B falls in 0-10
        // and C in 10-20.
        var products = RewardPlanRules.GetPointsProducts(new[]
        {
            new RewardPlanPointsCandidate { Name = "A", Points = 27 },
            new RewardPlanPointsCandidate { Name = "B", Points = 8 },
            new RewardPlanPointsCandidate { Name = "C", Points = 15 },
            new RewardPlanPointsCandidate { Name = "D", Points = 0 },
        }, 20m);

        Assert.Equal(new[] { "B 0-10", "C 10-20" }, products.Select(p => p.Name + " " + p.Group));
    }
}
