/*
 * Builds an order of three lines in memory and runs the offline refresh, with the service's other
 * dependencies passed as null. The result is checked against totals worked out by hand.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Brimera.Tests.ApiClients;

/// <summary>
/// Offline order totals (SalesOrderService.RefreshPropertiesOffline): the order sums its lines,
/// leaves cancelled lines out and counts a set's elements through the set.
/// </summary>
public class SalesOrderTotalsTests
{
    /// <summary>
    /// Tax is one eleventh of the total, so a line of 11 carries 1 of tax and 10 without it, and a
    /// line of 5.5 carries 0.5 and 5.
    /// </summary>
    private static SalesOrderDetail Line(decimal totalDue, double qty, bool cancelled = false) => new SalesOrderDetail
    {
        SalesOrderDetailId = Guid.NewGuid(),
        Qty = qty,
        SubTotal = totalDue,
        TotalDue = totalDue,
        TaxAmount = totalDue / 11m,
        TotalDueWoTax = totalDue - totalDue / 11m,
        IsCancelled = cancelled,
    };

    [Fact]
    public void OrderTotalsSumTheLinesThatAreNotCancelled()
    {
        var order = new OpSalesOrder(new SalesOrder { SalesOrderId = Guid.NewGuid() });
        foreach (var line in new[] { Line(11m, 2), Line(5.5m, 1), Line(7m, 1, cancelled: true) })
            order.SalesOrderDetails.Add(line.SalesOrderDetailId, line);

        new SalesOrderService(new ConfigDataStore(null, null, null, NullLogger<ConfigDataStore>.Instance), null, null, null, NullLogger<SalesOrderService>.Instance).RefreshPropertiesOffline(order);

        Assert.Equal(16.5m, order.SalesOrder.TotalDue);
        Assert.Equal(1.5m, order.SalesOrder.TaxAmount);
        Assert.Equal(15m, order.SalesOrder.TotalDueWoTax);
        Assert.Equal(3d, order.SalesOrder.SalesOrderDetailCount);
    }
}
