using System.Collections.Generic;
using System.Linq;

namespace SelvoLio.Views.KioskBlazor.Overlays.Flows;

/// <summary>
/// Details for a single slot within a KioskSet: one product that the guest fills in.
/// Holds the product, its quantity (0 = not selected), the guest-chosen adjectives,
/// and an <see cref="IsIncludedExtra"/> flag for included extra items.
/// </summary>
public sealed class KioskSetItem
{
    public required Brimera.Objects.Product Product { get; init; }
    public required string Name { get; init; }
    public string? ImageUrl { get; init; }
    public decimal UnitPrice { get; init; }
    public bool IsUnavailable { get; init; }
    public string? UnavailableMessage { get; init; }
    public bool IsIncludedExtra { get; init; }

    public int Qty { get; set; }
    public string? Adjective1 { get; set; }
    public string? Adjective2 { get; set; }
    public string? Adjective3 { get; set; }

    /// <summary>
    /// Qty is the only selection flag, so Reset setting it to 0 deselects the item.
    /// </summary>
    public bool IsSelected => Qty > 0;

    public decimal SetUnitSellPrice => Product.SetUnitSellPrice;
    /// <summary>
    /// An included extra never shows a set price, even when the product defines one; a zero price
    /// also hides it.
    /// </summary>
    public bool ShowSetPrice => SetUnitSellPrice != 0m && !IsIncludedExtra;

    public bool HasModifiers => !string.IsNullOrEmpty(Product.ProductModifiersDescription);
    public bool HasAdjectives =>
        Product.IsAdjectiveRequired || Product.IsAdjective2Required || Product.IsAdjective3Required;

    /// <summary>Modifier costs summed over the nested details of each configured detail.</summary>
    public decimal ModifiersTotal =>
        ConfiguredDetails.SelectMany(detail => detail.Details ?? new List<Brimera.Objects.AddSalesOrderDetailInfo>())
                         .Sum(d => (decimal)d.Qty * (d.UnitPrice + d.DiscountValue));

    /// <summary>
    /// Replaced wholesale rather than cleared in Reset, so a list reference captured earlier keeps
    /// its old contents. ModifiersTotal treats a null nested Details as empty.
    /// </summary>
    public List<Brimera.Objects.AddSalesOrderDetailInfo> ConfiguredDetails { get; set; } = new();

    /// <summary>Clears qty, adjectives, and configured modifier details.</summary>
    public void Reset()
    {
        Qty = 0;
        // Adjectives are cleared together with Qty so a reselected item starts with no leftover
        // choices.
        Adjective1 = Adjective2 = Adjective3 = null;
        ConfiguredDetails = new List<Brimera.Objects.AddSalesOrderDetailInfo>();
    }
}
