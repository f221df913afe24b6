/*
 * Builds a Z breakdown from sales data holding a kept ticket A, a lost ticket B and a cancelled
 * line. It checks that the sales total, the product counts and the lost total are kept apart.
 */
using Brimera.CarreWebComponents.BackOffice.ZReports;
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class ZBreakdownBuilderTests
{
    [Fact]
    public void LostTicketsAndCancelledLinesStayOutOfTheSalesAndProductQuantitiesAddUp()
    {
        var data = new SalesDataResult
        {
            SalesHeaderLines = [new SalesHeaderLine { SalesOrderId = "A", TotalDue = 9m }, new SalesHeaderLine { SalesOrderId = "B", TotalDue = 4m, IsLost = true }],
            LostSalesHeaderLines = [new SalesHeaderLine { SalesOrderId = "B", TotalDue = 4m }],
            SalesDetailLines =
            [
                new SalesDetailLine { SalesOrderId = "A", Name = "Café", Qty = 2, TotalDue = 3m },
                new SalesDetailLine { SalesOrderId = "A", Name = "Café", Qty = 1.5, TotalDue = 1.5m },
                new SalesDetailLine { SalesOrderId = "A", Name = "Thé", Qty = 1, TotalDue = 2m, CancelledDate = new DateTime(2025, 6, 2) },
                new SalesDetailLine { SalesOrderId = "B", Name = "Thé", Qty = 1, TotalDue = 4m },
            ],
        };

        var breakdown = ZBreakdownBuilder.Build(data);

        // Only ticket A counts toward the sales total of 9, because B is flagged as lost.
        Assert.Equal(9m, breakdown.Ttc);
        var product = Assert.Single(breakdown.Products);
        // Only Café remains, because Thé in A is cancelled and Thé in B belongs to a lost ticket.
        // Café quantities add to 2 + 1.5 = 3.5.
        Assert.Equal(3.5m, product.Count);
        // The lost total comes from the lost header lines, which hold 4.
        Assert.Equal(4m, breakdown.Lost.Ttc);
    }
}
