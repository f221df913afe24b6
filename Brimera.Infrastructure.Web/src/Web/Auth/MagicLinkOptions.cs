namespace Brimera.Infrastructure.Web.Auth
{
    /// <summary>
    /// Options de configuration des liens magiques JWT
    /// pour authentification automatique POSWeb.
    /// </summary>
    public sealed class MagicLinkOptions
    {
        /// <summary>
        /// All three are empty by default and must be set in configuration.
        /// </summary>
        public string Issuer { get; set; } = string.Empty;
        public string Audience { get; set; } = string.Empty;
        public string SigningKey { get; set; } = string.Empty; // >= 32 chars
    }
}
