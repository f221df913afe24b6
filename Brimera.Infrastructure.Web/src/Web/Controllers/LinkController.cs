/*
 * Issues magic sign-in links to outside callers that present a shared key in the X-Generator-Key
 * header. GenerateLink first checks that key against MagicLink:GeneratorApiKey, then requires five
 * body fields, then asks the magic-link service for a token that lasts 15 minutes. It wraps the
 * token into a URL pointing at /auth/magic, the route AuthController consumes, and returns the
 * link together with the raw token and nonce.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Brimera.Infrastructure.Web.Controllers
{
    /// Endpoints pour la génération de liens magiques par des systèmes externes (LINQPad, PowerShell, etc.)
    /// 🔐 SÉCURITÉ : Protégé par API Key (X-Generator-Key) pour éviter la génération publique de liens.
    [ApiController]
    [Route("api/link")]
    public class LinkController : ControllerBase
    {
        private const string ApiKeyHeaderName = "X-Generator-Key";
        private readonly Brimera.Infrastructure.Web.Auth.IMagicLinkService _LinkService;
        private readonly IConfiguration _Config;
        private readonly Microsoft.Extensions.Logging.ILogger<LinkController> _Logger;
        /// <summary>
        /// Read from configuration when the controller is built; a null or blank value makes every
        /// generation request fail with 401.
        /// </summary>
        private readonly string? _ExpectedApiKey;

        public LinkController(
            Brimera.Infrastructure.Web.Auth.IMagicLinkService linkService,
            IConfiguration config,
            Microsoft.Extensions.Logging.ILogger<LinkController> logger)
        {
            _LinkService = linkService;
            _Config = config;
            _Logger = logger;
            _ExpectedApiKey = config["MagicLink:GeneratorApiKey"];
        }

        /// Génère un lien d'authentification magique pour un machine POS spécifique.
        /// Authentification: Header X-Generator-Key requis
        [HttpPost("generate")]
        public async Task<IActionResult> GenerateLink([FromBody] GenerateLinkRequest req)
        {
            // The key check runs before body validation, so a caller without a valid key gets 401
            // whatever the body holds.
            if (!ValidateApiKey())
            {
                _Logger.LogWarning("Tentative de génération de lien avec clé API invalide depuis {IP}", 
                    HttpContext.Connection.RemoteIpAddress);
                return Unauthorized(new { error = "Clé API invalide ou manquante. Header requis: X-Generator-Key" });
            }

            // CloudUser, CloudPassword and ReturnUrl are optional. The first two are passed on as
            // empty strings when null, and ReturnUrl goes through as it is.
            if (string.IsNullOrWhiteSpace(req.UserLogin) || 
                string.IsNullOrWhiteSpace(req.PosMachineName) || 
                string.IsNullOrWhiteSpace(req.Role) || 
                string.IsNullOrWhiteSpace(req.ApiKey) ||
                string.IsNullOrWhiteSpace(req.PosMachineId))
            {
                _Logger.LogWarning("Requête invalide: champs requis manquants");
                return BadRequest(new { error = "UserLogin, PosMachineName, Role, ApiKey et PosMachineId sont requis." });
            }

            try
            {
                _Logger.LogInformation("Génération lien: CloudUser={CloudUser}, Login={UserLogin}, PosMachine={PosMachineName}, Role={Role}", 
                    req.CloudUser, req.UserLogin, req.PosMachineName, req.Role);

                // The 15-minute lifetime is fixed here and has to agree with the expiresIn text
                // below and the duration quoted on the invalid-link page.
                var result = await _LinkService.GenerateAndSaveLinkAsync(
                    req.CloudUser ?? "",
                    req.CloudPassword ?? "",
                    req.UserLogin,
                    req.PosMachineName,
                    req.Role,
                    req.ApiKey,
                    req.PosMachineId,
                    req.ReturnUrl,
                    TimeSpan.FromMinutes(15));

                var appBaseUrl = _Config["AppBaseUrl"] ?? $"{Request.Scheme}://{Request.Host}";
                var fullLink = $"{appBaseUrl}/auth/magic?token={Uri.EscapeDataString(result.Token)}";

                _Logger.LogInformation("✅ Lien généré: Nonce={Nonce}", result.Nonce);

                return Ok(new
                {
                    link = fullLink,
                    token = result.Token,
                    nonce = result.Nonce,
                    expiresIn = "15 minutes"
                });
            }
            catch (Exception ex)
            {
                // Any exception from the service becomes a 500 problem response with a generic
                // message; the details go only to the log.
                _Logger.LogError(ex, "Erreur lors de la génération du lien");
                return Problem("Erreur lors de la génération du lien");
            }
        }

        private bool ValidateApiKey()
        {
            // An unset key turns generation off instead of accepting any header, and it logs an
            // error on each attempt.
            if (string.IsNullOrWhiteSpace(_ExpectedApiKey))
            {
                _Logger.LogError("MagicLink:GeneratorApiKey non configurée ! Génération de liens désactivée.");
                return false;
            }

            if (!Request.Headers.TryGetValue(ApiKeyHeaderName, out var apiKey))
            {
                return false;
            }

            // FixedTimeEquals returns false at once when the byte lengths differ; for equal
            // lengths its timing does not depend on where the bytes differ. A header sent twice is
            // joined by ToString with a comma, so "k","k" becomes "k,k" and fails.
            return CryptographicOperations.FixedTimeEquals(
                Encoding.UTF8.GetBytes(_ExpectedApiKey),
                Encoding.UTF8.GetBytes(apiKey.ToString()));
        }
    }
}
