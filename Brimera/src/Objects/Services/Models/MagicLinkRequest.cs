/*
 * Body posted to the magic-link endpoint: cloud credentials, the user login and role, an API key,
 * the POS machine identity and a return URL.
 */
namespace Brimera.Objects.Services.Models
{
    public class MagicLinkRequest
    {
        public string CloudUser { get; set; }
        public string CloudPassword { get; set; }
        public string UserLogin { get; set; }
        public string PosMachineName { get; set; }
        public string Role { get; set; }
        public string ApiKey { get; set; }
        public string PosMachineId { get; set; }
        public string ReturnUrl { get; set; }
    }
}
