/*
 * Checks three totals that a sales order derives from its inputs: the due with tax, the due left
 * after payments, and the item count that PromoTicketTotals.Refresh works out from a set and its
 * choices. Each test builds plain objects in memory, sets inputs and reads the results back.
 */
using Brimera.Objects;
using Brimera.Objects.Promotions;
using Xunit;

namespace Brimera.Tests.Objects;

public class SalesOrderTotalsTests
{
    [Fact]
    public void DueWithTaxAddsTheTaxOnlyToATaxExcludingTicket()
    {
        // While IsWoTax is false the 10 of tax is expected to be inside TotalDue already, so the
        // result stays 100. Once it is true, the tax is added: 100 + 10 = 110.
        var order = new SalesOrder { TotalDue = 100m, TaxAmount = 10m };
        Assert.Equal(100m, order.TotalDueWithTax);

        order.IsWoTax = true;
        Assert.Equal(110m, order.TotalDueWithTax);
    }

    [Fact]
    public void RemainingDueFollowsPaymentsAndGoesNegativeWhenOverpaid()
    {
        var order = new SalesOrder { TotalDue = 18.50m };
        order.TotalPaymentReceived = 10m;
        // 18.50 − 10 leaves 8.50. After 20 is paid, 18.50 − 20 gives −1.50, and the excess is
        // reported as the positive 1.50.
        Assert.Equal(8.50m, order.TotalRemainDue);

        order.TotalPaymentReceived = 20m;
        Assert.Equal(-1.50m, order.TotalRemainDue);
        Assert.Equal(1.50m, order.TotalExcessPayment);
    }

    [Fact]
    public void ACancelledChoiceOfASetLeavesTheOrdersItemCount()
    {
        var set = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), Name = "MENU", Qty = 1, ItemsCount = SalesOrderDetail.FlagItemsCountHasSetFlag };
        var choice = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ParentSalesOrderDetailId = set.SalesOrderDetailId, Name = "PIZZA", Qty = 1, ItemsCount = SalesOrderDetail.FlagItemsCountHasSetElementDetailFlag };
        var cancelled = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ParentSalesOrderDetailId = set.SalesOrderDetailId, Name = "SALADE", Qty = 1, ItemsCount = SalesOrderDetail.FlagItemsCountHasSetElementDetailFlag, IsCancelled = true };
        var order = new SalesOrder();

        // Three lines go in, and one of them is cancelled. The count is expected to be 1, so the
        // cancelled SALADE must not raise it.
        PromoTicketTotals.Refresh(order, new List<SalesOrderDetail> { set, choice, cancelled });

        Assert.Equal(1d, order.SalesOrderDetailCount);
    }
}
