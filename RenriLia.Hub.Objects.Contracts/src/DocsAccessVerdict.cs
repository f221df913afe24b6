namespace RenriLia.Hub.Objects.Contracts;

public enum DocsAccessVerdict
{
    /// <summary>
    /// Only this verdict carries claims; every other verdict returns null claims.
    /// </summary>
    Accepted,

    /// <summary>
    /// Le jeton a déjà été consommé. Un jeton divulgué via l'URL reste ainsi inutile passé sa
    /// première lecture, sans attendre son expiration.
    /// Le registre ne retient le jeton consommé que le temps utile : au-delà de son
    /// <c>expires_at</c>, <see cref="Expired"/> l'atteint d'abord.
    /// </summary>
    Replayed,

    /// <summary>
    /// Covers bad structure, bad base64, bad JSON, wrong version or audience, and a blank id or
    /// store.
    /// </summary>
    Malformed,
    BadSignature,
    Expired,
    /// <summary>
    /// Lifetime non-positive or above MaxLifetime.
    /// </summary>
    TooLong,
    NotYetValid,

    /// <summary>
    /// Le registre anti-rejeu est configuré mais n'a pas pu être écrit. L'accès est refusé
    /// plutôt que de risquer d'accepter un jeton déjà consommé après un redémarrage.
    /// </summary>
    LedgerUnavailable
}
