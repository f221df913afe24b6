/*
 * Checks KioskCartLine.Build. It turns an order detail and its child details into a cart line,
 * given a set of product ids, as strings, whose modifiers show no surcharge. Child builds a
 * modifier detail linked to its parent through ParentSalesOrderDetailId.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.Views.KioskBlazor.Models;
using Xunit;

namespace Brimera.Tests.App.Blazor;

/// <summary>The kiosk cart's line for a product with its modifiers, as the session builds it from the order.</summary>
public class KioskCartLineTests
{
    private static SalesOrderDetail Child(SalesOrderDetail parent, string name, decimal unitPrice, double qty, Guid? productId = null) => new()
    {
        SalesOrderDetailId = Guid.NewGuid(),
        ParentSalesOrderDetailId = parent.SalesOrderDetailId,
        ProductId = productId ?? Guid.NewGuid(),
        Name = name,
        UnitPrice = unitPrice,
        Qty = qty,
    };

    [Fact]
    public void ProductWithModifiers_ShowsEachModifierWithItsSurchargeUnlessIncluded()
    {
        var burger = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ProductId = Guid.NewGuid(), Name = "Burger", Qty = 1, TotalDue = 12.5m };
        var sauce = Guid.NewGuid();
        // Cheddar costs 1.5 at quantity 2; Sauce's product id is the one placed in the included
        // set below.
        burger.SalesOrderDetails = new[] { Child(burger, "Cheddar", 1.5m, 2), Child(burger, "Sauce", 0.5m, 1, sauce) };

        var line = KioskCartLine.Build(burger, new HashSet<string> { sauce.ToString() });

        // Cheddar shows its surcharge and "x2"; Sauce, included and at quantity 1, shows by name
        // alone. Modifiers are joined with " - ".
        Assert.Equal($"Cheddar (+{1.5m:0.00}{SystemConfig.CurrencySign}) x2 - Sauce", line.ModifiersSummary);
        // The total text comes from the parent's TotalDue of 12.5, not from a sum of the
        // modifiers.
        Assert.Equal(SystemConfig.FormatAmount(12.5m), line.TotalText);
        Assert.True(line.HasEditableModifiers);
        Assert.True(line.IsQuantityAdjustable);
    }

    [Fact]
    public void DiscountAttachedToALine_BlocksItsQuantityButtons()
    {
        var burger = new SalesOrderDetail { SalesOrderDetailId = Guid.NewGuid(), ProductId = Guid.NewGuid(), Name = "Burger", Qty = 1 };
        // A child whose product is Product.DiscountProductId counts as a discount on the line.
        burger.SalesOrderDetails = new[] { Child(burger, "Remise", 0m, 1, Product.DiscountProductId) };

        // A null included set is accepted.
        var line = KioskCartLine.Build(burger, null);

        Assert.False(line.IsQuantityAdjustable);
        // The discount child makes both the quantity and the modifiers fixed.
        Assert.False(line.HasEditableModifiers);
    }
}
