using SelvoLio.ViewModels;
using Xunit;

namespace Brimera.Tests.App.ViewModels;

/// <summary>A saved split of an unpaid order, reloaded against the payments recorded since.</summary>
public class SplitPlanReconcilerTests
{
    private static readonly Guid S_Order = Guid.NewGuid();
    private static readonly Guid S_Card = Guid.NewGuid();

    private static SplitPlan Plan(decimal allocatedToFirst) => new(S_Order, 60m, 2, DateTime.UtcNow,
    [
        new SplitPlanPart(30m, false, [new SplitPlanAllocation(S_Card, allocatedToFirst)]),
        new SplitPlanPart(30m, false, []),
    ]);

    [Fact]
    public void Reconcile_AllocationBeyondTheRecordedPayment_IsCutToIt()
    {
        // The plan says 30 went to the first part, but only 20 was paid: 40 is still due.
        SplitPlan? kept = SplitPlanReconciler.Reconcile(Plan(30m), new Dictionary<Guid, decimal> { [S_Card] = 20m }, 40m, out string reason);

        Assert.Null(reason);
        Assert.Equal(20m, kept!.Parts[0].Allocations.Single().Amount);
        Assert.Empty(kept.Parts[1].Allocations);
    }

    [Fact]
    public void Reconcile_OrderOwingSomethingElse_DropsThePlan()
    {
        SplitPlan? kept = SplitPlanReconciler.Reconcile(Plan(30m), new Dictionary<Guid, decimal> { [S_Card] = 30m }, 25m, out string reason);

        Assert.Null(kept);
        Assert.NotNull(reason);
    }
}
