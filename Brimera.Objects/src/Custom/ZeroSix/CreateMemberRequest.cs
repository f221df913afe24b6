/*
 * Request body that creates a member by mobile number; CreateCard starts true, so a card is
 * requested unless it is cleared.
 */
using Newtonsoft.Json;

namespace Brimera.Objects.Custom.ZeroSix;

public class CreateMemberRequest
{
    /// <example>0612345678</example>
    [JsonProperty("mobile")]
    public string Mobile { get; set; }

    /// <example>True</example>
    [JsonProperty("create_card")]
    public bool CreateCard { get; set; } = true;
}
