/*
 * Turns a one-time sign-in link into a cookie session and ends that session. A GET to auth/magic
 * hands the query token to the magic-link service, which validates it into a principal and then
 * marks its nonce consumed. Only when both steps succeed are the token's claims copied into a
 * cookie identity, signed in under the "Cookies" scheme, and followed by a redirect. A GET to
 * auth/logout signs out of the same scheme and sends the browser back to the root page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Security.Claims;

namespace Brimera.Infrastructure.Web.Controllers
{
    [ApiController]
    [Route("auth")]
    public class AuthController : ControllerBase
    {
        private readonly Brimera.Infrastructure.Web.Auth.IMagicLinkService _LinkService;
        private readonly IConfiguration _Config;
        private readonly Microsoft.Extensions.Logging.ILogger<AuthController> _Logger;

        public AuthController(
            Brimera.Infrastructure.Web.Auth.IMagicLinkService linkService,
            IConfiguration config,
            Microsoft.Extensions.Logging.ILogger<AuthController> logger)
        {
            _LinkService = linkService;
            _Config = config;
            _Logger = logger;
        }

        [HttpGet("magic")]
        [AllowAnonymous]
        public async Task<IActionResult> ConsumeMagicLink([FromQuery] string token)
        {
            _Logger.LogInformation("Authentification par lien magique initiée");

            // Every null result from the service gets the same HTML page, so the user cannot tell
            // which check failed.
            var principal = _LinkService.ValidateToken(token);
            if (principal is null)
            {
                _Logger.LogWarning("Token invalide ou expiré");
                return Content(
                    "<html><body style='font-family:sans-serif;padding:2rem;'>" +
                    "<h1>Lien invalide</h1>" +
                    "<p>Le lien magique est invalide ou a expiré (durée de vie: 15 minutes).</p>" +
                    "<a href='/'>Retour à l'accueil</a></body></html>",
                    "text/html");
            }

            // The nonce claim is what makes the link single-use; a token without one gets a 500
            // problem response instead of the HTML page.
            var nonce = principal.FindFirst("nonce")?.Value;
            if (string.IsNullOrWhiteSpace(nonce))
            {
                _Logger.LogWarning("Nonce manquant dans le token");
                return Problem("Token malformé : nonce manquant");
            }

            // The nonce is consumed before sign-in, so a second visit with the same link gets
            // false here and never receives a cookie.
            var isConsumed = await _LinkService.MarkAsConsumedAsync(nonce);
            if (!isConsumed)
            {
                _Logger.LogWarning("Lien déjà utilisé ou expiré");
                return Content(
                    "<html><body style='font-family:sans-serif;padding:2rem;'>" +
                    "<h1>Lien invalide</h1>" +
                    "<p>Ce lien magique a déjà été consommé ou a expiré.</p>" +
                    "<p>Demandez un nouveau lien à votre administrateur.</p>" +
                    "<a href='/'>Retour à l'accueil</a></body></html>",
                    "text/html");
            }

            _Logger.LogInformation("Nonce validé et marqué comme consommé (Local In-Memory)");

            var claims = new List<Claim>(principal.Claims);
            
            // A non-empty authentication type makes the identity report IsAuthenticated as true;
            // the scheme name is reused as that type.
            var cookieIdentity = new ClaimsIdentity(claims, "Cookies");
            var cookiePrincipal = new ClaimsPrincipal(cookieIdentity);

            // Falls back to 20 minutes when Auth:CookieLifetimeMinutes is absent. IsPersistent
            // false gives a browser-session cookie, while ExpiresUtc still caps the ticket.
            int cookieLifetime = _Config.GetValue<int>("Auth:CookieLifetimeMinutes", 20);
            await HttpContext.SignInAsync("Cookies", cookiePrincipal, new Microsoft.AspNetCore.Authentication.AuthenticationProperties
            {
                IsPersistent = false,
                ExpiresUtc = DateTimeOffset.UtcNow.AddMinutes(cookieLifetime)
            });

            _Logger.LogInformation("Utilisateur authentifié: {UserId}", principal.FindFirst("sub")?.Value);

            string? returnUrl = principal.FindFirst("return_url")?.Value;
            string targetUrl = "/home";

            if (!string.IsNullOrWhiteSpace(returnUrl) && Uri.IsWellFormedUriString(returnUrl, UriKind.Relative))
            {
                targetUrl = returnUrl;
                _Logger.LogInformation("Redirection vers: {ReturnUrl}", returnUrl);
            }

            // Appends the target to itself as startUri unless one is already present. Example:
            // /home becomes /home?startUri=%2Fhome, and /orders?id=5 takes & and becomes
            // /orders?id=5&startUri=%2Forders%3Fid%3D5.
            if (!targetUrl.Contains("startUri="))
            {
                string separator = targetUrl.Contains("?") ? "&" : "?";
                targetUrl += $"{separator}startUri={System.Net.WebUtility.UrlEncode(targetUrl)}";
            }

            return Redirect(targetUrl);
        }

        [HttpGet("logout")]
        [AllowAnonymous]
        public async Task<IActionResult> Logout([FromQuery] bool closing = false)
        {
            _Logger.LogInformation("Déconnexion demandée - Suppression du cookie (closing={Closing})", closing);
            
            // The explicit delete that follows reaches the cookie only when it carries the default
            // name set in AddCarreCookieAuthentication.
            await HttpContext.SignOutAsync("Cookies");
            
            HttpContext.Response.Cookies.Delete("ZalneRex.Auth");
            
            // closing=true sends the user to /?mode=closing instead of the plain root.
            return Redirect(closing ? "/?mode=closing" : "/");
        }
    }
}
