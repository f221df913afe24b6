using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Brimera.Infrastructure.Web.Auth
{
    /// <summary>
    /// Service de génération et validation des liens magiques.
    /// Un lien magique est un token JWT signé contenant les credentials Cloud chiffrés,
    /// valide pendant un délai configurable.
    /// </summary>
    public interface IMagicLinkService
    {
        /// <summary>
        /// Le User est un User identifié sur le Cloud au niveau de l'application
        /// Le UserLogin est un User membre du PosMachine
        /// </summary>
        Task<(string Token, string Nonce)> GenerateAndSaveLinkAsync(
            string cloudUser,
            string cloudPassword,
            string userLogin,
            string posMachineName,
            string role,
            string apiKey,
            string posMachineId,
            string returnUrl,
            TimeSpan lifetime
        );




        /// <summary>
        /// Marque nonce dans store_magic_links comme consommé.
        /// Retourne true si le lien était valide et non déjà utilisé.
        /// </summary>
        Task<bool> MarkAsConsumedAsync(string nonce);

        /// <summary>
        /// Retourne les claims encodés dans le lien magique.
        /// Lance une exception si le token est expiré ou invalide.
        /// </summary>
        ClaimsPrincipal ValidateToken(string token);
    }
}
