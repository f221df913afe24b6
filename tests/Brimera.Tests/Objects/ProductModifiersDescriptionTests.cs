/*
 * Checks that a product lists its modifiers by title or else by page name.
 */
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.Objects;

public class ProductModifiersDescriptionTests
{
    [Fact]
    public void ListsEachModifierByTitleOrElseItsPageName()
    {
        var product = new Product
        {
            Modifiers = [new ProductModifier { Title = "Sauce" }, new ProductModifier { PageName = "CUISSON" }]
        };

        // Joined by ", ", and an empty string when there are no modifiers.
        Assert.Equal("Sauce, CUISSON", product.ProductModifiersDescription);
        Assert.Equal(string.Empty, new Product().ProductModifiersDescription);
    }
}
