/*
 * Checks PromoCalculator. When formulas compete for the same cart line, the one that saves most is
 * made. A paid price is split over tax rates in proportion to the line amounts, without losing any
 * cent.
 */
using Brimera.Objects.Promotions;
using Xunit;

namespace Brimera.Tests.Objects;

public class PromoCalculatorTests
{
    /// <summary>
    /// New ids each run; only their identity matters.
    /// </summary>
    static readonly Guid Burger = Guid.NewGuid(), Drink = Guid.NewGuid(), Fries = Guid.NewGuid();

    /// <summary>
    /// Each line is quantity 1, so its unit price is its amount.
    /// </summary>
    static PromoCartLine Line(string id, Guid product, decimal price, decimal rate) =>
        new() { LineId = id, ProductId = product, ProductCode = id, Quantity = 1, UnitPrice = price, TaxRate = rate };

    /// <summary>
    /// One page per product, each accepting only that product, with the price at key 0 and a 10%
    /// rate.
    /// </summary>
    static PromoFormula Menu(string code, decimal price, params Guid[] pages) => new()
    {
        ProductId = Guid.NewGuid(),
        Code = code,
        Prices = new Dictionary<int, decimal> { [0] = price },
        Pages = pages.Select(p => new PromoFormulaPage { ProductIds = [p] }).ToList(),
        TaxRate = 0.10m
    };

    [Fact]
    public void TheOfferThatSavesMostTakesTheSharedLine()
    {
        // One burger, a drink and fries: each menu needs the burger, so only one can be made.
        var burgerDrink = Menu("BD", 9.00m, Burger, Drink);      // 11.00 regular, saves 2.00
        var burgerFries = Menu("BF", 7.50m, Burger, Fries);      // 10.50 regular, saves 3.00
        var result = PromoCalculator.Compute(new PromoComputationRequest
        {
            Lines = [Line("B", Burger, 8.00m, 0.10m), Line("D", Drink, 3.00m, 0.20m), Line("F", Fries, 2.50m, 0.10m)],
            Formulas = [burgerDrink, burgerFries],
            TaxMode = PromoTaxMode.Prorata
        });

        var instance = Assert.Single(result.Instances);
        Assert.Same(burgerFries, instance.Formula);
        Assert.Equal(3.00m, result.TotalGain);
        // The regular total is 8.00 + 3.00 + 2.50 = 13.50, less the 3.00 gain.
        Assert.Equal(13.50m - 3.00m, result.TotalPrice);
    }

    [Fact]
    public void ProrataSpreadsThePriceOverTheRatesAndKeepsEveryCent()
    {
        // 10.00 paid for three lines of equal weight: 3.33 each and the missing cent to one rate.
        var amounts = PromoCalculator.ProrataTaxAmounts(
            new Dictionary<decimal, decimal> { [0.055m] = 4.00m, [0.10m] = 4.00m, [0.20m] = 4.00m }, 10.00m);

        Assert.Equal(10.00m, amounts.Sum(a => a.Amount));
        Assert.All(amounts, a => Assert.InRange(a.Amount, 3.33m, 3.34m));
        // The discount is the weight, 12.00, less the 10.00 paid.
        Assert.Equal(2.00m, amounts.Sum(a => a.Discount));

        var uneven = PromoCalculator.ProrataTaxAmounts(new Dictionary<decimal, decimal> { [0.10m] = 6.00m, [0.20m] = 4.00m }, 9.00m);
        // 9.00 split 6:4 gives 5.40 and 3.60.
        Assert.Equal([5.40m, 3.60m], uneven.Select(a => a.Amount));
    }
}
