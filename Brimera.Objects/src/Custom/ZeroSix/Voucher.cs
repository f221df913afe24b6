/*
 * Voucher record, as listed among a card's available vouchers. It holds a name, a code, the unit
 * in raw and display forms, the value as a string, an expiration date, external ids and an
 * optional minimum amount.
 */
using Newtonsoft.Json;

namespace Brimera.Objects.Custom.ZeroSix;

public class Voucher
{
    [JsonProperty("url")]
    public string Url { get; set; }

    /// <example>voucher_test</example>
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <example>ffff14a514b0c1c6</example>
    [JsonProperty("code")]
    public string Code { get; set; }

    /// <example>&euro;</example>
    [JsonProperty("unit")]
    public string Unit { get; set; }

    /// <example>€</example>
    [JsonProperty("unit_display")]
    public string UnitDisplay { get; set; }

    /// <example>12.03</example>
    [JsonProperty("value")]
    public string Value { get; set; }

    [JsonProperty("expiration_date")]
    public DateTime ExpirationDate { get; set; }

    [JsonProperty("external_ids")]
    public IEnumerable<string> ExternalIds { get; set; }

    /// <summary>
    /// Null when the JSON carries no minimum.
    /// </summary>
    [JsonProperty("minimum_amount")]
    public double? MinimumAmount { get; set; }
}
