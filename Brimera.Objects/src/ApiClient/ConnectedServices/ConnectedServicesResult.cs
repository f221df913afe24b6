/*
 * Holds the connected-service codes confirmed for an account, or an unknown state with a reason.
 * Instances are built only through Confirmed or Unknown, and the constructor stamps the check time
 * and an expiry. Allows restricts access only for a fresh Known or None result; an unknown or
 * expired result lets every service through.
 */
using System.Net.Http.Json;

namespace Brimera.Objects.ApiClient.ConnectedServices;

/// Résultat borné : état inconnu ou services confirmés.
public sealed record ConnectedServicesResult
{
    private ConnectedServicesResult(ConnectedServicesState state, IReadOnlyList<string> services, string? reason)
    {
        State = state;
        Services = services;
        Reason = reason;
        CheckedAtUtc = DateTimeOffset.UtcNow;
        // Unknown results expire 15 s after the check, Known and None after 60 s, so an unknown
        // state is retried sooner; `with` can override both stamps.
        ExpiresAtUtc = CheckedAtUtc.AddSeconds(state == ConnectedServicesState.Unknown ? 15 : 60);
    }

    public ConnectedServicesState State { get; }

    public IReadOnlyList<string> Services { get; }

    public string? Reason { get; }

    public DateTimeOffset CheckedAtUtc { get; init; }

    public DateTimeOffset ExpiresAtUtc { get; init; }

    public ConnectedServicesSnapshot? LastKnown { get; init; }

    /// Indique si le service demandé est autorisé (état inconnu ou périmé = aucune restriction).
    public bool Allows(string? requiredService)
        => requiredService is null
            || State == ConnectedServicesState.Unknown
            || DateTimeOffset.UtcNow >= ExpiresAtUtc
            || Services.Contains(requiredService, StringComparer.OrdinalIgnoreCase);

    /// Crée un résultat confirmé et normalisé (ordinal, dédoublonné).
    public static ConnectedServicesResult Confirmed(IEnumerable<string> services)
    {
        ArgumentNullException.ThrowIfNull(services);
        var values = services.ToArray();
        // Blank codes are checked before deduplication, so one empty entry rejects the whole list
        // instead of being dropped.
        if (values.Any(string.IsNullOrWhiteSpace))
            throw new ArgumentException("Un code de service connecté ne peut pas être vide.", nameof(services));
        // Case-insensitive Distinct keeps the first spelling, e.g. ["Mail","mail"] gives ["Mail"];
        // an empty list gives the None state.
        var normalized = Array.AsReadOnly(values.Distinct(StringComparer.OrdinalIgnoreCase).ToArray());
        return new(normalized.Count == 0 ? ConnectedServicesState.None : ConnectedServicesState.Known, normalized, null);
    }

    /// Crée un résultat inconnu tenu par un motif.
    public static ConnectedServicesResult Unknown(string reason)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(reason);
        return new(ConnectedServicesState.Unknown, Array.Empty<string>(), reason);
    }
}
