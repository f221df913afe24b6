/*
 * Reply from the magic-link endpoint: the link, a token, a nonce and the expiry, kept as text.
 */
namespace Brimera.Objects.Services.Models
{
    public class MagicLinkResponse
    {
        public string Link { get; set; }
        public string Token { get; set; }
        public string Nonce { get; set; }
        public string ExpiresIn { get; set; }
    }
}
