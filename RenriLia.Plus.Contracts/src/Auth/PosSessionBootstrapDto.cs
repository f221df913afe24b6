/*
 * Bundles an authentication flag, session data and server UTC time together.
 */
namespace RenriLia.Plus.Contracts.Auth;

public sealed record PosSessionBootstrapDto(
    bool IsAuthenticated,
    PosSessionDto Session,
    DateTimeOffset ServerTimeUtc);
