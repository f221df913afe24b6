/*
 * Offer with identity and display strings, a point cost, product id and product lists, a redeem
 * flag and an optional value.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Custom.LittleBill;

public class Offer
{
    public string Id { get; set; }
    public string Type { get; set; }
    public string Name { get; set; }
    public string Image { get; set; }
    public string Description { get; set; }
    public string ProductPriority { get; set; }
    /// <summary>
    /// An int point cost, stored alongside CanRedeem; nothing in this class computes one from the
    /// other.
    /// </summary>
    public int RedeemPointAmount { get; set; }
    public IEnumerable<string> PosProductIds { get; set; }
    public IEnumerable<LoyaltyProduct> LoyaltyProducts { get; set; }
    public IEnumerable<LoyaltyProduct> LoyaltyExtras { get; set; }
    public bool CanRedeem { get; set; }
    /// <summary>
    /// A nullable double, so a missing value stays null rather than becoming 0.
    /// </summary>
    public double? Value { get; set; }
}
