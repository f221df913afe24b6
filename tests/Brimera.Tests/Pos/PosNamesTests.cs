/*
 * Quick checks of derived properties that the POS screens rely on: merge mode, payment type kinds,
 * adjective compliance and appearance section flags.
 */
using Brimera.Objects;
using Brimera.Objects.Pos;
using Xunit;

namespace Brimera.Tests.Pos;

public class PosNamesTests
{
    [Fact]
    public void OrderTakenWholeFromTheServerIsSentWithoutMergeAndAnEditedOneWithMerge()
    {
        var replaced = new OpSalesOrder(new SalesOrder()) { MergeMode = EMergeMode.Replace };
        var edited = new OpSalesOrder(new SalesOrder()) { MergeMode = EMergeMode.MergeAll };

        // Replace gives IsMergeMode false; MergeAll gives true.
        Assert.False(replaced.ToSalesOrderMobileObject().IsMergeMode);
        Assert.True(edited.ToSalesOrderMobileObject().IsMergeMode);
    }

    [Fact]
    public void PaymentScreenTellsBillLaterAndGiftCardTypesFromRegularOnes()
    {
        // The type string alone decides both properties; "CB" is neither bill-later nor
        // non-regular.
        Assert.True(new PaymentType { Type = "A FACTURER" }.IsBillLaterType);
        Assert.True(new PaymentType { Type = "CARTE KDO" }.IsNonRegularPaymentType);
        Assert.False(new PaymentType { Type = "CB" }.IsNonRegularPaymentType);
        Assert.False(new PaymentType { Type = "CB" }.IsBillLaterType);
    }

    [Fact]
    public void RequiredAdjectiveWithoutCategoryIsNotCompliant()
    {
        var product = new Product { IsAdjectiveRequired = true };
        // A required adjective counts as compliant only once a category is set.
        Assert.False(product.IsAdjectiveCompliant);

        product.AdjectiveCategory = "CUISSON";
        Assert.True(product.IsAdjectiveCompliant);
    }

    [Fact]
    public void AppearanceSectionFlagsTellEachSectionApart()
    {
        // HasFlag is true for a zero argument, so this also shows that PosOrderConfig's section is
        // not zero.
        Assert.False(EPosSection.Order.HasFlag(new PosOrderConfig().PosSection));
        Assert.False(new PosProductPageConfig().PosSection.HasFlag(EPosSection.ProductItem));
    }
}
