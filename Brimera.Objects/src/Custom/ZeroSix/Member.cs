/*
 * Member record that pairs a card URL and the nested Card with a summary string.
 */
using Newtonsoft.Json;

namespace Brimera.Objects.Custom.ZeroSix;

public class Member
{
    [JsonProperty("card_url")]
    public string CardUrl { get; set; }

    [JsonProperty("card")]
    public Card Card { get; set; }

    [JsonProperty("member_summary")]
    public string MemberSummary { get; set; }
}
