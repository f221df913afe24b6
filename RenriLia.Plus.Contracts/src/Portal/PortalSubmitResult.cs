/*
 * Immutable outcome of a portal submission: a success flag plus an optional error message, request
 * id and secure token.
 */
namespace RenriLia.Plus.Contracts.Portal;

public sealed record PortalSubmitResult(
    bool Success,
    string? ErrorMessage,
    Guid? RequestId,
    string? SecureToken);
