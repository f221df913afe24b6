/*
 * Checks product and store rules without rendering anything. It covers the preset touch image
 * lookup, how cost, ratio and price move together, tax-free pricing of off-sales products, drink
 * control values kept in the product's AdditionalProperties JSON, the name lock status, and which
 * store list leads straight to a pilot page.
 */
using Brimera.CarreWebComponents.BackOffice.Stores;
using Brimera.CarreWebComponents.Catalog;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class ProductsAndStoresTests
{
    [Fact]
    public void PresetImageIsFoundByTheCaisseCodeWhateverItsCase()
    {
        // The lookup ignores case, so the upper-case code finds the entry stored in lower case,
        // while an unknown code gives null.
        TouchImageEntry? image = TouchImages.Find("V4/PROD-001");

        Assert.Equal("v4/prod-001", image?.Name);
        Assert.EndsWith("/images/touch/prod_001.png", image?.Url);
        Assert.Null(TouchImages.Find("v4/prod-999"));
    }

    [Fact]
    public void ChangingTheCostKeepsTheCoefficientAndMovesThePrice()
    {
        // A price of 12 at a 20% tax rate is 10 before tax. A cost of 5 leaves a margin of 5, a
        // ratio of 10/5 = 2 on the pre-tax price and 12/5 = 2.4 on the taxed price.
        var product = new Product { StandardUnitSellPrice = 12m, TaxRate = 0.2, UnitCostPriceTaxExcluding = 5m };

        Assert.Equal(10m, product.StandardUnitSellPriceTaxExcluding);
        Assert.Equal(5m, product.Margin);
        Assert.Equal(2m, product.RatioFromTaxExcluding);
        Assert.Equal(2.4m, product.RatioToPrice);

        // Setting the cost through this property keeps the 2.4 ratio, so the price becomes 10 ×
        // 2.4 = 24.
        product.UnitCostPriceTaxExcludingFromRatio = 10m;
        Assert.Equal(24m, product.StandardUnitSellPrice);

        // A new ratio applies to the current cost of 10, so the price becomes 10 × 3 = 30.
        product.RatioToPrice = 3m;
        Assert.Equal(30m, product.StandardUnitSellPrice);
    }

    [Fact]
    public void AnOffSalesProductIsPricedWithoutTax()
    {
        // OffSales makes the selling price equal the tax-excluding price despite the 20% rate.
        var product = new Product { TaxRate = 0.2, OffSales = true };

        product.StandardUnitSellPriceTaxExcluding = 10m;

        Assert.Equal(10m, product.StandardUnitSellPrice);
    }

    [Fact]
    public void DrinkControlIsKeptWhereTheTillReadsIt()
    {
        var product = new Product { AdditionalProperties = "{\"Other\":\"x\"}" };

        product.BDIS_Status = 1;
        product.BDIS_Qty1 = 2;

        // Setting the drink control fields writes them into the AdditionalProperties JSON and
        // keeps the unrelated Other entry. Reading a field back gives the stored value.
        Assert.Contains("\"BDIS_Status\":1", product.AdditionalProperties);
        Assert.Contains("\"Other\":\"x\"", product.AdditionalProperties);
        Assert.Equal(2, product.BDIS_Qty1);
    }

    [Fact]
    public void TurningNameEditingOffLocksTheProductAgain()
    {
        var product = new Product { ProductStatus = EProductStatus.LockedChangeName };

        product.IsLockedChangeName = false;

        Assert.Equal(EProductStatus.Locked, product.ProductStatus);
        Assert.True(product.IsNameLocked);
    }

    [Fact]
    public void ASingleStoreLandsOnItsPilotPage()
    {
        // A single store gives its pilot route, with the POS id escaped for the URL so the space
        // becomes %20. Two stores give null.
        Assert.Equal("/stores/pilot/P%201", StoreEntry.PilotOf([new UserStore { PosId = "P 1" }]));
        Assert.Null(StoreEntry.PilotOf([new UserStore { PosId = "A" }, new UserStore { PosId = "B" }]));
    }
}
