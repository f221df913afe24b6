namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Les relances conservées de cette caisse.
/// </summary>
public interface IPosFollowUps
{
    /// <summary>Les relances de la caisse ; vide si elles ne peuvent être lues.</summary>
    Task<IReadOnlyList<FollowUp>> ListAsync(PosContext pos,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Enregistre une relance (titre et question) et retourne son identifiant.
    /// </summary>
    Task<string> SaveAsync(PosContext pos, string title, string question,
        CancellationToken cancellationToken = default);
}
