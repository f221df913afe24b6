/*
 * Response to member creation, giving the member's URL, the mobile number and the full nested Card
 * record.
 */
using Newtonsoft.Json;

namespace Brimera.Objects.Custom.ZeroSix;

public class CreateMemberResponse
{
    [JsonProperty("url")]
    public string Url { get; set; }

    [JsonProperty("mobile")]
    public string Mobile { get; set; }

    [JsonProperty("card")]
    public Card Card { get; set; }
}
