namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>
/// Une appli du catalogue accompagnée de son motif de refus (null quand
/// accessible).
/// </summary>
public sealed record BackOfficeAppAvailability(BackOfficeApp App, string? Reason)
{
    /// <summary>
    /// Home is never refused, so it is always available.
    /// </summary>
    public bool IsAvailable => Reason is null;

    /// <summary>
    /// Le motif de refus, hors refus d'établissement ou de désactivation.
    /// </summary>
    public string? ActivationReason { get; init; } = Reason is "Establishment" or "Disabled" ? null : Reason;
}

/// <summary>
/// Résout les applis disponibles pour l'installation en cours.
/// </summary>
public interface IBackOfficeAppFilter
{
    Task<BackOfficeAppFilterResult> GetAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Default interface implementation; implementers only need GetAsync.
    /// </summary>
    async Task<IReadOnlySet<string>> HiddenCodesAsync(CancellationToken cancellationToken = default)
        => (await GetAsync(cancellationToken)).HiddenCodes;
}
