namespace Brimera.Objects.ApiClient.AppProfiles;

/// Cible de lecture des profils : compte et établissement éventuel.
public sealed record AppProfileTarget(string AccountId, string? EstablishmentId = null)
{
    public override string ToString()
    {
        return EstablishmentId ?? "AppProfileTarget";
    }
}

/// Profil nommé.
public sealed record AppProfile(string Id, string Name);

/// Instantané de lecture des profils.
public sealed record AppProfileSnapshot<T>(IReadOnlyList<T> Items, DateTimeOffset ReadAtUtc);

/// Résultat borné d'une lecture de profils.
public sealed record AppProfileResult<T>
{
    private AppProfileResult(AppProfileState state, IReadOnlyList<T> items, string? reason)
    {
        State = state;
        Items = items;
        Reason = reason;
        CheckedAtUtc = DateTimeOffset.UtcNow;
        ExpiresAtUtc = CheckedAtUtc.AddSeconds(state == AppProfileState.Unknown ? 15 : 60);
    }

    public AppProfileState State { get; }

    public IReadOnlyList<T> Items { get; }

    public string? Reason { get; }

    public DateTimeOffset CheckedAtUtc { get; init; }

    public DateTimeOffset ExpiresAtUtc { get; init; }

    public AppProfileSnapshot<T>? LastKnown { get; init; }

    /// Vrai si l'état est connu et non périmé.
    public bool IsConfirmed => State != AppProfileState.Unknown && ExpiresAtUtc > DateTimeOffset.UtcNow;

    /// Crée un résultat confirmé ; liste vide = none.
    public static AppProfileResult<T> Confirmed(IEnumerable<T> items)
    {
        ArgumentNullException.ThrowIfNull(items);
        var values = items.ToArray();
        if (values.Any(item => item is null ||
                (item is string text && string.IsNullOrWhiteSpace(text)) ||
                (item is AppProfile profile && (
                    string.IsNullOrWhiteSpace(profile.Id) ||
                    string.IsNullOrWhiteSpace(profile.Name)))))
            throw new ArgumentException("Liste de profils ou d'applications invalide.", nameof(items));
        var readOnly = Array.AsReadOnly(values);
        return new(readOnly.Count == 0 ? AppProfileState.None : AppProfileState.Known, readOnly, null);
    }

    /// Crée un résultat inconnu tenu par un motif.
    public static AppProfileResult<T> Unknown(string reason)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(reason);
        return new(AppProfileState.Unknown, Array.Empty<T>(), reason);
    }
}
