/*
 * Immutable input record for a magic link; the cloud credentials and return URL are nullable, and
 * the other five are the values MagicLinkService requires.
 */
using Brimera.Infrastructure.Web.Auth;
using Microsoft.AspNetCore.Mvc;

namespace Brimera.Infrastructure.Web.Controllers
{
    public record GenerateLinkRequest(
        string? CloudUser,
        string? CloudPassword,
        string UserLogin,
        string PosMachineName,
        string Role,
        string ApiKey,
        string PosMachineId,
        string? ReturnUrl);
}
