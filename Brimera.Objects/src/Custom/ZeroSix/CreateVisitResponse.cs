/*
 * Response to a visit creation. It gives the URLs of the created transaction and of the visit, the
 * nested Card record, and a free-text message such as the one shown on Message.
 */
using Newtonsoft.Json;

namespace Brimera.Objects.Custom.ZeroSix;

public class CreateVisitResponse
{
    /// <example>http://dev.0six.com/api/v1/cards/1357ba15a11d0c22f17dcbedc7202ca6/transactions/487/</example>
    [JsonProperty("url")]
    public string Url { get; set; }

    /// <example>http://dev.0six.com/api/v1/cards/1357ba15a11d0c22f17dcbedc7202ca6/</example>
    [JsonProperty("card")]
    public Card Card { get; set; }

    /// <example>http://dev.0six.com/api/v1/cards/1357ba15a11d0c22f17dcbedc7202ca6/transactions/487/</example>
    [JsonProperty("visit")]
    public string Visit { get; set; }

    /// <example>Your visit is considered 10€ due to the specialoffer “Matches Leagues”</example>
    [JsonProperty("message")]
    public string Message { get; set; }
}
