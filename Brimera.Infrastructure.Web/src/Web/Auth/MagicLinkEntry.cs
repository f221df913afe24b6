/*
 * Cache record for one magic link, keyed by its nonce, with the values the link was made from plus
 * timestamps for expiry and single use.
 */
using System.Security.Claims;

namespace Brimera.Infrastructure.Web.Auth
{
    /// <summary>
    /// Entrée dans le cache pour gestion one-use et audit
    /// </summary>
    public sealed class MagicLinkEntry
    {
        public string Nonce { get; set; } = string.Empty;
        public string CloudUser { get; set; } = string.Empty;
        public string CloudPassword { get; set; } = string.Empty;
        public string UserLogin { get; set; } = string.Empty;
        public string PosMachineName { get; set; } = string.Empty;
        public string Role { get; set; } = string.Empty;
        public string ApiKey { get; set; } = string.Empty;
        public string PosMachineId { get; set; } = string.Empty;
        public string? ReturnUrl { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime ExpiresAt { get; set; }
        public DateTime? ConsumedAt { get; set; }

        public bool IsConsumed => ConsumedAt.HasValue;
        /// <summary>
        /// Compares against UtcNow with no clock skew, so ExpiresAt must be stored as UTC;
        /// MagicLinkService sets it from DateTime.UtcNow.
        /// </summary>
        public bool IsExpired => DateTime.UtcNow > ExpiresAt;
    }
}
