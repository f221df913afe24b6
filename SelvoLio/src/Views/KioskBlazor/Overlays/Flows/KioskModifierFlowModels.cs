/*
 * View models for a kiosk modifier flow: each step wraps one product modifier and its selectable
 * items. The step's totals, selection summary and completion check are all computed from the
 * items' current quantities and prices, so editing an item is immediately reflected in its step.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows;

public sealed class KioskModifierStep
{
    public required int Index { get; init; }
    public required ProductModifier ProductModifier { get; init; }
    public required string Title { get; init; }
    public required string PageName { get; init; }
    public required string RuleDescription { get; init; }
    public required List<KioskModifierItem> Items { get; init; }
    public bool IsCompleted { get; set; }

    /// <summary>
    /// Single-choice only when both GMaxSelCount and IMaxSelCount equal 1.
    /// </summary>
    public bool IsRadio => ProductModifier.GMaxSelCount == 1 && ProductModifier.IMaxSelCount == 1;
    /// <summary>
    /// For example, GMaxSelCount 3 with IMaxSelCount 2 is a counter, while GMaxSelCount 3 with
    /// IMaxSelCount 1 is neither radio nor counter.
    /// </summary>
    public bool IsCounter => !IsRadio && ProductModifier.IMaxSelCount != 1;
    /// <summary>
    /// Quantities are doubles, so the sum is rounded half away from zero: 0.5 plus 1.0 gives 2.
    /// HasSelection relies on this, so a total under 0.5 counts as no selection.
    /// </summary>
    public int TotalQty => (int)Math.Round(Items.Sum(item => item.Qty), MidpointRounding.AwayFromZero);
    public decimal TotalPrice => Items.Sum(item => item.TotalPrice);
    public string SelectionSummary => string.Join(", ", Items.Where(item => item.Qty > 0).Select(item => item.Name));
    public bool HasSelection => TotalQty > 0;
}

public sealed class KioskModifierItem
{
    public required Product Product { get; init; }
    public required string Name { get; init; }
    public string? ImageUrl { get; init; }
    public decimal UnitPrice { get; set; }
    public decimal DiscountValue { get; set; }
    public double Qty { get; set; }
    public AddSalesOrderDetailInfo? AddInfo { get; set; }
    public decimal? QtyInStock { get; set; }
    public decimal? PendingOrdersQty { get; set; }
    public int? OutOfStockAction { get; set; }
    public string? StockText { get; set; }
    public bool IsIncludedExtra { get; init; }

    public bool IsSelected => Qty > 0;
    public bool ShowUnitPriceBadge => UnitPrice != 0 && !IsIncludedExtra;
    public bool ShowDiscountValueBadge => DiscountValue != 0 && !IsIncludedExtra;
    /// <summary>
    /// Null when no stock figure is set; missing pending orders count as zero, so 5 in stock with 2
    /// pending leaves 3.
    /// </summary>
    public decimal? RemainingQty => QtyInStock.HasValue ? QtyInStock.Value - (PendingOrdersQty ?? 0m) : null;
    /// <summary>
    /// The pattern is false for null, so items without a stock figure are never unavailable.
    /// </summary>
    public bool IsUnavailable => RemainingQty is <= 0m && OutOfStockAction == OutOfStockActionObject.NoSold.Code;
    /// <summary>
    /// DiscountValue is added to the subtotal exactly as stored.
    /// </summary>
    public decimal TotalPrice => AddInfo?.IsFree == true
        ? 0m
        : SalesOrderDetailRules.LineSubTotal(Qty, UnitPrice) + DiscountValue;
    public bool HasAdjectives => Product.IsAdjectiveRequired || Product.IsAdjective2Required || Product.IsAdjective3Required;
}
