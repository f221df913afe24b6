/*
 * Checks Product.TaxAmount: 10.32 at a 0.1 rate minus 9.38 (10.32 / 1.1 rounded) gives 0.94, and
 * OffSales makes it zero.
 */
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.Objects;

public class ProductTaxAmountTests
{
    [Fact]
    public void TaxIsThePriceLessItsRoundedPriceWithoutTaxAndNoneOffSales()
    {
        var product = new Product { StandardUnitSellPrice = 10.32m, TaxRate = 0.1 };
        Assert.Equal(0.94m, product.TaxAmount);

        product.OffSales = true;
        Assert.Equal(0m, product.TaxAmount);
    }
}
