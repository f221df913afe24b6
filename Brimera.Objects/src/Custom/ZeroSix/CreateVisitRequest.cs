/*
 * Request body that records a visit against a card. The card is referenced by its URL string
 * rather than a nested object. The visit carries a reference, a date, a price, item details and
 * the codes of any vouchers used. The date and every amount are plain strings, so callers must
 * format them before sending.
 */
using Newtonsoft.Json;

namespace Brimera.Objects.Custom.ZeroSix;

public class CreateVisitRequest
{
    /// <example>http://dev.0six.com/api/v1/cards/045f35c2760470bf10975563fccd675f/</example>
    [JsonProperty("card")]
    public string Card { get; set; }

    /// <example>VISIT_1920</example>
    [JsonProperty("reference")]
    public string Reference { get; set; }

    /// <example>2017-04-24T08:51:03.644Z</example>
    [JsonProperty("date")]
    public string Date { get; set; }

    /// <example>12.03</example>
    [JsonProperty("price")]
    public string Price { get; set; }

    /// <summary>
    /// Initialized to an empty details object so Details is never null by default, though its Items
    /// list stays null until it is set.
    /// </summary>
    [JsonProperty("details")]
    public CreateVisitDetails Details { get; set; } = new CreateVisitDetails();

    /// <example>2d8b79cc57538926</example>
    [JsonProperty("used_vouchers")]
    public IEnumerable<string> UsedVouchers { get; set; }
}

public class CreateVisitDetails
{
    [JsonProperty("items")]
    public IEnumerable<CreateVisitItem> Items { get; set; }
}

/// <summary>
/// One line of the visit; its quantity and prices are strings, not numbers.
/// </summary>
public class CreateVisitItem
{
    /// <example>c2edfc84</example>
    [JsonProperty("reference")]
    public string Reference { get; set; }

    /// <example>Ice Tea</example>
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <example>Boissons</example>
    [JsonProperty("category")]
    public string Category { get; set; }

    /// <example>1.70</example>
    [JsonProperty("unit_price")]
    public string UnitPrice { get; set; }

    /// <example>1</example>
    [JsonProperty("quantity")]
    public string Quantity { get; set; }

    /// <example>1.70</example>
    [JsonProperty("total_price")]
    public string TotalPrice { get; set; }
}
