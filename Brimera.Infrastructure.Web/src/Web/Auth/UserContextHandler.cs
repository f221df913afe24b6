/*
 * Outgoing HttpClient handler that copies the current user's identity into request headers.
 * SendAsync takes the HttpContext user when authenticated, otherwise asks the optional
 * AuthenticationStateProvider, then TryAddUserHeaders maps individual claims to X-* headers.
 * Without a user the request is still sent, with only a warning logged; a User-Agent value is
 * appended to every request.
 */
using System.Net.Http.Headers;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Brimera.Infrastructure.Web.Auth
{
    /// <summary>
    /// Handler qui injecte automatiquement le contexte utilisateur dans les requêtes sortantes vers l'API
    /// </summary>
    public sealed class UserContextHandler : DelegatingHandler
    {
        private readonly IHttpContextAccessor _HttpContextAccessor;
        /// <summary>
        /// Optional so the handler can be built where no Blazor authentication state is registered;
        /// null skips the fallback.
        /// </summary>
        private readonly AuthenticationStateProvider? _AuthStateProvider;
        private readonly ILogger<UserContextHandler> _Logger;

        public UserContextHandler(
            IHttpContextAccessor httpContextAccessor,
            ILogger<UserContextHandler> logger,
            AuthenticationStateProvider? authStateProvider = null)
        {
            _HttpContextAccessor = httpContextAccessor ?? throw new ArgumentNullException(nameof(httpContextAccessor));
            _Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _AuthStateProvider = authStateProvider;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            ClaimsPrincipal? user = null;

            // 1. Essayer d'abord HttpContext.User (authentification basée sur cookie)
            var httpContext = _HttpContextAccessor.HttpContext;
            var identity = httpContext?.User?.Identity;

            // An unauthenticated cookie identity does not stop the search; it falls through to the
            // provider.
            if (identity != null && identity.IsAuthenticated)
            {
                user = httpContext!.User;
            }
            else if (_AuthStateProvider != null)
            {
                // 2. Fallback sur AuthenticationStateProvider (Blazor Server)
                try
                {
                    // Any exception here is logged and treated as no user, so header injection
                    // never blocks the call.
                    var authState = await _AuthStateProvider.GetAuthenticationStateAsync();
                    identity = authState?.User?.Identity;
                    if (identity != null && identity.IsAuthenticated)
                    {
                        user = authState!.User;
                    }
                }
                catch (Exception ex)
                {
                    _Logger.LogWarning(ex, "Impossible d'obtenir l'état d'authentification depuis AuthStateProvider");
                }
            }

            if (user != null)
            {
                TryAddUserHeaders(request, user);
            }
            else
            {
                _Logger.LogWarning("Requête {Method} {Uri} sans contexte utilisateur authentifié", 
                    request.Method, request.RequestUri);
            }

            // Headers génériques (non modifiés)
            request.Headers.UserAgent.ParseAdd("ZalneRex/1.0");

            // Exécution de la requête
            return await base.SendAsync(request, cancellationToken);
        }

        private void TryAddUserHeaders(HttpRequestMessage request, ClaimsPrincipal user)
        {
            try
            {
                // Example: with no sub claim but a NameIdentifier of 42, X-User-Id is 42; with
                // neither and no Name, the literal "unknown" is sent.
                var userId = user.FindFirst("sub")?.Value
                             ?? user.FindFirst(ClaimTypes.NameIdentifier)?.Value
                             ?? user.Identity?.Name
                             ?? "unknown";

                // TryAddWithoutValidation skips header-format parsing, so values pass through as
                // they are in the claims.
                request.Headers.TryAddWithoutValidation("X-User-Id", userId);

                // Claims standards
                AddClaimHeader(request, user, "merchant_id", "X-Merchant-Id");
                AddClaimHeader(request, user, "user_login", "X-User-Login");
                AddClaimHeader(request, user, "pos_machine_name", "X-Pos-Machine-Name");
                // Each header is added only when its claim has a non-blank value; missing claims
                // leave the header absent rather than empty.
                AddClaimHeader(request, user, ClaimTypes.Role, "X-User-Role");

                // Claims injectés par le magic link
                AddClaimHeader(request, user, "api_key", "X-Api-Key");
                AddClaimHeader(request, user, "pos_machine_id", "X-Pos-Machine-Id");

                // Logs only whether an api_key claim exists, not its value.
                _Logger.LogInformation(
                    "Contexte utilisateur ajouté: UserId={UserId}, ApiKey={HasApiKey}, PosMachineId={PosMachineId}",
                    userId,
                    !string.IsNullOrEmpty(user.FindFirst("api_key")?.Value),
                    user.FindFirst("pos_machine_id")?.Value ?? "N/A");
            }
            catch (Exception ex)
            {
                // Header failures are logged and swallowed so the request still goes out, possibly
                // with only some headers set.
                _Logger.LogError(ex, "Erreur lors de l'ajout des headers de contexte utilisateur");
            }
        }

        private static void AddClaimHeader(HttpRequestMessage request, ClaimsPrincipal user, string claimType, string headerName)
        {
            // FindFirst takes the first claim of that type, so extra claims of the same type are
            // ignored.
            var value = user.FindFirst(claimType)?.Value;
            if (!string.IsNullOrWhiteSpace(value))
            {
                request.Headers.TryAddWithoutValidation(headerName, value);
            }
        }
    }
}
