/*
 * Issues a login link through the interface the login uses, then follows the /auth/magic order:
 * validate the token, then consume its nonce. The cache and the tests share one movable clock, so
 * a test can step past the link's lifetime.
 */
using Brimera.Infrastructure.Web.Auth;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Internal;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;

namespace Brimera.Tests.Infrastructure;

public class MagicLinkServiceTests
{
    /// <summary>
    /// A settable clock given to the MemoryCache, so a test can move cache time forward.
    /// </summary>
    private sealed class MovableClock : ISystemClock
    {
        public DateTimeOffset UtcNow { get; set; } = DateTimeOffset.UtcNow;
    }

    private readonly MovableClock _Clock = new();

    /// <summary>
    /// The cache reads the shared clock, and a 32-character key is given for signing.
    /// </summary>
    private MagicLinkService CreateService() => new(
        Options.Create(new MagicLinkOptions { Issuer = "brimera", Audience = "carre-web", SigningKey = new string('k', 32) }),
        new MemoryCache(new MemoryCacheOptions { Clock = _Clock }),
        NullLogger<MagicLinkService>.Instance);

    // The login (CarreLogin) asks through 008's interface, naming the till in posId.
    private static Task<(string JwtToken, string TokenId)> LoginLinkAsync(Brimera.TechnicalServices.IMagicLinkService service) =>
        service.GenerateAndSaveLinkAsync("cloud-user", "secret", "INVITE", "WEB-TERMINAL", "INVITE", "api-key", "pos-42", null, "/home", TimeSpan.FromMinutes(5));

    [Fact]
    public async Task LoginLink_IsAcceptedOnce_ThenRefused()
    {
        MagicLinkService service = CreateService();
        (string token, _) = await LoginLinkAsync(service);

        // As /auth/magic does: the token, then its nonce.
        var principal = service.ValidateToken(token);
        Assert.NotNull(principal);
        // The till named as posId comes back as the pos_machine_id claim.
        Assert.Equal("pos-42", principal!.FindFirst("pos_machine_id")?.Value);
        string nonce = principal.FindFirst("nonce")!.Value;

        Assert.True(await service.MarkAsConsumedAsync(nonce));
        // A second consumption of the same nonce is refused.
        Assert.False(await service.MarkAsConsumedAsync(nonce));
    }

    [Fact]
    public async Task ExpiredLink_IsRefused()
    {
        MagicLinkService service = CreateService();
        (string token, _) = await LoginLinkAsync(service);
        string nonce = service.ValidateToken(token)!.FindFirst("nonce")!.Value;

        // Six minutes passes the five-minute lifetime given to the link, so consumption is
        // refused.
        _Clock.UtcNow = _Clock.UtcNow.AddMinutes(6);

        Assert.False(await service.MarkAsConsumedAsync(nonce));
    }
}
