using Newtonsoft.Json;

namespace Brimera.Objects.Custom.ZeroSix;

/// <summary>
/// A loyalty card as returned by the service, with names mapped to its snake_case JSON.
/// </summary>
public class Card
{
    /// <example>http://testrest.0six.com/api/v1/cards/150dc8f646ed72c12429e97e8a41f754/</example>
    [JsonProperty("url")]
    public string Url { get; set; }

    /// <example>759827</example>
    [JsonProperty("id")]
    public long Id { get; set; }

    /// <example>CARD_1920</example>
    [JsonProperty("reference")]
    public string Reference { get; set; }

    /// <example>2017-04-24T08:51:03.644Z</example>
    [JsonProperty("creation_date")]
    public DateTimeOffset CreationDate { get; set; }

    [JsonProperty("owner_info")]
    public string OwnerInfo { get; set; }

    /// <example>5767.0</example>
    [JsonProperty("points_balance")]
    public double PointsBalance { get; set; }

    /// <example>10022.0</example>
    [JsonProperty("points_total")]
    public double PointsTotal { get; set; }

    [JsonProperty("contact")]
    public Contact Contact { get; set; }

    [JsonProperty("available_vouchers")]
    public IEnumerable<Voucher> AvailableVouchers { get; set; }

    [JsonProperty("terms_accepted")]
    public bool TermsAccepted { get; set; }
}

/// <summary>
/// Only FirstName has a JsonProperty name here; other JSON keys must match the property names
/// under the default resolver rules.
/// </summary>
public class Contact
{
    public string Url { get; set; }

    /// <example>0612345678</example>
    public string Mobile { get; set; }

    [JsonProperty("first_name")]
    public string FirstName { get; set; }

    public string EMail { get; set; }
}
