namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// Détecte si la caisse répond.
///
/// <para>Hors ligne, les actions de la caisse ne sont pas possibles ; les questions sur
/// la documentation technique restent utilisables.</para>
/// </summary>
public interface IPosPresence
{
    /// <summary>Le message donné quand la caisse ne répond pas.</summary>
    const string OfflineMessage = "La caisse est hors ligne : aucune action n'est possible tant qu'elle ne répond pas. Les questions sur la documentation restent possibles.";

    /// <summary>
    /// Émis quand l'état d'une caisse change.
    /// </summary>
    event Action<string, PosStatus>? Changed;

    /// <summary>
    /// Le dernier état connu de la caisse, sans l'interroger.
    /// </summary>
    PosStatus Read(PosContext pos);

    /// <summary>
    /// Interroge la caisse, sauf si son état a été lu il y a moins de
    /// <paramref name="maxAge"/>.
    /// </summary>
    Task<PosStatus> CheckAsync(PosContext pos, TimeSpan? maxAge = null,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Suit l'état de la caisse jusqu'à la libération du résultat.
    /// </summary>
    IDisposable Watch(PosContext pos);
}
